using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// The main window: pick a site, press Start, and each page's misspellings are listed.
	/// </summary>
	public partial class Form1 : Form
	{
		public Form1()
		{
			InitializeComponent();
			foreach (Settings.Site site in Constants.Deserialize().Sites)
			{
				comboSites.Items.Add(site.BaseUri);
			}
			if (comboSites.Items.Count > 0)
				comboSites.SelectedIndex = 0;
		}

		/// <summary>
		/// Crawls the selected site on a background thread, with Start disabled until it ends.
		/// </summary>
		private void buttonStart_Click(object sender, EventArgs e)
		{
			int siteIndex = comboSites.SelectedIndex;
			buttonStart.Enabled = false;
			Thread thread = new Thread(() =>
			{
				WebCrawler.Run(siteIndex, this);
				Invoke((MethodInvoker)(() => buttonStart.Enabled = true));
			});
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Adds one line to the results: a page URL in bold, or a mistake as given.
		/// </summary>
		public void AddToList(string text, bool isUrl)
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)(() => AddToList(text, isUrl)));
				return;
			}
			ListViewItem item = listResults.Items.Add(text);
			if (isUrl)
				item.Font = new Font(listResults.Font, FontStyle.Bold);
		}
	}
}
