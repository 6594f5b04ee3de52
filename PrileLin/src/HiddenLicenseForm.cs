using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BribeNia;
using Sollanor.Licensing;

namespace PrileLin
{
	/// <summary>
	/// Fetches the licence update from the licence server without blocking the UI and raises Finished (on the UI
	/// thread when Start is called from it) with the licence the server returned ("" or null when it returned none).
	/// </summary>
	public class HiddenLicenseForm : Form
	{
		public delegate void FinishedDelegate(string license);
		public event FinishedDelegate Finished;

		private string licenseServer;

		public void Start(string licenseServer)
		{
			this.licenseServer = licenseServer;
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			worker.RunWorkerAsync();
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				string xmlResponse = new WebClient().DownloadString(ClientLicense.LoadFromRegistry().GetHttpLicenseCheckUrl(licenseServer));
				e.Result = Regex.Match(xmlResponse, "<string.*>(?<result>.*?)</string>").Groups["result"].Value;
			}
			catch (Exception)
			{
			}
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (Finished != null)
				Finished((string)e.Result);
		}

		/// <summary>
		/// Stores a licence the server returned and answers whether the stored licence is valid for this machine.
		/// </summary>
		public bool CheckAndUpdateLicense(string license)
		{
			try
			{
				if (license == null || license == "")
					return false;
				InfoletNews.Options.LicenseKey = license;
				InfoletNews.Options.Save();
				return ClientLicense.LoadFromRegistry().MacAddress == ClientLicense.GetMacAddress(0) && !ClientLicense.LicenseExpired;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
