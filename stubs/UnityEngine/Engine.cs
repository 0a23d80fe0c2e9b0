// Stand-in for the Unity engine's player loop: object registry, lifecycle messages found by reflection, coroutines, Invoke,
// Instantiate/Destroy, scene loading and the blank placeholders that stand in for unwritten scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner; internal IEnumerator root; internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait; internal float resumeAt; internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
	public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
	public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress => isDone ? 1f : 0f;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class Engine
	{
		internal const int MaxBlankDepth = 3;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal sealed class Invoker { public MonoBehaviour owner; public string method; public float at, repeat; }
		internal static readonly List<Invoker> invokes = new List<Invoker>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
		static readonly List<string> sceneOrder = new List<string>();
		internal static string activeScene = "", pendingScene;
		internal static bool quit;

		internal static GameObject[] Live() => objects.Where(g => !g.destroyed).ToArray();
		static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToArray();

		#region reflection
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		// The methods of that name declared by the most-derived type that declares any, private or not.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			found = new MethodInfo[0];
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters).ToArray();
				if (ms.Length > 0) { found = ms; break; }
			}
			return methods[(type, name)] = found;
		}
		// Calls a method by name with an optional argument; true when there was such a method. Exceptions are logged, as Unity does.
		internal static bool Call(object target, string name, object arg, out object result)
		{
			result = null;
			var ms = Methods(target.GetType(), name);
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault();
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}
		internal static object Call(object target, string name) { Call(target, name, null, out var r); return r; }
		internal static object Invoke(MonoBehaviour target, string name, object arg)
		{
			if (!Call(target, name, arg, out var r)) Debug.LogError($"Method '{name}' not found on {target.GetType().Name}");
			return r;
		}
		internal static void SendMessage(IEnumerable<GameObject> gos, string name, object arg, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in gos.Where(g => g.activeInHierarchy).ToArray()) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) any |= Call(mb, name, arg, out _);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
		}
		#endregion

		#region components and activation
		static int requiring; // RequireComponent nesting, bounded against cycles
		internal static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(Transform);

		internal static Component AddComponent(GameObject go, Type type, int depth)
		{
			if (type == typeof(Transform)) return go.transform;
			if (!CanAdd(type)) { Debug.LogError($"AddComponent: can't add a component of type {type}"); return null; }
			if (requiring < 4)
			{
				requiring++;
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (t != null && CanAdd(t) && !go.components.Any(t.IsInstanceOfType)) AddComponent(go, t, depth);
				requiring--;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			if (depth >= 0 && depth < MaxBlankDepth) FillFields(c, depth);
			if (c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		// Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's active state.
		static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			var active = mb.gameObject.activeInHierarchy;
			if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.destroyed) return;
			bool should = active && mb.enabledFlag;
			if (should && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
			else if (!should && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			if (!active) StopCoroutines(mb, c => true);
		}
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy == wasActive) return;
			foreach (var g in go.Tree()) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(mb);
		}
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			var was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActiveChanged(go, was);
		}
		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (b is MonoBehaviour mb && b.gameObject != null) Refresh(mb);
		}
		#endregion

		#region blank placeholders
		static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		// The fields an instance's copy carries: a game script's serialized fields, and all the fields of stand-in types.
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsStub(t) ? !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f)) yield return f;
		}
		static bool IsStub(Type t) => t.Assembly == typeof(Engine).Assembly;

		// What the unwritten scenes lay out where the code depends on it (Resources/StandIn/SceneLayout.json):
		// "OwnerType.field": "Path/Under/Owner" or {"path", "name" (of the object), "set": {"field": value} (of the component made),
		// "children": [{"name", "add": component type (or a list, as "add"), "set", "children": [its own, alike]}], "count": objects of an array or list, or "names": [theirs] ("fill": true: made at the owner's depth, fields filled), "parts": {"PathPart": [component types]},
		// "add": [component types, or {"add", "set"}, on the object made], "click": "Type.Method" (its button's onClick), "layer": "UI" (its layer), "whole": true (no other component), "active": false (starts hidden), "fill": true (made at the
		// owner's depth, its fields filled), "on": "field" (the component goes on the object of the owner's field declared before)};
		// a "set" string for a GameObject field is a prefab's Resources path, "." the component's own object's; "." puts the component on the owner's own object; "^" takes the one above it; null leaves the field unset.
		// "Prefabs/Path": {"add": [...], "children": [...]} lays out an unwritten prefab that Resources.Load gives; "Type": {"name", "children": [...]} the scene object that holds that registered controller.
		static Newtonsoft.Json.Linq.JObject layout;
		static Newtonsoft.Json.Linq.JToken Layout(Component owner, FieldInfo f)
		{
			if (layout == null)
			{
				var file = System.IO.Path.Combine(EngineHost.ResourcesRoot, "StandIn", "SceneLayout.json");
				layout = System.IO.File.Exists(file) ? Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(file)) : new Newtonsoft.Json.Linq.JObject();
			}
			return owner == null ? null : layout[owner.GetType().Name + "." + f.Name];
		}
		internal static Newtonsoft.Json.Linq.JToken Layout(string key) { Layout(null, null); return layout[key]; }
		// The project's script execution order (its "ScriptExecutionOrder": {"Type": n}; 0 for the rest): who starts first.
		static int ExecutionOrder(MonoBehaviour mb) => (int?)Layout("ScriptExecutionOrder")?[mb.GetType().Name] ?? 0;
		// A new blank object for a field, under the owner or where the layout puts it (a prefab's blanks are prefab parts too).
		static Component Placed(Component owner, FieldInfo f, int depth)
		{
			var entry = Layout(owner, f);
			if (entry != null && entry.Type == Newtonsoft.Json.Linq.JTokenType.Null) return null;
			if ((string)(entry as Newtonsoft.Json.Linq.JValue) == "^") return owner.transform.parent?.gameObject.GetComponentInParent(f.FieldType);
			if ((string)(entry as Newtonsoft.Json.Linq.JValue) == ".") return f.FieldType == typeof(GameObject) ? owner.transform : owner.gameObject.GetComponent(f.FieldType) ?? owner.gameObject.AddComponent(f.FieldType);
			var obj = entry as Newtonsoft.Json.Linq.JObject;
			if (obj?["on"] != null)
			{
				var other = owner.GetType().GetField((string)obj["on"], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
				var on = (other as Component)?.gameObject ?? (GameObject)other;
				if (f.FieldType == typeof(GameObject)) return on.transform;
				// Added there with only the fields its "set" gives (no blank parts of its own among the object's children).
				int depthWas = on.blankDepth;
				on.blankDepth = -1;
				var added = on.GetComponent(f.FieldType) ?? on.AddComponent(f.FieldType);
				on.blankDepth = depthWas;
				return Set(added, obj);
			}
			var path = obj == null ? (string)entry : (string)obj["path"];
			var at = owner.transform;
			// A path part the owner already holds (another field's object of that name) is that object, as in the scene's one hierarchy.
			if (!string.IsNullOrEmpty(path)) foreach (var part in path.Split('/'))
			{
				var g = at.children.FirstOrDefault(c => c.gameObject.name == part)?.gameObject;
				if (g == null) { g = GameObject.Blank(part, depth + 1, owner.gameObject.isPrefab); g.transform.SetParent(at, false); }
				at = g.transform; Add(g, obj?["parts"]?[part]);
			}
			var made = GameObject.Blank((string)obj?["name"] ?? f.Name, (bool?)obj?["fill"] == true ? depth : depth + 1, owner.gameObject.isPrefab);
			made.transform.SetParent(at, false);
			made.activeSelfFlag = (bool?)obj?["active"] ?? true;
			Add(made, obj?["add"]);
			Children(made, obj);
			// "whole": true: the object and its children hold just what the layout gives them, no other asked-for component.
			if ((bool?)obj?["whole"] == true) foreach (var g in made.Tree()) g.blankDepth = -1;
			if (f.FieldType == typeof(GameObject)) return made.transform;
			return Set(f.FieldType == typeof(Transform) ? made.transform : made.GetComponent(f.FieldType) ?? made.AddComponent(f.FieldType), obj);
		}
		// The layout's "children": [{"name", "add": component type or a list, "set", "click", "layer", "children"}] under a blank object, and its own "click" and "layer".
		internal static void Children(GameObject made, Newtonsoft.Json.Linq.JToken entry)
		{
			Layer(made, entry);
			Click(made, entry);
			foreach (Newtonsoft.Json.Linq.JObject child in (entry as Newtonsoft.Json.Linq.JObject)?["children"] ?? new Newtonsoft.Json.Linq.JArray())
			{
				var g = GameObject.Blank((string)child["name"], made.blankDepth, made.isPrefab);
				g.transform.SetParent(made.transform, false);
				if (child["add"] is Newtonsoft.Json.Linq.JArray several) Add(g, several); else if (child["add"] != null) Set(g.AddComponent(TypeNamed((string)child["add"])), child);
				Children(g, child);
			}
		}
		// The layout's "layer": "UI", the object's layer by name, as the scene sets it (what NGUITools.AddChild puts under it takes it too).
		static void Layer(GameObject g, Newtonsoft.Json.Linq.JToken entry)
		{
			var layer = (string)(entry as Newtonsoft.Json.Linq.JObject)?["layer"];
			if (layer != null) g.layer = LayerMask.NameToLayer(layer);
		}
		// The layout's "click": "Type.Method", what the scene's UIButton.onClick names: a tap on the object calls that method of
		// the nearest such script at or above the tapped button (a prefab's copies each call their own).
		static void Click(GameObject g, Newtonsoft.Json.Linq.JToken entry)
		{
			var target = (string)(entry as Newtonsoft.Json.Linq.JObject)?["click"];
			if (target == null) return;
			var type = TypeNamed(target.Substring(0, target.LastIndexOf('.')));
			var method = target.Substring(target.LastIndexOf('.') + 1);
			var button = g.GetComponent<UIButton>() ?? g.AddComponent<UIButton>();
			EventDelegate.Add(button.onClick, () => Call(UIButton.current.gameObject.GetComponentInParent(type), method));
		}
		static Type TypeNamed(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
		// A component type, or {"add": type, "set"} for one with its fields set.
		internal static void Add(GameObject g, Newtonsoft.Json.Linq.JToken types)
		{
			foreach (var t in types ?? new Newtonsoft.Json.Linq.JArray())
				if (t is Newtonsoft.Json.Linq.JObject o) Set(g.AddComponent(TypeNamed((string)o["add"])), o); else g.AddComponent(TypeNamed((string)t));
		}
		// The layout's "set": {"field": value} on a component.
		static Component Set(Component c, Newtonsoft.Json.Linq.JObject entry)
		{
			if (entry?["set"] is Newtonsoft.Json.Linq.JObject set)
				foreach (var p in set.Properties())
				{
					var field = c.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// A stand-in component's property (a collider's size: {"x", "y", "z"}) takes the value as it is.
					if (field == null) { var property = c.GetType().GetProperty(p.Name); property.SetValue(c, p.Value.ToObject(property.PropertyType)); continue; }
					if (p.Value is Newtonsoft.Json.Linq.JObject part) { field.SetValue(c, Part(c, p.Name, field.FieldType, part)); continue; }
					if ((string)p.Value == ".") { field.SetValue(c, c.GetComponent(field.FieldType)); continue; }
					if (field.FieldType == typeof(GameObject)) { field.SetValue(c, Resources.Load((string)p.Value)); continue; }
					field.SetValue(c, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string)p.Value) : p.Value.ToObject(field.FieldType));
				}
			return c;
		}
		// An object-valued "set": {"add": component type, "set"} makes a blank object (a prefab too) under the component, with that component.
		static object Part(Component c, string name, Type type, Newtonsoft.Json.Linq.JObject part)
		{
			var g = GameObject.Blank(name, 1, c.gameObject.isPrefab);
			g.transform.SetParent(c.transform, false);
			if (part["add"] != null) Set(g.AddComponent(TypeNamed((string)part["add"])), part);
			return type == typeof(GameObject) ? g : type == typeof(Transform) ? g.transform : (object)g.GetComponent(type);
		}
		// A serialized array or list: the layout's {"count": n} blank objects (of the element's component), or one for each of its "names", else empty.
		static Array Row(Component owner, FieldInfo f, Type element, int depth)
		{
			var entry = Layout(owner, f) as Newtonsoft.Json.Linq.JObject;
			var names = entry?["names"];
			var row = Array.CreateInstance(element, (int?)entry?["count"] ?? names?.Count() ?? 0);
			for (int i = 0; i < row.Length; i++)
			{
				// "fill": true gives the row's objects their own fields even at the owner's depth limit.
				var g = GameObject.Blank((string)names?[i] ?? f.Name + i, (bool?)entry?["fill"] == true ? depth : depth + 1, owner.gameObject.isPrefab);
				g.transform.SetParent(owner.transform, false);
				row.SetValue(element == typeof(GameObject) ? g : element == typeof(Transform) ? g.transform : (object)g.AddComponent(element), i);
			}
			return row;
		}
		static object BlankValue(Component owner, FieldInfo f, int depth)
		{
			var t = f.FieldType;
			bool refsAllowed = !f.IsDefined(typeof(HideInInspector), true);
			if (t == typeof(string)) return "";
			if (t.IsArray) return Row(owner, f, t.GetElementType(), depth);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t, Row(owner, f, t.GetGenericArguments()[0], depth));
			if (!refsAllowed) return null;
			if (t == typeof(GameObject)) return Placed(owner, f, depth)?.gameObject;
			if (t == typeof(Transform) || CanAdd(t)) return Placed(owner, f, depth);
			if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
			{ var a = (Object)Activator.CreateInstance(t); a.name = f.Name; return a; }
			if (t.IsClass && !IsStub(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}
		// Gives each null serialized field of a game script what the unwritten scene or prefab would have given it.
		static void FillFields(Component c, int depth)
		{
			if (IsStub(c.GetType())) return;
			foreach (var f in Fields(c.GetType()))
			{
				var value = f.GetValue(c); // an empty list the script starts with is what the scene's row replaces
				if (IsStub(f.DeclaringType) || f.FieldType.IsValueType || value != null && !(value is System.Collections.ICollection row && row.Count == 0 && Layout(c, f) != null)) continue;
				try { var v = BlankValue(c, f, depth); if (v != null) f.SetValue(c, v); }
				catch (Exception e) { Debug.LogWarning($"blank {c.GetType().Name}.{f.Name}: {(e.InnerException ?? e).Message}"); }
			}
		}
		#endregion

		#region instantiate and destroy
		internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) { var a = original.CloneAsset(); a.name = original.name + "(Clone)"; return a; }
			var map = new Dictionary<object, object>();
			// A copy made by Instantiate is a prefab's (a whole asset): its blanks count their depth from its own root, as a
			// Resources.Load prefab's do, not from where the scene happened to reference the original.
			var clone = CloneTree(srcGo, map, true, srcGo.blankDepth >= 0 ? 1 - srcGo.blankDepth : 0);
			foreach (var kv in map.ToArray()) if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			// Parts the original lacked only for its depth there are filled at the copy's own depth.
			foreach (var c in map.Values.OfType<Component>().ToArray()) if (c.gameObject.blankDepth >= 0 && c.gameObject.blankDepth < MaxBlankDepth && !(c is Transform)) FillFields(c, c.gameObject.blankDepth);
			clone.name = srcGo.name + "(Clone)";
			var st = srcGo.transform; var ct = clone.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (parent != null) ct.SetParent(parent, worldStays);
			if (pos.HasValue) ct.position = pos.Value;
			if (rot.HasValue) ct.rotation = rot.Value;
			clone.activeSelfFlag = srcGo.activeSelfFlag;
			ActiveChanged(clone, false);
			return original is Component ? (Object)map[original] : clone;
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, bool root, int shift)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, blankDepth = src.blankDepth < 0 ? -1 : Math.Max(0, src.blankDepth + shift), activeSelfFlag = !root && src.activeSelfFlag };
			map[src] = g; map[src.transform] = g.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(g); g.components.Add(n); map[c] = n;
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
			}
			foreach (var child in src.transform.children)
			{
				var cg = CloneTree(child.gameObject, map, false, shift);
				cg.transform.SetParent(g.transform, false);
				cg.transform.localPosition = child.localPosition; cg.transform.localRotation = child.localRotation; cg.transform.localScale = child.localScale;
			}
			return g;
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Array arr && !(v is string))
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) list.Add(Remap(x, map));
				return list;
			}
			return v;
		}
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void Destroyed(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			invokes.RemoveAll(i => i.owner == mb);
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				var tree = go.Tree().ToArray();
				go.transform.parent?.children.Remove(go.transform);
				foreach (var g in tree) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				foreach (var g in tree)
				{
					foreach (var c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb) { if (mb.awoken) Call(mb, "OnDestroy"); Destroyed(mb); }
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
					Destroyed(mb);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}
		static void ProcessDestroys()
		{
			var due = toDestroy.Where(kv => kv.Value <= Time.time).ToArray();
			foreach (var kv in due) { toDestroy.Remove(kv); DestroyNow(kv.Key); }
		}
		internal static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		#endregion

		#region find
		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			var parts = name.Trim('/').Split('/');
			foreach (var g in Live())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				var t = g.transform; int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.gameObject.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			// An object the unwritten scene would hold: a blank root of that name.
			return activeScene != "" && parts.Length == 1 && name != "" ? GameObject.Blank(name, 0, false) : null;
		}
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			var live = Live().Where(g => g.activeInHierarchy);
			if (type == typeof(GameObject)) return live;
			return live.SelectMany(g => g.components).Where(type.IsInstanceOfType);
		}
		#endregion

		#region coroutines and invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, method = method };
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; break; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (!more) { c.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
				c.wait = y;
				if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
				return;
			}
			routines.Remove(c);
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in routines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; routines.Remove(c); }
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case Coroutine co: return co.done;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
		static void ResumeRoutines(bool endOfFrame)
		{
			foreach (var c in routines.ToArray())
				if (!c.done && (c.owner == null ? StopAll(c) : Ready(c, endOfFrame))) Advance(c);
		}
		static bool StopAll(Coroutine c) { c.done = true; routines.Remove(c); return false; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
			=> invokes.Add(new Invoker { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.time < i.at || !invokes.Contains(i)) continue;
				if (i.repeat <= 0) invokes.Remove(i); else i.at += i.repeat;
				Invoke(i.owner, i.method, null);
			}
		}
		#endregion

		#region frame loop and scenes
		internal static void Step(float dt)
		{
			Time.Advance(dt);
			ProcessScene();
			foreach (var mb in Behaviours().Where(b => !b.started).OrderBy(ExecutionOrder))
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
				}
			var all = Behaviours();
			foreach (var mb in all) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
			foreach (var mb in all) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
			Contacts();
			RunInvokes();
			ResumeRoutines(false);
			foreach (var mb in Behaviours()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			ResumeRoutines(true);
			ProcessDestroys();
			ProcessScene();
		}

		// Physics, as far as the game drags things onto others: an object whose scripts take OnTriggerEnter/OnCollisionEnter
		// meets each enabled box collider of its own layer whose box (x, y) holds its position; Enter and Exit go to that object's
		// scripts. Layers meet only themselves: the UI's layer (NGUI's, under its own camera) doesn't touch the world's colliders.
		static readonly HashSet<(GameObject, Collider)> touching = new HashSet<(GameObject, Collider)>();
		static void Contacts()
		{
			var live = Live().Where(g => g.activeInHierarchy).ToArray();
			var boxes = live.SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled)
				.Select(c => (box: c, centre: c.transform.position + c.center, half: Vector3.Scale(c.transform.lossyScale, c.size) * 0.5f)).ToArray();
			foreach (var g in live)
			{
				var scripts = g.components.OfType<MonoBehaviour>().Where(mb => Methods(mb.GetType(), "OnTriggerEnter").Length > 0 || Methods(mb.GetType(), "OnCollisionEnter").Length > 0).ToArray();
				if (scripts.Length == 0) continue;
				var at = g.transform.position;
				foreach (var (box, centre, half) in boxes)
				{
					if (box.gameObject == g || box.gameObject.layer != g.layer) continue;
					var d = at - centre;
					bool inside = Mathf.Abs(d.x) <= Mathf.Abs(half.x) && Mathf.Abs(d.y) <= Mathf.Abs(half.y);
					if (inside == touching.Contains((g, box))) continue;
					if (inside) touching.Add((g, box)); else touching.Remove((g, box));
					foreach (var mb in scripts)
					{
						Call(mb, inside ? "OnTriggerEnter" : "OnTriggerExit", box, out _);
						Call(mb, inside ? "OnCollisionEnter" : "OnCollisionExit", new Collision { collider = box }, out _);
					}
				}
			}
			touching.RemoveWhere(t => t.Item1.destroyed || t.Item2.destroyed);
		}

		internal static void RegisterScene(string name, Type[] components)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = components;
		}
		internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;
		internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
		static void ProcessScene()
		{
			var name = pendingScene;
			if (name == null) return;
			pendingScene = null;
			// Objects the host made before the first scene count as part of it: only a loaded scene is unloaded.
			if (activeScene != "") foreach (var g in Live()) if (g.transform.parent == null && !g.keep) DestroyNow(g);
			toDestroy.RemoveAll(kv => kv.Key == null);
			activeScene = name;
			Time.levelLoadTime = Time.time;
			if (!scenes.TryGetValue(name, out var types)) { Debug.LogWarning($"Scene '{name}' is not registered"); types = new Type[0]; }
			// All scene objects exist, with their fields filled, before any Awake, as in a loaded scene.
			var built = types.Select(t => { var g = GameObject.Blank(t == typeof(UIRoot) ? "UI Root" : (string)Layout(t.Name)?["name"] ?? t.Name, 0, false); // NGUI names its root "UI Root"
				 g.activeSelfFlag = false; g.AddComponent(t); Children(g, Layout(t.Name)); return g; }).ToArray();
			foreach (var g in built) g.activeSelfFlag = true;
			foreach (var g in built) ActiveChanged(g, false);
			SceneManagement.SceneManager.RaiseLoaded(name);
		}
		#endregion
	}
}
