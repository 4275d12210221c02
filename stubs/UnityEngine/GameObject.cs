// Stands in for Unity's engine (not Unity's code): GameObject, Component, Transform and SpriteRenderer,
// with only the members that the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string objectName)
        {
            name = objectName;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Transform transform
        {
            get { return (Transform)components[0]; }
        }
        internal List<GameObject> Children
        {
            get { return Host.objects.Where(o => o.transform.parent == transform).ToList(); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Host.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Live objects only.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string objectTag)
        {
            return Host.objects.Where(o => o.tag == objectTag).ToArray();
        }

        internal void DestroyTree()
        {
            foreach (GameObject child in Children)
                child.DestroyTree();
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Host.objects.Remove(this);
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            copy.components[0] = transform.CopyTo(copies);
            foreach (Component component in components.Skip(1))
                copy.components.Add(component.CopyTo(copies));
            foreach (GameObject child in Children)
                child.Copy(copies);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform
        {
            get { return gameObject.transform; }
        }
        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal Component CopyTo(Dictionary<Object, Object> copies)
        {
            Component copy = (Component)MemberwiseClone();
            copies[this] = copy;
            return copy;
        }

        /// <summary>
        /// Points every field that holds an object of the original at its copy.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> copies)
        {
            for (System.Type type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(this) is Object value && copies.TryGetValue(value, out Object copy))
                        field.SetValue(this, copy);
                }
            }
        }
    }

    /// <summary>
    /// Position only: no rotation or scale.
    /// </summary>
    public class Transform : Component
    {
        protected Transform parentTransform;
        public Vector3 localPosition;

        /// <summary>
        /// A new parent keeps the world position, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public bool enabled = true;
    }
}
