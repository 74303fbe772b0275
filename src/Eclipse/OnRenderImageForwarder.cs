/*
 * Relays a camera's image post-processing callback to handlers on other objects, passing the
 * source and destination textures in an event-args object. Subscribe adds a forwarder per call,
 * and Unsubscribe detaches the handler from every forwarder on the object. With no handlers
 * attached, the forwarder copies source to destination so the image still passes through. Once its
 * event is empty, it removes itself on its next Update.
 */
using System;
using UnityEngine;

namespace Eclipse
{
    public class OnRenderImageForwarder : MonoBehaviour
    {
        #region PUBLIC METHODS ========================================================================================
        public delegate void OnRenderImageDelegate(object sender, OnRenderImageEventArgs args);

        /// <summary>
        /// Read-only carrier for the two textures. When a handler exists, the forwarder does no
        /// copy, so writing the final image into Destination is left to the handler.
        /// </summary>
        public class OnRenderImageEventArgs : EventArgs
        {
            public OnRenderImageEventArgs(RenderTexture source, RenderTexture destination)
            {
                mSource = source;
                mDestination = destination;
            }

            public RenderTexture Source
            {
                get
                {
                    return mSource;
                }
            }

            public RenderTexture Destination
            {
                get
                {
                    return mDestination;
                }
            }

            private RenderTexture mSource;
            private RenderTexture mDestination;
        }

        public event OnRenderImageDelegate OnRenderImageFired;

        /// <summary>
        /// Every call adds a new forwarder component. Unsubscribe detaches the handler from every
        /// forwarder on the object.
        /// </summary>
        public static void Subscribe(GameObject go, OnRenderImageDelegate handler)
        {
            if (go != null && handler != null)
            {
                var forwarder = go.AddComponent<OnRenderImageForwarder>();
                
                forwarder.OnRenderImageFired += handler;
            }
        }

        public static void Unsubscribe(GameObject go, OnRenderImageDelegate handler)
        {
            if (go != null && handler != null)
            {
                foreach (var forwarder in go.GetComponents<OnRenderImageForwarder>())
                {
                    forwarder.OnRenderImageFired -= handler;
                }
            }
        }
        #endregion
        #region MESSAGES ==============================================================================================
        /// <summary>
        /// Between the last Unsubscribe and this Update, OnRenderImage passes the image through
        /// unchanged.
        /// </summary>
        private void Update()
        {
            if (OnRenderImageFired == null)
            {
                DestroyImmediate(this);
            }
        }

        /// <summary>
        /// Unity routes the camera's image through this method while the component exists, so dest
        /// must be written either way. Without handlers, the fallback blit does that.
        /// </summary>
        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (OnRenderImageFired != null)
            {
                OnRenderImageFired(this, new OnRenderImageEventArgs(src, dest));
            }
            else
            {
                Graphics.Blit(src, dest);
            }
        }
        #endregion
    }
}
