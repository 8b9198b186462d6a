// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): the engine itself can't be had here. It keeps the scene's objects in
// Engine's list and calls the scripts' messages by reflection, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unity's ToString adds the type in brackets after the name; this stub returns the name
        /// alone.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.components.Add(this.transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return this.active; }
        }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable to the components.
        /// </summary>
        public void SetActive(bool value)
        {
            this.active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the [RequireComponent] types that are missing first, makes null public List fields
        /// empty as Unity's serializer does, then sends Awake.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (this.GetComponent(required.type) == null)
                {
                    this.AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            this.components.Add(component);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            // Awake goes out even on an inactive object and no OnEnable follows; Unity holds Awake
            // until the object is active and then sends OnEnable to enabled behaviours.
            Engine.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)this.GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return this.components.Find(c => type.IsInstanceOfType(c));
        }

        public Component[] GetComponents()
        {
            return this.components.ToArray();
        }

        /// <summary>
        /// Calls the method on every component that has one; with no receiver it logs, as Unity does.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in this.components.ToArray())
            {
                received |= Engine.Send(component, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// A name, or a path through children; a leading / anchors the path at a root object.
        /// Inactive objects are found too.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Unity's GameObject.Find skips inactive objects; this one returns them.
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/', 2);
            foreach (GameObject o in Engine.objects.ToArray())
            {
                if (o.name != parts[0] || (rooted && o.transform.parent != null))
                {
                    continue;
                }
                Transform found = parts.Length == 1 ? o.transform : o.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Inactive objects are included, and an undefined tag gives an empty array; Unity
            // returns only active objects and throws for an undefined tag.
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();
        private Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return this.parentTransform; }
            set { this.SetParent(value); }
        }

        /// <summary>
        /// The local position is kept, so the world position moves; Unity's SetParent and parent
        /// setter keep the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
            }
            this.parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public Vector3 position
        {
            // The parents' scale is left out of the world position; Unity applies it.
            get { return this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition; }
            set { this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position); }
        }

        public Quaternion rotation
        {
            get { return this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation; }
            set { this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return this.rotation * Vector3.forward; }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
