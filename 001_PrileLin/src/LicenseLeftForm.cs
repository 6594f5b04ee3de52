using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrileLin
{
	/// <summary>
	/// Tells how many days the licence has left.
	/// </summary>
	public class LicenseLeftForm : Form
	{
		public LicenseLeftForm(int daysLeft)
		{
			Label labelDays = new Label();
			Button buttonOK = new Button();
			Text = "InfoletNews licence";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(330, 80);
			labelDays.Text = "Your InfoletNews licence runs out in " + daysLeft + " days. Please renew it.";
			labelDays.SetBounds(10, 10, 310, 30);
			buttonOK.Text = "OK";
			buttonOK.SetBounds(245, 48, 75, 23);
			buttonOK.DialogResult = DialogResult.OK;
			AcceptButton = buttonOK;
			Controls.AddRange(new Control[] { labelDays, buttonOK });
		}
	}
}
