// Unity engine stand-in (core): AssetBundle; a bundle file holds one asset, a prefab in its text form when named *.prefab, else a TextAsset.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		Object m_Main;

		internal AssetBundle(string fileName, byte[] bytes)
		{
			name = fileName;
			string assetName = Path.GetFileNameWithoutExtension(fileName);
			if (fileName.EndsWith(".prefab"))
				m_Main = PrefabLoader.Parse(Encoding.UTF8.GetString(bytes).Split('\n'), fileName);
			else
				m_Main = new TextAsset(bytes) { name = assetName };
		}

		public Object mainAsset { get { return m_Main; } }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && m_Main != null) EngineLoop.DestroyNow(m_Main);
			m_Main = null;
			m_Destroyed = true;
		}
	}
}
