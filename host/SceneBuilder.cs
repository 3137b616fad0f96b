// Builds a scene in code, as the Unity editor's saved scene would hold it: root objects carrying the game's
// components, then every serialized reference field still null filled with a blank placeholder (a new child
// carrying that component, or the scene's top-level object of that game type), and the other serialized fields
// given the values Unity's loading gives them (empty strings and lists, new serializable objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Host
{
    public class SceneBuilder
    {
        /// <summary>Prefab fields (by field name) and the component their users take from the instance.</summary>
        public static readonly Dictionary<string, Type> PrefabComponents = new Dictionary<string, Type>();

        /// <summary>Fields ("Type.Field") that the game sets at run time: the scene leaves them empty.</summary>
        public static readonly HashSet<string> LeftEmpty = new HashSet<string>();

        /// <summary>List fields ("Type.Field") the editor filled with so many blank objects.</summary>
        public static readonly Dictionary<string, int> ListSizes = new Dictionary<string, int>();

        /// <summary>Fields ("Type.Field") whose object the editor put in a container object of its own (which the code shows and hides).</summary>
        public static readonly HashSet<string> Contained = new HashSet<string>();

        /// <summary>Fields ("Type.Field") whose object the editor put under the object of another field (by name) of the same owner.</summary>
        public static readonly Dictionary<string, string> Parents = new Dictionary<string, string>();

        /// <summary>Events ("Type.Field.event", the event of the object in that field) wired in the editor to a method of the owner.</summary>
        public static readonly Dictionary<string, string> EditorCalls = new Dictionary<string, string>();

        /// <summary>Other values ("Type.Field") set in the editor.</summary>
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>Objects (by name and component) the editor placed under a component's object (a panel's canvas) that no field references.</summary>
        public static readonly Dictionary<Type, KeyValuePair<string, Type>[]> Placed = new Dictionary<Type, KeyValuePair<string, Type>[]>();

        /// <summary>ScriptableObject assets by list field ("Type.Field"): each one's field values, from the shipped data file.</summary>
        public static readonly Dictionary<string, List<Dictionary<string, JsonElement>>> Assets =
            JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(
                typeof(SceneBuilder).Assembly.GetManifestResourceStream("Host.ScriptableObjects.json"));

        /// <summary>The prefabs made so far, by field name.</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        static readonly JsonSerializerOptions EnumNames = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
        static readonly Assembly standIns = typeof(Object).Assembly;
        readonly List<GameObject> roots = new List<GameObject>();
        readonly List<Component> unit = new List<Component>();
        static Sprite blankSprite;

        /// <summary>An inactive root carrying the given components; it comes to life in Activate.</summary>
        public GameObject Root(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            foreach (Type t in components)
                unit.Add(go.AddComponent(t));
            return go;
        }

        /// <summary>Fills the placeholders, then brings the roots to life in the order they were made.</summary>
        public void Activate()
        {
            FillAll(unit);
            foreach (GameObject root in roots)
                root.SetActive(true);
        }

        static void FillAll(List<Component> scope)
        {
            for (int i = 0; i < scope.Count; i++)
                Fill(scope[i], scope);
            foreach (Component owner in scope)
                Wire(owner);
            foreach (MenuPanel panel in scope.OfType<MenuPanel>())
                panel.Canvas_GO.SetActive(false);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != standIns && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0
                        && !f.IsInitOnly && !LeftEmpty.Contains(t.Name + "." + f.Name))
                        yield return f;
        }

        static void Fill(Component owner, List<Component> scope)
        {
            Transform parent = owner.transform;
            if (owner is MenuPanel panel)
            {
                if (panel.Canvas_GO == null)
                    panel.Canvas_GO = Child("Canvas_GO", parent);
                parent = panel.Canvas_GO.transform;
            }
            List<Object> held = new List<Object>();
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
            {
                object value = f.GetValue(owner);
                if (value == null && typeof(IList).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray)
                    f.SetValue(owner, value = Loaded(f.FieldType, 0));
                if (Values.TryGetValue(f.DeclaringType.Name + "." + f.Name, out object set))
                    f.SetValue(owner, set);
                else if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    if (value as Object == null)
                        f.SetValue(owner, Placeholder(f, parent, scope, held));
                    held.Add(f.GetValue(owner) as Object);
                }
                else if (value is IList assets && assets.Count == 0 && Assets.TryGetValue(f.DeclaringType.Name + "." + f.Name, out List<Dictionary<string, JsonElement>> data))
                {
                    foreach (Dictionary<string, JsonElement> fields in data)
                        assets.Add(Asset(f.FieldType.GetGenericArguments()[0], fields, parent, scope, held));
                }
                else if ((value == null || value is IList { Count: 0 }) && ListSizes.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int size))
                {
                    Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                    IList list = f.FieldType.IsArray ? Array.CreateInstance(element, size) : (IList)value ?? (IList)Activator.CreateInstance(f.FieldType);
                    for (int i = 0; i < size; i++)
                    {
                        Object item = Placeholder(f.Name + i, element, parent, scope, held);
                        held.Add(item);
                        if (list.IsFixedSize)
                            list[i] = item;
                        else
                            list.Add(item);
                    }
                    f.SetValue(owner, list);
                }
                else if (value == null)
                    f.SetValue(owner, Loaded(f.FieldType, 0));
            }
            if (Placed.TryGetValue(owner.GetType(), out KeyValuePair<string, Type>[] placed))
                foreach (KeyValuePair<string, Type> t in placed)
                    scope.Add(Child(t.Key, parent).AddComponent(t.Value));
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
                if (Parents.TryGetValue(f.DeclaringType.Name + "." + f.Name, out string under))
                    TransformOf(f.GetValue(owner)).SetParent(TransformOf(f.DeclaringType.GetField(under).GetValue(owner)), false);
        }

        /// <summary>
        /// The owner's editor calls, once its objects are all in place. An event that an outer object already wired
        /// (a prefab's button that the prefab holding it points elsewhere) keeps that call.
        /// </summary>
        static void Wire(Component owner)
        {
            foreach (KeyValuePair<string, string> call in EditorCalls.Where(c => c.Key.StartsWith(owner.GetType().Name + ".")))
            {
                string[] path = call.Key.Split('.');
                object holder = owner;
                for (int i = 1; i < path.Length - 1; i++)
                    holder = Member(holder, path[i]);
                if (holder is GameObject go)
                    holder = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(path[path.Length - 1]) != null)
                        ?? go.AddComponent<UnityEngine.UI.Button>();
                UnityEngine.Events.UnityEventBase e = (UnityEngine.Events.UnityEventBase)holder.GetType().GetField(path[path.Length - 1]).GetValue(holder);
                if (!e.StandInWired)
                    e.StandInAddPersistentListener(owner, call.Value);
            }
        }

        /// <summary>A member of a component by name: its field's value, else the object of that name the editor placed under it.</summary>
        public static object Member(object holder, string name)
        {
            FieldInfo f = holder.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
                return f.GetValue(holder);
            Transform placed = ((Component)holder).GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
            return placed != null ? placed.gameObject : null;
        }

        static Transform TransformOf(object o)
        {
            return o is GameObject go ? go.transform : ((Component)o).transform;
        }

        /// <summary>A ScriptableObject asset with the given field values; its other references are placeholders.</summary>
        static ScriptableObject Asset(Type type, Dictionary<string, JsonElement> fields, Transform parent, List<Component> scope, List<Object> held)
        {
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (fields.TryGetValue(f.Name, out JsonElement v))
                    f.SetValue(asset, v.Deserialize(f.FieldType, EnumNames));
                else if (typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(asset, Placeholder(f, parent, scope, held));
            }
            return asset;
        }

        /// <summary>What Unity's loading puts in a serialized field that holds no object: "", an empty list, a new object.</summary>
        static object Loaded(Type type, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Serialized(type.GetGenericArguments()[0]) ? Activator.CreateInstance(type) : null;
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (depth > 7 || !type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(Type.EmptyTypes) == null
                || typeof(Delegate).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type) || type.Assembly == standIns)
                return null;
            object made = Activator.CreateInstance(type);
            foreach (FieldInfo f in SerializedFields(type))
                if (f.GetValue(made) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(made, Loaded(f.FieldType, depth + 1));
            return made;
        }

        /// <summary>Whether Unity serializes values of this type (a list of any other type stays null).</summary>
        static bool Serialized(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == standIns;
        }

        static GameObject Child(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        static Object Placeholder(FieldInfo f, Transform parent, List<Component> scope, List<Object> held)
        {
            if (Contained.Contains(f.DeclaringType.Name + "." + f.Name))
                parent = Child(f.Name + "_Holder", parent).transform;
            if ((f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || PrefabComponents.ContainsKey(f.Name))
                && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                GameObject prefab = Prefab(f.Name, f.FieldType == typeof(GameObject) ? null : f.FieldType);
                return f.FieldType == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(f.FieldType);
            }
            return Placeholder(f.Name, f.FieldType, parent, scope, held);
        }

        /// <summary>
        /// The scene's one object of a game type at the top of the scene (a manager, a panel) is reused, unless another
        /// field of the same owner holds it already; else (none, or several, as the top bar's labels) a new child.
        /// </summary>
        static Object Placeholder(string name, Type type, Transform parent, List<Component> scope, List<Object> held)
        {
            if (type == typeof(GameObject))
                return Child(name, parent);
            if (typeof(Transform).IsAssignableFrom(type))
                return Child(name, parent).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component[] top = scope.Where(c => c.GetType() == type && type.Assembly != standIns
                    && (c.transform.parent == null || c.transform.parent.parent == null)).ToArray();
                Component existing = top.Length == 1 && !held.Contains(top[0]) ? top[0] : null;
                if (existing != null || type.IsAbstract)
                    return existing;
                Component made = Child(name, parent).AddComponent(type);
                if (made is I2.Loc.Localize)
                    made.gameObject.AddComponent<UnityEngine.UI.Text>(); // a Localize sits on the text it localizes
                scope.Add(made);
                return made;
            }
            if (type == typeof(Sprite) || type == typeof(Object))
                return blankSprite ?? (blankSprite = new Sprite { name = "blank" });
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                return ScriptableObject.CreateInstance(type);
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                return (Object)Activator.CreateInstance(type);
            return null;
        }

        /// <summary>
        /// A blank prefab (an asset, not in the scene) carrying the component its users take from it; one a field name.
        /// The table's component wins over the field's type (a field typed as a base class).
        /// </summary>
        public static GameObject Prefab(string fieldName, Type component = null)
        {
            if (Prefabs.TryGetValue(fieldName, out GameObject prefab))
                return prefab;
            prefab = Prefabs[fieldName] = new GameObject(fieldName);
            Player.MakeAsset(prefab);
            if (PrefabComponents.TryGetValue(fieldName, out Type listed))
                component = listed;
            if (component != null)
                FillAll(new List<Component> { prefab.AddComponent(component) });
            return prefab;
        }
    }
}
