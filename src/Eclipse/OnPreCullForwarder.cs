/*
 * Relays a camera object's pre-cull callback to code on other objects as a C# event. Subscribe
 * adds a new forwarder component for each call. Unsubscribe removes the handler from every
 * forwarder on the object. A forwarder whose event becomes empty destroys itself on its next
 * Update.
 */
using System;
using UnityEngine;

namespace Eclipse
{
    public class OnPreCullForwarder : MonoBehaviour
    {
        #region PUBLIC METHODS ========================================================================================
        public delegate void OnPreCullDelegate(object sender, EventArgs args);
        
        public event OnPreCullDelegate OnPreCullFired;

        /// <summary>
        /// Every call adds a new forwarder component. Unsubscribe removes the handler from every
        /// forwarder on the object.
        /// </summary>
        public static void Subscribe(GameObject go, OnPreCullDelegate handler)
        {
            if (go != null && handler != null)
            {
                var forwarder = go.AddComponent<OnPreCullForwarder>();
                
                forwarder.OnPreCullFired += handler;
            }
        }

        public static void Unsubscribe(GameObject go, OnPreCullDelegate handler)
        {
            if (go != null && handler != null)
            {
                foreach (var forwarder in go.GetComponents<OnPreCullForwarder>())
                {
                    forwarder.OnPreCullFired -= handler;
                }
            }
        }
        #endregion
        #region MESSAGES ==============================================================================================
        /// <summary>
        /// Cleanup happens here rather than in Unsubscribe, so an emptied forwarder stays attached
        /// and idle until the next frame.
        /// </summary>
        private void Update()
        {
            if (OnPreCullFired == null)
            {
                DestroyImmediate(this);
            }
        }

        /// <summary>
        /// Unity sends OnPreCull to scripts on a camera's object, so handlers run just before that
        /// camera culls.
        /// </summary>
        private void OnPreCull()
        {
            if (OnPreCullFired != null)
            {
                OnPreCullFired(this, new EventArgs());
            }
        }
        #endregion
    }
}
