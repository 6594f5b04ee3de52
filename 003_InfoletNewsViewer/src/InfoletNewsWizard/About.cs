using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The About box of the tray program and the viewer: product, version and company.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private Label labelProduct;
		private Button buttonOK;

		public About()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelProduct = new Label();
			this.buttonOK = new Button();
			this.labelProduct.Location = new Point(16, 16);
			this.labelProduct.Size = new Size(288, 64);
			this.labelProduct.Text = InfoletNews.System.ApplicationName + " " + InfoletNews.System.VersionString
				+ "\n\nCopyright " + InfoletNews.System.CompanyName;
			this.buttonOK.Text = "OK";
			this.buttonOK.Location = new Point(229, 88);
			this.buttonOK.DialogResult = DialogResult.OK;
			this.Controls.Add(this.labelProduct);
			this.Controls.Add(this.buttonOK);
			this.AcceptButton = this.buttonOK;
			this.ClientSize = new Size(320, 124);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About " + InfoletNews.System.ApplicationName;
		}
	}
}
