/*
 * The constructor starts a background thread that answers requests until Dispose closes the
 * listener, then writes settings so that Constants.Deserialize finds this one site at index 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using LorriLia.OpenSource.SpellO.Settings;

namespace LorriLia.OpenSource.SpellO.Tests
{
	/// <summary>
	/// Serves the given pages on 127.0.0.1 at a free port, and writes SpellO.xml beside the tests
	/// with one site pointing at it.
	/// </summary>
	public sealed class TestSite : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		public readonly string BaseUri;

		public TestSite(Dictionary<string, string> pages, bool showSuggestions = true, params string[] disallowedUrls)
		{
			// Binding port 0 lets the system choose a free port; it is released so HttpListener
			// can take it for BaseUri.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			BaseUri = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			listener.Prefixes.Add(BaseUri);
			listener.Start();
			new Thread(() => Serve(pages)) { IsBackground = true }.Start();

			// Two crawl threads and depth 2 reach the start page (0), b.html (1) and gone.html
			// (2); each disallowed string is used as a regular expression.
			Site site = new Site
			{
				BaseUri = BaseUri,
				Crawler = new Settings.Crawler { DisallowedUrls = new List<string>(disallowedUrls), ThreadCount = 2, MaxCrawlDepth = 2 },
				SpellCheck = new SpellCheck { ShowSuggestions = showSuggestions, Dictionary = DictionaryPath, Filters = new List<Filter>() }
			};
			using (StreamWriter writer = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpellO.xml")))
				new XmlSerializer(typeof(Settings.SpellO)).Serialize(writer, new Settings.SpellO { Sites = new List<Site> { site } });
		}

		/// <summary>
		/// Tests need this Hunspell dictionary installed, with its .aff file beside it.
		/// </summary>
		public const string DictionaryPath = "/usr/share/hunspell/en_US.dic";

		private void Serve(Dictionary<string, string> pages)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContext throws once the listener is closed, which ends the thread.
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string page;
				// Paths not in the table, such as /gone.html, get 404, which makes the download
				// fail and the page skipped.
				if (pages.TryGetValue(context.Request.Url.AbsolutePath, out page))
				{
					byte[] body = Encoding.UTF8.GetBytes(page);
					context.Response.ContentType = "text/html; charset=utf-8";
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}

		/// <summary>
		/// Returns the text of the one log file in the folder.
		/// </summary>
		public static string ReadLog(string folder)
		{
			return File.ReadAllText(Directory.GetFiles(folder, "log.*.html")[0]);
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
