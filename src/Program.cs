using System;
using System.Windows.Forms;

namespace LorriLia.OpenSource.SpellO
{
	public static class Program
	{
		/// <summary>
		/// the HTML log that every page's misspellings are written to
		/// </summary>
		public static Log log;

		/// <summary>
		/// With no argument the window opens. With a site index as the argument that site is
		/// crawled with no window.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			log = new Log(Constants.LogFolder, Constants.LogPurgeDays);
			if (args.Length == 0)
			{
				Application.EnableVisualStyles();
				Application.Run(new Form1());
			}
			else
			{
				WebCrawler.Run(int.Parse(args[0]), null);
			}
			log.Dispose();
		}
	}
}
