using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Used For Samsung platform, this checks the license through the Zirconia library
/// </summary>
public class InitZirconia : MonoBehaviour
{
	Zirconia zirconia;

	IEnumerator Start()
	{
		// Polls once per frame until the store id is set, so the check waits for it.
		while (string.IsNullOrEmpty(Lorrorio.Unity.BuildTools.Runtime.BuildInfo.clientAppStoreId))
		{
			yield return 0;
		}
		//only checks license if we are targeting the samsung platform
		if(Lorrorio.Unity.BuildTools.Runtime.BuildInfo.clientAppStoreId.Equals("Samsung"))
		{
			zirconia = new Zirconia(gameObject.name);
			zirconia.CheckLicense(false, false);
		}
	}

   /// <summary>
   /// Used For Samsung platform.
   /// </summary>
   /// <param name="str">
   ///Return value.
   /// 0 if success(licensed)
   /// 1 if fail (not licensed)
   /// </param>
	void OnZirconiaCallback(string str)
	{
		// Text that isn't numeric throws a FormatException here.
		int status = Convert.ToInt32(str);
		if(status == 0)
		{
			//Game successfully licensed
		}
		else
		{
			//Game not licensed. Do nothing
		}
	}
}
