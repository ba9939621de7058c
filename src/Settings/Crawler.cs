using System.Collections.Generic;

namespace LorriLia.OpenSource.SpellO.Settings
{
	/// <summary>
	/// How a site is crawled. Each disallowed URL is a regular expression.
	/// </summary>
	public class Crawler
	{
		public List<string> DisallowedUrls;
		public int ThreadCount;
		public int MaxCrawlDepth;
	}
}
