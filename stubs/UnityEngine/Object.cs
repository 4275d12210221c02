// Stands in for Unity's engine (not Unity's code): Object, the attributes, ScriptableObject and Sprite,
// with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// False for null and for an object once destroyed.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
                gameObject.DestroyTree();
            else
                obj.destroyed = true;
        }

        /// <summary>
        /// Marks the object's GameObject to survive scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject gameObject = obj as GameObject ?? ((Component)obj).gameObject;
            gameObject.keep = true;
        }

        /// <summary>
        /// Clones the GameObject with its children and components at the root; references to objects
        /// inside the original point at their copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = original.Copy(copies);
            foreach (Object copy in copies.Values)
            {
                if (copy is Component component)
                    component.Remap(copies);
            }
            clone.transform.parent = null;
            foreach (Object copy in copies.Values)
            {
                if (copy is MonoBehaviour behaviour)
                    Host.Awaken(behaviour);
            }
            return clone;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    /// <summary>
    /// A blank placeholder image that has only its name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string spriteName)
        {
            name = spriteName;
        }
    }
}
