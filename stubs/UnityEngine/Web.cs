// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm: real HTTP requests (HttpClient, on a background task) and file:// reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		/// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder b = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (b.Length > 0) b.Append('&');
					b.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(b.ToString());
			}
		}
	}

	/// <summary>
	/// Starts its request in the constructor on a background task: GET, or POST of the given bytes (a form's fields
	/// url-encoded); file:// URLs are read from disk. This machine has no network: only loopback hosts are reached,
	/// any other host fails as an unresolved one. A coroutine that yields it waits until isDone.
	/// error is null on success, else the HTTP status ("404 Not Found") or the failure's message.
	/// </summary>
	public sealed class WWW : IAsyncWait, IDisposable
	{
		static readonly HttpClient s_Client = CreateClient();
		static HttpClient CreateClient()
		{
			HttpClient client = new HttpClient();
			client.Timeout = TimeSpan.FromSeconds(10);
			return client;
		}

		private readonly string m_Url;
		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private string m_Text;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			byte[] body = postData == null ? null : (byte[])postData.Clone();
			Task.Run(() => Load(body));
		}

		void Load(byte[] body)
		{
			try
			{
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(m_Url.Substring("file://".Length));
					if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
					if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
					else m_Error = "Couldn't open file " + path;
					return;
				}
				if (!new Uri(m_Url).IsLoopback)
				{
					m_Error = "Cannot resolve destination host";
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, m_Url);
				if (body != null)
				{
					request.Content = new ByteArrayContent(body);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = s_Client.Send(request, m_Cancel.Token))
				{
					MemoryStream content = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(content);
					m_Bytes = content.ToArray();
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) { m_Error = m_Cancel.IsCancellationRequested ? "Aborted" : "Request timeout"; }
			catch (Exception e) { m_Error = e.Message; }
			finally { m_Done = true; }
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		/// <summary>The body as UTF-8 (without a byte order mark); empty until done.</summary>
		public string text
		{
			get
			{
				if (!m_Done) return "";
				if (m_Text == null)
				{
					int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
				}
				return m_Text;
			}
		}

		/// <summary>A new Texture2D on each read, as in Unity (null until done or on error); not decoded: a PNG's size is read from its header, else 0 x 0.</summary>
		public Texture2D texture
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				byte[] b = m_Bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				int width = png ? (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19] : 0;
				int height = png ? (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] : 0;
				return new Texture2D(width, height);
			}
		}

		public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }
	}
}
