// Stand-in for the Unity engine (WWW, WWWForm): real HTTP through System.Net.Http on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string> m_FileNames = new List<string>();
		readonly List<string> m_Types = new List<string>();
		bool m_ContainsFiles;
		readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");

		public WWWForm() { }

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
			m_FileNames.Add(null);
			m_Types.Add("text/plain; charset=\"" + e.WebName + "\"");
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_ContainsFiles ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (!m_ContainsFiles)
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < m_Fields.Count; i++)
					{
						if (i > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(m_Fields[i].Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(m_Fields[i].Value)));
					}
					return Encoding.ASCII.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				for (int i = 0; i < m_Fields.Count; i++)
				{
					StringBuilder head = new StringBuilder();
					head.Append("--").Append(m_Boundary).Append("\r\n");
					head.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
					head.Append("Content-disposition: form-data; name=\"").Append(m_Fields[i].Key).Append('"');
					if (m_FileNames[i] != null) head.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
					head.Append("\r\n\r\n");
					byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
					ms.Write(hb, 0, hb.Length);
					ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(tail, 0, tail.Length);
				return ms.ToArray();
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		readonly Task m_Task;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_IsDone;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		string m_Text;
		double m_WaitedSeconds;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			lock (FrameLoop.s_PendingWww) FrameLoop.s_PendingWww.Add(this);
			m_Task = Task.Run(() => Fetch(url, postData, headers));
		}
		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				string contentType = "application/x-www-form-urlencoded";
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
						req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				using (HttpResponseMessage resp = await s_Client.SendAsync(req, m_Cancel.Token).ConfigureAwait(false))
				{
					byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					m_Bytes = body;
					if ((int)resp.StatusCode >= 400) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) { m_Error = m_Cancel.IsCancellationRequested ? "Aborted" : "Timed out"; }
			catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally
			{
				m_IsDone = true;
				lock (FrameLoop.s_PendingWww) FrameLoop.s_PendingWww.Remove(this);
			}
		}

		internal void WaitForFrame(float budgetSeconds)
		{
			if (m_IsDone) return;
			double left = budgetSeconds - m_WaitedSeconds;
			if (left <= 0) return;
			DateTime start = DateTime.UtcNow;
			try { m_Task.Wait(TimeSpan.FromSeconds(left)); } catch (AggregateException) { }
			m_WaitedSeconds += (DateTime.UtcNow - start).TotalSeconds;
		}

		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the request finishes, whereas Unity reports intermediate
		/// download progress.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public string error { get { return m_IsDone ? m_Error : null; } }
		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_IsDone) return "";
				if (m_Text == null)
				{
					int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
				}
				return m_Text;
			}
		}

		public void Dispose()
		{
			if (!m_IsDone) m_Cancel.Cancel();
		}
	}
}
