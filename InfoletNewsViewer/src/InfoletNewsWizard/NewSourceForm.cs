using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;
using Algorithms = Sollanor.CallaDex.Algorithms;

namespace InfoletNewsWizard
{
	/// <summary>
	/// Asks for a source (a name and the address of its RSS feed); AddSource then adds it to
	/// InfoletNews.System.Sources as a running source that the collector reads at its next round.
	/// </summary>
	public class NewSourceForm : WizardDialog
	{
		/// <summary>
		/// Rules.SourceTypeID of a source the collector reads as an RSS or Atom feed.
		/// </summary>
		public const int RssSourceType = 3;

		protected TextBox textBoxName;
		protected TextBox textBoxUrl;

		public NewSourceForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds the source as AddInternetNewsSearchSource does: named, added, then filled in, with
		/// the address encrypted as the collector decrypts it. A blank name takes the address.
		/// </summary>
		public void AddSource()
		{
			string url = textBoxUrl.Text.Trim();
			Rule rule = new Rule();
			rule.Name = textBoxName.Text.Trim() != "" ? textBoxName.Text.Trim() : url;
			InfoletNews.System.Sources.Add(rule);
			rule.RefreshedAt = DateTime.Now - TimeSpan.FromDays(1);
			rule.RefreshInterval = 60;
			rule.DefaultImportance = 0.5;
			rule.IsRunning = true;
			rule.SourceName = Algorithms.Encrypt(url);
			rule.Filter = "";
			rule.Extract = "";
			rule.Split = "";
			rule.SourceTypeID = RssSourceType;
			InfoletNews.System.Sources.Update();
		}

		private void InitializeComponent()
		{
			this.textBoxName = new TextBox();
			this.textBoxUrl = new TextBox();
			Label labelName = new Label();
			Label labelUrl = new Label();
			labelName.Text = "Name:";
			labelName.Location = new Point(12, 16);
			labelName.AutoSize = true;
			labelUrl.Text = "RSS feed address:";
			labelUrl.Location = new Point(12, 48);
			labelUrl.AutoSize = true;
			this.textBoxName.Location = new Point(120, 12);
			this.textBoxName.Width = 300;
			this.textBoxUrl.Location = new Point(120, 44);
			this.textBoxUrl.Width = 300;
			this.textBoxUrl.Text = "http://";
			this.Controls.AddRange(new Control[] {labelName, labelUrl, this.textBoxName, this.textBoxUrl});
			SetUpDialog("New source", 432, 116, true);
		}
	}
}
