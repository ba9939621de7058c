namespace LorriLia.OpenSource.SpellO.Settings
{
	/// <summary>
	/// One site: where the crawl starts, how it crawls and how it spell-checks.
	/// </summary>
	public class Site
	{
		public string BaseUri;
		public Crawler Crawler;
		public SpellCheck SpellCheck;
	}
}
