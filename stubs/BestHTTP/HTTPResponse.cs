// Stand-in for the BestHTTP plug-in: the answer to a request.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public int StatusCode;
		public byte[] Data;

		public HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}

		public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }

		public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
	}
}
