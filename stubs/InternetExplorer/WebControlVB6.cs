// Stand-in for WebControlVB6 (a VB6 COM helper that hooks a page's clicks, form submits and input changes).
using System.Collections;

namespace WebControlVB6
{
	public delegate void BrowserClickEvent(string elementName);
	public delegate void BrowserFormSubmitEvent(string formName);
	public delegate void BrowserInputChangedEvent(string inputName, string newText);

	public class EventHandlerClass
	{
		public ArrayList BrowserClick = new ArrayList();
		public ArrayList BrowserFormSubmit = new ArrayList();
		public ArrayList BrowserInputChanged = new ArrayList();

		/// <summary>From now on, clicks, form submits and input changes in this document call the delegates of the lists.</summary>
		public void Process(ref mshtml.IHTMLDocument doc)
		{
			mshtml.HTMLDocumentClass d = (mshtml.HTMLDocumentClass)doc;
			if (!d.listeners.Contains(this))
				d.listeners.Add(this);
		}

		internal void Raise(int kind, string a, string b)
		{
			if (kind == 0)
				foreach (BrowserClickEvent e in BrowserClick)
					e(a);
			else if (kind == 1)
				foreach (BrowserFormSubmitEvent e in BrowserFormSubmit)
					e(a);
			else
				foreach (BrowserInputChangedEvent e in BrowserInputChanged)
					e(a, b);
		}
	}
}
