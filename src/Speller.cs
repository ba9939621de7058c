using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using WeCantSpell.Hunspell;

namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// Finds the misspelled words of a page's text and their suggestions with Hunspell.
	/// </summary>
	public class Speller
	{
		/// <summary>
		/// Word lists already loaded, by dictionary path, so each is loaded once.
		/// </summary>
		private static readonly Dictionary<string, WordList> wordLists = new Dictionary<string, WordList>();
		/// <summary>
		/// A word is a run of letters and digits, an apostrophe allowed inside. Runs with digits
		/// are left out.
		/// </summary>
		private static readonly Regex wordPattern = new Regex(@"[\p{L}\p{N}]+(?:'[\p{L}\p{N}]+)*");

		/// <summary>
		/// Returns each distinct misspelled word of the text, in the order they first appear, with
		/// the List&lt;string&gt; of its suggestions. The text between each of the site's filters'
		/// Start and End is left out.
		/// </summary>
		public OrderedDictionary GetRecommendations(string text, Settings.SpellO spello, int siteIndex)
		{
			OrderedDictionary result = new OrderedDictionary();
			if (String.IsNullOrEmpty(text))
				return result;

			Settings.SpellCheck spellCheck = spello.Sites[siteIndex].SpellCheck;
			if (spellCheck.Filters != null)
			{
				foreach (Settings.Filter filter in spellCheck.Filters)
				{
					text = RemoveBetween(text, filter.Start, filter.End);
				}
			}

			WordList wordList = GetWordList(spellCheck.Dictionary);
			foreach (Match match in wordPattern.Matches(text))
			{
				string word = match.Value;
				if (word.Any(Char.IsDigit) || result.Contains(word) || wordList.Check(word))
					continue;
				result.Add(word, wordList.Suggest(word).ToList());
			}
			return result;
		}

		/// <summary>
		/// Removes every part of the text from start to the next end, both included.
		/// </summary>
		private static string RemoveBetween(string text, string start, string end)
		{
			int from = text.IndexOf(start, StringComparison.Ordinal);
			while (from >= 0)
			{
				int to = text.IndexOf(end, from + start.Length, StringComparison.Ordinal);
				if (to < 0)
					break;
				text = text.Remove(from, to + end.Length - from);
				from = text.IndexOf(start, from, StringComparison.Ordinal);
			}
			return text;
		}

		private static WordList GetWordList(string dictionary)
		{
			lock (wordLists)
			{
				WordList wordList;
				if (!wordLists.TryGetValue(dictionary, out wordList))
				{
					wordList = WordList.CreateFromFiles(dictionary);
					wordLists.Add(dictionary, wordList);
				}
				return wordList;
			}
		}
	}
}
