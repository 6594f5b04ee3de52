/*
 * Clicks the submit input with the given name in the browser's current document and raises Acted
 * when the page that follows has loaded.
 */
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class PushButton : IWebAgent
	{
		private string m_buttonName;
		private CallaDexExplorer m_browser;
		public PushButton(string buttonName)
		{
			m_buttonName = buttonName;
		}

		public event Acted Acted;

		public void Act(CallaDexExplorer browser)
		{
			m_browser = browser;
			
			HTMLDocument htmlDocument = browser.Document;

			
			foreach(IHTMLElement element in ((DispHTMLDocument)htmlDocument).all)
			{
				if(element is IHTMLInputElement)
				{
					IHTMLInputElement input = (IHTMLInputElement)element;
					// Only an input of type submit is clicked; when none matches, no handler is
					// attached and Acted is never raised.
					if(input.name == m_buttonName)
					{
						if(input.type == "submit")
						{
							browser.NavigateOk += new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
							element.click();
							break;
						}
					}
				}
			}
		}

		public void NavigateOk()
		{
			if(this.Acted != null)
			{
				this.Acted();
			}
			m_browser.NavigateOk -= new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk); 
		}
	}
}
