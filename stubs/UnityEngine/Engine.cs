// Stand-in for the Unity player loop: messages, coroutines, Invoke, frames, destruction, scene
// loads and Instantiate. EngineHost holds the calls the host makes, which are not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the program hosting the game calls: it does the Unity player's part.</summary>
    public static class EngineHost
    {
        /// <summary>Every Debug.Log and LogError line since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }

        /// <summary>A fresh play session: every object destroyed, time, input, prefs, assets,
        /// scenes, layers and scene events cleared, Random seeded with 0.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Steamworks.SteamStandIn.Reset();
        }

        public static void Frame(float seconds = 1f / 60) { Engine.Frame(seconds); }

        /// <summary>Runs frames of 1/60 s for the given unscaled time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60) && !QuitRequested; i++)
                Frame();
        }

        public static void Press(KeyCode key) { Engine.s_Held.Add(key); Engine.s_Pressed.Add(key); }
        public static void Release(KeyCode key) { Engine.s_Held.Remove(key); }

        /// <summary>Presses the key for one frame.</summary>
        public static void Tap(KeyCode key) { Press(key); Frame(); Release(key); }

        /// <summary>A mouse click on the active object of that name, then a frame. False when
        /// no active object has the name.</summary>
        public static bool Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
                return false;
            EventSystems.EventSystem.Click(target);
            Frame();
            return true;
        }

        public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; }

        /// <summary>Loads a scene at once, as the player loads the first one.</summary>
        public static void LoadScene(string name) { Engine.LoadScene(name, null); }

        /// <summary>Builds objects the way a loaded scene holds them: their inspector values are
        /// set before any Awake or OnEnable runs.</summary>
        public static void Build(Action build)
        {
            Engine.s_Loading++;
            try { build(); }
            finally { Engine.s_Loading--; }
            Engine.FlushActivations();
        }

        /// <summary>A GameObject outside the scene, like a prefab asset: it gets no messages.</summary>
        public static GameObject NewPrefab(string name)
        {
            Engine.s_MakingPrefab = true;
            try { return new GameObject(name); }
            finally { Engine.s_MakingPrefab = false; }
        }

        public static void RegisterAsset(string path, Object asset) { Engine.s_Assets[path] = asset; }
        public static void NameLayer(int layer, string name) { Engine.s_LayerNames[layer] = name; }
        public static void SetDataPath(string path) { Application.dataPath = path; }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Pressed = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        internal static string[] s_LayerNames = new string[32];
        internal static int s_Loading;
        internal static bool s_MakingPrefab;
        private static readonly List<MonoBehaviour> s_PendingActivations = new List<MonoBehaviour>();
        private static readonly List<Object> s_PendingDestroys = new List<Object>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static string s_PendingScene;
        private static AsyncOperation s_PendingOperation;
        private static int s_InvokeCount;
        private static float s_FixedAccumulator;

        private class InvokeCall { public MonoBehaviour target; public string method; public float due; public int order; }

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects.ToList())
                DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_PendingActivations.Clear(); s_PendingDestroys.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_Held.Clear(); s_Pressed.Clear(); s_Down.Clear();
            s_Scenes.Clear(); s_Assets.Clear(); s_PendingScene = null; s_PendingOperation = null;
            s_Loading = 0; s_FixedAccumulator = 0;
            s_LayerNames = new string[32];
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            builtIn.CopyTo(s_LayerNames, 0);
            Time.Reset();
            PlayerPrefs.s_Values.Clear();
            SceneManager.Reset();
            Shader.s_Globals.Clear();
            Graphics.Blits.Clear();
            Physics.s_Contacts.Clear();
            Random.InitState(0);
            Cursor.visible = true;
            Screen.fullScreen = true;
            EngineHost.Log.Clear();
            EngineHost.QuitRequested = false;
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name, params Type[] parameters)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            return s_Messages[(type, name)] = found;
        }

        /// <summary>Calls a message; an exception is logged and the game goes on, as in Unity.</summary>
        internal static object Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (method == null)
                return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Awake the first time the object is active, then OnEnable while it is enabled.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.gameObject.m_InScene || !mb.gameObject.activeInHierarchy)
                return;
            if (s_Loading > 0)
            {
                if (!s_PendingActivations.Contains(mb))
                    s_PendingActivations.Add(mb);
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled)
                return;
            mb.m_OnEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void FlushActivations()
        {
            while (s_Loading == 0 && s_PendingActivations.Count > 0)
            {
                MonoBehaviour mb = s_PendingActivations[0];
                s_PendingActivations.RemoveAt(0);
                Activate(mb);
            }
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject root)
        {
            var states = new List<(GameObject, bool)>();
            Walk(root, go => states.Add((go, go.activeInHierarchy)));
            return states;
        }

        /// <summary>Sends OnEnable or OnDisable to what became active or inactive; objects that
        /// became inactive lose their coroutines.</summary>
        internal static void HierarchyChanged(List<(GameObject, bool)> before)
        {
            foreach (var (go, wasActive) in before)
            {
                bool active = go.activeInHierarchy;
                if (active == wasActive || go.m_Destroyed)
                    continue;
                foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (active)
                        Activate(mb);
                    else
                    {
                        Deactivate(mb);
                        StopCoroutines(mb);
                    }
                }
            }
        }

        private static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.m_Children.ToList())
                Walk(child.gameObject, action);
        }

        // ---- components ----

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = go;
            ApplySerializedDefaults(component);
            go.m_Components.Add(component);
            return component;
        }

        internal static void ReplaceTransform(GameObject go, Transform replacement)
        {
            Transform old = go.transform;
            replacement.m_GameObject = go;
            replacement.m_LocalPosition = old.m_LocalPosition;
            replacement.m_LocalRotation = old.m_LocalRotation;
            replacement.m_LocalScale = old.m_LocalScale;
            replacement.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = replacement;
            replacement.m_Children.AddRange(old.m_Children);
            foreach (Transform child in old.m_Children)
                child.m_Parent = replacement;
            go.m_Components[go.m_Components.IndexOf(old)] = replacement;
            go.transform = replacement;
        }

        /// <summary>What Unity's serializer gives a field it serializes and that holds nothing:
        /// an empty array or List, "", or a new instance of a [Serializable] class.</summary>
        internal static void ApplySerializedDefaults(object target)
        {
            for (Type t = target.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(target) != null)
                        continue;
                    Type type = field.FieldType;
                    object value = null;
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(type);
                    else if (type.IsClass && !type.IsAbstract && !type.IsGenericType && (type.Attributes & TypeAttributes.Serializable) != 0
                             && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                             && type.GetConstructor(Type.EmptyTypes) != null)
                        value = Activator.CreateInstance(type);
                    if (value != null)
                        field.SetValue(target, value);
                }
            }
        }

        /// <summary>Instantiate: the object and its children with their components, field values
        /// copied and references inside the copied hierarchy pointed at the copies.</summary>
        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            s_Loading++;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                copy.transform.SetParent(parent, false);
                if (placed)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }
            finally { s_Loading--; }
            FlushActivations();
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            if (source.transform is RectTransform rect)
            {
                ReplaceTransform(copy, new RectTransform());
                CopyFields(rect, copy.transform, map);
            }
            copy.transform.m_LocalPosition = source.transform.m_LocalPosition;
            copy.transform.m_LocalRotation = source.transform.m_LocalRotation;
            copy.transform.m_LocalScale = source.transform.m_LocalScale;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform)
                    continue;
                var cloned = (Component)Activator.CreateInstance(component.GetType(), true);
                cloned.m_GameObject = copy;
                copy.m_Components.Add(cloned);
                map[component] = cloned;
            }
            foreach (Transform child in source.transform.m_Children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity never copies a readonly field: the copy keeps its own (a renderer's
                    // property block, a source's one-shots), not the original's.
                    if (field.IsInitOnly)
                        continue;
                    // Every field that is not readonly is copied by reference, private and
                    // [NonSerialized] ones included, so the original and the copy share the same
                    // List or array. Unity's Instantiate copies only serialized fields, gives the
                    // copy its own lists, arrays and [Serializable] objects, and leaves other
                    // fields at their initial values.
                    object value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    field.SetValue(to, value);
                }
            }
            if (from is Behaviour b)
                ((Behaviour)to).m_Enabled = b.m_Enabled;
            if (to is MonoBehaviour mb && to.gameObject.m_InScene)
            {
                s_Behaviours.Add(mb);
                Activate(mb);
            }
        }

        // ---- destruction ----

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !s_PendingDestroys.Contains(obj))
                s_PendingDestroys.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object obj = s_PendingDestroys[0];
                s_PendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                Walk(go, g =>
                {
                    foreach (Component c in g.m_Components)
                        DestroyComponent(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                });
            }
            else if (obj is Component c)
            {
                // A Transform is removed here like any other component; Unity refuses to destroy a
                // Transform and logs an error.
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
                obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                // A destroyed behaviour gets OnDisable here but never OnDestroy, which Unity
                // sends.
                Deactivate(mb);
                StopCoroutines(mb);
                s_Behaviours.Remove(mb);
                s_Invokes.RemoveAll(i => i.target == mb);
            }
            c.m_Destroyed = true;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == owner))
                co.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Runs the coroutine to its next yield; a nested IEnumerator runs first.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_Done = true; return; }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        co.m_Done = true;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = wait;
                co.m_Frame = Time.frameCount;
                co.m_Fixed = Time.s_FixedSteps;
                if (wait is WaitForSeconds seconds)
                    co.m_Due = Time.time + seconds.m_Seconds;
                else if (wait is WaitForSecondsRealtime real)
                    co.m_Due = Time.realtimeSinceStartup + real.m_Seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForFixedUpdate _: return false;
                case WaitForSeconds _: return Time.time >= co.m_Due;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= co.m_Due;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return Time.frameCount > co.m_Frame;
            }
        }

        private static void RunCoroutines(bool afterPhysics)
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (co.m_Done)
                    continue;
                bool ready = afterPhysics
                    ? co.m_Wait is WaitForFixedUpdate && co.m_Fixed < Time.s_FixedSteps
                    : Ready(co);
                if (ready)
                    Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            s_Invokes.Add(new InvokeCall { target = target, method = method, due = Time.time + delay, order = s_InvokeCount++ });
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                s_Invokes.Remove(call);
                if (call.target == null)
                    continue;
                if (FindMessage(call.target.GetType(), call.method) == null)
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                else
                    Send(call.target, call.method);
            }
        }

        // ---- frames ----

        internal static void Frame(float unscaled)
        {
            Time.Advance(unscaled);
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();

            s_FixedAccumulator += Time.deltaTime;
            // Each fixed step advances physics and resumes WaitForFixedUpdate coroutines, but no
            // FixedUpdate message is sent. Further down, the frame sends Start and Update but no
            // LateUpdate. Unity sends FixedUpdate before each physics step and LateUpdate after
            // Update.
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Physics.Step(Time.fixedDeltaTime);
                Time.s_FixedSteps++;
                RunCoroutines(true);
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToList())
            {
                if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    if (Send(mb, "Start") is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToList())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            RunCoroutines(false);
            RunInvokes();
            Camera.RenderAll();

            // Pending destroys are carried out only after Camera.RenderAll, so in this stub an
            // object destroyed during Update is still drawn that frame. Unity finishes destruction
            // before rendering.
            ProcessDestroys();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene, s_PendingOperation);
            }
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return new AsyncOperation();
            }
            s_PendingScene = name;
            return s_PendingOperation = new AsyncOperation();
        }

        /// <summary>Destroys every root object not kept, builds the scene, then raises sceneLoaded.</summary>
        internal static void LoadScene(string name, AsyncOperation operation)
        {
            s_PendingOperation = null;
            foreach (GameObject go in s_Objects.Where(g => g.transform.m_Parent == null && !g.m_Kept).ToList())
                DestroyNow(go);
            EngineHost.Build(s_Scenes[name]);
            SceneManager.SceneLoaded(new Scene { name = name });
            if (operation != null)
                operation.isDone = true;
            ProcessDestroys();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame, m_Fixed;
        internal float m_Due;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
