/*
 * Holds a JSON tree as nodes whose data is a Dictionary, a List, a string, a double, a bool or
 * null. The data setter keeps a NodeType in step with that data. CreateFromString builds the tree
 * recursively from a System.Text.Json document, and ToString writes it back through
 * Utf8JsonWriter. The string indexer and the asText, asInt and asBool setters change a node in
 * place, turning it into a dictionary or a scalar as needed. Any earlier value of another kind is
 * dropped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace RalneTor
{
	/// <summary>
	/// A JSON value: a dictionary, a list, text, a number, a bool or null. Reading a key that is not
	/// there adds it as a null node, so values can be set through the indexer (node["a"].asInt = 1).
	/// </summary>
	public class JSONNode
	{
		/// <summary>
		/// Only ever set through data, so it always matches the runtime type of _data.
		/// </summary>
		private NodeType _type = NodeType.NULL;
		private object _data;

		/// <summary>
		/// Returns a new node on every read, so changes to one are never shared.
		/// </summary>
		public static JSONNode empty { get { return new JSONNode(); } }

		/// <summary>
		/// The value: a Dictionary, a List, a string, a double, a bool, or null for a null node.
		/// </summary>
		public object data
		{
			get { return _data; }
			set
			{
				_data = value;
				// Any other value is typed NUMBER; asInt and Write then cast it to double.
				if (value == null) _type = NodeType.NULL;
				else if (value is Dictionary<string, JSONNode>) _type = NodeType.DICTIONARY;
				else if (value is List<JSONNode>) _type = NodeType.LIST;
				else if (value is string) _type = NodeType.TEXT;
				else if (value is bool) _type = NodeType.BOOL;
				else _type = NodeType.NUMBER;
			}
		}

		public JSONNode this[string key]
		{
			get
			{
				// On a node that is not a dictionary, this replaces the data with an empty
				// dictionary. Even reading a key from a list or number node therefore discards its
				// old value.
				var dictionary = AsDictionary();
				JSONNode node;
				if (!dictionary.TryGetValue(key, out node))
				{
					node = new JSONNode();
					dictionary[key] = node;
				}
				return node;
			}
			// A null value is stored as a null node, so the key always holds a node.
			set { AsDictionary()[key] = value ?? new JSONNode(); }
		}

		public Dictionary<string, JSONNode> dictionaryValues
		{
			// For any other type a fresh empty dictionary is returned, and adding to it does not
			// change the node.
			get { return _type == NodeType.DICTIONARY ? (Dictionary<string, JSONNode>)_data : new Dictionary<string, JSONNode>(); }
		}

		public bool PropertyExists(string key)
		{
			// Unlike the indexer, this check never adds the key or changes the node.
			return _type == NodeType.DICTIONARY && ((Dictionary<string, JSONNode>)_data).ContainsKey(key);
		}

		public string asText
		{
			// Formats with the invariant culture. Example: 2.5 gives "2.5" and true gives "True".
			get { return _data == null ? null : System.Convert.ToString(_data, CultureInfo.InvariantCulture); }
			set { data = value; }
		}

		public int asInt
		{
			get
			{
				// A number is truncated toward zero (2.9 gives 2, -2.9 gives -2). Text is parsed
				// as an integer, so "2.5", like any other type, gives 0.
				if (_type == NodeType.NUMBER) return (int)(double)_data;
				int result;
				return _type == NodeType.TEXT && int.TryParse((string)_data, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
			}
			// Stored as a double so the node is typed NUMBER.
			set { data = (double)value; }
		}

		public bool asBool
		{
			// Only a bool or the exact text "true" reads as true; "True" or a number gives false.
			get { return _type == NodeType.BOOL ? (bool)_data : _type == NodeType.TEXT && (string)_data == "true"; }
			set { data = value; }
		}

		private Dictionary<string, JSONNode> AsDictionary()
		{
			if (_type != NodeType.DICTIONARY)
			{
				// Assigning through the data setter also sets the type to DICTIONARY.
				data = new Dictionary<string, JSONNode>();
			}
			return (Dictionary<string, JSONNode>)_data;
		}

		/// <summary>
		/// An empty string gives an empty node; text that is not JSON gives null.
		/// </summary>
		public static JSONNode CreateFromString(string json)
		{
			// Both null and "" give a null node rather than null.
			if (string.IsNullOrEmpty(json))
			{
				return new JSONNode();
			}
			try
			{
				// The tree is copied into nodes before the document is disposed at the end of the
				// using block.
				using (var document = JsonDocument.Parse(json))
				{
					return FromElement(document.RootElement);
				}
			}
			catch (JsonException)
			{
				// Callers must test the result for null before indexing into it.
				return null;
			}
		}

		private static JSONNode FromElement(JsonElement element)
		{
			var node = new JSONNode();
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, JSONNode>();
					foreach (var property in element.EnumerateObject())
					{
						// If a property name repeats, assignment keeps the last value.
						dictionary[property.Name] = FromElement(property.Value);
					}
					node.data = dictionary;
					break;
				case JsonValueKind.Array:
					var list = new List<JSONNode>();
					foreach (var item in element.EnumerateArray())
					{
						list.Add(FromElement(item));
					}
					node.data = list;
					break;
				case JsonValueKind.String: node.data = element.GetString(); break;
				// Every number becomes a double, so integers beyond 2^53 lose precision.
				case JsonValueKind.Number: node.data = element.GetDouble(); break;
				case JsonValueKind.True: node.data = true; break;
				case JsonValueKind.False: node.data = false; break;
			}
			// A JSON null falls through the switch and leaves a null node.
			return node;
		}

		public override string ToString()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream))
				{
					Write(writer);
				}
				// The writer is disposed, and so flushed, before the stream is read, so the bytes
				// are complete.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private void Write(Utf8JsonWriter writer)
		{
			switch (_type)
			{
				case NodeType.DICTIONARY:
					writer.WriteStartObject();
					foreach (var pair in (Dictionary<string, JSONNode>)_data)
					{
						// Keys are written in the dictionary's enumeration order.
						writer.WritePropertyName(pair.Key);
						pair.Value.Write(writer);
					}
					writer.WriteEndObject();
					break;
				case NodeType.LIST:
					writer.WriteStartArray();
					foreach (var item in (List<JSONNode>)_data)
					{
						item.Write(writer);
					}
					writer.WriteEndArray();
					break;
				case NodeType.TEXT: writer.WriteStringValue((string)_data); break;
				case NodeType.NUMBER: writer.WriteNumberValue((double)_data); break;
				case NodeType.BOOL: writer.WriteBooleanValue((bool)_data); break;
				// The NULL type, and any other, writes null.
				default: writer.WriteNullValue(); break;
			}
		}
	}
}
