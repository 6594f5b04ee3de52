// Stand-in for System.Windows.Forms.WebBrowser, which has no engine under Mono (DocumentCompleted never fires):
// the members the viewer calls, over the loader and DOM of the Internet Explorer stand-in (stubs/InternetExplorer).
// Compiled into the viewer only, where it takes the place of the framework's types of these names.
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace System.Windows.Forms
{
	public delegate void WebBrowserDocumentCompletedEventHandler(object sender, WebBrowserDocumentCompletedEventArgs e);

	public class WebBrowserDocumentCompletedEventArgs : EventArgs
	{
		private Uri url;
		public WebBrowserDocumentCompletedEventArgs(Uri url) { this.url = url; }
		public Uri Url { get { return url; } }
	}

	public class HtmlElement
	{
		private mshtml.IHTMLElement element;
		private Control owner;

		internal HtmlElement(mshtml.IHTMLElement element, Control owner)
		{
			this.element = element;
			this.owner = owner;
		}

		public string InnerText { get { return element.innerText; } }

		public string InnerHtml
		{
			get { return element.innerHTML; }
			set
			{
				element.innerHTML = value;
				owner.Invalidate();
			}
		}
	}

	public class HtmlDocument
	{
		private mshtml.HTMLDocumentClass doc;
		private Control owner;

		internal HtmlDocument(mshtml.HTMLDocumentClass doc, Control owner)
		{
			this.doc = doc;
			this.owner = owner;
		}

		public HtmlElement Body { get { return new HtmlElement(doc.body, owner); } }
	}

	/// <summary>Shows the loaded page as plain text. DocumentCompleted comes after every navigation, failed ones too, as IE's error page does.</summary>
	public class WebBrowser : Control
	{
		private SHDocVw.BrowserCore core;
		public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

		public WebBrowser()
		{
			core = new SHDocVw.BrowserCore(this);
			core.Loaded += new SHDocVw.BrowserCore.LoadedHandler(OnLoaded);
		}

		private void OnLoaded(string url, int status)
		{
			if (status != 0 || core.Document == null)
				core.Document = new mshtml.HTMLDocumentClass();
			Invalidate();
			if (DocumentCompleted != null)
				DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(new Uri(url)));
		}

		public void Navigate(string urlString)
		{
			core.Navigate(urlString, null);
		}

		public HtmlDocument Document
		{
			get { return core.Document == null ? null : new HtmlDocument(core.Document, this); }
		}

		private string Text2
		{
			get { return core.Document == null || core.Document.body == null ? "" : "" + core.Document.body.innerText; }
		}

		public void ShowSaveAsDialog()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Web page (*.htm)|*.htm;*.html|All files (*.*)|*.*";
			if (core.Document != null && dlg.ShowDialog() == DialogResult.OK)
				File.WriteAllText(dlg.FileName, core.Document.documentElement.outerHTML);
		}

		public void ShowPrintPreviewDialog()
		{
			PrintDocument print = new PrintDocument();
			print.PrintPage += new PrintPageEventHandler(OnPrintPage);
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			dlg.Document = print;
			dlg.ShowDialog();
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			e.Graphics.DrawString(Text2, Font, Brushes.Black, e.MarginBounds);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(Text2, Font, Brushes.Black, ClientRectangle);
		}
	}
}
