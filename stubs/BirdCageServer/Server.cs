// Stand-in for the game's backend server (BirdCage): a small HTTP server on 127.0.0.1 keeping its data in memory.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace BirdCageServer
{
	// Parameters come from the query string (a repeated key is an array) and from a JSON body.
	// Every answer is HTTP 200 with {"result_code", "message", "data": [...]}; result_code 200 means
	// done, 400 a required field is missing, 401 the credentials (user_id + token) are wrong,
	// 404 nothing found, 409 the user already exists.
	public static class Server
	{
		static HttpListener s_Listener;

		// Starts a server with empty data (stopping the one running) and returns its base URL,
		// "http://127.0.0.1:<port>/".
		public static string Start()
		{
			Stop();
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = $"http://127.0.0.1:{port}/";
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			var backend = new Backend();
			s_Listener = listener;
			new Thread(() => Serve(listener, backend)) { IsBackground = true, Name = "BirdCageServer" }.Start();
			return url;
		}

		public static void Stop()
		{
			if (s_Listener == null) return;
			s_Listener.Close();
			s_Listener = null;
		}

		static void Serve(HttpListener listener, Backend backend)
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; } // closed by Stop
				try
				{
					string path = context.Request.Url.AbsolutePath;
					string endpoint = path.Substring(path.LastIndexOf('/') + 1);
					JsonObject reply = backend.Handle(endpoint, ReadParameters(context.Request));
					byte[] body = Encoding.UTF8.GetBytes(reply.ToJsonString());
					context.Response.StatusCode = 200;
					context.Response.ContentType = "application/json";
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("BirdCageServer: " + e.Message);
					try { context.Response.Abort(); } catch (Exception) { }
				}
			}
		}

		static JsonObject ReadParameters(HttpListenerRequest request)
		{
			var parameters = new JsonObject();
			foreach (string key in request.QueryString.AllKeys)
			{
				if (key == null) continue;
				string[] values = request.QueryString.GetValues(key);
				parameters[key] = values.Length == 1 ? JsonValue.Create(values[0]) : new JsonArray(values.Select(v => (JsonNode)JsonValue.Create(v)).ToArray());
			}
			if (request.HasEntityBody)
			{
				string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				JsonObject body = null;
				try { body = JsonNode.Parse(text) as JsonObject; } catch (JsonException) { }
				if (body != null)
					foreach (var field in body.ToList())
					{
						body.Remove(field.Key);
						parameters[field.Key] = field.Value;
					}
			}
			return parameters;
		}
	}
}
