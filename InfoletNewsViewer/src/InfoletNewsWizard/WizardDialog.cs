using System;
using System.Drawing;
using System.Windows.Forms;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The frame of the shared dialogs: a fixed dialog of the given client size with OK (and
	/// Cancel) at its bottom right.
	/// </summary>
	public class WizardDialog : System.Windows.Forms.Form
	{
		protected Button buttonOK;
		protected Button buttonCancel;

		protected void SetUpDialog(string text, int width, int height, bool withCancel)
		{
			buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(width - (withCancel ? 172 : 91), height - 36);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			if(withCancel)
			{
				buttonCancel = new Button();
				buttonCancel.Text = "Cancel";
				buttonCancel.DialogResult = DialogResult.Cancel;
				buttonCancel.Location = new Point(width - 91, height - 36);
				Controls.Add(buttonCancel);
				CancelButton = buttonCancel;
			}
			ClientSize = new Size(width, height);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = text;
		}
	}
}
