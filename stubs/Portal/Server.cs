// Stand-in for the maker's config portal (GET /api/generalconfig, /api/gameconfig: the version list; then the config
// at the url the list gives) and its purchase-verification server (POST /IAPLogRequest, /IAP_Query, /IAP_QueryAll,
// /IAP_Processed), over HttpListener on 127.0.0.1. The portal serves the files of served/ beside it. The
// verification server keeps the purchase logs and deals it is told; nobody has paid, so its deal lists are empty
// unless a test itself records a paid deal (RecordDeal, which no request reaches).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace Portal
{
	internal sealed class Server
	{
		internal readonly int port;
		internal readonly string folder;
		readonly HttpListener listener = new HttpListener();
		readonly TextWriter log;
		readonly object gate = new object();

		// Every IAPLogRequest body, in the order they came.
		readonly List<JsonObject> logs = new List<JsonObject>();
		// Per client id: deals paid and not yet processed, and deals processed (TransactionID, PayItem).
		readonly Dictionary<string, List<JsonObject>> unprocessed = new Dictionary<string, List<JsonObject>>();
		readonly Dictionary<string, List<JsonObject>> processed = new Dictionary<string, List<JsonObject>>();

		internal Server(int port, TextWriter log, string folder = null)
		{
			this.port = port != 0 ? port : FreePort();
			this.log = TextWriter.Synchronized(log ?? TextWriter.Null);
			this.folder = Path.GetFullPath(folder ?? Path.Combine(AppContext.BaseDirectory, "served"));
			listener.Prefixes.Add("http://127.0.0.1:" + this.port + "/");
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int free = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return free;
		}

		internal void Start()
		{
			listener.Start();
			listener.BeginGetContext(Answer, null);
		}

		internal void Stop()
		{
			listener.Close();
		}

		// A paid deal, as the store would report it to the server after a payment: only a test calls this.
		internal void RecordDeal(string clientid, string transactionId, string payItem)
		{
			lock (gate)
				Deals(unprocessed, clientid).Add(Deal(transactionId, payItem));
		}

		internal List<JsonObject> Logs()
		{
			lock (gate)
				return new List<JsonObject>(logs);
		}

		static JsonObject Deal(string transactionId, string payItem)
		{
			JsonObject deal = new JsonObject();
			deal["TransactionID"] = transactionId;
			deal["PayItem"] = payItem;
			return deal;
		}

		static List<JsonObject> Deals(Dictionary<string, List<JsonObject>> table, string clientid)
		{
			List<JsonObject> list;
			if (!table.TryGetValue(clientid ?? "", out list))
				table[clientid ?? ""] = list = new List<JsonObject>();
			return list;
		}

		static JsonArray Array(List<JsonObject> deals)
		{
			JsonArray array = new JsonArray();
			foreach (JsonObject deal in deals)
				array.Add(deal.DeepClone());
			return array;
		}

		void Answer(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
				listener.BeginGetContext(Answer, null);
			}
			catch (Exception)
			{
				return;
			}
			int status = 200;
			string text;
			try
			{
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string path = context.Request.Url.AbsolutePath;
				if (context.Request.HttpMethod == "GET")
					text = File(path, out status);
				else if (context.Request.HttpMethod == "POST")
					text = Verify(path, body.Length == 0 ? new JsonObject() : JsonNode.Parse(body).AsObject(), out status);
				else
				{
					status = 405;
					text = "";
				}
			}
			catch (Exception e)
			{
				status = 400;
				text = e.Message;
			}
			log.WriteLine("portal: " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + status);
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		// The portal: a path names a file under the served folder ("/api/generalconfig" is api/generalconfig.json).
		string File(string path, out int status)
		{
			string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
			if (Path.GetExtension(file).Length == 0)
				file += ".json";
			if (!file.StartsWith(folder + Path.DirectorySeparatorChar) || !System.IO.File.Exists(file))
			{
				status = 404;
				return "";
			}
			status = 200;
			return System.IO.File.ReadAllText(file);
		}

		// The verification server.
		string Verify(string path, JsonObject body, out int status)
		{
			string clientid = (string)body["clientid"];
			status = 200;
			lock (gate)
			{
				switch (path)
				{
					case "/IAPLogRequest":
						logs.Add(body);
						return "OK";
					case "/IAP_Query":
						return Array(Deals(unprocessed, clientid)).ToJsonString();
					case "/IAP_QueryAll":
						JsonObject all = new JsonObject();
						all["unprocessed"] = Array(Deals(unprocessed, clientid));
						all["processed"] = Array(Deals(processed, clientid));
						return all.ToJsonString();
					case "/IAP_Processed":
						List<JsonObject> open = Deals(unprocessed, clientid);
						foreach (JsonNode id in body["trans"].AsArray())
						{
							JsonObject deal = open.Find(d => (string)d["TransactionID"] == (string)id);
							if (deal == null)
								continue;
							open.Remove(deal);
							Deals(processed, clientid).Add(deal);
						}
						return "OK";
				}
			}
			status = 404;
			return "";
		}
	}
}
