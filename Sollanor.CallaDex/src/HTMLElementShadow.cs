/*
 * Mirrors an MSHTML element tree as a tree of shadow nodes, each holding its element, a Visible
 * flag and a parent link kept up by its child collection. Parse builds the tree from a document's
 * html element down through head and body. The copy constructor clones a tree while sharing the
 * underlying elements, and Hidden derives from the visibility of the node's ancestors.
 * BuildHTMLDocument writes the root's markup into a fresh document and walks the reparsed tree and
 * this one side by side.
 */
using System;
using mshtml;

namespace Sollanor.CallaDex
{
	public class HTMLElementShadow
	{
		private bool bVisible = true;
		public string Name = "";
		public IHTMLElement Element;
		public HTMLElementShadow Parent;
		public readonly HTMLElementShadowCollection Children;

		public HTMLElementShadow()
		{
			Element = null;
			this.Visible = true;
			Children = new HTMLElementShadowCollection(this);
		}

		public HTMLElementShadow(IHTMLElement elem)
		{
			Element = elem;
			this.Visible = true;
			Children = new HTMLElementShadowCollection(this);
		}

		public HTMLElementShadow(IHTMLElement elem, bool bVisible)
		{
			Element = elem;
			this.Visible = bVisible;
			Children = new HTMLElementShadowCollection(this);
		}

		/// <summary>
		/// Deep-copies the shadow structure and Visible flags, but the new nodes point at the same
		/// IHTMLElement objects; Name is not copied.
		/// </summary>
		public HTMLElementShadow(HTMLElementShadow shadow)
		{
			Element = shadow.Element;
			this.Visible = shadow.Visible;
			Children = new HTMLElementShadowCollection(this);
			foreach(HTMLElementShadow child in shadow.Children)
			{
				Children.Add(new HTMLElementShadow(child));
			}
		}

		/// <summary>
		/// Parses the document, then clones the parsed root into this instance, so the new node has
		/// no parent.
		/// </summary>
		public HTMLElementShadow(IHTMLDocument2 doc2) : this(Parse(doc2))
		{
		}


		public bool IsRoot
		{
			get
			{
				return Parent == null;
			}
		}

		public bool Visible
		{
			get
			{
				return bVisible;
			}
			set
			{
				bVisible = value;
			}
		}

		public bool Hidden
		{
			get
			{
				// True when any ancestor has Visible false; a node's own flag does not count, so a
				// child of an invisible row is hidden while the row itself is not, unless the
				// row's own ancestors are invisible.
				if(Parent != null)
					return Parent.Hidden || !Parent.Visible;
				else
					return false;
			}
		}
	
		private static IHTMLElement FindHtmlElement(IHTMLDocument2 doc)
		{
			foreach(IHTMLElement element in doc.all)
			{
				if(element is IHTMLHtmlElement) return element;
			}
			throw new Exception("Invalid HTML document passed to FindHtmlElement()");
		}

		public static HTMLElementShadow Parse(IHTMLDocument2 doc)
		{
			IHTMLElement headNode = null;
			IHTMLElement bodyNode = null;
			IHTMLElement htmlNode = FindHtmlElement(doc);

			// Scanning stops once both head and body are found; a missing one leaves its shadow
			// with a null Element, which ParseRecursive skips.
			int count = 0;
			foreach(IHTMLElement elem in ((IHTMLElementCollection)htmlNode.all))
			{
				if(elem is IHTMLHeadElement) {headNode = elem; count++;}
				if(elem is IHTMLBodyElement) {bodyNode = elem; count++;}
				if(count == 2) break;
			}

			HTMLElementShadow htmlShadow	= new HTMLElementShadow(htmlNode);
			HTMLElementShadow headShadow	= new HTMLElementShadow(headNode);
			HTMLElementShadow bodyShadow	= new HTMLElementShadow(bodyNode);

			ParseRecursive(headShadow);
			ParseRecursive(bodyShadow);

			htmlShadow.Children.Add(headShadow);
			htmlShadow.Children.Add(bodyShadow);

			return htmlShadow;
		}

		private static void ParseRecursive(HTMLElementShadow parent)
		{
			if(parent.Element == null) return;
			IHTMLElementCollection children = (IHTMLElementCollection)parent.Element.children;
			if(children.length == 0) return;
			foreach(IHTMLElement elem in children)
			{
				HTMLElementShadow shdw = new HTMLElementShadow(elem);
				parent.Children.Add(shdw);
				ParseRecursive(shdw);
			}
		}

		public IHTMLDocument2 BuildHTMLDocument()
		{
			IHTMLDocument2 doc2 = new HTMLDocumentClass();
			doc2.write(this.Element.outerHTML);
			doc2.close();

			HTMLElementShadow newShadow = HTMLElementShadow.Parse(doc2);
			BuildHTMLDocument(newShadow, this);

			return doc2;
		}

		private void BuildHTMLDocument(HTMLElementShadow newShadow, HTMLElementShadow oldShadow)
		{
			if(oldShadow.Visible == false) 
			{
				IHTMLDOMNode newNode = (IHTMLDOMNode)newShadow.Element;
				return;
			}

			// The reparsed tree must match this one node for node, down to each invisible node,
			// where the walk stops.
			if(newShadow.Children.Count != oldShadow.Children.Count)
				throw new Exception("Internal error");

			for(int i = 0; i < oldShadow.Children.Count; i++)
			{
				BuildHTMLDocument(newShadow.Children[i], oldShadow.Children[i]);
			}
		}


		private string ToString(int depth)
		{
			// Each child follows a newline and this node's depth in tabs, so the root's children
			// start unindented and its grandchildren get one tab.
			string tabs = "";
			for(int i = 0; i < depth; i++)
			{
				tabs += "\t";
			}
			string me;
			if(Element != null)
				me = Element.tagName;
			else
				me = "### - ###";

			me += " [ visible = " + (Visible? "1":"0") + ", hidden = " + (Hidden? "1" : "0") + "]";

			foreach(HTMLElementShadow child in Children)
			{
				me = me + "\n" + tabs + child.ToString(depth+1);
			}

			return me;
		}

		public override string ToString()
		{
			return ToString(0);
		}
	}
}
