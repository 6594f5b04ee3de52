/*
 * Edits three settings of one agent: the constructor copies them into the controls, and the OK
 * handler compares them before writing them back, so the caller can read IsDirty to learn whether
 * anything changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// An agent's advanced settings: how often its sources are read, whether it has a tab, and
	/// whether its news go out as a newsletter. OK writes them to the agent; IsDirty tells whether
	/// anything changed.
	/// </summary>
	public class AdvancedSettingsForm : WizardDialog
	{
		private Agent agent;
		private bool bDirty = false;
		private NumericUpDown numericUpDownInterval;
		private CheckBox checkBoxHidden;
		private CheckBox checkBoxNewsletter;

		public AdvancedSettingsForm(Agent agent)
		{
			this.agent = agent;
			InitializeComponent();
			// NumericUpDown throws for a value outside 1 to 1440, so the stored interval is
			// clamped: 0 shows as 1, 5000 as 1440.
			numericUpDownInterval.Value = Math.Max(1, Math.Min(1440, agent.RefreshInterval));
			checkBoxHidden.Checked = agent.Hidden;
			checkBoxNewsletter.Checked = agent.Newsletter;
		}

		public bool IsDirty
		{
			get { return bDirty; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Computed before the writes below, which would make every comparison equal.
			bDirty = agent.RefreshInterval != (int)numericUpDownInterval.Value || agent.Hidden != checkBoxHidden.Checked
				|| agent.Newsletter != checkBoxNewsletter.Checked;
			agent.RefreshInterval = (int)numericUpDownInterval.Value;
			agent.Hidden = checkBoxHidden.Checked;
			agent.Newsletter = checkBoxNewsletter.Checked;
		}

		private void InitializeComponent()
		{
			Label labelInterval = new Label();
			labelInterval.Text = "Read the sources every (minutes):";
			labelInterval.Location = new Point(16, 16);
			labelInterval.Width = 200;
			this.numericUpDownInterval = new NumericUpDown();
			this.numericUpDownInterval.Minimum = 1;
			this.numericUpDownInterval.Maximum = 1440;
			this.numericUpDownInterval.Location = new Point(220, 12);
			this.checkBoxHidden = new CheckBox();
			this.checkBoxHidden.Text = "Hide the agent's tab";
			this.checkBoxHidden.Location = new Point(16, 44);
			this.checkBoxHidden.Width = 300;
			this.checkBoxNewsletter = new CheckBox();
			this.checkBoxNewsletter.Text = "Send the news as a newsletter";
			this.checkBoxNewsletter.Location = new Point(16, 72);
			this.checkBoxNewsletter.Width = 320;
			this.Controls.AddRange(new Control[] {labelInterval, this.numericUpDownInterval, this.checkBoxHidden, this.checkBoxNewsletter});
			SetUpDialog("Advanced settings", 352, 144, true);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
		}
	}
}
