// Stand-in for the BestHTTP plug-in: requests sent for real with .NET's HttpClient, answered on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using BestHTTP.Authentication;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

	public delegate void OnRequestFinishedDelegate(HTTPRequest request, HTTPResponse response);

	public class HTTPRequest : IEnumerator
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		public Uri Uri;
		public HTTPMethods MethodType;
		/// <summary>
		/// This stub never reads DisableCache and keeps no cache, while in BestHTTP the field turns
		/// caching off for the request.
		/// </summary>
		public bool DisableCache;
		public TimeSpan Timeout = TimeSpan.FromSeconds(60);
		public byte[] RawData;
		public Credentials Credentials;
		public HTTPResponse Response;
		OnRequestFinishedDelegate callback;
		List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		bool done;

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = method;
			this.callback = callback;
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void SetHeader(string name, string value)
		{
			headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			AddHeader(name, value);
		}

		public HTTPRequest Send()
		{
			Uri uri = Uri;
			// When GAME_HTTP_SERVER is set, each request goes to that server's scheme, host and
			// port and keeps its own path and query. BestHTTP itself sends to Uri as given.
			string server = Environment.GetEnvironmentVariable("GAME_HTTP_SERVER");
			if (!string.IsNullOrEmpty(server))
			{
				Uri s = new Uri(server);
				uri = new UriBuilder(uri) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri;
			}
			UnityEngine.Engine.BeginWork();
			Run(uri);
			return this;
		}

		async void Run(Uri uri)
		{
			HTTPResponse response = null;
			string error = null;
			try
			{
				HttpRequestMessage msg = new HttpRequestMessage(new System.Net.Http.HttpMethod(MethodType.ToString().ToUpperInvariant()), uri);
				if (RawData != null)
					msg.Content = new ByteArrayContent(RawData);
				foreach (KeyValuePair<string, string> h in headers)
					if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
						msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				if (Credentials != null)
					msg.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
						Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Credentials.UserName + ":" + Credentials.Password)));
				using (CancellationTokenSource cts = new CancellationTokenSource(Timeout))
				using (HttpResponseMessage res = await client.SendAsync(msg, cts.Token))
					response = new HTTPResponse((int)res.StatusCode, await res.Content.ReadAsByteArrayAsync(cts.Token));
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			UnityEngine.Engine.Post(() =>
			{
				if (error != null)
					UnityEngine.Engine.Log("HTTP request failed: " + uri + " (" + error + ")");
				Response = response;
				done = true;
				if (callback != null)
					callback(this, response);
			});
			UnityEngine.Engine.EndWork();
		}

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return !done;
		}

		public void Reset() { }
	}
}
