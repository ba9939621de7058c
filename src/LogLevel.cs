namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// How much the log writes. A message is dropped when the current level ranks below the level
	/// it needs; ALL writes all.
	/// </summary>
	public enum LogLevel
	{
		FATAL,
		ERROR,
		WARN,
		DEBUG,
		TRACE,
		ALL
	}
}
