using System;
using System.Windows.Forms;

namespace PrileLin
{
	/// <summary>
	/// Tells how many days the licence has left.
	/// </summary>
	public class LicenseLeftForm : InfoletNewsWizard.WizardDialog
	{
		public LicenseLeftForm(int daysLeft)
		{
			Label labelDays = new Label();
			labelDays.Text = "Your InfoletNews licence runs out in " + daysLeft + " days. Please renew it.";
			labelDays.SetBounds(10, 10, 310, 30);
			Controls.Add(labelDays);
			SetUpDialog("InfoletNews licence", 330, 80, false);
		}
	}
}
