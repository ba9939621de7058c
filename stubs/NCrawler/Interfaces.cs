// Stand-in for the NCrawler library, written from this project's calls.
using System;

namespace NCrawler.Interfaces
{
	/// <summary>
	/// One step of the crawler's pipeline, run on each downloaded page.
	/// </summary>
	public interface IPipelineStep
	{
		void Process(Crawler crawler, PropertyBag propertyBag);
	}

	/// <summary>
	/// Tells whether an address matches.
	/// </summary>
	public interface IFilter
	{
		bool Match(Uri uri);
	}
}
