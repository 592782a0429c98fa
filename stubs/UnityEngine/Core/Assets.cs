// Unity engine stand-in (core): the asset types TextAsset and ScriptableObject.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(Array.Empty<byte>()) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, which calls both.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
