namespace LorriLia.OpenSource.SpellO
{
	partial class Form1
	{
		private System.Windows.Forms.ComboBox comboSites;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.ListView listResults;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.comboSites = new System.Windows.Forms.ComboBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.listResults = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// comboSites
			// 
			this.comboSites.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSites.Location = new System.Drawing.Point(12, 12);
			this.comboSites.Name = "comboSites";
			this.comboSites.Size = new System.Drawing.Size(480, 21);
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(500, 11);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(72, 23);
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// listResults
			// 
			this.listResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listResults.Columns.Add("Results", 540);
			this.listResults.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listResults.Location = new System.Drawing.Point(12, 42);
			this.listResults.Name = "listResults";
			this.listResults.Size = new System.Drawing.Size(560, 408);
			this.listResults.View = System.Windows.Forms.View.Details;
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(584, 462);
			this.Controls.Add(this.comboSites);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.listResults);
			this.Name = "Form1";
			this.Text = "SpellO";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
