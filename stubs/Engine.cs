// Stand-in for the game engine's player loop (UnityEngine): scenes, the frame, messages, coroutines,
// invokes, trigger contacts and copies. It is the part the example and the tests drive; it is not the
// engine maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Routine
        {
            public IEnumerator body;
            public double until;
            public int afterFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading, quit;
        internal static string pendingLevel;
        static int frameCount;

        public static float frameTime = 1 / 60f;
        public static float screenWidth = 1920, screenHeight = 1080;
        public static bool hasQuit { get { return quit; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void UsePrefsFile(string path) { PlayerPrefs.Load(path); }

        // Builds objects as a scene load does: fields are set before any Awake, then the active ones
        // get Awake and OnEnable in the order they were made.
        public static void Build(Action build)
        {
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                    Activate(go, true);
            }
        }

        // Keeps the object and its children out of the scene, as a template for Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        // The scene's components of that type, on active and inactive objects.
        public static List<T> FindAll<T>() where T : Component
        {
            return objects.SelectMany(go => go.components.OfType<T>()).ToList();
        }

        public static T Find<T>() where T : Component { return FindAll<T>().FirstOrDefault(); }

        // Puts a finger down, or moves it.
        public static void Touch(Vector2 position, int fingerId = 0)
        {
            int index = Input.touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { position = position, fingerId = fingerId };
            if (index < 0) Input.touches.Add(touch);
            else Input.touches[index] = touch;
            Input.lastPosition = position;
        }

        public static void Release(int fingerId = 0) { Input.touches.RemoveAll(t => t.fingerId == fingerId); }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        // Frames for this span of unscaled time, so that a frozen game still returns; stops on Quit.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - frameTime / 2 && !quit; t += frameTime)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame with the frame's scaled delta. Unity instead
            // runs it on a fixed timestep, zero or more times a frame.
            Send("FixedUpdate");
            Contacts();
            Send("Update");
            foreach (MonoBehaviour b in Live())
            {
                foreach (Routine r in b.routines.ToList())
                {
                    if (frameCount > r.afterFrame && Time.now >= r.until - 1e-6 && b.routines.Contains(r))
                        Step(b, r);
                }
            }
            foreach (MonoBehaviour b in objects.ToList().SelectMany(go => go.components).OfType<MonoBehaviour>())
            {
                foreach (KeyValuePair<string, double> invoke in b.invokes.Where(i => Time.now >= i.Value - 1e-6).ToList())
                {
                    b.invokes.Remove(invoke);
                    Call(b, invoke.Key);
                }
            }
            Send("OnGUI");
            EndOfFrame();
        }

        // Empties the scene and the engine's state, for a test that starts afresh.
        public static void Reset()
        {
            Unload();
            destroyQueue.Clear();
            pendingLevel = null;
            quit = false;
            Time.now = 0;
            Time.timeScale = 1f;
            // Random is seeded with 0, so every run draws the same numbers, unlike Unity, which
            // seeds it differently at each start.
            Random.generator = new System.Random(0);
            Input.touches.Clear();
            Input.keysDown.Clear();
            Input.pressedLastFrame = false;
            Application.loadedLevelName = "";
            Application.platform = Application.machine;
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1f;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
            Purchasing.UnityPurchasing.Reset();
            ((SocialPlatforms.LocalUser)Social.localUser).authenticated = false;
            GooglePlayGames.PlayGamesPlatform.Instance = null;
        }

        static void EndOfFrame()
        {
            foreach (GameObject go in destroyQueue.ToList())
            {
                if (go.destroyed) continue;
                if (go.activeInHierarchy) Activate(go, false);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            destroyQueue.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Unload();
                Application.loadedLevelName = level;
                Build(scenes[level]);
            }
            Input.pressedLastFrame = Input.touches.Count > 0;
            Input.keysDown.Clear();
        }

        static void Unload()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go, false);
            }
            foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
            contacts.Clear();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
            }
            return list;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.started && b.isActiveAndEnabled) Call(b, message);
            }
        }

        // The object's activeInHierarchy has become `on`: its behaviours and its active children's
        // get Awake (once) and OnEnable, or OnDisable with their coroutines stopped.
        internal static void Activate(GameObject go, bool on)
        {
            // A deactivated collider loses its contacts without OnTriggerExit2D.
            foreach (long key in contacts.Where(p => !on && p.Value.Any(c => c.gameObject == go)).Select(p => p.Key).ToList())
                contacts.Remove(key);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!on)
                {
                    Sleep(b);
                    b.routines.Clear();
                }
                else if (go.activeInHierarchy) Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        internal static void Step(MonoBehaviour b, Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                b.routines.Remove(r);
                return;
            }
            r.afterFrame = frameCount;
            r.until = r.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        // The most derived declaration with that name and number of parameters, private ones too.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            return methods[(type, name, parameters)] = found;
        }

        // An exception in a script is logged and the frame goes on.
        static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null && args.Length == 1) m = Method(b.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                received |= Call(b, name, args);
            if (!received)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Where two active colliders of different objects overlap and one is a trigger, both objects
        // get OnTriggerEnter2D once, and OnTriggerExit2D when they part.
        static void Contacts()
        {
            List<Collider2D> colliders = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (KeyValuePair<long, Collider2D[]> contact in contacts.ToList())
            {
                Collider2D a = contact.Value[0], b = contact.Value[1];
                // A disabled or inactive collider's contact is dropped without OnTriggerExit2D,
                // unlike Unity's Physics2D, which sends it by default.
                if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) contacts.Remove(contact.Key);
                else if (!Overlap(a, b))
                {
                    contacts.Remove(contact.Key);
                    Message(a, b, "OnTriggerExit2D");
                }
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    long key = (long)a.id << 32 | (uint)b.id;
                    // Any two overlapping colliders where one is a trigger meet here, with or
                    // without a Rigidbody2D. Unity needs a Rigidbody2D on at least one of them.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.isActiveAndEnabled && b.isActiveAndEnabled
                        && !contacts.ContainsKey(key) && Overlap(a, b))
                    {
                        contacts[key] = new[] { a, b };
                        Message(a, b, "OnTriggerEnter2D");
                    }
                }
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            // Colliders are axis-aligned boxes centred on the transform's position, ignoring
            // rotation, scale and offset, and touching edges do not count. Unity's box colliders
            // turn with the object and honour offset and scale.
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        static void Message(Collider2D a, Collider2D b, string name)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (a.gameObject.activeInHierarchy) Call(m, name, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.gameObject.activeInHierarchy) Call(m, name, a);
        }

        // A copy of the object with its children and components; public fields are copied, and those
        // that point inside the copied hierarchy point at the copies.
        internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally { loading = wasLoading; }
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            if (!loading && copy.activeInHierarchy) Activate(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Only public fields are copied, unlike Instantiate, which also copies private
                // fields marked SerializeField and skips fields Unity does not serialize.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            // Arrays of other types, lists and other objects stay shared with the original, unlike
            // Instantiate, which gives the copy its own serialized arrays and lists.
            if (!(value is Object[] array)) return value;
            Object[] copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(array[i], map);
            return copy;
        }
    }
}
