/*
 * Crawls one configured site and spell-checks every fetched page. Run loads settings into static
 * fields, merges the site's disallowed URL patterns into one case-insensitive exclusion regex, and
 * starts the crawler with DumperStep as its pipeline step. DumperStep reads those statics for each
 * page, so Run must set them before Crawl. A shared mutex makes pages wait for each other, so one
 * page's form and log entries finish before another's begin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NCrawler;
using NCrawler.Interfaces;
using NCrawler.Services;
using LorriLia.OpenSource.SpellO.Result;
using System.Text.RegularExpressions;
using System.Threading;

namespace LorriLia.OpenSource.SpellO
{
	public class WebCrawler
	{
		public static LorriLia.OpenSource.SpellO.Settings.SpellO spello;
		public static int siteIndex; 
		public static Form1 mainForm;
		public static Mutex mut = new Mutex();

		public static void Run(int siteId, Form1 form)
		{
			mainForm = form;
			spello = Constants.Deserialize();
			siteIndex = siteId;

			// With no disallowed patterns, this run of spaces becomes the regex, so only URLs
			// containing it are excluded.
			string regexUrls = "                           ";
			if (spello.Sites[siteIndex].Crawler.DisallowedUrls.Count > 0)
			{
				// Patterns are joined with "|", so any one of them excludes a URL; for example
				// "/login" and "\.pdf$" give "/login|\.pdf$".
				regexUrls = spello.Sites[siteIndex].Crawler.DisallowedUrls[0];
				for (int i = 1; i < spello.Sites[siteIndex].Crawler.DisallowedUrls.Count; i++)
				{
					regexUrls += "|" + spello.Sites[siteIndex].Crawler.DisallowedUrls[i];
				}
			}

			IFilter[] excludeFilters = { (RegexFilter)new Regex(regexUrls, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant) };
			Crawler c = new Crawler(new Uri(spello.Sites[siteIndex].BaseUri), new NCrawler.HtmlProcessor.HtmlDocumentProcessor(), new DumperStep())
			{
				MaximumThreadCount = spello.Sites[siteIndex].Crawler.ThreadCount,
				MaximumCrawlDepth = spello.Sites[siteIndex].Crawler.MaxCrawlDepth,
				ExcludeFilter = excludeFilters,
			};


			c.Crawl();
		}
	}
	internal class DumperStep : IPipelineStep
	{
		public void Process(Crawler crawler, PropertyBag propertyBag)
		{
			string url = propertyBag.Step.Uri.ToString();
			Output output = null;
			// The mutex is released in finally, so an exception from spell checking or output
			// still lets the next page proceed.
			WebCrawler.mut.WaitOne();
			try
			{
				output = new Output();
				output.Mistakes = new List<Mistake>();
				output.Url = url;
				var result = new Speller().GetRecommendations(propertyBag.Text, WebCrawler.spello, WebCrawler.siteIndex);

				foreach (string wrongWord in result.Keys)
				{
					StringBuilder suggestions = new StringBuilder();
					// Suggestions are comma-joined, so ["the", "ten"] gives "the, ten"; when
					// suggestions are disabled, the Mistake gets an empty string.
					if (WebCrawler.spello.Sites[WebCrawler.siteIndex].SpellCheck.ShowSuggestions == true)
					{
						List<string> words = (List<string>)result[wrongWord];
						foreach (string recomendedWord in words)
						{
							if (suggestions.Length > 0) suggestions.Append(", ");
							suggestions.Append(recomendedWord);
						}
					}
					output.Mistakes.Add(new Mistake(wrongWord, suggestions.ToString()));
				}


				if (WebCrawler.mainForm != null)
				{
					WriteToForm(output);
				}
				WriteToLog(output);
			}
			finally
			{
				WebCrawler.mut.ReleaseMutex();
			}
		}

		public void WriteToForm(Output output)
		{
			WebCrawler.mainForm.AddToList(output.Url, true);
			foreach (Mistake m in output.Mistakes)
			{
				WebCrawler.mainForm.AddToList("    " + m.Error, false);
			}
		}
		public void WriteToLog(Output output)
		{
			// Values are HTML-encoded because Log inserts topic and description into its HTML
			// table without escaping them.
			Program.log.WriteSubTitle("SpellO Url:", System.Net.WebUtility.HtmlEncode(output.Url));
			foreach (Mistake m in output.Mistakes)
			{
				Program.log.WriteInfo(System.Net.WebUtility.HtmlEncode(m.Error), System.Net.WebUtility.HtmlEncode(m.Suggestions));
			}
			Program.log.Flush();
		}
	}
}
