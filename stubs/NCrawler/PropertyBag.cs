// Stand-in for the NCrawler library, written from this project's calls.
using System;

namespace NCrawler
{
	/// <summary>
	/// An address waiting to be crawled, with its depth below the start address.
	/// </summary>
	public class CrawlStep
	{
		public Uri Uri { get; private set; }
		public int Depth { get; private set; }

		public CrawlStep(Uri uri, int depth)
		{
			Uri = uri;
			Depth = depth;
		}
	}

	/// <summary>
	/// What the pipeline's steps know of one downloaded page.
	/// </summary>
	public class PropertyBag
	{
		public CrawlStep Step { get; set; }
		/// <summary>the downloaded content</summary>
		public string Content { get; set; }
		public string ContentType { get; set; }
		/// <summary>the page's visible text, set by HtmlDocumentProcessor</summary>
		public string Text { get; set; }
	}
}
