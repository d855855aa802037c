// Stand-in for SimpleJSON's JSONClass: a JSON object node.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private Dictionary<string, JSONNode> m_dicNodes = new Dictionary<string, JSONNode>();

		public JSONClass()
		{
		}

		public override JSONNode this[string key]
		{
			get
			{
				// A missing key gives null here; SimpleJSON returns a JSONLazyCreator.
				JSONNode node;
				m_dicNodes.TryGetValue(key, out node);
				return node;
			}
			set { m_dicNodes[key] = value; }
		}

		internal override object ToPlain()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (KeyValuePair<string, JSONNode> pair in m_dicNodes)
				dict[pair.Key] = pair.Value == null ? null : pair.Value.ToPlain();
			return dict;
		}
	}
}
