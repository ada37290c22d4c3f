// Stand-in for the Unity engine: the object, component and scene model that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Only a flag: here a destroyed object still compares unequal to null, while Unity's ==
        /// reports a destroyed object as null.
        /// </summary>
        internal bool destroyed;

        /// <summary>
        /// Clones a GameObject with its children and components and wakes the clone. Public fields are
        /// copied as the engine's serializer copies them: generic ones only when they are Lists.
        /// Given a component, answers the clone's component of that type.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Component component = original as Component;
            GameObject copy = Clone(component != null ? component.gameObject : (GameObject)original, null);
            copy.transform.position = position;
            Engine.Awake(copy);
            return component != null ? copy.components.Find(c => c.GetType() == component.GetType()) : copy;
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = source.transform.position;
            copy.transform.SetParent(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                // Field values are copied as they are, so a List is shared with the original and a
                // reference into the original hierarchy still points there. Unity copies
                // serialized data and remaps references within the cloned hierarchy to the clone.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(clone, f.GetValue(c));
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>Destroys a GameObject with its children, or one component.</summary>
        public static void Destroy(Object obj)
        {
            // Here destruction takes effect at once; Unity delays actual destruction until after
            // the current update loop.
            GameObject go = obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            foreach (Transform child in new List<Transform>(go.transform.children))
                Destroy(child.gameObject);
            go.transform.SetParent(null);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>
        /// Given a component, this stub throws on the cast, while Unity keeps that component's
        /// GameObject across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        /// <summary>Public List fields come empty, as the engine's serializer leaves them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, whereas Unity calls Awake inside
            // AddComponent when the object is active.
            T component = new T();
            component.gameObject = this;
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, private ones too, on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (m == null) continue;
                ParameterInfo[] p = m.GetParameters();
                m.Invoke(c, p.Length == 0 ? null : new[] { Convert.ChangeType(value, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
                received = true;
            }
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }

        /// <summary>The direct child of that name, inactive or not.</summary>
        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    /// <summary>
    /// Awake, Start and Update are called by name, private ones included: Awake once when the scene
    /// is built or the object instantiated, Start before the first Update.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        internal void Message(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
            if (m != null) m.Invoke(this, null);
        }
    }
}
