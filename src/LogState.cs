namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// The kind of a log row. The name is what the log's state column shows.
	/// </summary>
	public enum LogState
	{
		None,
		Info,
		Debug,
		Event,
		Warning,
		Pass,
		Title,
		SubTitle,
		Error,
		FatalError,
		Property,
		Function
	}
}
