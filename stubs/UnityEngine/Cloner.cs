// Stand-in for the Unity engine's Instantiate: a deep copy of an object's hierarchy. Serialized field values
// are copied (for the game's scripts: public or [SerializeField] fields; for the stand-ins: every field not
// marked [NonSerialized]); references to objects inside the copy are pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        static readonly Assembly standInAssembly = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool deferActivation = false)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);

            Transform ct = clone.transform;
            if (parent != null)
            {
                Player.Roots.Remove(clone);
                ct.parentValue = parent;
                parent.children.Add(ct);
                if (worldPositionStays)
                    ct.position = source.transform.position;
            }
            if (!deferActivation)
                Activate(clone);
            return map[original];
        }

        internal static void Activate(GameObject clone)
        {
            if (clone != null && clone.activeInHierarchy)
                Player.HierarchyActivityChanged(clone, false);
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)cc).enabledValue = b.enabledValue;
                copy.AddClonedComponent(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                Player.Roots.Remove(childCopy);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (t.Assembly == standInAssembly)
                        yield return f;
                    else if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (f.GetValue(from) is UnityEventBase source)
                {
                    // Listeners added at run time stay behind; the editor's calls point at the copy.
                    UnityEventBase copy = (UnityEventBase)(f.GetValue(to) ?? Activator.CreateInstance(source.GetType(), true));
                    foreach (KeyValuePair<Object, string> call in source.persistent)
                        copy.persistent.Add(new KeyValuePair<Object, string>((Object)CopyValue(call.Key, map), call.Value));
                    f.SetValue(to, copy);
                    continue;
                }
                if (!IsSerializable(f.FieldType) && f.DeclaringType.Assembly != standInAssembly)
                    continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type))
                return true;
            // A nested collection such as List<List<int>> or int[][] passes this test and is
            // copied here, while Unity's serializer skips nested arrays and lists.
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field of a [Serializable] class stays null in the copy here, while
                // Unity's serializer gives the copy a new instance of that class with its default
                // values.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || value is IDictionary)
                return value;
            // The copy keeps the value's own runtime type, so a subclass instance held in a field
            // of a base class type stays a subclass here; Unity's serializer, without
            // [SerializeReference], copies only the field's declared type.
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
