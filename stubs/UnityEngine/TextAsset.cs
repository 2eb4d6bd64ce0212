// Stand-in for the engine's TextAsset: a Resources text file (.txt, .json, .bytes, ...) as text and bytes.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes => m_bytes;
        // UTF-8 text without a byte order mark.
        public string text => new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }
}
