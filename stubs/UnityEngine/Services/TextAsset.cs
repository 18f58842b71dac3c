// Stand-in for Unity's TextAsset: the text and bytes of a file under Resources.Root.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		readonly string m_Text;

		internal TextAsset(string name, byte[] bytes, string text)
		{
			this.name = name;
			m_Bytes = bytes;
			m_Text = text;
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }

		public override string ToString() { return m_Text; }
	}
}
