// Stand-ins for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW. They make real HTTP
// requests (HttpClient), so the game reaches a server on this machine; a request completes on a
// worker thread and the game polls isDone on its frames.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public partial class UploadHandler
	{
		internal byte[] m_Data;
		public string contentType;
	}

	public partial class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { m_Data = data; }
	}

	public partial class DownloadHandler
	{
		internal byte[] m_Data;
		public byte[] data { get { return m_Data; } }
		public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
	}

	public partial class DownloadHandlerBuffer : DownloadHandler { }

	public partial class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest m_Request;
		/// <summary>
		/// Because the base progress reads isDone, a request's progress stays 0 until the worker
		/// has read the response body and then jumps to 1, unlike Unity's gradual progress.
		/// </summary>
		public override bool isDone { get { return m_Request.isDone; } }
	}

	public partial class UnityWebRequest : IDisposable
	{
		internal static readonly HttpClient s_Client = new HttpClient();

		public const string kHttpVerbPOST = "POST";
		public const string kHttpVerbGET = "GET";

		public string url;
		public string method;
		public UploadHandler uploadHandler;
		public DownloadHandler downloadHandler;
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		private System.Threading.CancellationTokenSource m_Cancel = new System.Threading.CancellationTokenSource();
		private volatile bool m_Done;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

		public bool isDone { get { return m_Done; } }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var request = new HttpRequestMessage(new HttpMethod(method), url);
			if (uploadHandler != null)
			{
				request.Content = new ByteArrayContent(uploadHandler.m_Data ?? new byte[0]);
				string type;
				// When neither a Content-Type header nor the handler's contentType is set, the
				// body goes out with no Content-Type, unlike Unity, where UploadHandlerRaw
				// defaults to application/octet-stream.
				if (m_Headers.TryGetValue("Content-Type", out type) || (type = uploadHandler.contentType) != null)
					request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
			}
			foreach (var header in m_Headers)
				if (header.Key != "Content-Type") request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
					{
						responseCode = (long)response.StatusCode;
						byte[] body = await response.Content.ReadAsByteArrayAsync();
						if (downloadHandler != null) downloadHandler.m_Data = body;
						if (responseCode >= 400) error = "HTTP/1.1 " + responseCode;
					}
				}
				catch (Exception e)
				{
					isNetworkError = true;
					error = m_Cancel.IsCancellationRequested ? "Request aborted" : e.Message;
				}
				m_Done = true;
			});
			return new UnityWebRequestAsyncOperation { m_Request = this };
		}

		public void Abort() { m_Cancel.Cancel(); }

		public void Dispose() { m_Cancel.Dispose(); }
	}
}

namespace UnityEngine
{
	public partial class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal HttpContent Content() { return new FormUrlEncodedContent(m_Fields); }
	}

	/// <summary>A GET, or a POST of a form, started at once.</summary>
	public partial class WWW : IDisposable
	{
		private readonly System.Threading.CancellationTokenSource m_Cancel = new System.Threading.CancellationTokenSource();
		private volatile bool m_Done;
		private byte[] m_Bytes;
		private string m_Error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = form == null
						? await Networking.UnityWebRequest.s_Client.GetAsync(url, m_Cancel.Token)
						: await Networking.UnityWebRequest.s_Client.PostAsync(url, form.Content(), m_Cancel.Token);
					using (response)
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					if (!m_Cancel.IsCancellationRequested) m_Error = e.Message;
				}
				m_Done = true;
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
		public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
		public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }

		public void Dispose() { m_Cancel.Cancel(); }
	}
}
