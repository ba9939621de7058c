/*
 * Holds Start and End strings; the parameterless constructor leaves both null.
 */
namespace LorriLia.OpenSource.SpellO.Settings
{
	public class Filter
	{
		public string Start;
		public string End;

		public Filter()
		{

		}

		public Filter(string start, string end)
		{
			this.Start = start;
			this.End = end;
		}
	}
}
