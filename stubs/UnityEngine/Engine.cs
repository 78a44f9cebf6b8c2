// Stand-in for the Unity engine: the player loop that Unity runs and the host's handle on it
// (scenes, prefabs, frames, Instantiate). Written for this project's scripts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> loadQueue = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), (MethodInfo method, bool takesArgs)> methods = new Dictionary<(Type, string), (MethodInfo, bool)>();
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
        static bool building;
        public static bool quit;
        static readonly RenderTexture screen = new RenderTexture();

        // ---- host side

        /// <summary>Registers the code that builds a scene, as a scene file would hold it.</summary>
        public static void Scene(string name, Action build) { scenes[name] = build; }

        /// <summary>Makes the hierarchy a prefab asset: out of the scene, live only through Instantiate.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            root.prefab = true;
            foreach (Transform child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        /// <summary>Loads a scene at once, destroying every object but the DontDestroyOnLoad ones.</summary>
        public static void Load(string name) { LoadNow(name, LoadSceneMode.Single); }

        /// <summary>Clears everything for a fresh start: objects, prefs, time, input, log.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            coroutines.Clear();
            destroyQueue.Clear();
            loadQueue.Clear();
            Physics.contacts.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Debug.lines.Clear();
            Random.InitState(1);
            quit = false;
        }

        /// <summary>The scene object of that name, active or not.</summary>
        public static GameObject FindAny(string name) { return objects.Find(o => o.name == name); }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Step();
        }

        /// <summary>One frame: Start, a fixed step with triggers, Update, agents, coroutines,
        /// LateUpdate, camera effects, then destroys and scene loads.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.NextFrame();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.started && mb.live) { mb.started = true; Send(mb, "Start"); }
            // Exactly one FixedUpdate and one physics step run per frame while time runs. Unity
            // instead runs zero or more FixedUpdate calls per frame, counting elapsed time against
            // its fixed timestep.
            if (Time.timeScale > 0f)
            {
                Call("FixedUpdate");
                Physics.Step();
            }
            Call("Update");
            foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Move(Time.deltaTime);
            foreach (Coroutine co in coroutines.ToArray()) Resume(co);
            coroutines.RemoveAll(co => co.done);
            Call("LateUpdate");
            foreach (Camera cam in Live<Camera>())
                foreach (Component c in cam.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.live) Send(mb, "OnRenderImage", screen, screen);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            while (loadQueue.Count > 0)
            {
                var load = loadQueue[0];
                loadQueue.RemoveAt(0);
                LoadNow(load.Key, load.Value);
            }
        }

        // ---- engine side

        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) loadQueue.RemoveAll(l => l.Value == LoadSceneMode.Single);
            loadQueue.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            Debug.Log("Scene " + name + " loaded");
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                if (go.transform.parent == null) Sync(go);
        }

        internal static List<T> Find<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            }
            return found;
        }

        internal static List<T> Live<T>() where T : Behaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is T t && t.live) found.Add(t);
            return found;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.live && mb.started) Send(mb, message);
        }

        /// <summary>Calls a message method by name, private ones too; false when there is none.</summary>
        internal static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message);
            (MethodInfo method, bool takesArgs) found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = key.Item1; found.method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length <= args.Length) { found = (candidate, candidate.GetParameters().Length > 0); break; }
                methods[key] = found;
            }
            if (found.method == null) return false;
            try { found.method.Invoke(mb, found.takesArgs ? args : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>Brings each script of the hierarchy in line with its active and enabled state:
        /// Awake once on first activation, then OnEnable or OnDisable on each change.</summary>
        internal static void Sync(GameObject go)
        {
            if (building || go.prefab || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) SyncComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void SyncComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (building || b == null || b.destroyed || b.gameObject.prefab) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && !mb.awoken && b.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool active = b.gameObject.activeInHierarchy;
            bool should = active && b.enabled && !b.destroyed;
            if (should != b.live)
            {
                b.live = should;
                if (mb != null) Send(mb, should ? "OnEnable" : "OnDisable");
            }
            if (!active && mb != null) coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // No check is made that the owner's object is active. Unity logs an error and does not
            // start a coroutine on an inactive object. Here the routine runs to its first yield,
            // and the next Resume then ends it.
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            if (co.done || co.frame >= Time.frameCount || co.resumeAt > Time.scaledTime + 1e-6) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            Advance(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            // Any yielded value other than WaitForSeconds waits just one frame here, including a
            // Coroutine or an IEnumerator. Unity waits on a yielded coroutine until it finishes.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeAt = wait != null ? Time.scaledTime + wait.seconds : 0;
            co.frame = Time.frameCount;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // A Transform handed to Destroy is retired and removed here like any other
                // component. Unity refuses to destroy a Transform and logs an error.
                Component c = (Component)obj;
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components) Retire(c);
            go.destroyed = true;
            objects.Remove(go);
            go.transform.Attach(null);
        }

        static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if (b != null && b.live) { b.live = false; if (mb != null) Send(mb, "OnDisable"); }
            if (mb != null && mb.awoken) Send(mb, "OnDestroy");
            c.destroyed = true;
            coroutines.ForEach(co => { if (co.owner == c) co.done = true; });
        }

        /// <summary>Copies the hierarchy with the fields Unity serializes; references into the copied
        /// hierarchy point at the copies. The copy wakes after it is placed.</summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject root = CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            building = wasBuilding;
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPos = source.transform.localPos;
            go.transform.localRot = source.transform.localRot;
            go.transform.localScale = source.transform.localScale;
            go.transform.Attach(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, Map(f.GetValue(source), map));
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (serialized.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            // Readonly fields pass this filter, so Instantiate copies them. Unity does not
            // serialize readonly fields, so a clone there keeps what its initializer gives.
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Serializable(f.FieldType))
                        fields.Add(f);
            serialized[type] = fields;
            return fields;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Fields declared as object count as serialized here, so Map carries their value into
            // the clone. Unity does not serialize object fields, so a clone there keeps the
            // field's initial value.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Namespace == "UnityEngine")) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object instance = t.IsValueType ? value : Activator.CreateInstance(t, true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
