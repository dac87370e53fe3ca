// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request (GET without a body, POST
// with one). When GAME_SERVER is set (for example http://127.0.0.1:5080), every request goes to that
// address instead, keeping its path, query, method, body and headers, with the original host in the
// Host header. Each request prints one line: method, URL and status.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		}

		/// <summary>The fields, url-encoded.</summary>
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }

		public Hashtable headers
		{
			get { Hashtable h = new Hashtable(); h["Content-Type"] = "application/x-www-form-urlencoded"; return h; }
		}
	}

	/// <summary>The request is made when the object is created, so it is done once yielded.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public string text = string.Empty;
		/// <summary>null on success, "code reason" for an HTTP error, else the failure's message.</summary>
		public string error;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			Uri target = new Uri(url);
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post,
				string.IsNullOrEmpty(server) ? target : new Uri(new Uri(server), target.PathAndQuery));
			if (!string.IsNullOrEmpty(server))
				request.Headers.Host = target.Authority;
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (DictionaryEntry h in headers)
					if (!request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
			string status;
			try
			{
				HttpResponseMessage response = client.Send(request);
				text = response.Content.ReadAsStringAsync().Result;
				status = (int)response.StatusCode + " " + response.ReasonPhrase;
				if (!response.IsSuccessStatusCode)
					error = status;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
				status = "failed: " + error;
			}
			Engine.Out.WriteLine(request.Method + " " + url + " " + status);
		}
	}
}
