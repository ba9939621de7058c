/*
 * Runs whole crawls against a local TestSite and checks what reaches the HTML log and the window.
 * Each test reads back the single log file of a folder of its own, since ReadLog takes whichever
 * log.*.html the folder lists first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorriLia.OpenSource.SpellO.Settings;
using NCrawler;
using NCrawler.Interfaces;
using Xunit;

namespace LorriLia.OpenSource.SpellO.Tests
{
	/// <summary>
	/// The crawl jobs, with and without the window. They share the program's static state, so they
	/// are in one class and run one after another.
	/// </summary>
	public class CrawlTests
	{
		/// <summary>
		/// The fragment in /b.html#top is dropped before queuing, so b.html is fetched once; the
		/// link home is already seen and gone.html gets 404, so two pages are checked.
		/// </summary>
		private static readonly Dictionary<string, string> pages = new Dictionary<string, string>
		{
			{ "/", "<html><body><p>This page has a mispeled word.</p><a href=\"/b.html#top\">next</a> <a href=\"/private/c.html\">c</a></body></html>" },
			{ "/b.html", "<html><body><p>Anothr page, back <a href=\"/\">home</a>.</p><a href=\"/gone.html\">gone</a></body></html>" },
			{ "/private/c.html", "<html><body>Hiddn</body></html>" }
		};

		[Fact]
		public void RunWithNoWindow_LogsEachPageAndItsMisspellings()
		{
			// Main logs to the shared Constants.LogFolder, so it is emptied first.
			if (Directory.Exists(Constants.LogFolder))
				Directory.Delete(Constants.LogFolder, true);
			using (TestSite site = new TestSite(pages, true, "private"))
			{
				Program.Main(new[] { "0" });

				string log = TestSite.ReadLog(Constants.LogFolder);
				Assert.Contains("<b>SpellO Url:</b>&nbsp;" + site.BaseUri + "</td>", log);
				Assert.Contains("<b>SpellO Url:</b>&nbsp;" + site.BaseUri + "b.html</td>", log);
				Assert.Contains("<td nowrap valign=\"top\">Info</td><td nowrap valign=\"top\">mispeled</td><td valign=\"top\">misspelled, ", log);
				Assert.Contains("<td nowrap valign=\"top\">Anothr</td><td valign=\"top\">Another", log);
				// The filter "private" is matched against the whole address, so c.html is never
				// fetched.
				Assert.DoesNotContain("private", log);
				Assert.DoesNotContain("Hiddn", log);
				Assert.EndsWith("</table></P>\n</body>\n</html>\n", log.Replace("\r\n", "\n"));
			}
		}

		[Fact]
		public void RunWithSuggestionsOff_LogsMistakesWithoutSuggestions()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Program.log = new Log(folder, 30);
			// Excluding b.html leaves only the start page; with ShowSuggestions off its mistake
			// shows "null" as suggestions.
			using (new TestSite(pages, false, "b\\.html", "private"))
			{
				WebCrawler.Run(0, null);
				Program.log.Dispose();

				Assert.Contains("<td nowrap valign=\"top\">mispeled</td><td valign=\"top\">null</td>", TestSite.ReadLog(folder));
			}
		}

		[Fact]
		public void PageThatFailsToBeChecked_LeavesTheNextPageFreeToBeLogged()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Program.log = new Log(folder, 30);
			WebCrawler.mainForm = null;
			WebCrawler.siteIndex = 0;
			WebCrawler.spello = new Settings.SpellO { Sites = new List<Site> { new Site { SpellCheck = new SpellCheck { Dictionary = Path.Combine(Path.GetTempPath(), "missing.dic") } } } };
			// The static WebCrawler fields are set by hand and the step type is found by name, so
			// the step runs without a crawl.
			IPipelineStep step = (IPipelineStep)Activator.CreateInstance(typeof(WebCrawler).Assembly.GetType("LorriLia.OpenSource.SpellO.DumperStep"));

			// The dictionary file does not exist, so the first call throws.
			Assert.Throws<FileNotFoundException>(() => step.Process(null, new PropertyBag { Step = new CrawlStep(new Uri("http://127.0.0.1/a.html"), 0), Text = "Frist" }));
			WebCrawler.spello.Sites[0].SpellCheck.Dictionary = TestSite.DictionaryPath;
			Thread crawlerThread = new Thread(() => step.Process(null, new PropertyBag { Step = new CrawlStep(new Uri("http://127.0.0.1/b.html"), 0), Text = "Secnod" }));
			crawlerThread.Start();
			// The second call runs on its own thread with ten seconds to finish, so a step left
			// blocked by the failed call fails the test rather than hanging it.
			Assert.True(crawlerThread.Join(10000));
			Program.log.Dispose();

			Assert.Contains("Secnod", TestSite.ReadLog(folder));
		}

		[Fact]
		public void Window_StartListsPagesAndMistakes()
		{
			Program.log = new Log(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), 30);
			using (TestSite site = new TestSite(pages, true, "private"))
			{
				Form1 form = null;
				ManualResetEvent shown = new ManualResetEvent(false);
				// Shown signals that the form's handle exists, so Invoke can reach it from the
				// test thread.
				Thread ui = new Thread(() =>
				{
					form = new Form1();
					form.Shown += (s, e) => shown.Set();
					Application.Run(form);
				});
				ui.SetApartmentState(ApartmentState.STA);
				ui.IsBackground = true;
				ui.Start();
				Assert.True(shown.WaitOne(30000));

				Button start = (Button)form.Controls["buttonStart"];
				ListView list = (ListView)form.Controls["listResults"];
				form.Invoke((MethodInvoker)(() => start.PerformClick()));
				Assert.False((bool)form.Invoke((Func<bool>)(() => start.Enabled)));
				// Polls up to 300 × 100 ms, about 30 seconds, for the crawl thread to re-enable
				// Start.
				for (int i = 0; i < 300 && !(bool)form.Invoke((Func<bool>)(() => start.Enabled)); i++)
					Thread.Sleep(100);
				List<string> lines = (List<string>)form.Invoke((Func<List<string>>)(() =>
					list.Items.Cast<ListViewItem>().Select(item => item.Text + (item.Font.Bold ? " (bold)" : "")).ToList()));
				form.Invoke((MethodInvoker)(() => form.Close()));
				ui.Join();
				Program.log.Dispose();

				// Addresses are bold and each mistake is indented four spaces, without suggestions
				// even though ShowSuggestions is on.
				Assert.Equal(new[] { site.BaseUri + " (bold)", "    mispeled", site.BaseUri + "b.html (bold)", "    Anothr" }, lines);
			}
		}
	}
}
