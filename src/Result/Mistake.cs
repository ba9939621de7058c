namespace LorriLia.OpenSource.SpellO.Result
{
	/// <summary>
	/// A misspelled word and its suggestions, separated by ", ".
	/// </summary>
	public class Mistake
	{
		public string Error;
		public string Suggestions;

		public Mistake(string error, string suggestions)
		{
			this.Error = error;
			this.Suggestions = suggestions;
		}
	}
}
