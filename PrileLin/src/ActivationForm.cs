/*
 * Builds the licence-key prompt on the shared dialog frame. Clicking OK passes the typed text to
 * ClientLicense.SetLicense, and the OK button's dialog result then closes the form.
 */
using System;
using System.Windows.Forms;
using Sollanor.Licensing;

namespace PrileLin
{
	/// <summary>
	/// Asks for a licence key and stores it with ClientLicense.SetLicense; Cancel answers DialogResult.Cancel.
	/// </summary>
	public class ActivationForm : InfoletNewsWizard.WizardDialog
	{
		private TextBox textBoxKey = new TextBox();

		public ActivationForm()
		{
			Label labelKey = new Label();
			labelKey.Text = "Your licence is not valid. Enter your licence key:";
			labelKey.SetBounds(10, 10, 310, 20);
			textBoxKey.SetBounds(10, 35, 310, 20);
			Controls.AddRange(new Control[] { labelKey, textBoxKey });
			// Must come before the Click subscription below, because buttonOK is created here and
			// is null until then.
			SetUpDialog("InfoletNews activation", 330, 100, true);
			buttonOK.Click += new EventHandler(buttonOK_Click);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			ClientLicense.SetLicense(textBoxKey.Text);
		}
	}
}
