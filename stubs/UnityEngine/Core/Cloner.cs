// Stand-in for Unity's serializer as used by Object.Instantiate and AddComponent: copies a hierarchy
// and the serialized fields of its components (deep for arrays, List<T> and [Serializable] classes),
// points references into the copied hierarchy at the copies, and fills null serialized fields of new
// components (empty string, array, List, new [Serializable] instance) as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Assembly s_Core = typeof(object).Assembly;

        // ================= Instantiate =================

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Host.BeginDefer();
            try
            {
                List<Component> pairs = new List<Component>();
                GameObject root = CopyObject(source, map, pairs);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                Transform st = source.transform;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                }
                if (setPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent == null)
                {
                    t.m_LocalPosition = st.position;
                    t.m_LocalRotation = st.rotation;
                }
                for (int i = 0; i < pairs.Count; i += 2)
                {
                    CopyFields(pairs[i], pairs[i + 1], map);
                }
                for (int i = 0; i < pairs.Count; i += 2)
                {
                    pairs[i + 1].OnHostAdded();
                }
                return original is Component ? (Object)map[original] : root;
            }
            finally
            {
                Host.EndDefer();
            }
        }

        // Makes the copy of one object and, recursively, its children; `pairs` gets (source, copy) pairs.
        static GameObject CopyObject(GameObject source, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject copy = new GameObject(source.name);
            if (source.transform is RectTransform)
            {
                copy.UseRectTransform();
            }
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform)
            {
                pairs.Add(st);
                pairs.Add(ct);
            }
            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component n = Host.AddComponent(copy, c.GetType(), false);
                if (c is Behaviour)
                {
                    ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
                }
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject childCopy = CopyObject(child.m_GameObject, map, pairs);
                childCopy.transform.m_Parent = ct;
                ct.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                f.SetValue(copy, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy, whereas Unity's serializer has no null for
            // strings, arrays, List<T> or [Serializable] class fields, so Unity's clone gets an
            // empty or new value in those fields.
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            Delegate del = value as Delegate;
            if (del != null)
            {
                return CopyDelegate(del, map);
            }
            if (type.IsValueType)
            {
                if (type.Assembly == s_Core || type.Assembly == s_Engine)
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map);
                return boxed;
            }
            // Copies made so far are looked up here, so a [Serializable] object reached through
            // two fields becomes one shared copy and cycles are kept. Unity stores such objects
            // inline when [SerializeReference] is not used, so in Unity each field of the clone
            // holds its own instance and cycles are cut at its depth limit.
            object done;
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = a;
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            IDictionary dict = value as IDictionary;
            if (dict != null && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(type);
                map[value] = d;
                foreach (DictionaryEntry e in dict)
                {
                    d[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                }
                return d;
            }
            if (type.Assembly == s_Engine || IsSerializableClass(type))
            {
                object c = New(type);
                map[value] = c;
                CopyFields(value, c, map);
                return c;
            }
            return value;
        }

        static Delegate CopyDelegate(Delegate del, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in del.GetInvocationList())
            {
                Delegate d = part;
                object target;
                if (part.Target != null && map.TryGetValue(part.Target, out target))
                {
                    d = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                }
                result = Delegate.Combine(result, d);
            }
            return result;
        }

        static object New(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // ================= which fields =================

        static bool IsCoreBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(ValueType) || t == typeof(Object)
                || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        // Engine (stub) types: every instance field not marked [NonSerialized]. Game types: the fields
        // Unity serializes (public or [SerializeField], of a serializable type).
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] cached;
            if (s_Fields.TryGetValue(type, out cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; !IsCoreBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    if (t.Assembly == s_Engine)
                    {
                        fields.Add(f);
                    }
                    else if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            cached = fields.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && IsSerializableType(e);
            }
            if (t.Assembly == s_Engine)
            {
                return !t.IsInterface && !t.IsAbstract;
            }
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.Assembly != s_Core && !t.IsInterface && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ================= AddComponent defaults =================

        // Fills null serialized fields of a new game component or asset the way Unity's serializer leaves them.
        internal static void FillSerialized(Object o)
        {
            Fill(o, 0);
        }

        static void Fill(object target, int depth)
        {
            foreach (FieldInfo f in FieldsOf(target.GetType()))
            {
                if (f.DeclaringType.Assembly == s_Engine || f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && depth < 7)
                {
                    object value = New(t);
                    f.SetValue(target, value);
                    Fill(value, depth + 1);
                }
            }
        }
    }
}
