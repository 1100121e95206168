// Stand-in for the Unity engine (not Unity itself): the object model that the game's scripts use,
// objects, game objects, components, behaviours and transforms, with no drawing. Engine.cs runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object counts as null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clones = new Dictionary<Object, Object>();
            GameObject copy = original.Clone(clones);
            // References inside the copied hierarchy point at the copies, as in Unity.
            foreach (Object clone in clones.Values.ToList())
            {
                if (!(clone is Component) || clone is Transform) continue;
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields holding a single Object are redirected to the copies here;
                        // Unity also redirects references held inside serialized arrays and lists.
                        var value = field.GetValue(clone) as Object;
                        if (!ReferenceEquals(value, null) && clones.ContainsKey(value)) field.SetValue(clone, clones[value]);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            Engine.Destroy(obj, delay);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.Components().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            AttachComponent(new Transform());
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy) Engine.ActiveChanged(this, value);
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AttachComponent(new T());
        }

        Component AttachComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        internal GameObject Clone(Dictionary<Object, Object> clones)
        {
            // Every object in the copied hierarchy, children included, gets "(Clone)" added here,
            // whereas Unity adds it only to the name of the copy's root.
            var copy = new GameObject(name + "(Clone)") { tag = tag, active = active };
            clones[this] = copy;
            clones[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Skip(1))
            {
                clones[component] = copy.AttachComponent(component.Copy());
            }
            foreach (Transform child in transform.children.ToList())
            {
                GameObject childCopy = child.gameObject.Clone(clones);
                childCopy.transform.localParent = copy.transform;
            }
            return copy;
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here, whereas Unity also treats a name containing '/' as
            // a path through the hierarchy.
            return Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply finds nothing here, unlike Unity, which throws.
            return Engine.Objects().FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            // MemberwiseClone copies every field, non-serialized private ones included, while
            // Unity's Instantiate copies only serialized fields and leaves the rest at their
            // initial values.
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = copy.destroyed = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        internal Transform localParent
        {
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                localParent = value;
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public Vector3 position
        {
            // There is no scale here, so a parent's scale never stretches a child's offset as it
            // does in Unity.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.magnitude > 0f) rotation = Quaternion.LookRotation(direction);
        }
    }
}
