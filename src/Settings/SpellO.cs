using System.Collections.Generic;

namespace LorriLia.OpenSource.SpellO.Settings
{
	/// <summary>
	/// The settings read from SpellO.xml: the sites to crawl.
	/// </summary>
	public class SpellO
	{
		public List<Site> Sites;
	}
}
