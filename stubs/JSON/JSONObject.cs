// Stand-in for the JSONObject library (global class JSONObject): a small working replacement.
// A node is NULL, STRING, NUMBER, OBJECT, ARRAY or BOOL; an object keeps its keys in insertion order
// (keys and list are parallel lists). Parsing and printing are handed to Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;      // raw (unescaped) text of a STRING node
	public float n;         // value of a NUMBER node
	public long i;          // the same value as a whole number
	bool useInt;            // the number is a whole number: printed from i
	public bool b;

	public JSONObject() : this(Type.OBJECT) { }

	public JSONObject(Type _type)
	{
		type = _type;
		if (_type == Type.OBJECT || _type == Type.ARRAY) list = new List<JSONObject>();
		if (_type == Type.OBJECT) keys = new List<string>();
	}

	// Parses _text; text that is empty or not JSON gives a NULL node.
	public JSONObject(string _text, int _maxDepth = -2, bool _storeExcessLevels = false, bool _bigNumbersAsStrings = false)
	{
		JSONObject o = Parse(_text);
		type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; i = o.i; useInt = o.useInt; b = o.b;
	}

	public static JSONObject Create(string _text, int _maxDepth = -2, bool _storeExcessLevels = false, bool _bigNumbersAsStrings = false)
	{
		return Parse(_text);
	}

	static JSONObject Str(string _s) { return new JSONObject(Type.STRING) { str = _s }; }

	static JSONObject Number(long _v) { return new JSONObject(Type.NUMBER) { n = _v, i = _v, useInt = true }; }
	static JSONObject Number(double _v) { return new JSONObject(Type.NUMBER) { n = (float)_v, i = (long)_v }; }

	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsString { get { return type == Type.STRING; } }
	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsArray { get { return type == Type.ARRAY; } }
	public bool IsBool { get { return type == Type.BOOL; } }

	// Appends to an array; a NULL node becomes an array.
	public void Add(JSONObject _o)
	{
		if (type == Type.NULL) { type = Type.ARRAY; list = new List<JSONObject>(); }
		list.Add(_o ?? new JSONObject(Type.NULL));
	}
	public void Add(string _v) { Add(_v == null ? null : Str(_v)); }

	// Appends _key even when it is there already; a NULL node becomes an object.
	public void AddField(string _key, JSONObject _o)
	{
		if (type == Type.NULL) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
		keys.Add(_key);
		list.Add(_o ?? new JSONObject(Type.NULL));
	}
	public void AddField(string _key, string _v) { AddField(_key, _v == null ? new JSONObject(Type.NULL) : Str(_v)); }
	public void AddField(string _key, int _v) { AddField(_key, Number(_v)); }
	public void AddField(string _key, float _v) { AddField(_key, Number((double)_v)); }

	public void RemoveField(string _key)
	{
		int at = keys == null ? -1 : keys.IndexOf(_key);
		if (at < 0) return;
		keys.RemoveAt(at);
		list.RemoveAt(at);
	}

	public bool HasField(string _key) { return keys != null && keys.Contains(_key); }

	// The value of the first _key, or null when missing.
	public JSONObject GetField(string _key)
	{
		int at = keys == null ? -1 : keys.IndexOf(_key);
		return at < 0 ? null : list[at];
	}

	// Typed getters: the value is set only when the field holds that kind of value.
	public void GetField(ref string _v, string _key) { JSONObject o = GetField(_key); if (o != null && o.IsString) _v = o.str; }
	public void GetField(ref bool _v, string _key) { JSONObject o = GetField(_key); if (o != null && o.IsBool) _v = o.b; }
	public void GetField(ref int _v, string _key) { JSONObject o = GetField(_key); if (o != null && o.IsNumber) _v = (int)o.i; }
	public void GetField(ref float _v, string _key) { JSONObject o = GetField(_key); if (o != null && o.IsNumber) _v = o.n; }

	// String fields as text, other values as printed.
	public Dictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		for (int k = 0; keys != null && k < keys.Count; k++)
			d[keys[k]] = list[k].IsString ? list[k].str : list[k].Print();
		return d;
	}

	public override string ToString() { return Print(); }

	public string Print(bool _pretty = false)
	{
		StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
		using (JsonTextWriter w = new JsonTextWriter(sw))
		{
			w.Formatting = _pretty ? Formatting.Indented : Formatting.None;
			Write(w);
		}
		return sw.ToString();
	}

	void Write(JsonWriter _w)
	{
		switch (type)
		{
			case Type.STRING: _w.WriteValue(str); break;
			case Type.BOOL: _w.WriteValue(b); break;
			case Type.NUMBER:
				_w.WriteRawValue(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.ARRAY:
				_w.WriteStartArray();
				foreach (JSONObject o in list) o.Write(_w);
				_w.WriteEndArray();
				break;
			case Type.OBJECT:
				_w.WriteStartObject();
				for (int k = 0; k < keys.Count; k++) { _w.WritePropertyName(keys[k]); list[k].Write(_w); }
				_w.WriteEndObject();
				break;
			default: _w.WriteNull(); break;
		}
	}

	static JSONObject Parse(string _text)
	{
		if (string.IsNullOrEmpty(_text)) return new JSONObject(Type.NULL);
		try
		{
			using (JsonTextReader r = new JsonTextReader(new StringReader(_text)))
			{
				r.DateParseHandling = DateParseHandling.None;
				r.FloatParseHandling = FloatParseHandling.Double;
				if (!r.Read()) return new JSONObject(Type.NULL);
				JSONObject o = Read(r);
				if (r.Read()) throw new JsonReaderException("Text after the value");
				return o;
			}
		}
		catch (JsonException)
		{
			return new JSONObject(Type.NULL);
		}
	}

	static JSONObject Read(JsonTextReader _r)
	{
		switch (_r.TokenType)
		{
			case JsonToken.StartObject:
				JSONObject o = new JSONObject(Type.OBJECT);
				while (Next(_r) != JsonToken.EndObject)
				{
					string key = (string)_r.Value;
					Next(_r);
					o.AddField(key, Read(_r));
				}
				return o;
			case JsonToken.StartArray:
				JSONObject a = new JSONObject(Type.ARRAY);
				while (Next(_r) != JsonToken.EndArray) a.Add(Read(_r));
				return a;
			case JsonToken.String: return Str((string)_r.Value);
			case JsonToken.Boolean: return new JSONObject(Type.BOOL) { b = (bool)_r.Value };
			case JsonToken.Integer:
				if (_r.Value is long l) return Number(l);
				return Number((double)(System.Numerics.BigInteger)_r.Value);
			case JsonToken.Float: return Number((double)_r.Value);
			case JsonToken.Null:
			case JsonToken.Undefined: return new JSONObject(Type.NULL);
			default: throw new JsonReaderException("Unexpected token " + _r.TokenType);
		}
	}

	static JsonToken Next(JsonTextReader _r)
	{
		if (!_r.Read()) throw new JsonReaderException("Unexpected end of text");
		return _r.TokenType;
	}
}
