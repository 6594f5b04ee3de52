/*
 * Submits the first form found in the browser's current document and raises Acted once the browser
 * reports that the resulting page has loaded.
 */
using mshtml;

namespace Sollanor.CallaDex
{
	public class AcceptForm : IWebAgent
	{
		private CallaDexExplorer m_browser;
		public void Act(CallaDexExplorer browser)
		{
			HTMLDocument htmlDocument = browser.Document;

			
			foreach(IHTMLElement element in ((DispHTMLDocument)htmlDocument).all)
			{
				if(element is IHTMLFormElement)
				{
					m_browser = browser;
					IHTMLFormElement form = (IHTMLFormElement)element;
					// The handler is attached before submit so the load it triggers is not missed;
					// with no form in the document, Acted is never raised.
					browser.NavigateOk += new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
					form.submit();
					break;
				}
			}
		}

		private void NavigateOk()
		{
			if(this.Acted != null)
			{
				this.Acted();
			}
			m_browser.NavigateOk -= new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk); 
		}

		public event Acted Acted;
	}
}
