/*
 * Relays a camera object's pre-render callback to code on other objects as a C# event. Subscribe
 * attaches a fresh forwarder per call, and Unsubscribe detaches the handler from all of them. Any
 * forwarder left without handlers removes itself on its next Update.
 */
using System;
using UnityEngine;

namespace Eclipse
{
    public class OnPreRenderForwarder : MonoBehaviour
    {
        #region PUBLIC METHODS ========================================================================================
        public delegate void OnPreRenderDelegate(object sender, EventArgs args);

        public event OnPreRenderDelegate OnPreRenderFired;
        
        /// <summary>
        /// Every call adds a new forwarder component. Unsubscribe reaches every forwarder on the
        /// object.
        /// </summary>
        public static void Subscribe(GameObject go, OnPreRenderDelegate handler)
        {
            if (go != null && handler != null)
            {
                var forwarder = go.AddComponent<OnPreRenderForwarder>();
                
                forwarder.OnPreRenderFired += handler;
            }
        }
        
        public static void Unsubscribe(GameObject go, OnPreRenderDelegate handler)
        {
            if (go != null && handler != null)
            {
                foreach (var forwarder in go.GetComponents<OnPreRenderForwarder>())
                {
                    forwarder.OnPreRenderFired -= handler;
                }
            }
        }
        #endregion
        #region MESSAGES ==============================================================================================
        /// <summary>
        /// Removal waits for the next Update, so a forwarder emptied by Unsubscribe lingers for up
        /// to a frame without effect.
        /// </summary>
        private void Update()
        {
            if (OnPreRenderFired == null)
            {
                DestroyImmediate(this);
            }
        }
        
        /// <summary>
        /// Unity sends OnPreRender to scripts on a camera's object, so handlers run just before
        /// that camera renders.
        /// </summary>
        private void OnPreRender()
        {
            if (OnPreRenderFired != null)
            {
                OnPreRenderFired(this, new EventArgs());
            }
        }
        #endregion
    }
}
