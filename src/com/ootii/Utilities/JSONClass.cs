/*
 * Represents a JSON object as a string-keyed dictionary of child nodes, overriding JSONNode's
 * indexers, add and remove, enumeration, text output and binary serialization. Looking up a
 * missing key returns a placeholder node instead of null, and integer indexing walks the
 * dictionary in its enumeration order. Text output recurses through each child's ToString.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace com.ootii.Utilities
{
    public class JSONClass : JSONNode, IEnumerable
	{
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public JSONClass()
		{
		}

		public Dictionary<string, JSONNode> Dictionary
		{
			get
			{
				return (m_Dict);
			}
		}
		
		public override JSONNode this[string aKey] 
		{
			get 
			{
				// A missing key yields a new JSONLazyCreator built from this node and the key;
				// this getter adds nothing to m_Dict.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			set 
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}
		
		public override JSONNode this[int aIndex] 
		{
			get 
			{
				// Out-of-range indices return null; valid ones are found with ElementAt, so each
				// lookup is linear.
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set 
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
				var lKey = m_Dict.ElementAt(aIndex).Key;
				m_Dict[lKey] = value;
			}
		}

		public override int Count
		{
			get 
			{ 
				return m_Dict.Count; 
			}
		}	

		public override void Add(string aKey, JSONNode aItem)
		{
			// A null or empty key is swapped for a new GUID string so the item is still stored; a
			// repeated key overwrites the old value.
			if (!string.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove(string aKey) 
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;

            JSONNode lNode = m_Dict[aKey];
			m_Dict.Remove(aKey);
            return lNode;
		}
		
		public override JSONNode Remove(int aIndex) 
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;

			var lItem = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(lItem.Key);
			return lItem.Value;
		}
		
		public override JSONNode Remove(JSONNode aNode) 
		{
            try
            {
                // First throws when no value matches with ==, and the catch turns that into null;
                // only the first match is removed.
                var lItem = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(lItem.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
		}
		
		public override IEnumerable<JSONNode> Childs 
		{
			get 
			{
				foreach(var N in m_Dict)
					yield return N.Value;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach(var N in m_Dict)
				yield return N;
		}
	
		public override string ToString() 
		{
			string lJson = "{";
			foreach(var lKey in m_Dict)
            {
				// lJson is just "{" until the first entry is added, so the separator starts with
				// the second entry; for example {"a":1 has length 6, which is over 2.
				if (lJson.Length > 2)
					lJson += ", ";

                lJson += "\"" + JSONNode.Escape(lKey.Key) + "\":" + lKey.Value.ToString();
			}
			
			lJson += "}";
			return lJson;
		}

        public override string ToString(string aPrefix)
        {
            string lJson = "{ ";
            foreach (var lKey in m_Dict)
            {
				if (lJson.Length > 3)
					lJson += ", ";

				// Each entry goes on its own line, indented three spaces past aPrefix, and its
				// child gets that deeper prefix.
				lJson += "\n" + aPrefix + "   ";
                lJson += "\"" + JSONNode.Escape(lKey.Key) + "\" : " + lKey.Value.ToString(aPrefix + "   ");
            }

			lJson += "\n" + aPrefix + "}";
			return lJson;
        }

		public override void Serialize(System.IO.BinaryWriter aWriter) 
		{
			// Writes the Class tag byte, then the entry count, then each key followed by its
			// child's own serialization.
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			foreach(string key in m_Dict.Keys)
			{
				aWriter.Write(key);
				m_Dict[key].Serialize(aWriter);
			}
		}
	}
}
