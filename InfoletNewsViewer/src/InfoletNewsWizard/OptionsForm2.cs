/*
 * Copies four settings from InfoletNews.Options into the controls when built; only the OK handler
 * writes them back and calls Save, so closing any other way leaves the options as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The news windows' options: alerts, sound, addresses shown with the items and the most items
	/// a list shows. OK writes them to InfoletNews.Options; Cancel changes nothing.
	/// </summary>
	public class OptionsForm2 : WizardDialog
	{
		private CheckBox checkBoxShowAlerts;
		private CheckBox checkBoxPlaySound;
		private CheckBox checkBoxShowUrl;
		private NumericUpDown numericUpDownNewsLimit;

		public OptionsForm2()
		{
			InitializeComponent();
			checkBoxShowAlerts.Checked = InfoletNews.Options.ShowAlerts;
			checkBoxPlaySound.Checked = InfoletNews.Options.PlaySound;
			checkBoxShowUrl.Checked = InfoletNews.Options.ShowUrl;
			// Clamped to the control's own bounds, which InitializeComponent has already set to 10
			// and 100000; a stored 5 shows as 10 rather than throwing.
			numericUpDownNewsLimit.Value = Math.Max(numericUpDownNewsLimit.Minimum, Math.Min(numericUpDownNewsLimit.Maximum, InfoletNews.Options.NewsLimit));
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			InfoletNews.Options.ShowAlerts = checkBoxShowAlerts.Checked;
			InfoletNews.Options.PlaySound = checkBoxPlaySound.Checked;
			InfoletNews.Options.ShowUrl = checkBoxShowUrl.Checked;
			InfoletNews.Options.NewsLimit = (int)numericUpDownNewsLimit.Value;
			InfoletNews.Options.Save();
		}

		/// <summary>
		/// Places a 300-wide check box at the left margin, at height y, directly on the form.
		/// </summary>
		private CheckBox AddCheckBox(string text, int y)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.Text = text;
			checkBox.Location = new Point(16, y);
			checkBox.Width = 300;
			Controls.Add(checkBox);
			return checkBox;
		}

		private void InitializeComponent()
		{
			this.checkBoxShowAlerts = AddCheckBox("Show alerts for new items", 12);
			this.checkBoxPlaySound = AddCheckBox("Play a sound with the alerts", 40);
			this.checkBoxShowUrl = AddCheckBox("Show the items' addresses", 68);
			Label labelNewsLimit = new Label();
			labelNewsLimit.Text = "Most items in a list:";
			labelNewsLimit.Location = new Point(16, 104);
			labelNewsLimit.Width = 150;
			this.numericUpDownNewsLimit = new NumericUpDown();
			this.numericUpDownNewsLimit.Minimum = 10;
			this.numericUpDownNewsLimit.Maximum = 100000;
			this.numericUpDownNewsLimit.Location = new Point(170, 100);
			this.Controls.AddRange(new Control[] {labelNewsLimit, this.numericUpDownNewsLimit});
			SetUpDialog("Options", 320, 176, true);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
		}
	}
}
