using System;
using System.Drawing;
using System.Windows.Forms;
using Sollanor.Licensing;

namespace PrileLin
{
	/// <summary>
	/// Asks for a licence key and stores it with ClientLicense.SetLicense; Cancel answers DialogResult.Cancel.
	/// </summary>
	public class ActivationForm : Form
	{
		private Label labelKey = new Label();
		private TextBox textBoxKey = new TextBox();
		private Button buttonOK = new Button();
		private Button buttonCancel = new Button();

		public ActivationForm()
		{
			Text = "InfoletNews activation";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(330, 100);
			labelKey.Text = "Your licence is not valid. Enter your licence key:";
			labelKey.SetBounds(10, 10, 310, 20);
			textBoxKey.SetBounds(10, 35, 310, 20);
			buttonOK.Text = "OK";
			buttonOK.SetBounds(164, 68, 75, 23);
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.Text = "Cancel";
			buttonCancel.SetBounds(245, 68, 75, 23);
			buttonCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Controls.AddRange(new Control[] { labelKey, textBoxKey, buttonOK, buttonCancel });
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			ClientLicense.SetLicense(textBoxKey.Text);
			DialogResult = DialogResult.OK;
		}
	}
}
