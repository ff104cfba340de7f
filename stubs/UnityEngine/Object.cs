// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform): a plain
// object model with the engine's null semantics for destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
            {
                return aNull == bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && !this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineLoop.Instantiate(original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            EngineLoop.roots.Add(this);
            foreach (Type type in componentTypes)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineLoop.Wake(this);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private Transform parentTF;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Adds the parent's position only and ignores the parent's scale, whereas Unity maps
            // localPosition through the parent's scale and rotation: under a parent scaled by 2 at
            // the origin, local (1,0,0) is world (1,0,0) here but (2,0,0) in Unity.
            get { return parentTF == null ? localPosition : parentTF.position + localPosition; }
            set { localPosition = parentTF == null ? value : value - parentTF.position; }
        }

        public Transform parent
        {
            get { return parentTF; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTF != null)
            {
                parentTF.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
            parentTF = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineLoop.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            EngineLoop.ActiveChanged(gameObject, wasActive);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// The rect is always centred, as if the pivot were the middle, and sized by sizeDelta
        /// alone; in Unity both depend on anchors and pivot, so stretched anchors give a different
        /// size.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
