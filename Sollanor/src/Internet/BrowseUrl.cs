/*
 * Drives a separate Internet Explorer instance through SHDocVw. Navigate records the requested URL
 * and starts loading it, and the browser's DocumentComplete event is routed to OnDocumentComplete.
 * When the browser reports READYSTATE_COMPLETE, that handler passes the loaded document to an
 * InternetRecorder and then raises this class's own DocumentComplete event. Show and Hide toggle
 * the window, and LocationURL returns the last requested URL.
 */
using System;
using AxSHDocVw;
using mshtml;
using SHDocVw;
using WebControlVB6;
using Sollanor.CallaDex;
using System.Diagnostics;

namespace Sollanor.Internet
{
	/// <summary>
	/// Summary description for BrowseUrl.
	/// </summary>
	public class BrowseUrl
	{
		public delegate void BrowseFinishedEvent();

		public delegate void DocumentCompletedEvent();

		public event BrowseFinishedEvent BrowseFinished;
		public event DocumentCompletedEvent DocumentComplete;

		private InternetExplorerClass browser;		
		private string lastUrl;
		private InternetRecorder recorder;
		public BrowseUrl()
		{
			browser = new InternetExplorerClass();
			recorder = new InternetRecorder();
			browser.DocumentComplete += new SHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(OnDocumentComplete);
		}
		public void Navigate(string url)
		{
			// Stored as passed in, so LocationURL reports the requested address rather than one
			// read back from the browser.
			lastUrl = url;
			// The four optional COM arguments (flags, target frame, post data, headers) are all
			// passed as the same null reference.
			object missing = null;
			browser.Navigate(url, ref missing, ref missing, ref missing, ref missing);
		}
		private void OnDocumentComplete(object source, ref object e)
		{
			// DocumentComplete can also fire for each frame, so the ready-state check skips
			// completions while the whole page is still loading.
			if (browser.ReadyState == SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE)
			{
				// The as-cast yields null if the document is not an IHTMLDocument, and that null
				// is passed on to the recorder.
				recorder.Process(browser.Document as IHTMLDocument);
				if (DocumentComplete != null)
				{
					DocumentComplete();
				}
			}
		}
		public string LocationURL
		{
			get
			{
				// Throws if Navigate has not yet been called on this instance.
				if (lastUrl == null)
				{
					throw new Exception("No URL stored! Use Navigate before retrieving URL.");
				}
				else
				{
					return lastUrl;
				}
			}
		}
		public void Show()
		{
			browser.Visible = true;
		}
		public void Hide()
		{
			browser.Visible = false;
		}
	}
}
