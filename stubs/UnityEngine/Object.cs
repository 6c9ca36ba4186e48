// Stand-in for Unity's Object: names, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType, and the
// rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        /// <summary>
        /// Destruction happens at the end of the frame; until then the object still compares unequal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Frames.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            // The kept mark goes on the root of whatever object is given, so passing a child keeps
            // its whole tree; Unity instead warns that only root objects can be kept.
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }

        /// <summary>
        /// Components on objects active in the hierarchy, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            // Only components are searched, so asking for GameObject gives an empty array, whereas
            // Unity returns the active GameObjects.
            foreach (Component c in Frames.components)
                if (c is T && c.gameObject.activeInHierarchy)
                    result.Add((T)(Object)c);
            return result.ToArray();
        }

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component ? ((Component)(Object)original).gameObject : original as GameObject;
            // Only GameObjects and components can be cloned here; Unity also clones other objects,
            // such as a ScriptableObject.
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Frames.quiet++;
            try
            {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue)
                    copy.transform.position = position.Value;
                if (rotation.HasValue)
                    copy.transform.rotation = rotation.Value;
            }
            finally
            {
                Frames.quiet--;
            }
            if (copy.activeInHierarchy)
                Frames.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = go.AddComponentRaw(c.GetType());
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Copies what Unity serialises: public or [SerializeField] instance fields, with references into the copied
        /// hierarchy pointing at their copies.
        /// </summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                return false;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                t = t.GetGenericArguments()[0];
            // Any value type passes here, whereas Unity skips a field whose custom struct lacks
            // [Serializable].
            return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(UnityEventBase).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives a null field
            // of a [Serializable] class type a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object)
            {
                Object copy;
                return map.TryGetValue((Object)value, out copy) ? copy : value;
            }
            if (value is UnityEventBase)
                return ((UnityEventBase)value).Copy(map);
            if (value is Array)
            {
                var array = (Array)value;
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            object other = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(other, CopyValue(f.GetValue(value), map));
            return other;
        }
    }
}
