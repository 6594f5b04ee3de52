/*
 * Lists every source except web search ones by name and writes the choice back on OK: UseAllRules
 * takes the check box, then each listed source is added to or removed from agent.Sources to match
 * its check mark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The choice of an agent's sources: all of them, or those checked. Web search sources are not
	/// listed; the wizard keeps them. OK writes the choice to the agent; IsDirty tells whether
	/// anything changed.
	/// </summary>
	public class SelectRulesForm : WizardDialog
	{
		private Agent agent;
		private bool bDirty = false;
		private CheckBox checkBoxAll;
		private CheckedListBox checkedListBoxRules;

		public SelectRulesForm(Agent agent)
		{
			this.agent = agent;
			InitializeComponent();
			checkBoxAll.Checked = agent.UseAllRules;
			foreach(Rule rule in InfoletNews.System.Sources)
			{
				if(!rule.IsInternetNewsSearch)
				{
					// With UseAllRules on, every item starts checked, so OK then adds each listed
					// source the agent lacks.
					checkedListBoxRules.Items.Add(rule.Name, agent.UseAllRules || agent.Sources.Find(rule.Name) != null);
				}
			}
		}

		public bool IsDirty
		{
			get { return bDirty; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			bDirty = agent.UseAllRules != checkBoxAll.Checked;
			agent.UseAllRules = checkBoxAll.Checked;
			for(int i=0; i<checkedListBoxRules.Items.Count; ++i)
			{
				Rule rule = agent.Sources.Find((string)checkedListBoxRules.Items[i]);
				if(checkedListBoxRules.GetItemChecked(i) && rule == null)
				{
					// Items are names, so the Rule is looked up again by name in the system's
					// sources.
					agent.Sources.Add(InfoletNews.System.Sources.Find((string)checkedListBoxRules.Items[i]));
					bDirty = true;
				}
				else if(!checkedListBoxRules.GetItemChecked(i) && rule != null)
				{
					agent.Sources.Remove(rule);
					bDirty = true;
				}
			}
		}

		private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
		{
			// The list is disabled while All is on; its checks still count on OK.
			checkedListBoxRules.Enabled = !checkBoxAll.Checked;
		}

		private void InitializeComponent()
		{
			this.checkBoxAll = new CheckBox();
			this.checkBoxAll.Text = "All sources";
			this.checkBoxAll.Location = new Point(16, 12);
			this.checkBoxAll.Width = 300;
			this.checkBoxAll.CheckedChanged += new EventHandler(this.checkBoxAll_CheckedChanged);
			this.checkedListBoxRules = new CheckedListBox();
			this.checkedListBoxRules.CheckOnClick = true;
			this.checkedListBoxRules.Location = new Point(16, 40);
			this.checkedListBoxRules.Size = new Size(320, 200);
			this.Controls.AddRange(new Control[] {this.checkBoxAll, this.checkedListBoxRules});
			SetUpDialog("Select sources", 352, 288, true);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
		}
	}
}
