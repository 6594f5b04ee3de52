/*
 * Navigates the browser to a fixed URL and raises Acted when the page has loaded, then detaches
 * itself from the browser event.
 */
using Sollanor.Internet;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class Navigate : IWebAgent
	{
		string url;
		CallaDexExplorer m_browser;

		public Navigate(string url)
		{
			this.url = url;
		}

		public void Act(CallaDexExplorer browser)
		{
			m_browser = browser;
			// The handler is attached before navigating so a quick completion is not missed.
			browser.NavigateOk += new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
			browser.Navigate(url);
		}
		
		private void NavigateOk()
		{
			if(m_acted != null)
			{
				m_acted();
			}
			m_browser.NavigateOk -= new CallaDexExplorer.CallaDexExplorerEvent(this.NavigateOk);
		}

		Acted m_acted;

		public event Acted Acted
		{
			add
			{
				m_acted += value;
			}
			remove
			{
				m_acted -= value;
			}
		}
	}
}
