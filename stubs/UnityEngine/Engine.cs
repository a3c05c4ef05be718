// Stand-in for the Unity engine: the host side (scene registry, frame loop, lifecycle messages, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Runs the scene: loads it, steps frames in fixed game time and sends Unity's messages.</summary>
    public static class Engine
    {
        /// <summary>
        /// Each Step advances game time by exactly this much, unlike Unity, where Time.deltaTime
        /// follows the real frame rate; nothing here waits on the clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public const float FixedTime = 0.02f;
        const double FrameTimeD = 1.0 / 60.0;
        const double FixedTimeD = 0.02;
        const double Eps = 1e-6;

        /// <summary>Where Debug.Log lines go.</summary>
        public static Action<string> Log = Console.WriteLine;

        /// <summary>Raised once per frame after Update and coroutines, before LateUpdate.</summary>
        public static event Action FrameUpdate;

        /// <summary>Raised on each fixed step after FixedUpdate.</summary>
        public static event Action FixedStep;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<(Object obj, double due)> s_DelayedDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        static bool s_Loading;
        static int s_InvokeSeq;
        static long s_Frame;
        static long s_FixedSteps;
        static GameObject s_Hover;
        static GameObject s_MouseDownTarget;

        internal static bool s_InFixed;

        internal static double Now => s_Frame * FrameTimeD;

        internal static void Write(string line) => (Log ?? Console.WriteLine)(line);

        // ---------------------------------------------------------------- host API

        /// <summary>Destroys every object, clears coroutines, invokes, time and input, seeds Random, makes a new Main Camera.
        /// Also sets the invariant culture, so numbers print the same everywhere.</summary>
        public static void Reset(int seed)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            s_Loading = false;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroy.Clear();
            s_Frame = 0;
            s_FixedSteps = 0;
            s_InFixed = false;
            s_Hover = null;
            s_MouseDownTarget = null;
            Input.Clear();
            Random.InitState(seed);
            Physics2D.ResetState();

            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
        }

        /// <summary>Runs build with messages held back, then sends Awake/OnEnable to every live component in creation order.</summary>
        public static void Load(Action build)
        {
            s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                s_Loading = false;
            }
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_GameObject.IsLive)
                {
                    RefreshComponent(c);
                }
            }
        }

        /// <summary>Takes go and its hierarchy out of the scene: it gets no messages and is not found. Returns go.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParentQuiet(null);
            go.m_IsPrefab = true;
            List<Component> comps = new List<Component>();
            Collect(go, true, comps);
            foreach (Component c in comps)
            {
                if (c is Behaviour b)
                {
                    b.m_OnEnabled = false;
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                }
            }
            return go;
        }

        /// <summary>Live root objects of the scene (active or not), in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.transform.m_Parent == null && go.InScene)
                    {
                        yield return go;
                    }
                }
            }
        }

        /// <summary>An active scene object by name or by path "A/B" (depth-first, creation order; first found).</summary>
        public static GameObject Find(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath))
            {
                return null;
            }
            bool rootOnly = nameOrPath.StartsWith("/");
            string[] parts = nameOrPath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            foreach (GameObject root in Roots)
            {
                GameObject found = FindIn(root.transform, parts, rootOnly);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindIn(Transform t, string[] parts, bool rootOnly)
        {
            if (!t.m_GameObject.m_ActiveSelf)
            {
                return null;
            }
            if (t.name == parts[0])
            {
                GameObject match = Descend(t, parts, 1);
                if (match != null)
                {
                    return match;
                }
            }
            if (rootOnly)
            {
                return null;
            }
            foreach (Transform c in t.m_Children.ToArray())
            {
                GameObject found = FindIn(c, parts, false);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Descend(Transform t, string[] parts, int i)
        {
            if (i == parts.Length)
            {
                return t.m_GameObject;
            }
            foreach (Transform c in t.m_Children.ToArray())
            {
                if (c.m_GameObject.m_ActiveSelf && c.name == parts[i])
                {
                    GameObject match = Descend(c, parts, i + 1);
                    if (match != null)
                    {
                        return match;
                    }
                }
            }
            return null;
        }

        /// <summary>Step() until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double target = Now + seconds;
            while (Now < target - Eps)
            {
                Step();
            }
        }

        /// <summary>One frame: input, Start, fixed steps, mouse messages, Update, Invoke, coroutines, FrameUpdate, LateUpdate, destroys, time.</summary>
        public static void Step()
        {
            Input.BeginFrame();
            RunStarts();

            while (s_FixedSteps * FixedTimeD <= Now + Eps)
            {
                s_InFixed = true;
                try
                {
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    {
                        if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                        {
                            Send(mb, "FixedUpdate");
                        }
                    }
                    Raise(FixedStep);
                    ResumeCoroutines(w => w is WaitForFixedUpdate);
                }
                finally
                {
                    s_InFixed = false;
                }
                s_FixedSteps++;
            }

            MouseMessages();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                {
                    Send(mb, "Update");
                }
            }

            RunInvokes();
            ResumeCoroutines(w => !(w is WaitForFixedUpdate));
            Raise(FrameUpdate);

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                {
                    Send(mb, "LateUpdate");
                }
            }

            RunDestroys();
            s_Frame++;
        }

        static void Raise(Action handler)
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---------------------------------------------------------------- registry

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void Register(Component c)
        {
            s_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
        }

        internal static IEnumerable<GameObject> AllLiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.IsLive)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Live components in creation order (for physics and queries).</summary>
        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c is T t && !c.m_Destroyed && c.m_GameObject.IsLive)
                {
                    yield return t;
                }
            }
        }

        // ---------------------------------------------------------------- lifecycle

        /// <summary>Brings every component of go (and its hierarchy) in line with its activity: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go, bool recursive = true)
        {
            if (s_Loading || go.m_Destroyed)
            {
                return;
            }
            List<Component> list = new List<Component>();
            Collect(go, recursive, list);
            foreach (Component c in list)
            {
                RefreshComponent(c);
            }
        }

        static void Collect(GameObject go, bool recursive, List<Component> list)
        {
            list.AddRange(go.m_Components);
            if (recursive)
            {
                foreach (Transform child in go.transform.m_Children)
                {
                    Collect(child.m_GameObject, true, list);
                }
            }
        }

        internal static void RefreshComponent(Component c)
        {
            if (s_Loading || c.m_Destroyed)
            {
                return;
            }
            GameObject go = c.m_GameObject;
            if (go.IsLive && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour awake)
                {
                    Send(awake, "Awake");
                }
                if (c.m_Destroyed)
                {
                    return;
                }
            }
            bool live = go.IsLive;
            if (c is Behaviour b)
            {
                bool want = live && b.enabled && c.m_Awoken;
                if (want && !b.m_OnEnabled)
                {
                    b.m_OnEnabled = true;
                    if (b is MonoBehaviour mb)
                    {
                        Send(mb, "OnEnable");
                    }
                }
                else if (!want && b.m_OnEnabled)
                {
                    b.m_OnEnabled = false;
                    if (b is MonoBehaviour mb)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
            if (!live && c is MonoBehaviour mono)
            {
                StopCoroutines(mono, co => true);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_OnEnabled)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    any = true;
                    object result = Send(mb, "Start");
                    if (result is IEnumerator routine && !mb.m_Destroyed)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // ---------------------------------------------------------------- messages

        /// <summary>The most derived method of that name (any access) with 0 or 1 parameters; null if none.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int maxParams = 1)
        {
            (Type, string, int) key = (type, name, maxParams);
            if (s_Methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n <= maxParams && (found == null || n > found.GetParameters().Length))
                    {
                        found = m;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls the message on the behaviour if it has it; an exception is logged. Returns the method's result.</summary>
        internal static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null)
            {
                return null;
            }
            return Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>Sends the message to every awake MonoBehaviour on go (disabled ones too, as Unity does for mouse and physics).</summary>
        internal static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                {
                    Send(mb, message, arg);
                }
            }
        }

        static void MouseMessages()
        {
            // Hit-tests only 2D colliders at the mouse position taken as a world point, unlike
            // Unity, which casts a ray from the camera and also hits 3D colliders.
            Collider2D under = Physics2D.OverlapPoint(Input.mousePosition);
            GameObject hit = under == null ? null : under.gameObject;
            if (s_Hover != null && (s_Hover.m_Destroyed || !ReferenceEquals(hit, s_Hover)))
            {
                GameObject old = s_Hover;
                s_Hover = null;
                if (!old.m_Destroyed)
                {
                    SendToObject(old, "OnMouseExit");
                }
            }
            if (hit != null && s_Hover == null)
            {
                s_Hover = hit;
                SendToObject(hit, "OnMouseEnter");
            }
            if (s_Hover != null && !s_Hover.m_Destroyed)
            {
                SendToObject(s_Hover, "OnMouseOver");
            }
            if (Input.GetMouseButtonDown(0) && s_Hover != null && !s_Hover.m_Destroyed)
            {
                s_MouseDownTarget = s_Hover;
                SendToObject(s_MouseDownTarget, "OnMouseDown");
            }
            if (s_MouseDownTarget != null && !s_MouseDownTarget.m_Destroyed && Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
            {
                SendToObject(s_MouseDownTarget, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && s_MouseDownTarget != null)
            {
                GameObject target = s_MouseDownTarget;
                s_MouseDownTarget = null;
                if (!target.m_Destroyed)
                {
                    SendToObject(target, "OnMouseUp");
                    if (ReferenceEquals(target, s_Hover))
                    {
                        SendToObject(target, "OnMouseUpAsButton");
                    }
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!s_Loading && !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until its next wait (or its end).</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (y is Coroutine awaited && awaited.m_Done)
                {
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = s_Frame;
                if (y is WaitForSeconds w)
                {
                    co.m_ResumeAt = Now + w.m_Seconds;
                }
                return;
            }
        }

        static void ResumeCoroutines(Predicate<object> kind)
        {
            bool any = false;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || !kind(co.m_Wait))
                {
                    continue;
                }
                any = true;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.IsLive)
                {
                    co.m_Done = true;
                    continue;
                }
                bool ready;
                switch (co.m_Wait)
                {
                    case WaitForFixedUpdate _:
                        ready = true;
                        break;
                    case Coroutine awaited:
                        ready = awaited.m_Done;
                        break;
                    case WaitForSeconds _:
                        ready = s_Frame > co.m_YieldFrame && Now >= co.m_ResumeAt - Eps;
                        break;
                    default:
                        ready = s_Frame > co.m_YieldFrame;
                        break;
                }
                if (ready)
                {
                    co.m_Wait = null;
                    Advance(co);
                }
            }
            if (any)
            {
                s_Coroutines.RemoveAll(c => c.m_Done);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && !co.m_Done && which(co))
                {
                    co.m_Done = true;
                }
            }
        }

        // ---------------------------------------------------------------- Invoke

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
            public double Rate;
            public int Seq;
            public bool Cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Name = methodName, Due = Now + time, Rate = rate, Seq = ++s_InvokeSeq });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Name == methodName))
                {
                    e.Cancelled = true;
                }
            }
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due = s_Invokes.FindAll(e => !e.Cancelled && e.Due <= Now + Eps);
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Seq.CompareTo(b.Seq));
            foreach (InvokeEntry e in due)
            {
                while (!e.Cancelled && e.Due <= Now + Eps)
                {
                    if (e.Owner.m_Destroyed)
                    {
                        e.Cancelled = true;
                        break;
                    }
                    if (e.Rate > 0)
                    {
                        e.Due += e.Rate;
                    }
                    else
                    {
                        e.Cancelled = true;
                    }
                    MethodInfo m = FindMessage(e.Owner.GetType(), e.Name, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                        e.Cancelled = true;
                        break;
                    }
                    Call(e.Owner, m, null);
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f)
            {
                s_DelayedDestroy.Add((obj, Now + t));
                return;
            }
            if (!obj.m_DestroyQueued)
            {
                obj.m_DestroyQueued = true;
                s_DestroyQueue.Add(obj);
            }
        }

        static void RunDestroys()
        {
            for (int i = 0; i < s_DelayedDestroy.Count; i++)
            {
                if (s_DelayedDestroy[i].due <= Now + Eps)
                {
                    QueueDestroy(s_DelayedDestroy[i].obj, 0f);
                    s_DelayedDestroy.RemoveAt(i--);
                }
            }
            for (int pass = 0; pass < 10 && s_DestroyQueue.Count > 0; pass++)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
        }

        /// <summary>Destroys at once: OnDisable, OnDestroy, then the object compares equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed || obj.m_Dying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<Component> comps = new List<Component>();
                List<GameObject> objs = new List<GameObject>();
                CollectTree(go, objs, comps);
                foreach (GameObject g in objs)
                {
                    g.m_Dying = true;
                }
                foreach (Component c in comps)
                {
                    c.m_Dying = true;
                    Disable(c);
                }
                foreach (Component c in comps)
                {
                    if (c.m_Awoken && c is MonoBehaviour mb)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
                go.transform.SetParentQuiet(null);
                foreach (Component c in comps)
                {
                    Kill(c);
                }
                foreach (GameObject g in objs)
                {
                    g.m_Destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    return;
                }
                comp.m_Dying = true;
                Disable(comp);
                if (comp.m_Awoken && comp is MonoBehaviour mb)
                {
                    Send(mb, "OnDestroy");
                }
                comp.m_GameObject.m_Components.Remove(comp);
                Kill(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> objs, List<Component> comps)
        {
            objs.Add(go);
            comps.AddRange(go.m_Components);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectTree(child.m_GameObject, objs, comps);
            }
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b.m_OnEnabled)
            {
                b.m_OnEnabled = false;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnDisable");
                }
            }
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
            }
        }

        // ---------------------------------------------------------------- Instantiate

        /// <summary>Clones original's GameObject hierarchy with its components; returns the clone of original.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original is GameObject g ? g
                : original is Component c ? c.m_GameObject
                : throw new ArgumentException("Only GameObjects and components can be instantiated.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component src, Component dst)> pairs = new List<(Component, Component)>();
            GameObject dstRoot = CloneTree(srcRoot, null, map, pairs);
            foreach ((Component src, Component dst) in pairs)
            {
                CopyFields(src, dst, src.GetType(), typeof(Component), map, 0);
            }
            dstRoot.name = srcRoot.name + "(Clone)";
            Transform t = dstRoot.transform;
            Transform s = srcRoot.transform;
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else
            {
                t.position = s.position;
                t.rotation = s.rotation;
            }
            Refresh(dstRoot);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform dstParent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add((src.transform, dst.transform));
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                if (sc.m_Destroyed)
                {
                    continue;
                }
                Component dc = dst.AddComponentQuiet(sc.GetType());
                map[sc] = dc;
                pairs.Add((sc, dc));
            }
            dst.transform.SetParentQuiet(dstParent);
            foreach (Transform child in src.transform.m_Children.ToArray())
            {
                CloneTree(child.m_GameObject, dst.transform, map, pairs);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f))
                    {
                        continue;
                    }
                    if (TryCloneValue(f.GetValue(src), map, depth, out object value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        /// <summary>Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, 0);
        }

        static bool IsSerializableType(Type t, int nesting)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t.IsAbstract && !t.IsArray)
            {
                return false;
            }
            if (t.IsArray)
            {
                return nesting == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return nesting == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
            }
            // Engine reference types that are not Objects are never copied here, whereas Unity
            // serializes some of them, such as AnimationCurve.
            if (t.Namespace == "UnityEngine")
            {
                return t.IsValueType;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>The value for the clone: engine objects remapped into the clone, arrays/lists/[Serializable] classes copied.</summary>
        static bool TryCloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (v == null)
            {
                return true;
            }
            if (v is Object o)
            {
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
            {
                result = v;
                return true;
            }
            if (v is Array arr)
            {
                if (arr.Rank != 1)
                {
                    return false;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (TryCloneValue(arr.GetValue(i), map, depth, out object e))
                    {
                        copy.SetValue(e, i);
                    }
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    list.Add(TryCloneValue(item, map, depth, out object e) ? e : null);
                }
                result = list;
                return true;
            }
            if (t.Namespace == "UnityEngine" && t.IsValueType)
            {
                result = v;
                return true;
            }
            if (depth >= 10 || !IsSerializableType(t, 1))
            {
                return false;
            }
            object copyObj;
            if (t.IsValueType)
            {
                copyObj = v;
            }
            else
            {
                try
                {
                    copyObj = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    copyObj = RuntimeHelpers.GetUninitializedObject(t);
                }
            }
            CopyFields(v, copyObj, t, typeof(object), map, depth + 1);
            result = copyObj;
            return true;
        }
    }
}
