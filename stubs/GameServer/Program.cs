// Stand-in of the game server and of the asset-bundle CDN: HTTP on 127.0.0.1 at a port from the command line.
//
//   dotnet run --project stubs/GameServer -- <port> [bundlesDir] [dataDir]
//
// POST (any path but /cdn/): the form field `pak`, read with the project's own Mng_Encryption,
// names the request `key`; the reply is a plain JSON object (RequestHandlers).
// GET /cdn/<anything>/<bundleName>: a ZIP archive of the folder <bundlesDir>/<bundleName>/, 404 when
// there is none.
// <dataDir>/events.txt (optional): the login events checkServer sends (RequestHandlers.ReadEvents).
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
			{
				Console.Error.WriteLine("usage: GameServer <port> [bundlesDir] [dataDir]");
				return 2;
			}
			string bundlesDir = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.GetFullPath("bundles");
			string dataDir = args.Length > 2 ? Path.GetFullPath(args[2]) : Directory.CreateTempSubdirectory("gameserver-").FullName;
			Directory.CreateDirectory(dataDir);

			ServerState state = ServerState.Load(dataDir);
			RequestHandlers handlers = new RequestHandlers(state, dataDir, bundlesDir);

			HttpListener listener = Listen(port);
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (bundles: " + bundlesDir + ", data: " + dataDir + ")");

			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					break;
				}
				Task.Run(() => Serve(context, handlers, bundlesDir));
			}
			return 0;
		}

		// .NET's HttpListener can fail to start when a connection arrives while it opens its socket (its first accept runs
		// before its tables exist; a caller polling the port makes that likely): the half-made listener is let go, and it
		// starts again.
		static HttpListener Listen(int port)
		{
			for (int attempt = 1; ; attempt++)
			{
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try
				{
					listener.Start();
					return listener;
				}
				catch (ArgumentNullException) when (attempt < 20)
				{
					GC.Collect();
					GC.WaitForPendingFinalizers();
					System.Threading.Thread.Sleep(20);
				}
			}
		}

		static void Serve(HttpListenerContext context, RequestHandlers handlers, string bundlesDir)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				if (path.StartsWith("/cdn/", StringComparison.Ordinal))
				{
					ServeBundle(context, bundlesDir);
				}
				else if (context.Request.HttpMethod == "POST")
				{
					string body;
					using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					{
						body = reader.ReadToEnd();
					}
					int status;
					string reply = handlers.Handle(GetPak(body), out status);
					Send(response, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply));
				}
				else
				{
					Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[GameServer] error: " + e);
				try { Send(response, 500, "text/plain", Encoding.UTF8.GetBytes("server error")); } catch { }
			}
		}

		// The `pak` value of an application/x-www-form-urlencoded body. Base64 has no spaces, so a
		// '+' that arrived unescaped (and so reads as a space) is put back.
		static string GetPak(string body)
		{
			foreach (string pair in body.Split('&'))
			{
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				if (WebUtility.UrlDecode(name) != "pak") continue;
				string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				return value.Replace(' ', '+');
			}
			return null;
		}

		static void ServeBundle(HttpListenerContext context, string bundlesDir)
		{
			string path = context.Request.Url.AbsolutePath;
			string bundleName = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
			string folder = Path.Combine(bundlesDir, bundleName);
			bool valid = bundleName.Length > 0 && bundleName != "." && bundleName != ".."
				&& bundleName.IndexOfAny(new[] { '/', '\\' }) < 0;
			if (!valid || !Directory.Exists(folder))
			{
				Console.WriteLine("[CDN] " + path + " -> 404");
				Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("no bundle " + bundleName));
				return;
			}

			byte[] zip = ZipFolder(folder);
			Console.WriteLine("[CDN] " + path + " -> " + bundleName + ".zip (" + zip.Length + " bytes)");
			Send(context.Response, 200, "application/zip", context.Request.HttpMethod == "HEAD" ? null : zip);
		}

		// The entries are the folder's files, named by their path inside it with '/' separators.
		public static byte[] ZipFolder(string folder)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
				{
					string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
					Array.Sort(files, StringComparer.Ordinal);
					foreach (string file in files)
					{
						string entryName = Path.GetRelativePath(folder, file).Replace('\\', '/');
						ZipArchiveEntry entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
						using (Stream output = entry.Open())
						using (FileStream input = File.OpenRead(file))
						{
							input.CopyTo(output);
						}
					}
				}
				return memory.ToArray();
			}
		}

		static void Send(HttpListenerResponse response, int status, string contentType, byte[] bytes)
		{
			response.StatusCode = status;
			response.ContentType = contentType;
			if (bytes != null)
			{
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.OutputStream.Close();
		}
	}
}
