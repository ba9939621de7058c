/*
 * Checks the HTML log through the files it writes: which levels are kept, when DeleteOnExit
 * removes the file, the index of logs, and msbuild and SQL Server rows. xUnit makes a new instance
 * for each test, so the folder field gives each test its own empty folder.
 */
using System;
using System.IO;
using Xunit;

namespace LorriLia.OpenSource.SpellO.Tests
{
	public class LogTests
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		[Fact]
		public void DropsMessagesBelowTheLevel()
		{
			Log log = new Log(folder, 30);
			// At WARN, info and debug rows are dropped while warning and pass rows are still
			// written.
			log.SetLogLevel(LogLevel.WARN);
			log.WriteInfo("info-row", "x");
			log.WriteDebug("debug-row", "x");
			log.WriteWarning("warning-row", "x");
			log.WritePass("pass-row", "x");
			log.Dispose();

			string text = TestSite.ReadLog(folder);
			Assert.DoesNotContain("info-row", text);
			Assert.DoesNotContain("debug-row", text);
			Assert.Contains("<td nowrap valign=\"top\">Warning</td><td nowrap valign=\"top\">warning-row</td>", text);
			Assert.Contains("pass-row", text);
		}

		[Fact]
		public void DeleteOnExitKeepsTheFileOnlyAfterAnError()
		{
			// Each log gets its own subfolder so the two files can be checked apart: the one with
			// only an info row is gone after Dispose, the one with an error row stays.
			Log quiet = new Log(Path.Combine(folder, "quiet"), 30) { DeleteOnExit = true };
			quiet.WriteInfo("info-row", "x");
			quiet.Dispose();
			Log failing = new Log(Path.Combine(folder, "failing"), 30) { DeleteOnExit = true };
			failing.WriteError("error-row", "x");
			failing.Dispose();

			Assert.Empty(Directory.GetFiles(Path.Combine(folder, "quiet"), "log.*.html"));
			Assert.Contains("error-row", TestSite.ReadLog(Path.Combine(folder, "failing")));
		}

		[Fact]
		public void IndexLinksTheNewLog()
		{
			Log log = new Log(folder, 30);
			log.Dispose();
			string name = Path.GetFileName(Directory.GetFiles(folder, "log.*.html")[0]);

			string index = File.ReadAllText(Path.Combine(folder, "index.html"));
			Assert.Contains("<a href=\"" + name + "\">" + name + "</a>", index);
			// The last file that the folder lists is marked; its order depends on the file system.
			Assert.Contains("New!", index);
		}

		[Fact]
		public void MarksMsbuildOutputAndMapsSqlSeverity()
		{
			Log log = new Log(folder, 30, "msbuild");
			log.WriteInfo("build", "Build succeeded.");
			// Write takes a line number, a severity class, a message number and text; the test
			// expects class 16 to show as Error, 20 as FatalError and 10 as None.
			log.Write(1, 16, 50000, "severity-16");
			log.Write(2, 20, 50000, "severity-20");
			log.Write(3, 10, 50000, "severity-10");
			log.Dispose();

			string text = TestSite.ReadLog(folder);
			Assert.Contains("<span style=\"background-color:lightgreen\">Build succeeded.</span>", text);
			Assert.Contains("<tr bgcolor=\"LightPink\"><td nowrap>", text);
			Assert.Contains("Error</td><td nowrap valign=\"top\">Sql Server</td><td valign=\"top\">Line#: 1, Class: 16, Number: 50000: severity-16", text);
			Assert.Contains("FatalError</td><td nowrap valign=\"top\">Sql Server</td><td valign=\"top\">Line#: 2, Class: 20", text);
			Assert.Contains("None</td><td nowrap valign=\"top\">Sql Server</td><td valign=\"top\">Line#: 3, Class: 10", text);
		}
	}
}
