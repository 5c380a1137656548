// Stand-in for UniWeb's HTTP.Request: method, address, headers and body of one HTTP request.
using System.Collections.Generic;
using System.Text;

namespace HTTP
{
	public class Request
	{
		public Dictionary<string, string> headers = new Dictionary<string, string>();

		internal readonly string method;
		internal readonly string uri;

		byte[] body;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		/// <summary>
		/// The body as UTF-8 text; null means no body.
		/// </summary>
		public string Text
		{
			get { return body == null ? null : Encoding.UTF8.GetString(body); }
			set { body = value == null ? null : Encoding.UTF8.GetBytes(value); }
		}

		/// <summary>
		/// The body as bytes; null means no body.
		/// </summary>
		public byte[] Bytes
		{
			get { return body; }
			set { body = value; }
		}
	}
}
