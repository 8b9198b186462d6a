// Stand-in for the headset SDK (OVRGazePointer, OVRPlatformMenu, OVRManager, OVRPlugin,
// OVRInspector) and the store's platform SDK (Oculus.Platform). There is no headset: the host sets
// the gaze pointer's values. The entitlement check always answers "not entitled" unless a test's
// own call sets Entitlements.entitled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OVRGazePointer : MonoBehaviour
{
    public Transform rayTransform;
    public float visibilityStrength;
    public float SelectionProgress;

    public void SetPosition(Vector3 pos, Vector3 normal)
    {
        this.transform.position = pos;
    }
}

/// <summary>
/// The back button (Escape) calls OnShortPress; when that is unset or returns true, the platform
/// menu opens.
/// </summary>
public class OVRPlatformMenu : MonoBehaviour
{
    public Func<bool> OnShortPress;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && (this.OnShortPress == null || this.OnShortPress()))
        {
            Debug.Log("Platform menu opens");
        }
    }
}

public class OVRManager : MonoBehaviour
{
    public static OVRManager instance;
    public bool useRecommendedMSAALevel = true;

    void Awake()
    {
        instance = this;
    }
}

public static class OVRPlugin
{
    public static int cpuLevel;
    public static int gpuLevel;
}

public class OVRInspector : MonoBehaviour
{
}

namespace Oculus.Platform
{
    public static class Core
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class Message
    {
        public delegate void Callback(Message message);

        public bool IsError { get; internal set; }
    }

    public class Request
    {
        private static List<Request> pending = new List<Request>();
        private Message.Callback callback;

        public Request OnComplete(Message.Callback callback)
        {
            this.callback = callback;
            pending.Add(this);
            return this;
        }

        /// <summary>
        /// Delivers each pending answer once.
        /// </summary>
        public static void RunCallbacks()
        {
            Request[] due = pending.ToArray();
            pending.Clear();
            foreach (Request request in due)
            {
                request.callback(new Message { IsError = !Entitlements.entitled });
            }
        }
    }

    public static class Entitlements
    {
        /// <summary>
        /// Nothing but a test's own call sets this: the stand-in store answers "not entitled".
        /// </summary>
        public static bool entitled = false;

        public static Request IsUserEntitledToApplication()
        {
            return new Request();
        }
    }
}
