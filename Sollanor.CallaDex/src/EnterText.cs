/*
 * Fills the named input or text area fields of the browser's current document with a fixed text,
 * then raises Acted at once because no page load follows.
 */
using System;
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class EnterText : IWebAgent
	{
		private string name;
		private string text;

		public EnterText(string inputFieldName, string text)
		{
			this.name = inputFieldName;
			this.text = text;
		}

		public void Act(CallaDexExplorer browser)
		{
			HTMLDocument htmlDocument = browser.Document;

			
			foreach(IHTMLElement element in ((DispHTMLDocument)htmlDocument).all)
			{
				if(element is IHTMLInputElement)
				{
					IHTMLInputElement input = (IHTMLInputElement)element;
					// Every element with the matching name gets the text, not only the first;
					// names are compared case-sensitively.
					if(input.name.Equals(name))
					{
						input.value = text;
					}
				}
				else
					if(element is IHTMLTextAreaElement)
				{
					
					IHTMLTextAreaElement textArea = (IHTMLTextAreaElement)element;
					if(textArea.name.Equals(name))
					{
						textArea.value = text;
					}
				}
			}
			if(m_acted != null)
			{
				m_acted();
			} 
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
