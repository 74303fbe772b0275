/*
 * Compares the running build's version with version data from a service component on a named scene
 * object. It shows a warning popup when this version is retired or out of date. Start waits one
 * frame at a time until the service reports ready, then calls VerifyVersion once. CreatePopup
 * instantiates the prefab and fills its labels by name from the service's texts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class VersionControl : MonoBehaviour
{
    
    public GameObject prefab;
    
    LegoIDServices m_services;
    
    IEnumerator Start()
    {
        m_services = GameObject.Find("LegoID").GetComponent<LegoIDServices>();
        // Stops when the found object carries no service component.
        if (m_services == null)
        {
            yield break;
        }

        while (!m_services.ready)
        { yield return 0; }

        VerifyVersion();

        yield return 0;
    }
    
    private void VerifyVersion()
    {
        // The literal is replaced at once by the build's own version id.
        string currentVersion = "1.0.0";
        currentVersion = Lorrorio.Unity.BuildTools.Runtime.BuildInfo.clientAppVersionBuildId;
    
        if (m_services.ready)
        {
            string[] current = currentVersion.Split('.');
            string[] latest = m_services.Version.Split('.');
            // Any positive retired value shows the retired popup before version parts are
            // compared.
            if (int.Parse(m_services.RetiredVersion) > 0)
            {
                CreatePopup();
                return;
            }
            if (!string.IsNullOrEmpty(m_services.Version))
            {
                // Compares dot-separated parts left to right as integers. Current 1.2.9 against
                // latest 1.3.0 shows the update popup at the second part, while 1.4.0 stops there
                // silently; equal versions show nothing.
                for (int i = 0; i < current.Length; i++)
                {
                    if (!current[i].Equals("."))
                    {
                        // Current parts beyond the length of the latest version are skipped.
                        if (i < latest.Length)
                        {
                            if (int.Parse(current[i]) < int.Parse(latest[i]))
                            {
                                CreatePopup(false);
                                return;
                            }
                            if (int.Parse(current[i]) > int.Parse(latest[i]))
                            {
                                return;
                            }
                        }
                    }
                    
                }
            }
        }
    }
    private void CreatePopup(bool retired = true)
    {
        GameObject pop = Instantiate(prefab) as GameObject;
        UILabel[] labels = pop.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            // Labels named Title, Text and ButtonText get service texts, with the title and button
            // upper-cased; every other label is blanked.
            switch (labels[i].name)
            {
                case "Title":
                    labels[i].text = m_services.Warning.ToUpper();
                    break;
                case "Text":
                    if (retired)
                    {
                        labels[i].text = m_services.RetiredText;
                    }
                    else
                    {
                        labels[i].text = m_services.VersionText;
                    }
                    break;
                case "ButtonText":
                    labels[i].text = m_services.WarningButton.ToUpper();
                    break;
                default:
                    labels[i].text = string.Empty;
                    break;
            }
        }
    }
}
