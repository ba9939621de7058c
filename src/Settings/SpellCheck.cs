using System.Collections.Generic;

namespace LorriLia.OpenSource.SpellO.Settings
{
	/// <summary>
	/// How a site's pages are checked. Dictionary is the Hunspell .dic file, with its .aff beside
	/// it. The text between a filter's Start and End is left out of the check.
	/// </summary>
	public class SpellCheck
	{
		public bool ShowSuggestions;
		public string Dictionary;
		public List<Filter> Filters;
	}
}
