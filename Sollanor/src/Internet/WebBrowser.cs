using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AxSHDocVw;
using mshtml;
using WebControlVB6;

namespace Sollanor.Internet
{
	/// <summary>
	/// Summary description for WebBrowser.
	/// </summary>
	public class WebBrowser : System.Windows.Forms.Form
	{

		// Web browser frontend
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		// List BROWSER_EVENTPROC
		private WebControlVB6.EventHandlerClass eventHandler;

		// Internal variables
		private string finalUrl;
		/// <summary>
		/// True from Navigate until the matching complete or error event; a second Navigate in that
		/// time throws.
		/// </summary>
		private bool bDownloading;
		private System.ComponentModel.Container components = null;

		public delegate void WebBrowserEventHandler();
		public event WebBrowserEventHandler DocumentComplete;
		public event WebBrowserEventHandler NavigateError;
		
		public WebBrowser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			bDownloading = false;

			// Add events for document loading completed and navigate error
			axWebBrowser1.DocumentComplete +=new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(OnDocumentComplete);
			axWebBrowser1.NavigateError +=new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(OnNavigateError);
		}

		private void OnNavigateError(object source, DWebBrowserEvents2_NavigateErrorEvent e)
		{
			if (e.uRL.Equals(finalUrl) || e.uRL.Equals(finalUrl + "/"))
			{
				bDownloading = false;
				if (NavigateError != null)
					NavigateError();
			}
		}

		private void OnDocumentComplete(object source, DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			if (e.uRL.Equals(finalUrl) || e.uRL.Equals(finalUrl + "/"))
			{
				// Run identifier if the event handler is set

				if (eventHandler != null)
				{
					// This call requires a call through the HRESULT proxy in the RCW
					IHTMLDocument doc = (IHTMLDocument)axWebBrowser1.Document;
					// Processing runs before DocumentComplete is raised, so subscribers see a
					// processed document.
					eventHandler.Process(ref doc);
				}
				bDownloading = false;
				// Call event to signal document loading is finished
				if (DocumentComplete != null)
					DocumentComplete();
			}
		}

		public void Navigate(string url)
		{
			if (bDownloading == true)
				throw new Exception("Navigate can not be called while already navigating. Use events to trap either document complete or navigate error.");

			// Make sure to add http:// (an https address keeps its own)
			if (url.StartsWith("http://") == false && url.StartsWith("https://") == false)
			{
				finalUrl = "http://" + url;
			}
			else
			{
				finalUrl = url;
			}
			// Optional arguments, all null: flags, target frame, post data and headers.
			object[] miss = new object[4];
			// Navigate
			bDownloading = true;
			axWebBrowser1.Navigate(finalUrl, ref miss[0], ref miss[1], ref miss[2], ref miss[3]);
		}

		public IHTMLDocument2 Document
		{
			get 
			{
				return (IHTMLDocument2)axWebBrowser1.Document;
			}
		}

		/// <summary>
		/// Null skips document processing when a page completes.
		/// </summary>
		public EventHandlerClass EventHandler 
		{
			get 
			{
				return eventHandler;
			}
			set
			{
				eventHandler = value;
			}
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebBrowser));
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(288, 264);
			this.axWebBrowser1.TabIndex = 0;
			// 
			// WebBrowser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.axWebBrowser1});
			this.Name = "WebBrowser";
			this.Text = "WebBrowser";
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

	}
}
