/*
 * Wraps an ActiveX web browser control, turning each DocumentComplete into a parameterless
 * NavigateOk event that agents attach to around a navigation, and exposes navigation and the
 * current HTML document.
 */
using System;
using mshtml;
using AxSHDocVw;

namespace Sollanor.CallaDex
{
	public class CallaDexExplorer
	{
		public delegate void CallaDexExplorerEvent();

		private AxWebBrowser m_browser;

		public event CallaDexExplorerEvent NavigateOk;
		
		public CallaDexExplorer()
		{
			m_browser = new AxWebBrowser();
			m_browser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(OnDocumentComplete);
		}

		public void OnDocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent ev)
		{
			// Raised on every DocumentComplete, which the control can fire once per frame as well
			// as for the page itself.
			if(NavigateOk != null)
			{
				this.NavigateOk();
			}
		}

		public CallaDexExplorer(AxWebBrowser browser)
		{
			m_browser = browser;
			m_browser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(OnDocumentComplete);
		}

		public void Navigate(string url)
		{
			// The control's Navigate takes four optional arguments by reference; the null elements
			// leave them unspecified.
			object[] optionalArgs = new Object[4];

			m_browser.Navigate(url, ref optionalArgs[0], ref optionalArgs[1], ref optionalArgs[2], ref optionalArgs[3]);
		}

		public HTMLDocument Document
		{
			get
			{
				return (HTMLDocument)m_browser.Document;
			}
		}
	}
}
