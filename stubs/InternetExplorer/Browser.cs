// Stand-in for Internet Explorer's browser objects (SHDocVw interop and the AxSHDocVw ActiveX wrapper):
// pages are loaded over http://, file:// and about:blank with WebRequest/file access into the mshtml
// stand-in's DOM; completion and errors are raised on the control's UI thread (or the browser's own
// event thread when it has no window), after the call that navigated has returned, as IE does.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using mshtml;

namespace SHDocVw
{
	public enum tagREADYSTATE
	{
		READYSTATE_UNINITIALIZED = 0,
		READYSTATE_LOADING = 1,
		READYSTATE_LOADED = 2,
		READYSTATE_INTERACTIVE = 3,
		READYSTATE_COMPLETE = 4
	}

	public enum OLECMDID
	{
		OLECMDID_SAVEAS = 4,
		OLECMDID_PRINT = 6,
		OLECMDID_PRINTPREVIEW = 7,
		OLECMDID_FIND = 32
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_DODEFAULT = 0,
		OLECMDEXECOPT_PROMPTUSER = 1,
		OLECMDEXECOPT_DONTPROMPTUSER = 2,
		OLECMDEXECOPT_SHOWHELP = 3
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel);
	public delegate void DShellWindowsEvents_WindowRegisteredEventHandler(int lCookie);
	public delegate void DShellWindowsEvents_WindowRevokedEventHandler(int lCookie);

	/// <summary>Loads pages for one browser and raises its events one after another.</summary>
	public class BrowserCore : IDocumentHost
	{
		public HTMLDocumentClass Document;
		public string LocationURL = "";
		public tagREADYSTATE ReadyState = tagREADYSTATE.READYSTATE_UNINITIALIZED;
		public delegate void LoadedHandler(string url, int status);
		/// <summary>status 0: the page is loaded, else the navigation failed with that status.</summary>
		public event LoadedHandler Loaded;

		private ArrayList history = new ArrayList();
		private Control control;
		private Queue queue = new Queue();
		private Thread worker;
		private int navigations;

		public BrowserCore(Control control)
		{
			this.control = control;
		}

		private class Job
		{
			public BrowserCore core;
			public string url;
			public byte[] postData;
			public bool record;
			public int number;
			public void Run() { core.Load(this); }
		}

		public void Navigate(string url, byte[] postData)
		{
			Navigate(url, postData, true);
		}

		public void Navigate(string url, byte[] postData, bool record)
		{
			Job job = new Job();
			job.core = this;
			job.url = url;
			job.postData = postData;
			job.record = record;
			job.number = ++navigations;
			// Only LOADING and then COMPLETE are ever set in this stub. IE also passes through
			// LOADED and INTERACTIVE while a page loads.
			ReadyState = tagREADYSTATE.READYSTATE_LOADING;
			if (control != null && control.IsHandleCreated)
				control.BeginInvoke(new MethodInvoker(job.Run));
			else
				lock (queue)
				{
					queue.Enqueue(new MethodInvoker(job.Run));
					Monitor.Pulse(queue);
					if (worker == null)
					{
						worker = new Thread(new ThreadStart(Pump));
						worker.IsBackground = true;
						worker.Start();
					}
				}
		}

		private void Pump()
		{
			while (true)
			{
				MethodInvoker m;
				lock (queue)
				{
					while (queue.Count == 0)
						Monitor.Wait(queue);
					m = (MethodInvoker)queue.Dequeue();
				}
				try { m(); }
				catch (Exception e) { Console.Error.WriteLine(e); }
			}
		}

		public void Changed()
		{
			if (control != null)
				control.Invalidate();
		}

		public void GoBack()
		{
			// With no earlier page this stub does nothing, whereas IE's GoBack fails with a COM
			// error.
			if (history.Count > 1)
			{
				history.RemoveAt(history.Count - 1);
				Navigate((string)history[history.Count - 1], null, false);
			}
		}

		private void Load(Job job)
		{
			// A navigation that a later one overtook before it loaded is dropped, as IE drops it.
			if (job.number != navigations)
				return;
			int status = 0;
			string url = job.url;
			try
			{
				HTMLDocumentClass doc = Fetch(ref url, job.postData);
				// Only frames named on the top page are fetched here, and frames inside those are
				// not, unlike IE, which loads every level. A frame that fails to load becomes an
				// empty document and raises no NavigateError.
				foreach (HtmlAgilityPack.HtmlNode frame in doc.dom.DocumentNode.Descendants())
					if ((frame.Name == "frame" || frame.Name == "iframe") && frame.GetAttributeValue("src", "") != "")
					{
						string src = doc.Resolve(frame.GetAttributeValue("src", ""));
						HTMLDocumentClass child;
						try { child = Fetch(ref src, null); }
						catch (Exception) { child = new HTMLDocumentClass(); }
						child.host = this;
						doc.AddFrame(child);
					}
				doc.host = this;
				Document = doc;
				LocationURL = url;
				if (job.record)
					history.Add(url);
			}
			catch (WebException e)
			{
				status = e.Response is HttpWebResponse ? (int)((HttpWebResponse)e.Response).StatusCode : -2146697211;
			}
			catch (Exception)
			{
				status = -2146697211;
			}
			ReadyState = tagREADYSTATE.READYSTATE_COMPLETE;
			if (Loaded != null)
				Loaded(url, status);
		}

		/// <summary>Reads a page; text that is not HTML is shown as IE shows it: XML (feeds) as its XML view, plain text as it is.</summary>
		private static HTMLDocumentClass Fetch(ref string url, byte[] postData)
		{
			HTMLDocumentClass doc = new HTMLDocumentClass();
			if (url == "about:blank")
			{
				doc.location = url;
				return doc;
			}
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				uri = new Uri("http://" + url);
			string text;
			string type;
			if (uri.IsFile)
			{
				text = File.ReadAllText(uri.LocalPath);
				string ext = Path.GetExtension(uri.LocalPath).ToLower();
				type = ext == ".htm" || ext == ".html" ? "text/html" : ext == ".xml" || ext == ".rss" ? "text/xml" : "text/plain";
			}
			else
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream())
						s.Write(postData, 0, postData.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					Encoding enc = Encoding.UTF8;
					try
					{
						if (response.CharacterSet != null && response.CharacterSet != "")
							enc = Encoding.GetEncoding(response.CharacterSet);
					}
					catch (ArgumentException) { }
					using (StreamReader r = new StreamReader(response.GetResponseStream(), enc))
						text = r.ReadToEnd();
					type = response.ContentType == null ? "text/html" : response.ContentType.ToLower();
					uri = response.ResponseUri;
				}
			}
			url = uri.AbsoluteUri;
			doc.location = url;
			// No scripts run and no images, style sheets or other resources are fetched in this
			// stub, unlike IE.
			if (type.IndexOf("html") >= 0)
				doc.Load(text);
			else
			{
				doc.mime = type.IndexOf("xml") >= 0 ? "XML Document" : "Text Document";
				if (type.IndexOf("xml") >= 0)
					try
					{
						XmlDocument xml = new XmlDocument();
						xml.XmlResolver = null;
						xml.LoadXml(text);
						StringBuilder view = new StringBuilder();
						XmlView(xml, view);
						text = view.ToString();
					}
					catch (XmlException) { }
				doc.Load("<html><head></head><body><pre>" + System.Web.HttpUtility.HtmlEncode(text) + "</pre></body></html>");
			}
			return doc;
		}

		/// <summary>XML as IE's XML view shows it: a line per element, "- " before one that holds elements, text decoded.</summary>
		private static void XmlView(XmlNode node, StringBuilder view)
		{
			foreach (XmlNode n in node.ChildNodes)
				if (n is XmlDeclaration)
					view.Append("<?xml " + n.Value + " ?> \r\n");
				else if (n is XmlElement)
				{
					string tag = n.Name;
					foreach (XmlAttribute a in n.Attributes)
						tag += " " + a.Name + "=\"" + a.Value + "\"";
					if (n.SelectSingleNode("*") != null)
					{
						view.Append("- <" + tag + ">\r\n");
						XmlView(n, view);
						view.Append("  </" + n.Name + ">\r\n");
					}
					else
						view.Append("  <" + tag + (n.HasChildNodes ? ">" + n.InnerText + "</" + n.Name + ">" : " />") + " \r\n");
				}
		}
	}

	public interface InternetExplorer
	{
		object Document { get; }
		tagREADYSTATE ReadyState { get; }
		string LocationURL { get; }
		bool Visible { get; set; }
		void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
		void GoBack();
		event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
	}

	/// <summary>An IE window; here a browser without a window.</summary>
	public class InternetExplorerClass : InternetExplorer
	{
		private BrowserCore core = new BrowserCore(null);
		private bool visible;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		public InternetExplorerClass()
		{
			core.Loaded += new BrowserCore.LoadedHandler(OnLoaded);
		}

		private void OnLoaded(string url, int status)
		{
			object u = url;
			if (status == 0)
			{
				// IE calls each connected sink on its own: one that fails does not keep the event from the others.
				if (DocumentComplete != null)
					foreach (DWebBrowserEvents2_DocumentCompleteEventHandler sink in DocumentComplete.GetInvocationList())
						try { sink(this, ref u); }
						catch (Exception e) { Console.Error.WriteLine(e); }
			}
			else if (NavigateError != null)
			{
				object frame = null;
				object code = status;
				bool cancel = false;
				// A Cancel set by a handler is ignored in this stub. In IE it stops the error page
				// from being shown.
				NavigateError(this, ref u, ref frame, ref code, ref cancel);
			}
		}

		public object Document { get { return core.Document; } }
		public tagREADYSTATE ReadyState { get { return core.ReadyState; } }
		public string LocationURL { get { return core.LocationURL; } }
		public bool Visible { get { return visible; } set { visible = value; ShellWindowsClass.Show(this, value); } }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			// TargetFrameName and Headers are ignored in this stub. IE sends the extra headers and
			// loads the page into the named frame.
			core.Navigate(URL, PostData as byte[], !(Flags is int && ((int)Flags & 2) != 0));
		}

		public void GoBack()
		{
			core.GoBack();
		}
	}

	/// <summary>The IE windows open on this desktop: the visible InternetExplorerClass objects of this process.</summary>
	public class ShellWindowsClass : IEnumerable
	{
		private static ArrayList windows = new ArrayList();
		private static DShellWindowsEvents_WindowRegisteredEventHandler registered;
		private static DShellWindowsEvents_WindowRevokedEventHandler revoked;
		public event DShellWindowsEvents_WindowRegisteredEventHandler WindowRegistered { add { lock (windows) registered += value; } remove { lock (windows) registered -= value; } }
		public event DShellWindowsEvents_WindowRevokedEventHandler WindowRevoked { add { lock (windows) revoked += value; } remove { lock (windows) revoked -= value; } }
		public int Count { get { lock (windows) return windows.Count; } }
		public object Item(object index) { lock (windows) return windows[Convert.ToInt32(index)]; }
		public IEnumerator GetEnumerator() { lock (windows) return new ArrayList(windows).GetEnumerator(); }

		/// <summary>A window made visible opens on the desktop (WindowRegistered), one hidden again closes (WindowRevoked).</summary>
		internal static void Show(InternetExplorerClass ie, bool visible)
		{
			DShellWindowsEvents_WindowRegisteredEventHandler r;
			DShellWindowsEvents_WindowRevokedEventHandler v;
			lock (windows)
			{
				if (visible == windows.Contains(ie))
					return;
				if (visible)
					windows.Add(ie);
				else
					windows.Remove(ie);
				r = registered;
				v = revoked;
			}
			if (visible && r != null)
				r(ie.GetHashCode());
			else if (!visible && v != null)
				v(ie.GetHashCode());
		}
	}
}

namespace AxSHDocVw
{
	using SHDocVw;

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;
		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_NavigateErrorEvent
	{
		public object pDisp;
		public object uRL;
		public object frame;
		public object statusCode;
		public bool cancel;
		public DWebBrowserEvents2_NavigateErrorEvent(object pDisp, object uRL, object frame, object statusCode, bool cancel)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
			this.frame = frame;
			this.statusCode = statusCode;
			this.cancel = cancel;
		}
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);

	/// <summary>The IE control on a form. It shows the loaded page as plain text.</summary>
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private BrowserCore core;
		private AxHost.State ocxState;
		public new bool RightToLeft;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		public AxWebBrowser()
		{
			core = new BrowserCore(this);
			core.Loaded += new BrowserCore.LoadedHandler(OnLoaded);
		}

		private void OnLoaded(string url, int status)
		{
			if (status == 0)
			{
				Invalidate();
				if (DocumentComplete != null)
					DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, url));
			}
			else if (NavigateError != null)
				NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(this, url, null, status, false));
		}

		public void BeginInit() { }
		public void EndInit() { }

		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		public object Document { get { return core.Document; } }
		public tagREADYSTATE ReadyState { get { return core.ReadyState; } }
		public string LocationURL { get { return core.LocationURL; } }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			// As in InternetExplorerClass, TargetFrameName and Headers are dropped here, unlike
			// the IE control.
			core.Navigate(URL, PostData as byte[], !(Flags is int && ((int)Flags & 2) != 0));
		}

		public void GoBack()
		{
			core.GoBack();
		}

		public object GetOcx()
		{
			return this;
		}

		/// <summary>Save as writes the page's HTML to a file the user picks (or the file named by pvaIn); other commands do nothing.</summary>
		public void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			if (cmdID != OLECMDID.OLECMDID_SAVEAS || core.Document == null)
				return;
			string file = pvaIn as string;
			if (file == null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Web page (*.htm)|*.htm;*.html|All files (*.*)|*.*";
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				file = dlg.FileName;
			}
			File.WriteAllText(file, core.Document.dom.DocumentNode.OuterHtml);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (core.Document != null && core.Document.body != null)
				e.Graphics.DrawString("" + core.Document.body.innerText, Font, Brushes.Black, ClientRectangle);
		}
	}
}
