// Stand-in for SimpleJSON's JSONNode: a JSON string value (JSONClass is the object node); a missing key reads as ""; text goes through JavaScriptSerializer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;

namespace SimpleJSON
{
	public class JSONNode
	{
		private string m_strValue;

		public JSONNode(string strValue)
		{
			m_strValue = strValue;
		}

		protected JSONNode()
		{
		}

		public virtual JSONNode this[string key]
		{
			get { return null; }
			// Setting a key throws here; SimpleJSON's base node ignores the assignment.
			set { throw new InvalidOperationException("not a JSON object"); }
		}

		public static JSONNode Parse(string json)
		{
			return FromPlain(new JavaScriptSerializer().DeserializeObject(json));
		}

		public override string ToString()
		{
			return new JavaScriptSerializer().Serialize(ToPlain());
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? string.Empty : node.m_strValue;
		}

		public static implicit operator JSONNode(string strValue)
		{
			return new JSONNode(strValue);
		}

		internal virtual object ToPlain()
		{
			return m_strValue;
		}

		private static JSONNode FromPlain(object value)
		{
			Dictionary<string, object> dict = value as Dictionary<string, object>;
			// A JSON array becomes a string node here, not SimpleJSON's JSONArray.
			if (dict == null)
				return new JSONNode(Convert.ToString(value, CultureInfo.InvariantCulture));

			JSONClass node = new JSONClass();
			foreach (KeyValuePair<string, object> pair in dict)
				node[pair.Key] = FromPlain(pair.Value);
			return node;
		}
	}
}
