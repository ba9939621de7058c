// Stand-in for the NCrawler library, written from this project's calls.
using System;
using System.Linq;
using HtmlAgilityPack;
using NCrawler.Interfaces;

namespace NCrawler.HtmlProcessor
{
	/// <summary>
	/// Sets the visible text of an HTML page and hands its links on to the crawler.
	/// </summary>
	public class HtmlDocumentProcessor : IPipelineStep
	{
		public void Process(Crawler crawler, PropertyBag propertyBag)
		{
			if (propertyBag.ContentType == null || !propertyBag.ContentType.Contains("html"))
				return;

			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(propertyBag.Content);
			foreach (HtmlNode node in document.DocumentNode.Descendants().Where(n => n.Name == "script" || n.Name == "style").ToList())
				node.Remove();

			propertyBag.Text = String.Join(" ", document.DocumentNode.Descendants().OfType<HtmlTextNode>()
				.Select(n => HtmlEntity.DeEntitize(n.Text)));

			foreach (HtmlNode a in document.DocumentNode.Descendants("a"))
			{
				string href = a.GetAttributeValue("href", null);
				Uri link;
				if (href != null && Uri.TryCreate(propertyBag.Step.Uri, HtmlEntity.DeEntitize(href), out link))
					crawler.AddStep(link, propertyBag.Step.Depth + 1);
			}
		}
	}
}
