// Stand-in for UniWeb's HTTP.Response: status code and body of an answer; status 0 when no answer came.
namespace HTTP
{
	public class Response
	{
		/// <summary>
		/// The HTTP status code; 0 when the request could not be sent or no answer came.
		/// </summary>
		public int status;

		readonly string text;

		internal Response(int status, string text)
		{
			this.status = status;
			this.text = text ?? string.Empty;
		}

		/// <summary>
		/// The body as text; empty when there was none.
		/// </summary>
		public string Text
		{
			get { return text; }
		}
	}
}
