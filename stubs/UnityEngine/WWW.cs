// Stand-in for Unity's WWW: a real HTTP request; the hosts named in WWW_HOST_MAP are sent to the address given for them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Starts at once and finishes in the background; a coroutine waits for it with yield return www. A body makes it
	/// a POST. Header names come upper-cased, as Unity gives them; an HTTP status other than 2xx is an error.
	/// </summary>
	public sealed class WWW
	{
		/// <summary>"domain=address" pairs split by ';': the game's service hosts go to the server stand-in here.</summary>
		private const string DEFAULT_HOST_MAP = "toyservices.example=http://127.0.0.1:8450";
		private static readonly HttpClient s_client = new HttpClient();

		private readonly Task m_request;
		private byte[] m_bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_request = Send(Route(url), postData, headers);
		}

		public bool isDone { get { return m_request.IsCompleted; } }

		public string error { get; private set; }

		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

		/// <summary>A URL on a mapped domain, or under it, goes to the domain's address with its path and query.</summary>
		private static string Route(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
			string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP") ?? DEFAULT_HOST_MAP;
			foreach (string pair in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split('=', 2);
				if (parts.Length == 2 && (uri.Host == parts[0] || uri.Host.EndsWith("." + parts[0])))
					return parts[1].TrimEnd('/') + uri.PathAndQuery;
			}
			return url;
		}

		private async Task Send(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> header in headers)
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
							request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
						responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
						responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				error = e.Message;
			}
		}
	}
}
