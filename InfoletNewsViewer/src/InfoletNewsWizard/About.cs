using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The About box of the tray program and the viewer: product, version and company.
	/// </summary>
	public class About : WizardDialog
	{
		private Label labelProduct;

		public About()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelProduct = new Label();
			this.labelProduct.Location = new Point(16, 16);
			this.labelProduct.Size = new Size(288, 64);
			this.labelProduct.Text = InfoletNews.System.ApplicationName + " " + InfoletNews.System.VersionString
				+ "\n\nCopyright " + InfoletNews.System.CompanyName;
			this.Controls.Add(this.labelProduct);
			SetUpDialog("About " + InfoletNews.System.ApplicationName, 320, 124, false);
		}
	}
}
