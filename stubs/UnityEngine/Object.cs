// Stand-in for the Unity engine, not the engine: objects, components and messages as the game's scripts
// call them. Nothing is drawn; Engine.cs runs the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        static Object Live(Object o) { return (object)o == null || o.destroyed ? null : o; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Live(o) != null; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.active = original.active;
            if (copy.active)
                GameObject.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                    continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Serialized fields are copied; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object found;
            if (value is Object && map.TryGetValue((Object)value, out found))
                return found;
            if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Remap(array.GetValue(i), map), i);
                return array;
            }
            // Other values, lists of objects included, are shared by reference between original
            // and clone; Unity's serializer gives the clone its own lists and serializable
            // objects.
            return value;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                // GetComponent gives only the first match on each object, so a second component of
                // the same type on one object is not found; Unity's FindObjectsOfType returns
                // every one.
                T c = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (c != null)
                    found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.go = this;
            components.Add(c);
            if (activeInHierarchy)
                Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T c = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (c != null)
                    break;
                c = child.gameObject.GetComponentInChildren<T>();
            }
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Activate(this);
            else if (was && !activeInHierarchy)
                Deactivate(this);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.active)
                return;
            foreach (Component c in go.components.ToArray())
                Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Engine.behaviours.Add(b);
                b.Call("Awake");
            }
            if (b.enabled)
                b.Call("OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            // Deactivation only stops coroutines here; Unity also calls OnDisable on each enabled
            // script of the object and its active children.
            foreach (Component c in go.components)
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).StopAllCoroutines();
            foreach (Transform child in go.transform.children)
                if (child.gameObject.active)
                    Deactivate(child.gameObject);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Broadcast(methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Calls the method on every script of this object; false when none has it.
        internal bool Broadcast(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).Call(methodName, value))
                    received = true;
            return received;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag just finds nothing here, whereas Unity throws for a tag that is not
            // defined.
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls neither OnEnable nor OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Calls a message method by name, private ones too, as Unity does; an exception is logged.
        internal bool Call(string methodName, object value = null)
        {
            MethodInfo m;
            string key = GetType().FullName + "." + methodName;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = GetType(); m == null && t != null; t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                                   x => x.Name == methodName && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null)
                return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}
