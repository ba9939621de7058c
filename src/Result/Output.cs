using System.Collections.Generic;

namespace LorriLia.OpenSource.SpellO.Result
{
	/// <summary>
	/// The misspellings found on one page.
	/// </summary>
	public class Output
	{
		public string Url;
		public List<Mistake> Mistakes;
	}
}
