/*
 * Checks how misspelled words are collected, ordered and filtered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LorriLia.OpenSource.SpellO.Settings;
using Xunit;

namespace LorriLia.OpenSource.SpellO.Tests
{
	public class SpellerTests
	{
		/// <summary>
		/// Site 0 has no SpellCheck, so the tests pass index 1 to show the index selects the site.
		/// </summary>
		private static Settings.SpellO SiteSettings(params Filter[] filters)
		{
			SpellCheck spellCheck = new SpellCheck { Dictionary = TestSite.DictionaryPath, Filters = filters.ToList() };
			return new Settings.SpellO { Sites = new List<Site> { new Site(), new Site { SpellCheck = spellCheck } } };
		}

		[Fact]
		public void GivesEachMisspelledWordOnceInOrderWithSuggestions()
		{
			IDictionary result = new Speller().GetRecommendations("Teh cat didn't see teh mispeled dog, teh end.", SiteSettings(), 1);

			// Keys are case-sensitive, so "Teh" and "teh" both appear; "didn't" stays one word and
			// passes.
			Assert.Equal(new[] { "Teh", "teh", "mispeled" }, result.Keys.Cast<string>());
			Assert.Contains("the", (List<string>)result["teh"]);
			Assert.Empty(new Speller().GetRecommendations(null, SiteSettings(), 1));
		}

		[Fact]
		public void LeavesOutFilteredTextAndRunsWithDigits()
		{
			Filter menu = new Filter("MENU", "/MENU");
			IDictionary result = new Speller().GetRecommendations("MENU Hoem Abuot /MENU abc123 42nd x2y Hoem MENU Contcat", SiteSettings(menu), 1);

			// The first MENU through /MENU is cut out, removing Hoem and Abuot; the later MENU has
			// no end, so Contcat is still checked, and the runs with digits are skipped.
			Assert.Equal(new[] { "Hoem", "Contcat" }, result.Keys.Cast<string>());
		}
	}
}
