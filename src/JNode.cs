using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// A JSON node: an object of named fields, an array or a single value. System.Text.Json does the
/// parsing and the writing.
/// </summary>
public class JNode
{
	JsonNode m_Node;

	/// <summary>
	/// An empty object node, to be filled with AddField.
	/// </summary>
	public JNode()
	{
		m_Node = new JsonObject();
	}

	/// <summary>
	/// A string value node, e.g. one element of an array field.
	/// </summary>
	public JNode(string value)
	{
		m_Node = JsonValue.Create(value);
	}

	JNode(JsonNode node)
	{
		m_Node = node;
	}

	/// <summary>
	/// Parses a JSON text; null when the text is not JSON.
	/// </summary>
	public static JNode Parse(string json)
	{
		if(json == null)
		{
			return null;
		}
		try
		{
			return new JNode(JsonNode.Parse(json));
		}
		catch(JsonException)
		{
			return null;
		}
	}

	/// <summary>
	/// Adding a key that is already there replaces its value.
	/// </summary>
	public void AddField(string key, string value)
	{
		((JsonObject)m_Node)[key] = value;
	}

	public void AddField(string key, int value)
	{
		((JsonObject)m_Node)[key] = value;
	}

	/// <summary>
	/// Sends the nodes as an array.
	/// </summary>
	public void AddField(string key, List<JNode> values)
	{
		JsonArray array = new JsonArray();
		foreach(JNode n in values)
		{
			array.Add(n.m_Node);
		}
		((JsonObject)m_Node)[key] = array;
	}

	/// <summary>
	/// The field as text (a number as its digits); null when the field is missing or null.
	/// </summary>
	public string GetValue(string key)
	{
		JsonObject obj = m_Node as JsonObject;
		JsonNode value;
		if(obj == null || !obj.TryGetPropertyValue(key, out value))
		{
			return null;
		}
		return ValueText(value);
	}

	/// <summary>
	/// The elements of an array field; empty when the field is missing or not an array.
	/// </summary>
	public List<JNode> GetChildrenOf(string key)
	{
		List<JNode> children = new List<JNode>();
		JsonObject obj = m_Node as JsonObject;
		JsonNode value;
		if(obj != null && obj.TryGetPropertyValue(key, out value) && value is JsonArray)
		{
			foreach(JsonNode child in (JsonArray)value)
			{
				children.Add(new JNode(child));
			}
		}
		return children;
	}

	/// <summary>
	/// The fields as a URL query ("a=1&b=x"): an array field repeats its key once per element; null
	/// fields are left out.
	/// </summary>
	public string ToQueryString()
	{
		StringBuilder query = new StringBuilder();
		JsonObject obj = m_Node as JsonObject;
		if(obj == null)
		{
			return string.Empty;
		}
		foreach(KeyValuePair<string, JsonNode> field in obj)
		{
			List<JsonNode> values = new List<JsonNode>();
			if(field.Value is JsonArray)
			{
				values.AddRange((JsonArray)field.Value);
			}
			else
			{
				values.Add(field.Value);
			}
			foreach(JsonNode value in values)
			{
				if(value == null)
				{
					continue;
				}
				if(query.Length > 0)
				{
					query.Append('&');
				}
				query.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(ValueText(value)));
			}
		}
		return query.ToString();
	}

	/// <summary>
	/// The node as JSON text.
	/// </summary>
	public override string ToString()
	{
		return m_Node == null ? "null" : m_Node.ToJsonString();
	}

	static string ValueText(JsonNode value)
	{
		if(value == null)
		{
			return null;
		}
		string text;
		if(value is JsonValue && value.AsValue().TryGetValue<string>(out text))
		{
			return text;
		}
		return value.ToJsonString();
	}
}
