// Stand-in for Unity: game objects, their components and the transform hierarchy, as the editor runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            return copy;
        }

        /// <summary>
        /// This only detaches the object from its parent; Unity destroys the object with its
        /// components and children at once, after which they compare equal to null.
        /// </summary>
        public static void DestroyImmediate(GameObject obj) => obj.transform.SetParent(null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
        }

        public Transform transform => GetComponent<Transform>();

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Required components come first; an [ExecuteInEditMode] script is woken at once, as in the editor.
        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type requiredType in required.types)
                    if (!components.Exists(requiredType.IsInstanceOfType)) AddComponent(requiredType);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (type.IsDefined(typeof(ExecuteInEditMode), true)) Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// A name that no component defines is silently skipped here, whereas Unity's SendMessage
        /// by default logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray()) Call(component, methodName);
        }

        private static void Call(Component component, string methodName) =>
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);

        internal GameObject Copy()
        {
            var copy = (GameObject)MemberwiseClone();
            copy.components = components.ConvertAll(c => c.CopyTo(copy));
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        // By index over the live list, so children added during a walk are reached and nothing throws.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Transform)base.CopyTo(owner);
            copy.children = new List<Transform>();
            foreach (Transform child in children) child.gameObject.Copy().transform.SetParent(copy, false);
            return copy;
        }
    }
}
