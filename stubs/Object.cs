// Stand-in for the game engine (UnityEngine): objects, GameObjects, components and transforms, as far
// as this project's scripts call them. Written from those calls; it is not the engine maker's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object counts as null, as the scripts' null checks expect.
        static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }
        public static implicit operator bool(Object obj) { return !IsNull(obj); }
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object obj ? this == obj : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = original is GameObject go ? go.transform : ((Component)(Object)original).transform;
            return (T)Engine.Copy(original, t.position, t.rotation);
        }

        // A GameObject, as the scripts pass: removed at the end of the frame, OnDisable first.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here, because a component fails the cast with
            // InvalidCastException. Unity's Destroy also removes a single component and takes an
            // optional delay in seconds.
            Engine.destroyQueue.Add((GameObject)obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool active = true;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                    AddComponent(type);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Engine.loading)
                Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        // This object first, then its active children, depth first.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && !Engine.loading)
                Engine.Activate(this, !was);
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, new object[0]); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, new[] { value }); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        // Enabling and disabling call OnEnable and OnDisable; coroutines go on.
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Wake(b);
                    else Engine.Sleep(b);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();
        internal readonly List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        // Runs at once up to its first yield, then as its yields say.
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned here, unlike Unity, where StartCoroutine returns a Coroutine
            // that StopCoroutine can take.
            Engine.Routine r = new Engine.Routine { body = routine };
            routines.Add(r);
            Engine.Step(this, r);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, double>(methodName, Time.now + time));
        }

        public void CancelInvoke() { invokes.Clear(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a parent's scale stretches the
            // child's offset. With a parent at the origin, localScale (2, 2, 2) and a child at
            // localPosition (1, 0, 0), Unity gives (2, 0, 0) and this stub gives (1, 0, 0).
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            // A child of a template is part of the template.
            if (newParent != null && !newParent.gameObject.inScene) Engine.Prefab(gameObject);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            if (was != gameObject.activeInHierarchy && !Engine.loading)
                Engine.Activate(gameObject, !was);
        }

        // Moves in the object's own axes.
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    // A UI object's transform.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
