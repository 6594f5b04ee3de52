using System;
using System.Threading;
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

		string Fetch(HiddenLicenseForm form)
		{
			string result = "not finished";
			ManualResetEvent finished = new ManualResetEvent(false);
			form.Finished += delegate(string license) { result = license; finished.Set(); };
			form.Start(servers.Host);
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!finished.WaitOne(50) && DateTime.Now < end)
				Application.DoEvents();
			Assert.True(finished.WaitOne(0));
			return result;
		}

		[Fact]
		public void LicenceServerRefusesStoredKey()
		{
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			string stored = InfoletNews.Options.LicenseKey;
			HiddenLicenseForm form = new HiddenLicenseForm();
			string license = Fetch(form);
			Assert.Equal("", license);
			Assert.False(form.CheckAndUpdateLicense(license));
			Assert.Equal(stored, InfoletNews.Options.LicenseKey);
		}

		[Fact]
		public void NoStoredLicenceFinishesRefused()
		{
			ClientLicense.ClearLicenseFromRegistry();
			HiddenLicenseForm form = new HiddenLicenseForm();
			Assert.False(form.CheckAndUpdateLicense(Fetch(form)));
		}

		[Fact]
		public void ActivationStoresTypedKeyOrCancels()
		{
			ActivationForm form = new ActivationForm();
			form.Show();
			form.Controls[1].Text = "KEY-TYPED-BY-USER";
			((Button)form.Controls[2]).PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("KEY-TYPED-BY-USER", ClientLicense.LoadFromRegistry().LicenseKey);
			((Button)form.Controls[3]).PerformClick();
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
			form.Close();
		}
	}
}
