// Stand-in for Unity's UnityEngine.WWW, WWWForm and Caching: real HTTP through System.Net.Http (a GET, or a POST of the form's
// fields as application/x-www-form-urlencoded), run in the background while isDone is false; LoadFromCacheOrDownload keeps
// each (url, version) in a cache folder (UNITY_CACHE_PATH, default <temp>/unity_standin/cache).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}

	public sealed class Caching
	{
		private static string Folder
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_CACHE_PATH");
				string path = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity_standin", "cache") : env;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		internal static string FileFor(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url ?? ""));
			string key = Convert.ToHexString(hash).Substring(0, 16).ToLowerInvariant();
			return Path.Combine(Folder, AssetBundle.NameFromUrl(url) + "_" + key, version.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".bundle");
		}

		/// <summary>
		/// Always true in this stub, while Unity reports whether its cache system has finished
		/// initialising.
		/// </summary>
		public static bool ready
		{
			get { return true; }
		}

		/// <summary>
		/// A fixed 4 GiB in this stub, whereas Unity reports the space actually left in its cache.
		/// </summary>
		public static long spaceFree
		{
			get { return 4L * 1024 * 1024 * 1024; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FileFor(url, version));
		}
	}

	public class WWW : IDisposable
	{
		private static HttpClient client;
		private static readonly object clientGate = new object();

		private readonly string requestUrl;
		private volatile bool done;
		private byte[] data;
		private string errorText;
		private Dictionary<string, string> headers = new Dictionary<string, string>();
		private AssetBundle bundle;
		private bool fromCacheRequest;
		private CancellationTokenSource cancel = new CancellationTokenSource();

		private static HttpClient Client
		{
			get
			{
				lock (clientGate)
				{
					if (client == null)
					{
						SocketsHttpHandler handler = new SocketsHttpHandler();
						handler.UseProxy = false;
						handler.UseCookies = false;
						handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
						client = new HttpClient(handler);
						double seconds = 20;
						string env = Environment.GetEnvironmentVariable("WWW_TIMEOUT_SECONDS");
						double parsed;
						if (!string.IsNullOrEmpty(env) && double.TryParse(env, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed) && parsed > 0)
							seconds = parsed;
						client.Timeout = TimeSpan.FromSeconds(seconds);
					}
					return client;
				}
			}
		}

		// A GET of the address.
		public WWW(string url)
		{
			requestUrl = url;
			HttpRequestMessage request = MakeRequest(HttpMethod.Get, url);
			if (request != null)
				Begin(request, null);
		}

		// A POST of the form's fields.
		public WWW(string url, WWWForm form)
		{
			requestUrl = url;
			HttpRequestMessage request = MakeRequest(HttpMethod.Post, url);
			if (request == null)
				return;
			ByteArrayContent content = new ByteArrayContent(form != null ? form.data : new byte[0]);
			content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			request.Content = content;
			Begin(request, null);
		}

		private WWW(string url, bool cacheRequest)
		{
			requestUrl = url;
			fromCacheRequest = cacheRequest;
		}

		// The bundle from the cache when (url, version) is there (ready at once), else a download that is then cached.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url, true);
			string file = Caching.FileFor(url, version);
			if (File.Exists(file))
			{
				try
				{
					www.data = File.ReadAllBytes(file);
				}
				catch (Exception e)
				{
					www.errorText = e.Message;
				}
				www.done = true;
				return www;
			}
			HttpRequestMessage request = www.MakeRequest(HttpMethod.Get, url);
			if (request != null)
				www.Begin(request, file);
			return www;
		}

		// A request for the address, or null (and the WWW done with an error) when the address is not one.
		private HttpRequestMessage MakeRequest(HttpMethod method, string url)
		{
			try
			{
				return new HttpRequestMessage(method, new Uri(url, UriKind.Absolute));
			}
			catch (Exception e)
			{
				errorText = e.Message;
				data = new byte[0];
				done = true;
				return null;
			}
		}

		// Requests sent and not yet answered (EngineLoop.RequestsInFlight).
		internal static int inFlight;

		private void Begin(HttpRequestMessage request, string cacheFile)
		{
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						Dictionary<string, string> h = new Dictionary<string, string>();
						foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Headers)
							h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Content.Headers)
							h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						h["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
						headers = h;
						data = body;
						if (!response.IsSuccessStatusCode)
						{
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
						else if (cacheFile != null)
						{
							if (!AssetBundle.IsBundleData(body))
							{
								errorText = "Failed to decompress data for the AssetBundle '" + requestUrl + "'.";
							}
							else
							{
								Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
								string tmp = cacheFile + "." + Guid.NewGuid().ToString("N") + ".tmp";
								File.WriteAllBytes(tmp, body);
								File.Move(tmp, cacheFile, true);
							}
						}
					}
				}
				catch (TaskCanceledException)
				{
					errorText = cancel.IsCancellationRequested ? "Aborted" : "Request timeout";
				}
				catch (HttpRequestException e)
				{
					SocketException se = e.InnerException as SocketException;
					if (se != null && se.SocketErrorCode == SocketError.ConnectionRefused)
						errorText = "Cannot connect to destination host";
					else
						errorText = e.Message;
				}
				catch (Exception e)
				{
					errorText = e.Message;
				}
				finally
				{
					if (data == null)
						data = new byte[0];
					done = true;
					Interlocked.Decrement(ref inFlight);
				}
			});
		}

		private bool Ready(string what)
		{
			if (done)
				return true;
			Debug.LogError("You are trying to load data from a www stream which has not completed the download yet (" + what + "). You need to yield the download or wait until isDone returns true.");
			return false;
		}

		public string url
		{
			get { return requestUrl; }
		}

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>
		/// This stub only ever gives 0 before the response and 1 after it, whereas Unity reports
		/// the fraction downloaded so far.
		/// </summary>
		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		// Null on success; the HTTP status ("404 Not Found") or the network error otherwise.
		public string error
		{
			get { return done ? errorText : null; }
		}

		public string text
		{
			get
			{
				if (!Ready("text") || data == null)
					return "";
				return Encoding.UTF8.GetString(data);
			}
		}

		public byte[] bytes
		{
			get
			{
				if (!Ready("bytes") || data == null)
					return new byte[0];
				return data;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return done ? new Dictionary<string, string>(headers) : new Dictionary<string, string>(); }
		}

		// A blank texture (of the image's size when the data is a PNG or JPEG).
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				if (Ready("texture") && data != null)
					tex.LoadImage(data);
				return tex;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!Ready("assetBundle") || errorText != null || data == null)
					return null;
				if ((object)bundle == null)
				{
					bundle = AssetBundle.FromBytes(data, AssetBundle.NameFromUrl(requestUrl));
					if ((object)bundle == null)
						Debug.LogError("The AssetBundle '" + requestUrl + "' can't be loaded because it is not a bundle.");
				}
				return bundle;
			}
		}

		public void Dispose()
		{
			if (!done)
				cancel.Cancel();
		}
	}
}
