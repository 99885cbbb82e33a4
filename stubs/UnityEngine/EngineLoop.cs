// Stand-in for the Unity engine: the host's handle (not Unity API). It keeps the scene's objects and runs
// frames: Start, physics, Update, Invoke, coroutines, LateUpdate, destroys and scene loads, calling the
// scripts' methods by reflection like Unity. Tests and the example drive the game with Step, Run and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static List<GameObject> _objects = new List<GameObject>();
        static List<Coroutine> _coroutines = new List<Coroutine>();
        static List<Object> _destroyQueue = new List<Object>();
        static List<InvokeCall> _invokes = new List<InvokeCall>();
        static int _frame;

        /// <summary>Every exception a script threw (Unity logs them and goes on); a test can check it.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>Destroys everything, time back to 0, scene 0, PlayerPrefs read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects) MarkDestroyed(go);
            _objects = new List<GameObject>();
            _coroutines = new List<Coroutine>();
            _destroyQueue = new List<Object>();
            _invokes = new List<InvokeCall>();
            exceptions.Clear();
            _frame = 0;
            Time.Reset();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Unload();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>A GameObject kept out of the scene (a prefab): its scripts do not run and Find does not see it.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        /// <summary>Runs frames of dt seconds for the given (unscaled) time.</summary>
        public static void Run(float seconds) { Run(seconds, 0.02f); }
        public static void Run(float seconds, float dt)
        {
            for (float t = 0f; t < seconds - 1e-6f; t += dt) Step(dt);
        }

        /// <summary>One frame.</summary>
        public static void Step(float dt)
        {
            _frame++;
            Time.Advance(dt);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb._started && mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb._destroyed)
                {
                    mb._started = true;
                    Call(mb, "Start");
                }
            }

            Physics.Step(Time.deltaTime);

            foreach (MonoBehaviour mb in Behaviours())
                if (mb._started && mb.enabled && mb.gameObject.activeInHierarchy && !mb._destroyed) Call(mb, "Update");

            RunInvokes();
            RunCoroutines();

            foreach (MonoBehaviour mb in Behaviours())
                if (mb._started && mb.enabled && mb.gameObject.activeInHierarchy && !mb._destroyed) Call(mb, "LateUpdate");

            RunDestroys();
            SceneManagement.SceneManager.EndOfFrame();
        }

        internal static int frameCount { get { return _frame; } }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in _objects) if (!go._destroyed && go.inScene) list.Add(go);
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || !go.inScene) continue;
                foreach (Component c in go._components)
                    if (c is MonoBehaviour && !c._destroyed) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || !go.inScene) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (ChainActive(mb.transform, go.transform)) list.Add(mb);
            foreach (MonoBehaviour mb in list)
            {
                if (now) Wake(mb);
                else
                {
                    if (mb._awoken && mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb, null, null);
                }
            }
        }

        static bool ChainActive(Transform t, Transform top)
        {
            for (; !ReferenceEquals(t, top); t = t.parent)
                if (!t.gameObject._activeSelf) return false;
            return true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb._awoken || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy) return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- reflection calls ----

        static readonly Dictionary<string, MethodInfo[]> _methodCache = new Dictionary<string, MethodInfo[]>();

        static MethodInfo[] FindMethods(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo[] found;
            if (_methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1) continue;
                    bool shadowed = false;
                    foreach (MethodInfo have in list)
                        if (have.GetParameters().Length == m.GetParameters().Length) shadowed = true;
                    if (!shadowed) list.Add(m);
                }
            }
            found = list.ToArray();
            _methodCache[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            foreach (MethodInfo m in FindMethods(mb.GetType(), name))
            {
                if (m.GetParameters().Length != 0) continue;
                object r = Invoke(mb, m, null);
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
                return;
            }
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        static bool TryArgument(ParameterInfo p, object value, out object arg)
        {
            arg = value;
            Type pt = p.ParameterType;
            if (value == null) return !pt.IsValueType;
            if (pt.IsInstanceOfType(value)) return true;
            if (pt.IsPrimitive && value.GetType().IsPrimitive)
            {
                arg = Convert.ChangeType(value, pt);
                return true;
            }
            return false;
        }

        /// <summary>Calls the named method (with value when hasValue, or without arguments); returns what it returns.</summary>
        internal static object CallMethod(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            bool found;
            return CallMethod(mb, name, value, hasValue, out found);
        }

        static object CallMethod(MonoBehaviour mb, string name, object value, bool hasValue, out bool found)
        {
            found = false;
            MethodInfo[] methods = FindMethods(mb.GetType(), name);
            if (hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    object arg;
                    if (m.GetParameters().Length == 1 && TryArgument(m.GetParameters()[0], value, out arg))
                    {
                        found = true;
                        return Invoke(mb, m, new object[] { arg });
                    }
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    found = true;
                    return Invoke(mb, m, null);
                }
            }
            return null;
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool any = false;
            if (!go._destroyed && go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    bool found;
                    object r = CallMethod(mb, name, value, hasValue, out found);
                    if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
                    any |= found;
                }
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.root = routine;
            c.methodName = methodName;
            c.stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                c.resumeFrame = _frame + 1;
                c.resumeTime = 0f;
                c.waitingOn = null;
                if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is Coroutine) c.waitingOn = (Coroutine)y;
                else if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in new List<Coroutine>(_coroutines))
            {
                if (c.done) continue;
                if (c.owner._destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (_frame < c.resumeFrame || Time.time < c.resumeTime) continue;
                if (c.waitingOn != null && !c.waitingOn.done) continue;
                Advance(c);
            }
            _coroutines.RemoveAll(delegate (Coroutine c) { return c.done; });
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c.owner != owner) continue;
                if (methodName != null && c.methodName != methodName) continue;
                if (routine != null && c.root != routine) continue;
                c.done = true;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            InvokeCall call = new InvokeCall();
            call.owner = owner;
            call.method = method;
            call.time = Time.time + time;
            call.repeat = repeat;
            _invokes.Add(call);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(delegate (InvokeCall c) { return c.owner == owner && (method == null || c.method == method); });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall c in _invokes)
                if (c.owner == owner && c.method == method) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in new List<InvokeCall>(_invokes))
            {
                if (call.owner._destroyed) { _invokes.Remove(call); continue; }
                if (Time.time < call.time || !_invokes.Contains(call)) continue;
                if (call.repeat < 0f) _invokes.Remove(call);
                else call.time += Math.Max(call.repeat, 1e-4f);
                CallMethod(call.owner, call.method, null, false);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        static void RunDestroys()
        {
            foreach (Object obj in new List<Object>(_destroyQueue))
            {
                if (obj._destroyed) { _destroyQueue.Remove(obj); continue; }
                if (obj._destroyAt > Time.time) continue;
                _destroyQueue.Remove(obj);
                if (obj is GameObject) DestroyGameObject((GameObject)obj);
                else if (obj is Component) DestroyComponent((Component)obj);
                else obj._destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
            if (mb != null && mb._awoken) Call(mb, "OnDestroy");
            c._destroyed = true;
            c.gameObject._components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb._awoken) Call(mb, "OnDestroy");
            }
            MarkDestroyed(go);
            Transform p = go.transform.parent;
            if (!ReferenceEquals(p, null)) p._children.Remove(go.transform);
            _objects.RemoveAll(delegate (GameObject o) { return o._destroyed; });
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components) c._destroyed = true;
            foreach (Transform child in go.transform._children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Scene change: every object not under DontDestroyOnLoad is destroyed.</summary>
        internal static void DestroyScene()
        {
            foreach (GameObject go in SceneObjects())
                if (!go._destroyed && ReferenceEquals(go.transform.parent, null) && !go._dontDestroy) DestroyGameObject(go);
            RunDestroys();
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);

            Transform t = copy.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            t.localScale = source.transform.lossyScale;
            if (!ReferenceEquals(parent, null))
            {
                t._parent = parent;
                parent._children.Add(t);
                if (!position.HasValue)
                {
                    t.localPosition = source.transform.localPosition;
                    t.localRotation = source.transform.localRotation;
                    t.localScale = source.transform.localScale;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;

            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is GameObject) _objects.Add((GameObject)pair.Value);
            foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>(false)) Wake(mb);

            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go._isPrefab = false;
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source._components.Count; i++)
            {
                Component sc = source._components[i];
                Component c = (Component)Activator.CreateInstance(sc.GetType());
                c._gameObject = go;
                go._components.Add(c);
                map[sc] = c;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject cc = CopyHierarchy(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform._children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform)
            {
                Transform tf = (Transform)from, tt = (Transform)to;
                tt.localPosition = tf.localPosition;
                tt.localRotation = tf.localRotation;
                tt.localScale = tf.localScale;
                return;
            }
            if (from is Behaviour) typeof(Behaviour).GetField("_enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(to, ((Behaviour)from).enabled);
            bool engineType = from.GetType().Assembly == typeof(EngineLoop).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array)
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in (IList)value) list.Add(Remap(o, map));
                return list;
            }
            return value;
        }
    }
}
