// Stand-in for the Unity player loop (engine stand-in, see README): object registry, messages, frames, destroy.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<GameObject> s_Built = new List<GameObject>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static int s_BuildDepth;

        internal static void Register(GameObject go)
        {
            go.m_SceneHandle = SceneManager.TargetHandle;
            s_Objects.Add(go);
            if (s_BuildDepth > 0)
            {
                s_Built.Add(go);
            }
        }

        // Loaded (not template, not destroyed) objects, in creation order.
        internal static List<GameObject> LiveObjects()
        {
            return s_Objects.FindAll(go => !go.m_Destroyed && !go.transform.root.gameObject.m_IsAsset);
        }

        internal static List<Object> FindAll(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        internal static void MakeAsset(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.m_IsAsset = true;
                s_Objects.Remove(t.gameObject);
                s_Built.Remove(t.gameObject);
            }
        }

        // Runs build with Awake/OnEnable held back, then wakes what it made (as a scene or a prefab loads).
        internal static void Build(Action build)
        {
            s_BuildDepth++;
            try
            {
                build();
            }
            finally
            {
                s_BuildDepth--;
            }
            if (s_BuildDepth == 0)
            {
                while (s_Built.Count > 0)
                {
                    var list = new List<GameObject>(s_Built);
                    s_Built.Clear();
                    foreach (GameObject go in list)
                    {
                        WakeComponents(go);
                    }
                }
            }
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go) || type == null)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform.GetType() == type || type == typeof(Transform) ? go.transform : ReplaceTransform(go, type);
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t);
                    }
                }
            }
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            Component c = CreateComponent(go, type);
            if (c is Behaviour)
            {
                WakeBehaviour((Behaviour)c);
            }
            return c;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.TakeOver(old);
            go.m_Transform = t;
            go.m_Components[0] = t;
            old.m_Destroyed = true;
            return t;
        }

        static void WakeComponents(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour)
                {
                    WakeBehaviour((Behaviour)c);
                }
            }
        }

        // Awake (once) and OnEnable, if the object is in the running world and active.
        static void WakeBehaviour(Behaviour b)
        {
            if (s_BuildDepth > 0 || b.m_Destroyed || Object.IsNull(b.gameObject) || !b.gameObject.IsLiveActive)
            {
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_PendingStart.Add(b);
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b.m_EnableSent && !b.m_Destroyed && b.gameObject.IsLiveActive)
            {
                b.m_EnableSent = true;
                Messages.Call(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.m_EnableSent)
            {
                b.m_EnableSent = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled)
            {
                WakeBehaviour(b);
            }
            else
            {
                Disable(b);
            }
        }

        // Called after go's activeSelf or parent changed; was: go.IsLiveActive before.
        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.IsLiveActive;
            if (was == now)
            {
                return;
            }
            if (now)
            {
                foreach (Transform t in go.GetComponentsInChildren<Transform>(false))
                {
                    if (s_BuildDepth > 0)
                    {
                        s_Built.Add(t.gameObject);
                    }
                    else
                    {
                        WakeComponents(t.gameObject);
                    }
                }
            }
            else
            {
                Deactivate(go, true);
            }
        }

        static void Deactivate(GameObject go, bool top)
        {
            if (!top && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour)
                {
                    Disable((Behaviour)c);
                }
                if (c is MonoBehaviour)
                {
                    Coroutines.StopAll((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Deactivate(child.gameObject, false);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject)
            {
                var go = (GameObject)obj;
                Transform parent = go.transform.parent;
                DestroyTree(go);
                if (parent != null)
                {
                    parent.m_Children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                var c = (Component)obj;
                Notify(c);
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Notify(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void Notify(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.m_Destroyed)
            {
                return;
            }
            Disable(b);
            if (c is MonoBehaviour)
            {
                Coroutines.StopAll((MonoBehaviour)c);
            }
            if (b.m_Awoken)
            {
                Messages.Call(b, "OnDestroy");
            }
        }

        static void ProcessDestroys()
        {
            var due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due)
            {
                DestroyNow(p.Key);
            }
        }

        // Scene change: every loaded object except those of the DontDestroyOnLoad scene.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null && go.m_SceneHandle != SceneManager.DontDestroyHandle)
                {
                    DestroyNow(go);
                }
            }
        }

        // ---- frames ----

        static List<Behaviour> RunningBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    var b = c as Behaviour;
                    if (b != null)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        static void CallAll(string message)
        {
            foreach (Behaviour b in RunningBehaviours())
            {
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled && b.gameObject.IsLiveActive)
                {
                    Messages.Call(b, message);
                }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                s_PendingStart.RemoveAll(b => b.m_Destroyed);
                var ready = s_PendingStart.FindAll(b => b.isActiveAndEnabled && b.gameObject.IsLiveActive);
                if (ready.Count == 0)
                {
                    return;
                }
                foreach (Behaviour b in ready)
                {
                    if (b.m_Destroyed || !b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    s_PendingStart.Remove(b);
                    b.m_Started = true;
                    object r = Messages.Call(b, "Start");
                    if (r is System.Collections.IEnumerator && b is MonoBehaviour)
                    {
                        ((MonoBehaviour)b).StartCoroutine((System.Collections.IEnumerator)r);
                    }
                }
            }
        }

        internal static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunStarts();
            int steps = 0;
            while (Time.s_FixedAccumulator >= Time.fixedDeltaTime && steps < 10)
            {
                Time.s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                CallAll("FixedUpdate");
                Rigidbody.Step();
                Contacts.Step();
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
                Time.s_InFixedStep = false;
                steps++;
            }
            // When ten fixed steps run in one frame, this stub throws away the rest of the
            // accumulated time. Unity instead caps the time that one frame can feed into fixed
            // steps through Time.maximumDeltaTime.
            if (steps == 10)
            {
                Time.s_FixedAccumulator = 0f;
            }
            CallAll("Update");
            // Here animators update before the coroutines that yielded null resume. In Unity's
            // loop those coroutines resume right after Update, ahead of the internal animation
            // step.
            Animator.UpdateAll();
            Animator.AnimatorIKAll();
            Coroutines.Resume(Coroutines.Wait.NextFrame);
            CallAll("LateUpdate");
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            // Scheduled destroys take effect here, after the WaitForEndOfFrame coroutines have
            // resumed, so those coroutines still see the objects. In Unity, delayed destruction is
            // carried out before rendering, and WaitForEndOfFrame resumes after rendering.
            ProcessDestroys();
            SceneManager.ProcessPendingLoad();
            Input.EndFrame();
        }

        internal static void Broadcast(string message, object[] args)
        {
            foreach (Behaviour b in RunningBehaviours())
            {
                if (b is MonoBehaviour && !b.m_Destroyed && b.gameObject.IsLiveActive)
                {
                    Messages.Send(b, message, args);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Built.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_BuildDepth = 0;
            Coroutines.Clear();
        }
    }

    // Unity messages: found by name on the whole type chain, public or not.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static MethodInfo Find(Type type, string name, object[] args)
        {
            for (Type k = type; k != null && !IsEngineBase(k); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && Fits(m.GetParameters(), args))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (args[i] == null ? pt.IsValueType && Nullable.GetUnderlyingType(pt) == null : !pt.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        internal static object Call(Object target, string name)
        {
            var key = (target.GetType(), name);
            MethodInfo m;
            if (!s_NoArg.TryGetValue(key, out m))
            {
                m = Find(target.GetType(), name, new object[0]);
                s_NoArg[key] = m;
            }
            return m == null ? null : Invoke(m, target, null);
        }

        // Calls name(args) on target; an argument-less method also takes a message sent with one argument.
        internal static bool Send(Object target, string name, object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args);
            if (m == null && args.Length == 0)
            {
                args = new object[] { null };
                m = Find(target.GetType(), name, args);
            }
            if (m == null && args.Length == 1)
            {
                args = new object[0];
                m = Find(target.GetType(), name, args);
            }
            if (m == null)
            {
                return false;
            }
            Invoke(m, target, args.Length == 0 ? null : args);
            return true;
        }

        internal static bool SendTo(GameObject go, string name, object value)
        {
            bool received = false;
            object[] args = value == null ? new object[0] : new object[] { value };
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    received |= Send(c, name, args);
                }
            }
            return received;
        }

        internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                if (EngineHost.RethrowExceptions)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return null;
            }
        }
    }
}
