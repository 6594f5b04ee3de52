/*
 * Collects links from Location whose href contains a given text, adding each one with non-empty
 * link text to Result as an AnchorWeblet.
 */
using System;
using Sollanor.Internet;
using mshtml;

namespace Sollanor.CallaDex
{
	public class LinksWithText : WebletAgent
	{
		private string text;

		public LinksWithText(string text)
		{
			this.text = text;
		}

		private void InternalWork(object elem)
		{
			// A document is searched anchor by anchor, and an anchor passed directly is tested on
			// its own; any other Location adds nothing.
			if(elem is IHTMLDocument2)
			{
				foreach(IHTMLElement current in ((IHTMLDocument2)elem).all)
				{
					if(current is IHTMLAnchorElement)
					{
						InternalWork(current);
					}
				}
			}
			else
			{
				if(elem is IHTMLAnchorElement)
				{
					IHTMLAnchorElement anchor = (IHTMLAnchorElement)elem;
					if(anchor.href.IndexOf(text) != -1)
					{
						string content = (elem as IHTMLElement).innerText;
						if(content != null && content.Length > 0)
						{
							this.Result.Add(new AnchorWeblet((elem as IHTMLElement).innerText, (elem as IHTMLAnchorElement).href));
						}
					}

				}
			}
		}

		public override bool Work()
		{
			try 
			{
				// Any exception raises WebletError and returns false; otherwise WebletComplete is
				// raised and true is returned.
				InternalWork(this.Location);
			} 
			catch
			{
				OnError();
				return false;
			}
			OnComplete();
			return true;
		}
	}
}
