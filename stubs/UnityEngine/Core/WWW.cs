// Unity engine stand-in (core): WWW and WWWForm, reading file:// URLs from disk and http:// URLs on this machine.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches on a background task started by the constructor, and its results show once that task
	/// completes. File URLs are read from disk; unlike Unity, http or https URLs off this machine
	/// fail with a connection error instead of downloading.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient s_Http = new HttpClient();
		readonly Task m_Task;
		byte[] m_Bytes = Array.Empty<byte>();
		string m_Error;
		AssetBundle m_Bundle;
		Texture2D m_Texture;

		readonly string url;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(form));
		}

		/// <summary>
		/// Unlike Unity, the version is ignored and nothing is cached.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		async Task Fetch(WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) { m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath); return; }
				if ((uri.Scheme != "http" && uri.Scheme != "https") || !uri.IsLoopback)
				{
					m_Error = "Cannot connect to destination host";
					return;
				}
				HttpResponseMessage res;
				if (form == null) res = await s_Http.GetAsync(uri);
				else
				{
					ByteArrayContent body = new ByteArrayContent(form.data);
					body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					res = await s_Http.PostAsync(uri, body);
				}
				m_Bytes = await res.Content.ReadAsByteArrayAsync();
				if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.InnerException?.Message ?? e.Message;
			}
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && m_Error == null) m_Bundle = new AssetBundle(Path.GetFileName(new Uri(url).AbsolutePath), m_Bytes);
				return m_Bundle;
			}
		}

		// A PNG keeps its size; anything else gives the 8x8 texture Unity hands back for data it can't read.
		public Texture2D texture
		{
			get
			{
				if (m_Texture != null || !isDone) return m_Texture;
				byte[] b = m_Bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				m_Texture = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
				return m_Texture;
			}
		}
		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}

	public class WWWForm
	{
		readonly StringBuilder m_Body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_Body.Length > 0) m_Body.Append('&');
			m_Body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		internal byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
	}
}
