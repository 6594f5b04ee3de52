/*
 * Reports whether the text contains opening and closing HTML, HEAD and BODY tags, in any letter
 * case and any order.
 */
using System;
using System.Web;

namespace Sollanor.CallaDex
{
	public class Helpers
	{
		public static bool IsHtml(string document)
		{
			document = document.ToUpper();

			if (document.IndexOf("<HTML") != -1 && document.IndexOf("</HTML>") != -1 &&
				document.IndexOf("<BODY") != -1 && document.IndexOf("</BODY>") != -1 &&
				document.IndexOf("<HEAD") != -1 && document.IndexOf("</HEAD>") != -1 )
				return true;
			else
				return false;
		}
	}
}
