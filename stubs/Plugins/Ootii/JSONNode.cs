// Stand-in for the ootii utilities' JSON node types (JSONNode, JSONArray, JSONData, JSONLazyCreator,
// JSONBinaryTag) that src's JSONClass extends. JSONNode.Parse hands on to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace com.ootii.Utilities
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual string Value { get { return string.Empty; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        public static string Escape(string aText)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        // Objects become JSONClass, arrays JSONArray, everything else JSONData (strings unquoted,
        // numbers/bools/null as their JSON text).
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return Build(doc.RootElement);
            }
        }

        static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Add(p.Name, Build(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(null, Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    return new JSONData(e.GetRawText());
            }
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            // An index out of range gives null here. SimpleJSON's array gives a JSONLazyCreator
            // instead.
            get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
            set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value; else m_List.Add(value); }
        }

        public override int Count { get { return m_List.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return m_List; } }

        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count) return null;
            JSONNode node = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return node;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (JSONNode n in m_List) items.Add(n.ToString());
            return "[" + string.Join(", ", items) + "]";
        }

        public override string ToString(string aPrefix)
        {
            List<string> items = new List<string>();
            foreach (JSONNode n in m_List) items.Add("\n" + aPrefix + "   " + n.ToString(aPrefix + "   "));
            return "[ " + string.Join(", ", items) + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            foreach (JSONNode n in m_List) n.Serialize(aWriter);
        }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data; } set { m_Data = value; } }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }

    // What a JSONClass hands back for a missing key: writing through it adds the key to the parent.
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        /// <summary>
        /// No == is overridden here, so this compares unequal to null. SimpleJSON's lazy creator
        /// equals null.
        /// </summary>
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Node != null) m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        /// <summary>
        /// Only string keys are overridden here, so an int index gives the base null. SimpleJSON's
        /// lazy creator adds an array.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { JSONClass tmp = new JSONClass(); tmp.Add(aKey, value); Set(tmp); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONClass tmp = new JSONClass();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override string Value { get { return string.Empty; } set { Set(new JSONData(value)); } }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
