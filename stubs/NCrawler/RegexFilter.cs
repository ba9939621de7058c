// Stand-in for the NCrawler library, written from this project's calls.
using System;
using System.Text.RegularExpressions;
using NCrawler.Interfaces;

namespace NCrawler.Services
{
	/// <summary>
	/// Matches an address whose text the regular expression matches.
	/// </summary>
	public class RegexFilter : IFilter
	{
		private readonly Regex regex;

		public RegexFilter(Regex regex)
		{
			this.regex = regex;
		}

		public static explicit operator RegexFilter(Regex regex)
		{
			return new RegexFilter(regex);
		}

		public bool Match(Uri uri)
		{
			return regex.IsMatch(uri.ToString());
		}
	}
}
