// Stand-in for the game engine's WWW (UnityEngine), for running the game's scripts without the engine: real HTTP in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null, false) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, true) { }

		WWW(string url, byte[] postData, Dictionary<string, string> headers, bool post)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(post, postData, headers));
			lock (s_InFlight)
				s_InFlight.Add(m_Task);
		}

		internal static readonly List<Task> s_InFlight = new List<Task>();

		async Task Fetch(bool post, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, url);
				if (post)
					request.Content = new ByteArrayContent(postData ?? new byte[0]);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { return m_Task.IsCompleted; } }

		// Null on success (and while in flight).
		public string error { get { return isDone ? m_Error : null; } }

		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// An empty body here leaves the texture untouched, unlike Unity, where this call replaces
		/// the texture's contents with the downloaded image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }

		/// <summary>
		/// An empty body here leaves a download in flight running, unlike Unity, whose Dispose
		/// aborts the download.
		/// </summary>
		public void Dispose() { }
	}
}
