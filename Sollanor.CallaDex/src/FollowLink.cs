/*
 * Follows a link as one step of an agent sequence: Act navigates the browser to the href of the
 * anchor whose inner text equals the given text, and Acted is raised when the next page completes.
 */
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class FollowLink : IWebAgent
	{
		private string m_linkText;
		private CallaDexExplorer m_browser;
		public event Acted Acted;

		public FollowLink(string linkText)
		{
			m_linkText = linkText;
		}

		public void Act(CallaDexExplorer browser)
		{
			m_browser = browser;
			
			HTMLDocument htmlDocument = browser.Document;

			
			
			// Only the first anchor with exactly this text is followed.
			foreach(IHTMLElement element in ((DispHTMLDocument)htmlDocument).all)
			{
				if(element is IHTMLAnchorElement)
				{
					IHTMLAnchorElement anchor = (IHTMLAnchorElement)element;
					if(element.innerText == m_linkText)
					{
						// With no matching anchor nothing subscribes, so Acted never fires and the
						// sequence stops.
						browser.NavigateOk += new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
						browser.Navigate(anchor.href);
						break;
					}
				}
			}
		}

		private void NavigateOk()
		{
			if(Acted != null)
			{
				Acted();
			}
			m_browser.NavigateOk -= new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
		}
	}
}
