// Stand-in for Vuforia's VuforiaBehaviour (device SDK stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    // Sits on the AR camera. The camera starts on this behaviour's first Update, after the scripts'
    // Start registrations, as the device's camera comes up after the scene: the started callbacks
    // run, then the video background handlers. OnApplicationPause (a message the host can send)
    // reaches the pause callbacks, and a resume reconfigures the video background.
    public class VuforiaBehaviour : MonoBehaviour
    {
        private static VuforiaBehaviour instance;

        private readonly List<Action> startedCallbacks = new List<Action>();
        private readonly List<Action<bool>> pauseCallbacks = new List<Action<bool>>();
        private readonly List<IVideoBackgroundEventHandler> videoBgHandlers = new List<IVideoBackgroundEventHandler>();

        public bool HasStarted { get; private set; }

        // The scene's one, else one added to the main camera, as later Vuforia versions do.
        public static VuforiaBehaviour Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<VuforiaBehaviour>();
                }
                if (instance == null && Camera.main != null)
                {
                    instance = Camera.main.gameObject.AddComponent<VuforiaBehaviour>();
                }
                return instance;
            }
        }

        public void RegisterVuforiaStartedCallback(Action callback)
        {
            startedCallbacks.Add(callback);
        }

        public void RegisterOnPauseCallback(Action<bool> callback)
        {
            pauseCallbacks.Add(callback);
        }

        public void RegisterVideoBgEventHandler(IVideoBackgroundEventHandler handler)
        {
            videoBgHandlers.Add(handler);
        }

        // For the host: the video background changed (screen size, orientation).
        public void RaiseVideoBackgroundConfigChanged()
        {
            foreach (IVideoBackgroundEventHandler handler in videoBgHandlers.ToArray())
            {
                handler.OnVideoBackgroundConfigChanged();
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private void Update()
        {
            if (!HasStarted)
            {
                HasStarted = true;
                foreach (Action callback in startedCallbacks.ToArray())
                {
                    callback();
                }
                RaiseVideoBackgroundConfigChanged();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            foreach (Action<bool> callback in pauseCallbacks.ToArray())
            {
                callback(paused);
            }
            if (!paused && HasStarted)
            {
                RaiseVideoBackgroundConfigChanged();
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
