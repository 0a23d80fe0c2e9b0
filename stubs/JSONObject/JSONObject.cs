// Replacement for JSONObject (the Unity JSON object library, global namespace): a JSON tree; parsing and writing go through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public bool b;
	private double number;
	private bool isInteger;

	public float n => (float)number;
	public int i => (int)number;
	public double d => number;

	public bool IsNull => type == Type.NULL;
	public bool IsObject => type == Type.OBJECT;
	public bool IsArray => type == Type.ARRAY;
	public bool IsString => type == Type.STRING;
	public bool IsNumber => type == Type.NUMBER;
	public bool IsBool => type == Type.BOOL;
	public bool isContainer => type == Type.ARRAY || type == Type.OBJECT;
	public int Count => list == null ? -1 : list.Count;

	public JSONObject() { }
	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}
	public JSONObject(bool value) { type = Type.BOOL; b = value; }
	public JSONObject(int value) : this((long)value) { }
	public JSONObject(long value) { type = Type.NUMBER; number = value; isInteger = true; }
	public JSONObject(float value) : this(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)) { }
	public JSONObject(double value) { type = Type.NUMBER; number = value; }
	/// <summary>
	/// maxDepth, storeExcessLevels and strict are ignored, and Newtonsoft.Json parses the whole
	/// text at any depth. The library stops parsing at maxDepth and can keep the deeper levels as
	/// unparsed text.
	/// </summary>
	public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		if (string.IsNullOrWhiteSpace(text)) return;
		var token = JsonConvert.DeserializeObject<JToken>(text, ParseSettings);
		if (token != null) FromToken(token);
	}
	private JSONObject(JToken token) { FromToken(token); }
	private static readonly JsonSerializerSettings ParseSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

	public static JSONObject StringObject(string value) => new JSONObject { type = Type.STRING, str = value };

	private void FromToken(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
				foreach (var p in ((JObject)token).Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JTokenType.Array:
				type = Type.ARRAY; list = new List<JSONObject>();
				foreach (var item in (JArray)token) list.Add(new JSONObject(item));
				break;
			case JTokenType.Integer: type = Type.NUMBER; number = token.Value<double>(); isInteger = true; break;
			case JTokenType.Float: type = Type.NUMBER; number = token.Value<double>(); break;
			case JTokenType.Boolean: type = Type.BOOL; b = token.Value<bool>(); break;
			case JTokenType.Null: case JTokenType.Undefined: type = Type.NULL; break;
			default: type = Type.STRING; str = token.ToString(); break;
		}
	}

	private JToken ToToken()
	{
		switch (type)
		{
			case Type.OBJECT:
				var o = new JObject();
				for (int k = 0; k < list.Count; k++) o[keys[k]] = list[k] == null ? JValue.CreateNull() : list[k].ToToken();
				return o;
			case Type.ARRAY:
				var a = new JArray();
				foreach (var item in list) a.Add(item == null ? JValue.CreateNull() : item.ToToken());
				return a;
			case Type.NUMBER: return isInteger ? new JValue((long)number) : new JValue(number);
			case Type.BOOL: return new JValue(b);
			// A BAKED node is written here as a quoted JSON string. The library writes a baked
			// node's str verbatim, as raw JSON already serialized.
			case Type.STRING: case Type.BAKED: return new JValue(str);
			default: return JValue.CreateNull();
		}
	}

	#region Fields and items
	public void Add(JSONObject obj)
	{
		if (type != Type.ARRAY) { type = Type.ARRAY; list = list ?? new List<JSONObject>(); }
		list.Add(obj);
	}
	public void Add(bool value) => Add(new JSONObject(value));
	public void Add(int value) => Add(new JSONObject(value));
	public void Add(long value) => Add(new JSONObject(value));
	public void Add(float value) => Add(new JSONObject(value));
	public void Add(double value) => Add(new JSONObject(value));
	public void Add(string value) => Add(StringObject(value));

	public void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			if (type == Type.ARRAY) { keys = new List<string>(); for (int k = 0; k < list.Count; k++) keys.Add(k.ToString()); }
			else { keys = new List<string>(); list = new List<JSONObject>(); }
			type = Type.OBJECT;
		}
		keys.Add(name);
		list.Add(obj);
	}
	public void AddField(string name, bool value) => AddField(name, new JSONObject(value));
	public void AddField(string name, int value) => AddField(name, new JSONObject(value));
	public void AddField(string name, long value) => AddField(name, new JSONObject(value));
	public void AddField(string name, float value) => AddField(name, new JSONObject(value));
	public void AddField(string name, double value) => AddField(name, new JSONObject(value));
	public void AddField(string name, string value) => AddField(name, StringObject(value));

	public void SetField(string name, JSONObject obj)
	{
		int k = keys == null ? -1 : keys.IndexOf(name);
		if (k < 0) AddField(name, obj); else list[k] = obj;
	}
	public void SetField(string name, bool value) => SetField(name, new JSONObject(value));
	public void SetField(string name, int value) => SetField(name, new JSONObject(value));
	public void SetField(string name, long value) => SetField(name, new JSONObject(value));
	public void SetField(string name, float value) => SetField(name, new JSONObject(value));
	public void SetField(string name, double value) => SetField(name, new JSONObject(value));
	public void SetField(string name, string value) => SetField(name, StringObject(value));

	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		int k = keys.IndexOf(name);
		return k < 0 ? null : list[k];
	}
	public bool HasField(string name) => type == Type.OBJECT && keys.Contains(name);

	public JSONObject this[string name]
	{
		get => GetField(name);
		set => SetField(name, value);
	}
	public JSONObject this[int index]
	{
		get => list != null && index < list.Count ? list[index] : null;
		set { if (list != null && index < list.Count) list[index] = value; }
	}

	public void Clear()
	{
		type = Type.NULL; list = null; keys = null; str = null; b = false; number = 0; isInteger = false;
	}

	public JSONObject Clone() => new JSONObject(ToToken());
	#endregion

	public string Print(bool pretty = false) => ToToken().ToString(pretty ? Formatting.Indented : Formatting.None);
	public override string ToString() => Print();
	public string ToString(bool pretty) => Print(pretty);
}
