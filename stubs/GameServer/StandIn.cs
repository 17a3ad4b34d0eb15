// Stand-in for the game's servers (web server and real-time socket server): 127.0.0.1 only, canned replies, packets echoed to every client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class ReceivedRequest
	{
		public string Category;
		public string Name;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
	}

	public class StandIn
	{
		// Packet frame of the game's socket protocol (NETPACKET): int32 LE total length, int32 LE kind, message.
		public const int PacketHeaderSize = 8;
		const int MaxPacketSize = 2048;

		TcpListener m_Http;
		TcpListener m_Socket;
		readonly List<TcpClient> m_SocketClients = new List<TcpClient>();
		readonly Dictionary<string, string> m_Replies = new Dictionary<string, string>();
		readonly List<ReceivedRequest> m_Requests = new List<ReceivedRequest>();
		volatile bool m_Running;

		public int Port { get; private set; }
		public int SocketPort { get; private set; }
		public string WebUrl { get { return "http://127.0.0.1:" + Port; } }
		/// <summary>The server-list page: the value for URLData.m_BaseURL.</summary>
		public string Url { get { return WebUrl + "/ServerList"; } }
		public string RepliesDir { get; set; }

		public StandIn()
		{
			RepliesDir = Path.Combine(Path.GetDirectoryName(typeof(StandIn).Assembly.Location), "replies");
		}

		public int Start(int port)
		{
			m_Http = new TcpListener(IPAddress.Loopback, port);
			m_Http.Start();
			Port = ((IPEndPoint)m_Http.LocalEndpoint).Port;
			m_Socket = new TcpListener(IPAddress.Loopback, 0);
			m_Socket.Start();
			SocketPort = ((IPEndPoint)m_Socket.LocalEndpoint).Port;
			m_Running = true;
			new Thread(HttpAcceptLoop) { IsBackground = true, Name = "StandIn.Http" }.Start();
			new Thread(SocketAcceptLoop) { IsBackground = true, Name = "StandIn.Socket" }.Start();
			return Port;
		}

		public void Stop()
		{
			m_Running = false;
			try { m_Http?.Stop(); } catch { }
			try { m_Socket?.Stop(); } catch { }
			lock (m_SocketClients)
			{
				foreach (TcpClient c in m_SocketClients) { try { c.Close(); } catch { } }
				m_SocketClients.Clear();
			}
		}

		public void SetReply(string request, string json)
		{
			lock (m_Replies) { m_Replies[request] = json; }
		}

		public void ClearReplies()
		{
			lock (m_Replies) { m_Replies.Clear(); }
		}

		public List<ReceivedRequest> Requests
		{
			get { lock (m_Requests) { return new List<ReceivedRequest>(m_Requests); } }
		}

		public int SocketClientCount
		{
			get { lock (m_SocketClients) { return m_SocketClients.Count; } }
		}

		public string ServerListJson()
		{
			return "[{\"Index\":1,\"Name\":\"Local\",\"JoinOnOff\":1,\"Status\":0,\"WebUrl\":\"" + WebUrl
				+ "\",\"SocketIP\":\"127.0.0.1\",\"SocketPort\":" + SocketPort + "}]";
		}

		// A request whose replies depend on what it asks for has a folder of them, one file per
		// posted field value: replies/{request}/{field}={value}.json.
		public string ReplyFor(string request, Dictionary<string, string> fields = null)
		{
			lock (m_Replies)
			{
				if (m_Replies.TryGetValue(request, out string json))
					return json;
			}
			string dir = Path.Combine(RepliesDir, request);
			if (fields != null && Directory.Exists(dir))
				foreach (KeyValuePair<string, string> f in fields)
				{
					string byField = Path.Combine(dir, f.Key + "=" + f.Value + ".json");
					if (File.Exists(byField))
						return File.ReadAllText(byField);
				}
			string file = Path.Combine(RepliesDir, request + ".json");
			if (File.Exists(file))
				return File.ReadAllText(file);
			return "{\"Data\":{}}";
		}

		// ---------------- HTTP ----------------
		void HttpAcceptLoop()
		{
			while (m_Running)
			{
				TcpClient client;
				try { client = m_Http.AcceptTcpClient(); } catch { return; }
				ThreadPool.QueueUserWorkItem(_ => HandleHttp(client));
			}
		}

		void HandleHttp(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string requestLine = ReadLine(stream);
					if (string.IsNullOrEmpty(requestLine)) return;
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string line;
					while (!string.IsNullOrEmpty(line = ReadLine(stream)))
					{
						int colon = line.IndexOf(':');
						if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
					byte[] body = new byte[0];
					if (headers.TryGetValue("Content-Length", out string lenText) && int.TryParse(lenText, out int len) && len > 0)
					{
						body = new byte[len];
						int read = 0;
						while (read < len)
						{
							int n = stream.Read(body, read, len - read);
							if (n <= 0) break;
							read += n;
						}
					}

					string[] parts = requestLine.Split(' ');
					string target = parts.Length > 1 ? parts[1] : "/";
					string query = string.Empty;
					int q = target.IndexOf('?');
					if (q >= 0) { query = target.Substring(q + 1); target = target.Substring(0, q); }

					string reply = Answer(target, query, body, headers.TryGetValue("Content-Type", out string ct) ? ct : string.Empty);
					byte[] bytes = Encoding.UTF8.GetBytes(reply);
					string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes(head);
					stream.Write(headBytes, 0, headBytes.Length);
					stream.Write(bytes, 0, bytes.Length);
					stream.Flush();
				}
				catch (IOException) { }
				catch (SocketException) { }
			}
		}

		string Answer(string path, string query, byte[] body, string contentType)
		{
			string[] segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segments.Length < 2)
				return ServerListJson();

			ReceivedRequest req = new ReceivedRequest { Category = segments[0], Name = segments[1] };
			ParseUrlEncoded(query, req.Fields);
			if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				ParseMultipart(body, contentType, req.Fields);
			else
				ParseUrlEncoded(Encoding.UTF8.GetString(body), req.Fields);
			ExpandJsonData(req.Fields);
			lock (m_Requests) { m_Requests.Add(req); }
			return ReplyFor(req.Name, req.Fields);
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
		{
			if (string.IsNullOrEmpty(text)) return;
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
				string value = eq >= 0 ? WebUtility.UrlDecode(pair.Substring(eq + 1)) : string.Empty;
				fields[key] = value;
			}
		}

		static void ParseMultipart(byte[] body, string contentType, Dictionary<string, string> fields)
		{
			int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (b < 0) return;
			string boundary = "--" + contentType.Substring(b + 9).Trim('"', ' ');
			string text = Encoding.UTF8.GetString(body);
			foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0) continue;
				string head = part.Substring(0, split);
				int n = head.IndexOf("name=\"", StringComparison.Ordinal);
				if (n < 0) continue;
				int end = head.IndexOf('"', n + 6);
				string name = head.Substring(n + 6, end - n - 6);
				string value = part.Substring(split + 4);
				if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
				fields[name] = value;
			}
		}

		/// <summary>The game posts its values as one JSON object in the "Data" field; its members are listed as fields too.</summary>
		static void ExpandJsonData(Dictionary<string, string> fields)
		{
			if (!fields.TryGetValue("Data", out string json) || !json.TrimStart().StartsWith("{")) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						if (!fields.ContainsKey(p.Name))
							fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
					}
				}
			}
			catch (JsonException) { }
		}

		static string ReadLine(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			int c;
			while ((c = stream.ReadByte()) >= 0)
			{
				if (c == '\n') break;
				if (c != '\r') sb.Append((char)c);
			}
			if (c < 0 && sb.Length == 0) return null;
			return sb.ToString();
		}

		// ---------------- socket ----------------
		void SocketAcceptLoop()
		{
			while (m_Running)
			{
				TcpClient client;
				try { client = m_Socket.AcceptTcpClient(); } catch { return; }
				client.NoDelay = true;
				lock (m_SocketClients) { m_SocketClients.Add(client); }
				new Thread(() => SocketReadLoop(client)) { IsBackground = true, Name = "StandIn.SocketClient" }.Start();
			}
		}

		void SocketReadLoop(TcpClient client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[PacketHeaderSize];
				while (m_Running)
				{
					if (!ReadExactly(stream, header, 0, PacketHeaderSize)) break;
					int total = BitConverter.ToInt32(header, 0);
					if (total < PacketHeaderSize || total > MaxPacketSize) break;
					byte[] frame = new byte[total];
					Buffer.BlockCopy(header, 0, frame, 0, PacketHeaderSize);
					if (!ReadExactly(stream, frame, PacketHeaderSize, total - PacketHeaderSize)) break;
					Broadcast(frame);
				}
			}
			catch (IOException) { }
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				lock (m_SocketClients) { m_SocketClients.Remove(client); }
				try { client.Close(); } catch { }
			}
		}

		void Broadcast(byte[] frame)
		{
			List<TcpClient> targets;
			lock (m_SocketClients) { targets = new List<TcpClient>(m_SocketClients); }
			foreach (TcpClient c in targets)
			{
				try
				{
					NetworkStream s = c.GetStream();
					lock (c) { s.Write(frame, 0, frame.Length); }
				}
				catch { }
			}
		}

		static bool ReadExactly(Stream stream, byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int n = stream.Read(buffer, offset, count);
				if (n <= 0) return false;
				offset += n;
				count -= n;
			}
			return true;
		}
	}
}
