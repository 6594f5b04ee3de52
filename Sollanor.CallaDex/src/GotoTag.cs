/*
 * Loads a fixed page and waits on a modal message box until the user dismisses it, then sets
 * Location to the first element whose tag name matches and returns whether one was found.
 */
using System;
using System.Windows.Forms;
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class GotoTAG : WebletAgent
	{
		private string tag;
		/// <summary>The page searched; a setting, so that it can point at another machine.</summary>
		public static string Address = "www.idg.se";

		public GotoTAG(string tagName)
		{
			tag = tagName;
		}

		public override bool Work()
		{
			Sollanor.Internet.WebBrowser web = new Sollanor.Internet.WebBrowser();
			web.Navigate(Address);

			MessageBox.Show("Waiting...");
			this.Location = web.Document;

			// Upper-casing both sides makes the match case-insensitive, so "table" matches TABLE.
			tag = tag.ToUpper();

			IHTMLDocument2 doc = ((IHTMLDocument2)(this.Location));

			foreach(IHTMLElement elem in doc.all)
			{
				if(elem.tagName.ToUpper().Equals(tag))
				{
					Location = elem;
					return true;
				}
			}

			return false;
		}
	}
}
