// Stand-in for the UniWeb HTTP client: sends real requests with HttpClient and answers on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace HTTP
{
	/// <summary>
	/// The environment variable UNIWEB_HOSTS ("name=127.0.0.1:port,...") points a host name that
	/// the code names at an address and port of this machine; such a request goes there over plain
	/// http, keeping its path and query. A request that cannot be sent, or gets no answer, is
	/// answered with status 0 and an empty text.
	/// </summary>
	public class UniWeb
	{
		internal const string HostsVariable = "UNIWEB_HOSTS";

		static readonly UniWeb instance = new UniWeb();
		static readonly HttpClient client = new HttpClient();
		static readonly List<Task> inFlight = new List<Task>();

		public static UniWeb Instance
		{
			get { return instance; }
		}

		UniWeb()
		{
		}

		/// <summary>
		/// Starts the request; the callback runs on the frame loop once the answer (or the
		/// failure) is in.
		/// </summary>
		public void Send(Request request, Action<Response> callback)
		{
			HttpRequestMessage message = BuildMessage(request);
			Task task = Task.Run(async () =>
			{
				Response response = await Exchange(message);
				if (callback != null)
				{
					UnityEngine.Engine.Post(() => callback(response));
				}
			});
			lock (inFlight)
			{
				inFlight.Add(task);
			}
		}

		/// <summary>
		/// The start runs frames faster than real time: before a frame it gives the requests in
		/// flight up to this much real time, so that an answer comes on the next frame, as it
		/// would from a near server.
		/// </summary>
		internal static void Settle(int milliseconds = 5000)
		{
			Task[] tasks;
			lock (inFlight)
			{
				inFlight.RemoveAll(t => t.IsCompleted);
				tasks = inFlight.ToArray();
			}
			if (tasks.Length > 0)
			{
				Task.WaitAll(tasks, milliseconds);
			}
		}

		static async Task<Response> Exchange(HttpRequestMessage message)
		{
			if (message == null)
			{
				return new Response(0, string.Empty);
			}
			try
			{
				using (message)
				using (HttpResponseMessage answer = await client.SendAsync(message))
				{
					string text = await answer.Content.ReadAsStringAsync();
					return new Response((int)answer.StatusCode, text);
				}
			}
			catch (Exception)
			{
				return new Response(0, string.Empty);
			}
		}

		/// <summary>
		/// The request as an HttpRequestMessage, or null when its address is not an http(s)
		/// address.
		/// </summary>
		static HttpRequestMessage BuildMessage(Request request)
		{
			Uri uri = MapUri(request.uri);
			if (uri == null)
			{
				return null;
			}
			HttpRequestMessage message;
			try
			{
				message = new HttpRequestMessage(new HttpMethod(request.method), uri);
			}
			catch (Exception)
			{
				return null;
			}
			byte[] body = request.Bytes;
			if (body != null)
			{
				message.Content = new ByteArrayContent(body);
			}
			foreach (KeyValuePair<string, string> header in request.headers)
			{
				string value = header.Value ?? string.Empty;
				if (message.Headers.TryAddWithoutValidation(header.Key, value))
				{
					continue;
				}
				// Content headers (Content-Type, ...) belong to the body; without a body they are
				// dropped.
				if (message.Content != null)
				{
					message.Content.Headers.TryAddWithoutValidation(header.Key, value);
				}
			}
			return message;
		}

		/// <summary>
		/// The request address, redirected when UNIWEB_HOSTS names its host; null when it is not
		/// an absolute http or https address.
		/// </summary>
		internal static Uri MapUri(string address)
		{
			Uri uri;
			if (address == null || !Uri.TryCreate(address, UriKind.Absolute, out uri))
			{
				return null;
			}
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
			{
				return null;
			}
			string target;
			if (!ReadHosts().TryGetValue(uri.Host, out target))
			{
				return uri;
			}
			Uri targetUri;
			if (!Uri.TryCreate("http://" + target, UriKind.Absolute, out targetUri))
			{
				return null;
			}
			UriBuilder builder = new UriBuilder(uri);
			builder.Scheme = Uri.UriSchemeHttp;
			builder.Host = targetUri.Host;
			builder.Port = targetUri.Port;
			return builder.Uri;
		}

		/// <summary>
		/// The UNIWEB_HOSTS entries, host name to "address:port"; read at every send.
		/// </summary>
		static Dictionary<string, string> ReadHosts()
		{
			Dictionary<string, string> hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string setting = Environment.GetEnvironmentVariable(HostsVariable);
			if (string.IsNullOrEmpty(setting))
			{
				return hosts;
			}
			foreach (string entry in setting.Split(','))
			{
				int equals = entry.IndexOf('=');
				if (equals <= 0)
				{
					continue;
				}
				string name = entry.Substring(0, equals).Trim();
				string target = entry.Substring(equals + 1).Trim();
				if (name.Length > 0 && target.Length > 0)
				{
					hosts[name] = target;
				}
			}
			return hosts;
		}
	}
}
