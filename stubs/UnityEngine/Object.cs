// Stand-in for the Unity engine: objects, game objects, components and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return id; }

        internal virtual bool gone { get { return destroyed; } }

        public static implicit operator bool(Object o) { return !(o is null) && !o.gone; }

        public static bool operator ==(Object a, Object b)
        {
            bool na = !a, nb = !b;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return id; }

        internal Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>Copies the game object with its children and components, refers the copies to each other and wakes them.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Scene.Copy(source, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Scene.Repoint(map);
            Scene.Wake(copy);
            return (T)map[original];
        }

        /// <summary>Destroys the object (a game object with its children) at the end of the frame.</summary>
        public static void Destroy(Object obj) { Scene.pendingDestroy.Add(obj); }

        /// <summary>
        /// Unity only keeps root game objects and ignores this call on a child; this stub instead
        /// keeps the child's whole root hierarchy.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.root.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool kept;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Scene.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal GameObject root { get { return transform.parent == null ? this : transform.parent.gameObject.root; } }

        internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Active and in the scene: not destroyed and not part of a prefab the host keeps aside.</summary>
        internal bool live { get { return !destroyed && !root.prefab && activeInHierarchy; } }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Scene.Wake(this);
            return c;
        }

        /// <summary>
        /// Activating only runs Awake here; no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Scene.Wake(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>Calls the method on every behaviour of this object that has it, enabled or not.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Unity sends no messages to an inactive object; this stub does not check whether the
            // object is active.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                    received |= b.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The name must match exactly; unlike Unity, a path with slashes is not followed.
        /// </summary>
        public static GameObject Find(string name) { return Scene.objects.FirstOrDefault(o => o.live && o.name == name); }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Scene.objects.FirstOrDefault(o => o.live && o.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.objects.Where(o => o.live && o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        internal override bool gone { get { return destroyed || gameObject.destroyed; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        internal virtual Component Clone() { return (Component)CloneObject(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Calls the named method (no parameter, or one that takes value) if this behaviour has it.</summary>
        internal bool Call(string method, object value = null)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[(type, method)] = m;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>World position; moving a transform moves its children with it.</summary>
        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Setting rotation here neither turns nor moves the children, unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    /// <summary>The loaded scene: every game object, the copies, the wake-ups and the end-of-frame destroys.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component k = c.Clone();
                copy.Attach(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children.ToArray())
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>Points the copies' references into the copied hierarchy at the copies; arrays are copied too.</summary>
        internal static void Repoint(Dictionary<Object, Object> map)
        {
            foreach (Component k in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray())
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(k);
                        if (value is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(k, mapped);
                        else if (value is Array array)
                        {
                            Array items = (Array)array.Clone();
                            for (int i = 0; i < items.Length; i++)
                                if (items.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                                    items.SetValue(m, i);
                            f.SetValue(k, items);
                        }
                    }
        }

        /// <summary>Runs Awake once for each behaviour of a live object and its children.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.live) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
        }

        internal static void EndOfFrame()
        {
            // Destroyed behaviours get no OnDestroy or OnDisable here, unlike Unity.
            foreach (Object o in pendingDestroy.ToArray())
            {
                if (o is GameObject go)
                {
                    go.transform.parent = null;
                    Remove(go);
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            pendingDestroy.Clear();
            SceneManagement.SceneManager.Apply();
        }
    }
}
