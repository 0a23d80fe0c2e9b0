// Stand-in for the Unity engine's web requests (UnityEngine.WWW, WWWForm): real HTTP requests with System.Net.Http on a background task.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		internal static int pending; // requests in flight
		volatile bool done;
		byte[] body = new byte[0];
		string err;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref pending);
			Task.Run(() => Send(url, postData, headers));
		}

		async Task Send(string address, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					string type = null;
					requestHeaders?.TryGetValue("Content-Type", out type);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", type ?? "application/x-www-form-urlencoded");
				}
				if (requestHeaders != null) foreach (var h in requestHeaders.Where(h => h.Key != "Content-Type")) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var response = await client.SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					lock (headers)
					{
						foreach (var h in response.Headers.Concat(response.Content.Headers)) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						headers["STATUS"] = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
					}
					if (!response.IsSuccessStatusCode) err = $"{(int)response.StatusCode} {response.ReasonPhrase}";
				}
			}
			catch (Exception e) { err = (e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message); }
			finally { done = true; Interlocked.Decrement(ref pending); }
		}

		public string url { get; }
		public bool isDone => done;
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the request ends, unlike Unity, which reports
		/// fractional progress while data arrives.
		/// </summary>
		public float progress => done ? 1f : 0f;
		public float uploadProgress => done ? 1f : 0f;
		public int bytesDownloaded => done ? body.Length : 0;
		public string error => done ? err : null;
		public byte[] bytes => done ? body : new byte[0];
		public string text => done ? Encoding.UTF8.GetString(body) : "";
		public Dictionary<string, string> responseHeaders { get { lock (headers) return new Dictionary<string, string>(headers); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public Texture2D textureNonReadable => texture;
		public AudioClip audioClip => new AudioClip { name = url };
		public AssetBundle assetBundle => done && err == null ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) } : null;
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public void Dispose() { }

		/// <summary>
		/// The version and crc arguments are ignored, so each call makes a fresh download with no
		/// cache, unlike Unity, which caches asset bundles by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, string value, Encoding e) => AddField(fieldName, value);
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		/// <summary>
		/// Binary data becomes a Base64 text field in the URL-encoded body, and fileName and
		/// mimeType are ignored, unlike Unity, which sends multipart form data.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => AddField(fieldName, Convert.ToBase64String(contents ?? new byte[0]));
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
	}
}
