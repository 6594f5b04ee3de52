using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BribeNia;
using Sollanor.CallaDex;

namespace PrileLin
{
	/// <summary>
	/// Adds what it is given as running sources of InfoletNews.System.Sources and lists the outcome:
	/// each argument naming a file is a rule file (.iz1, what Sollanor.CallaDex.RuleCollection reads)
	/// whose rules become sources, any other argument a feed address that becomes an RSS source once
	/// it has been read. A source of the same name is replaced. What cannot be read is listed with the
	/// reason.
	/// </summary>
	public class AddRulesForm : System.Windows.Forms.Form
	{
		private ListBox listBoxResults;
		private Button buttonOK;

		public AddRulesForm(string[] args)
		{
			InitializeComponent();

			foreach (string arg in args)
			{
				try
				{
					if (File.Exists(arg))
					{
						foreach (Sollanor.CallaDex.Rule rule in new Sollanor.CallaDex.RuleCollection(arg))
						{
							// The collector decrypts the address and the three filters of every source.
							string source = rule.Source;
							string filter = rule.Filter;
							string extract = rule.Extract;
							string split = rule.Split;
							Algorithms.Encrypt(ref source, ref filter, ref extract, ref split);
							AddSource(rule.Name, rule.Type, source, filter, extract, split, rule.DefaultInterval, rule.DefaultPriority);
						}
					}
					else
					{
						RSS rss = new RSS();
						rss.Parse(arg);
						AddSource(rss.ChannelTitle != "" ? rss.ChannelTitle : arg, InfoletNewsWizard.NewSourceForm.RssSourceType, Algorithms.Encrypt(arg), "", "", "", 60, 0.5);
					}
				}
				catch (Exception e)
				{
					listBoxResults.Items.Add("Could not add " + arg + ": " + e.Message);
				}
			}
			InfoletNews.System.Sources.Update();
		}

		private void AddSource(string name, int type, string source, string filter, string extract, string split, int interval, double importance)
		{
			BribeNia.Rule rule = InfoletNews.System.Sources.Find(name);
			if (rule == null)
			{
				rule = new BribeNia.Rule();
				rule.Name = name;
				InfoletNews.System.Sources.Add(rule);
			}
			rule.RefreshedAt = DateTime.Now - TimeSpan.FromDays(1);
			rule.RefreshInterval = interval;
			rule.DefaultImportance = importance;
			rule.IsRunning = true;
			rule.SourceName = source;
			rule.Filter = filter;
			rule.Extract = extract;
			rule.Split = split;
			rule.SourceTypeID = type;
			listBoxResults.Items.Add("Added the source " + name);
		}

		private void InitializeComponent()
		{
			this.listBoxResults = new ListBox();
			this.buttonOK = new Button();
			this.listBoxResults.Location = new Point(8, 8);
			this.listBoxResults.Size = new Size(424, 134);
			this.listBoxResults.HorizontalScrollbar = true;
			this.buttonOK.Text = "OK";
			this.buttonOK.Location = new Point(357, 148);
			this.buttonOK.Size = new Size(75, 24);
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.Controls.AddRange(new Control[] {this.listBoxResults, this.buttonOK});
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new Size(440, 180);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "InfoletNews - Add sources";
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Main runs this form with Application.Run, where a dialog result does not close it.
			Close();
		}
	}
}
