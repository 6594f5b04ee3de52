using System;
using System.IO;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Sollanor.Licensing;
using Xunit;

namespace Tests
{
	[Collection("InfoletNews settings")]
	public class LicenseFormsTests : IDisposable
	{
		StandInServers servers = new StandInServers();

		public void Dispose()
		{
			servers.Dispose();
		}

		// Form1's licence check with the trial over (the database written later than tomorrow: the clock was
		// put back) and a typed key stored: the licence server refuses the key, the activation asks for
		// another, and Cancel ends the program.
		[Fact]
		public void RefusedLicenceAsksForAKeyAndCancelEndsTheProgram()
		{
			InfoletNews.Options.LicenseServer = servers.Host;
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			File.SetLastWriteTime(InfoletNews.Options.DatabasePath, DateTime.Now.AddDays(2));
			System.Windows.Forms.Timer cancel = ViewerTests.AnswerDialogs("Cancel");
			Form1 form = TrayMenuTests.Start();
			try
			{
				ViewerTests.Pump(() => form.IsDisposed);
				Assert.IsType<ActivationForm>(cancel.Tag);
			}
			finally
			{
				cancel.Dispose();
				File.SetLastWriteTime(InfoletNews.Options.DatabasePath, DateTime.Now);
				if (!form.IsDisposed)
					form.Close();
			}
		}

		[Fact]
		public void ActivationStoresTheTypedKey()
		{
			ActivationForm form = new ActivationForm();
			form.Show();
			form.Controls[1].Text = "KEY-TYPED-BY-USER";
			((Button)form.Controls[2]).PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("KEY-TYPED-BY-USER", ClientLicense.LoadFromRegistry().LicenseKey);
			form.Close();
		}
	}
}
