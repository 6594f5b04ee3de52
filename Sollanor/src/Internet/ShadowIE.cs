/*
 * A hidden form hosting a WebBrowser ActiveX control that loads the page whose URL it was
 * constructed with on a worker thread and keeps the page's text in Result. The constructor wraps
 * the control in an Explorer, subscribes to its completion and error events, and starts
 * NavigateThread. That thread navigates, blocks until either event handler sets its
 * ManualResetEvent, then reads InnerText. Any exception leaves Result as an empty string.
 */
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using AxSHDocVw;
using mshtml;
using SHDocVw;

namespace Sollanor.Internet
{
	/// <summary>
	/// Hidden browser window that loads a page and returns its text.
	/// </summary>
	public class ShadowIE : System.Windows.Forms.Form
	{
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		private System.ComponentModel.Container components = null;
		private Explorer explorer;
		private string url;
		private string result;
		/// <summary>
		/// Set by explorer_DocumentComplete and never reset, so each instance serves one
		/// navigation.
		/// </summary>
		private ManualResetEvent ok = new ManualResetEvent(false);
		/// <summary>
		/// Set by explorer_NavigateError; the worker then still reads InnerText from whatever page
		/// is loaded.
		/// </summary>
		private ManualResetEvent err = new ManualResetEvent(false);

		public ShadowIE(string url)
		{
			InitializeComponent();
			explorer = new Explorer(axWebBrowser1);
			explorer.DocumentComplete += new Sollanor.Internet.Explorer.ExplorerEventHandler(explorer_DocumentComplete);
			explorer.NavigateError += new Sollanor.Internet.Explorer.ExplorerEventHandler(explorer_NavigateError);
			
			// Don't show me
			Hide();

			// Navigate asynchronously given url
			this.url = url;
			// The constructor returns before loading ends; Result stays null until NavigateThread
			// assigns it.
			new Thread(new ThreadStart(NavigateThread)).Start();
		}

		public string Result
		{
			get { return result; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShadowIE));
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.Location = new System.Drawing.Point(16, 32);
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(256, 208);
			this.axWebBrowser1.TabIndex = 0;
			// 
			// ShadowIE
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.axWebBrowser1);
			this.Name = "ShadowIE";
			this.ShowInTaskbar = false;
			this.Text = "ShadowIE";
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void NavigateThread()
		{
			try
			{
				// Navigate the page
				explorer.Navigate(url);

				// Wait for document complete or navigate error
				WaitHandle[] waitFor = new WaitHandle[] {ok, err};
				// No timeout: returns as soon as either event is set, and blocks until then.
				WaitHandle.WaitAny(waitFor);

				// Return data
				result = explorer.InnerText;
			}
			catch
			{
				// Exceptions from navigating, waiting or reading text end here as an empty string
				// instead of escaping the worker thread.
				result = "";
			}
		}

		private void explorer_DocumentComplete() 
		{
			ok.Set();
		}

		private void explorer_NavigateError() 
		{
			err.Set();
		}
	}
}
