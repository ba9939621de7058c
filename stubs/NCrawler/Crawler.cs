// Stand-in for the NCrawler library, written from this project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using NCrawler.Interfaces;

namespace NCrawler
{
	/// <summary>
	/// Crawls the pages of one site from a start address, running the pipeline on each page.
	/// </summary>
	public class Crawler
	{
		private readonly Uri crawlStart;
		private readonly IPipelineStep[] pipeline;
		private readonly Queue<CrawlStep> waiting = new Queue<CrawlStep>();
		private readonly HashSet<string> seen = new HashSet<string>();
		private int inWork;

		public int MaximumThreadCount { get; set; }
		public int MaximumCrawlDepth { get; set; }
		public IFilter[] ExcludeFilter { get; set; }

		public Crawler(Uri crawlStart, params IPipelineStep[] pipeline)
		{
			this.crawlStart = crawlStart;
			this.pipeline = pipeline;
		}

		/// <summary>
		/// Crawls until no page is waiting or in work.
		/// </summary>
		public void Crawl()
		{
			AddStep(crawlStart, 0);
			List<Thread> threads = new List<Thread>();
			for (int i = 0; i < MaximumThreadCount; i++)
			{
				Thread thread = new Thread(Work) { IsBackground = true };
				thread.Start();
				threads.Add(thread);
			}
			threads.ForEach(t => t.Join());
		}

		/// <summary>
		/// Queues an address unless it was taken before, leaves the start's scheme, host and port,
		/// lies deeper than MaximumCrawlDepth or matches an ExcludeFilter.
		/// </summary>
		public void AddStep(Uri uri, int depth)
		{
			if (uri.Scheme != crawlStart.Scheme || uri.Host != crawlStart.Host || uri.Port != crawlStart.Port
				|| depth > MaximumCrawlDepth)
				return;
			uri = new Uri(uri.GetLeftPart(UriPartial.Query));
			if (ExcludeFilter != null && ExcludeFilter.Any(f => f.Match(uri)))
				return;
			lock (waiting)
			{
				if (seen.Add(uri.AbsoluteUri))
				{
					waiting.Enqueue(new CrawlStep(uri, depth));
					Monitor.PulseAll(waiting);
				}
			}
		}

		private void Work()
		{
			while (true)
			{
				CrawlStep step;
				lock (waiting)
				{
					while (waiting.Count == 0 && inWork > 0)
						Monitor.Wait(waiting);
					if (waiting.Count == 0)
						return;
					step = waiting.Dequeue();
					inWork++;
				}
				try
				{
					PropertyBag propertyBag = Download(step);
					if (propertyBag != null)
						foreach (IPipelineStep pipelineStep in pipeline)
							pipelineStep.Process(this, propertyBag);
				}
				finally
				{
					lock (waiting)
					{
						inWork--;
						Monitor.PulseAll(waiting);
					}
				}
			}
		}

		/// <summary>
		/// Downloads a page, or gives null when the download fails.
		/// </summary>
		private static PropertyBag Download(CrawlStep step)
		{
			using (WebClient client = new WebClient())
			{
				try
				{
					string content = client.DownloadString(step.Uri);
					return new PropertyBag { Step = step, Content = content, ContentType = client.ResponseHeaders[HttpResponseHeader.ContentType] };
				}
				catch (WebException)
				{
					return null;
				}
			}
		}
	}
}
