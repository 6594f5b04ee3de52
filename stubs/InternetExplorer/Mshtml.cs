// Stand-in for the mshtml COM interop assembly (Microsoft.mshtml): the DOM interfaces and classes the
// project uses, over an HtmlAgilityPack document. No rendering, no scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using HtmlAgilityPack;

namespace mshtml
{
	public interface IHTMLDocument
	{
	}

	public interface IHTMLDocument2 : IHTMLDocument
	{
		IHTMLElement body { get; }
		IHTMLElementCollection all { get; }
		FramesCollection frames { get; }
		string mimeType { get; }
		string url { get; }
		void write(params object[] psarray);
		void close();
	}

	public interface IHTMLDocument3
	{
		IHTMLElement documentElement { get; }
	}

	public interface DispHTMLDocument
	{
		IHTMLElementCollection all { get; }
	}

	public interface HTMLDocument : IHTMLDocument2, IHTMLDocument3, DispHTMLDocument
	{
	}

	public interface IHTMLElement
	{
		string tagName { get; }
		string innerText { get; set; }
		string innerHTML { get; set; }
		string outerHTML { get; }
		object all { get; }
		object children { get; }
		void click();
	}

	public interface IHTMLDOMNode
	{
		string nodeName { get; }
	}

	/// <summary>
	/// This interface has no item method, unlike mshtml's IHTMLElementCollection, whose item takes
	/// a name or an index.
	/// </summary>
	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; }
		object tags(object tagName);
	}

	public interface IHTMLAnchorElement
	{
		string href { get; }
	}

	public interface IHTMLInputElement
	{
		string name { get; }
		string value { get; set; }
		string type { get; }
	}

	public interface IHTMLTextAreaElement
	{
		string name { get; }
		string value { get; set; }
	}

	public interface IHTMLFormElement
	{
		string name { get; }
		string action { get; }
		void submit();
	}

	public interface IHTMLTable { }
	public interface IHTMLTableRow { }
	public interface IHTMLFrameElement { }
	public interface IHTMLHtmlElement { }
	public interface IHTMLHeadElement { }
	public interface IHTMLBodyElement { }

	public interface HTMLWindow2
	{
		IHTMLDocument2 document { get; }
	}

	public class HTMLWindow2Class : HTMLWindow2
	{
		private IHTMLDocument2 doc;
		public HTMLWindow2Class(IHTMLDocument2 doc) { this.doc = doc; }
		public IHTMLDocument2 document { get { return doc; } }
	}

	public class FramesCollection
	{
		internal ArrayList windows = new ArrayList();
		public int length { get { return windows.Count; } }
		public object item(ref object pvarIndex) { return windows[Convert.ToInt32(pvarIndex)]; }
	}

	/// <summary>Elements in document order.</summary>
	public class HTMLElementCollection : IHTMLElementCollection
	{
		private List<IHTMLElement> list;
		internal HTMLElementCollection(List<IHTMLElement> list) { this.list = list; }
		public int length { get { return list.Count; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		public object tags(object tagName)
		{
			List<IHTMLElement> found = new List<IHTMLElement>();
			foreach (IHTMLElement e in list)
				if (string.Compare(e.tagName, (string)tagName, true) == 0)
					found.Add(e);
			return new HTMLElementCollection(found);
		}
	}

	/// <summary>Asks the browser that holds a document to load a page (link clicks, form submits).</summary>
	public interface IDocumentHost
	{
		void Navigate(string url, byte[] postData);
		/// <summary>The page's content was changed in place (innerHTML): show it again.</summary>
		void Changed();
	}

	public class HTMLDocumentClass : HTMLDocument
	{
		internal HtmlDocument dom;
		internal string location = "about:blank";
		internal string mime = "HTML Document";
		internal IDocumentHost host;
		internal ArrayList listeners = new ArrayList();
		private FramesCollection frameList = new FramesCollection();
		private StringBuilder written = new StringBuilder();
		private Dictionary<HtmlNode, HTMLElementClass> wrappers = new Dictionary<HtmlNode, HTMLElementClass>();

		public HTMLDocumentClass()
		{
			Load("<html><head></head><body></body></html>");
		}

		internal void Load(string html)
		{
			dom = new HtmlDocument();
			dom.LoadHtml(html);
			wrappers.Clear();
			// IE's DOM always has html, head and body elements (a frameset page has no body).
			HtmlNode root = dom.DocumentNode.SelectSingleNode("//html");
			if (root == null)
				root = Enclose(dom.DocumentNode, dom.CreateElement("html"), null);
			if (root.SelectSingleNode("//head") == null)
				root.PrependChild(dom.CreateElement("head"));
			if (root.SelectSingleNode("//body") == null && root.SelectSingleNode("//frameset") == null)
				Enclose(root, dom.CreateElement("body"), "head");
		}

		/// <summary>Moves the children of parent, but one named skip, into e, which becomes parent's last child.</summary>
		private static HtmlNode Enclose(HtmlNode parent, HtmlNode e, string skip)
		{
			foreach (HtmlNode n in new List<HtmlNode>(parent.ChildNodes))
				if (n.Name != skip)
					e.AppendChild(parent.RemoveChild(n));
			return parent.AppendChild(e);
		}

		internal HTMLElementClass Wrap(HtmlNode node)
		{
			if (node == null)
				return null;
			HTMLElementClass e;
			if (wrappers.TryGetValue(node, out e))
				return e;
			switch (node.Name.ToLower())
			{
				case "a": e = new HTMLAnchorElementClass(); break;
				case "input": e = new HTMLInputElementClass(); break;
				case "textarea": e = new HTMLTextAreaElementClass(); break;
				case "form": e = new HTMLFormElementClass(); break;
				case "table": e = new HTMLTableClass(); break;
				case "tr": e = new HTMLTableRowClass(); break;
				case "frame": case "iframe": e = new HTMLFrameElementClass(); break;
				case "html": e = new HTMLHtmlElementClass(); break;
				case "head": e = new HTMLHeadElementClass(); break;
				case "body": e = new HTMLBodyElementClass(); break;
				default: e = new HTMLElementClass(); break;
			}
			e.node = node;
			e.doc = this;
			wrappers[node] = e;
			return e;
		}

		internal HTMLElementCollection Collect(HtmlNode parent, bool deep)
		{
			List<IHTMLElement> list = new List<IHTMLElement>();
			IEnumerable nodes = deep ? (IEnumerable)parent.Descendants() : (IEnumerable)parent.ChildNodes;
			foreach (HtmlNode n in nodes)
				if (n.NodeType == HtmlNodeType.Element)
					list.Add(Wrap(n));
			return new HTMLElementCollection(list);
		}

		internal string Resolve(string href)
		{
			Uri result;
			if (Uri.TryCreate(new Uri(location), href.Trim(), out result))
				return result.AbsoluteUri;
			return href;
		}

		internal void AddFrame(IHTMLDocument2 frame)
		{
			frameList.windows.Add(new HTMLWindow2Class(frame));
		}

		internal void Fire(int kind, string a, string b)
		{
			foreach (WebControlVB6.EventHandlerClass h in listeners)
				h.Raise(kind, a, b);
		}

		public IHTMLElement body
		{
			get
			{
				HtmlNode n = dom.DocumentNode.SelectSingleNode("//body");
				if (n == null)
					n = dom.DocumentNode.SelectSingleNode("//frameset");
				if (n == null)
					n = dom.DocumentNode.SelectSingleNode("//html");
				return Wrap(n);
			}
		}

		public IHTMLElement documentElement
		{
			get { return Wrap(dom.DocumentNode.SelectSingleNode("//html")); }
		}

		public IHTMLElementCollection all { get { return Collect(dom.DocumentNode, true); } }
		public FramesCollection frames { get { return frameList; } }
		public string mimeType { get { return mime; } }
		public string url { get { return location; } }

		public void write(params object[] psarray)
		{
			foreach (object o in psarray)
				written.Append(o);
		}

		public void close()
		{
			Load(written.ToString());
			written.Length = 0;
		}

		/// <summary>Sends a form's fields (and the pressed button) to its action, as a browser does.</summary>
		internal void Submit(HtmlNode form, HtmlNode button)
		{
			Fire(1, form.GetAttributeValue("name", ""), null);
			StringBuilder q = new StringBuilder();
			foreach (HtmlNode n in form.Descendants())
			{
				string name = n.GetAttributeValue("name", "");
				string type = n.GetAttributeValue("type", "text").ToLower();
				string value = null;
				if (name == "" || n.Attributes["disabled"] != null)
					continue;
				if (n.Name == "textarea")
					value = HtmlEntity.DeEntitize(n.InnerText);
				else if (n.Name == "select")
				{
					// A select gives only one option in this stub. A browser sends a pair for each
					// selected option of a multiple select.
					HtmlNode option = n.SelectSingleNode(".//option[@selected]");
					if (option == null)
						option = n.SelectSingleNode(".//option");
					if (option != null)
						value = option.GetAttributeValue("value", option.InnerText.Trim());
				}
				else if (n.Name == "input")
				{
					// An image input sends name=value in this stub. A browser sends the click
					// point as name.x and name.y instead.
					bool button2 = type == "submit" || type == "image" || type == "button" || type == "reset";
					if ((button2 && n != button) || ((type == "checkbox" || type == "radio") && n.Attributes["checked"] == null))
						continue;
					value = HtmlEntity.DeEntitize(n.GetAttributeValue("value", type == "checkbox" || type == "radio" ? "on" : ""));
				}
				if (value == null)
					continue;
				if (q.Length > 0)
					q.Append('&');
				// Names and values are encoded as UTF-8 here, while IE encodes them in the page's
				// character set.
				q.Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value));
			}
			string action = Resolve(HtmlEntity.DeEntitize(form.GetAttributeValue("action", "")));
			if (form.GetAttributeValue("method", "get").ToLower() == "post")
				host.Navigate(action, Encoding.UTF8.GetBytes(q.ToString()));
			else
			{
				int hash = action.IndexOf('#');
				if (hash >= 0)
					action = action.Substring(0, hash);
				int query = action.IndexOf('?');
				host.Navigate((query >= 0 ? action.Substring(0, query) : action) + "?" + q, null);
			}
		}
	}

	public class HTMLElementClass : IHTMLElement, IHTMLDOMNode
	{
		internal HtmlNode node;
		internal HTMLDocumentClass doc;

		public string tagName { get { return node.Name.ToUpper(); } }
		public string nodeName { get { return tagName; } }
		public string outerHTML { get { return node.OuterHtml; } }
		public object all { get { return doc.Collect(node, true); } }
		public object children { get { return doc.Collect(node, false); } }

		public string innerHTML
		{
			get { return node.InnerHtml; }
			set
			{
				node.InnerHtml = value;
				if (doc.host != null)
					doc.host.Changed();
			}
		}

		/// <summary>The text as IE gives it: blocks on lines of their own, cells split by tabs; null when empty.</summary>
		public string innerText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				AppendText(node, sb, false);
				string s = sb.ToString().Trim();
				return s.Length == 0 ? null : s;
			}
			set
			{
				node.RemoveAllChildren();
				node.AppendChild(doc.dom.CreateTextNode(HtmlEntity.Entitize(value)));
			}
		}

		private static string blocks = " p div tr li ul ol dl dt dd h1 h2 h3 h4 h5 h6 table form pre blockquote hr address center title frameset ";

		private static void AppendText(HtmlNode n, StringBuilder sb, bool pre)
		{
			if (n.NodeType == HtmlNodeType.Text)
			{
				string t = HtmlEntity.DeEntitize(((HtmlTextNode)n).Text);
				if (!pre)
				{
					t = System.Text.RegularExpressions.Regex.Replace(t, @"[ \t\r\n]+", " ");
					if (t.StartsWith(" ") && (sb.Length == 0 || char.IsWhiteSpace(sb[sb.Length - 1])))
						t = t.Substring(1);
				}
				sb.Append(t);
				return;
			}
			if (n.NodeType != HtmlNodeType.Element && n.NodeType != HtmlNodeType.Document)
				return;
			string name = n.Name.ToLower();
			if (name == "script" || name == "style" || name == "head" && n.ParentNode != null && n.ParentNode.NodeType != HtmlNodeType.Document)
				return;
			if (name == "br")
			{
				NewLine(sb, true);
				return;
			}
			bool block = blocks.IndexOf(" " + name + " ") >= 0;
			if (block)
				NewLine(sb, false);
			foreach (HtmlNode child in n.ChildNodes)
				AppendText(child, sb, pre || name == "pre");
			if (block)
				NewLine(sb, false);
			else if (name == "td" || name == "th")
				sb.Append('\t');
		}

		private static void NewLine(StringBuilder sb, bool always)
		{
			while (sb.Length > 0 && sb[sb.Length - 1] == ' ')
				sb.Length--;
			if (always || sb.Length > 0 && sb[sb.Length - 1] != '\n')
				sb.Append("\r\n");
		}

		internal string Attr(string name)
		{
			return HtmlEntity.DeEntitize(node.GetAttributeValue(name, ""));
		}

		internal HtmlNode Form()
		{
			HtmlNode n = node.ParentNode;
			while (n != null && n.Name != "form")
				n = n.ParentNode;
			return n;
		}

		public virtual void click()
		{
			doc.Fire(0, Attr("name") != "" ? Attr("name") : tagName, null);
		}
	}

	public class HTMLAnchorElementClass : HTMLElementClass, IHTMLAnchorElement
	{
		public string href
		{
			get { return node.Attributes["href"] == null ? "" : doc.Resolve(Attr("href")); }
		}

		public override void click()
		{
			doc.Fire(0, href, null);
			// The anchor's target attribute is ignored in this stub, so the page always loads in
			// this document's browser. IE would open the named frame or window instead.
			if (href != "" && !href.StartsWith("javascript:"))
				doc.host.Navigate(href, null);
		}
	}

	public class HTMLInputElementClass : HTMLElementClass, IHTMLInputElement
	{
		public string name { get { return Attr("name"); } }
		public string type { get { return node.GetAttributeValue("type", "text").ToLower(); } }

		public string value
		{
			get { return Attr("value"); }
			set
			{
				node.SetAttributeValue("value", HtmlEntity.Entitize(value));
				doc.Fire(2, name, value);
			}
		}

		public override void click()
		{
			base.click();
			// A reset input does not clear the form's fields in this stub, as it does in IE.
			if ((type == "submit" || type == "image") && Form() != null)
				doc.Submit(Form(), node);
		}
	}

	public class HTMLTextAreaElementClass : HTMLElementClass, IHTMLTextAreaElement
	{
		public string name { get { return Attr("name"); } }

		public string value
		{
			get { return HtmlEntity.DeEntitize(node.InnerText); }
			set
			{
				node.InnerHtml = HtmlEntity.Entitize(value);
				doc.Fire(2, name, value);
			}
		}
	}

	public class HTMLFormElementClass : HTMLElementClass, IHTMLFormElement
	{
		public string name { get { return Attr("name"); } }
		public string action { get { return Attr("action"); } }

		public void submit()
		{
			doc.Submit(node, null);
		}
	}

	public class HTMLTableClass : HTMLElementClass, IHTMLTable { }
	public class HTMLTableRowClass : HTMLElementClass, IHTMLTableRow { }
	public class HTMLFrameElementClass : HTMLElementClass, IHTMLFrameElement { }
	public class HTMLHtmlElementClass : HTMLElementClass, IHTMLHtmlElement { }
	public class HTMLHeadElementClass : HTMLElementClass, IHTMLHeadElement { }
	public class HTMLBodyElementClass : HTMLElementClass, IHTMLBodyElement { }
}
