/*
 * Wraps a WebBrowser ActiveX control, or an InternetExplorer automation object, so callers can
 * load a URL, optionally block until it finishes, and read the loaded page's body text, HTML and
 * links. Navigate starts a load, and the browser's DocumentComplete and NavigateError events set
 * okEvent or errEvent, which SynchronizedNavigate waits on. When the static UseCache flag is on, a
 * finished page is captured into a dictionary shared by all instances under the URL held in
 * cacheUrl. A later request for that URL sets cachedDoc instead of loading, so the document, text
 * and anchor getters answer from that snapshot. Members touching the control either marshal
 * through Invoke or throw when called off its thread.
 */
namespace Sollanor.Internet
{
	#region Imports
	using System;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Reflection;
	using SHDocVw;
	using AxSHDocVw;
	#endregion

	#region Explorer class
	public class Explorer
	{
		#region Public enums, delegates etc
		/// <summary>
		/// Carries no arguments, so subscribers must read Url, InnerText or the anchor methods on
		/// the Explorer to learn about the page.
		/// </summary>
		public delegate void ExplorerEventHandler();
		/// <summary>
		/// Also reused for SetHtmlBodyInvoker and AppendHtmlToBody, since it fits any void method
		/// taking one string.
		/// </summary>
		private delegate void NavigateDelegate(string url);
		private delegate string GetTextDelegate();
		private delegate AnchorCollection GetAnchorsDelegate();

		/// <summary>
		/// Bit flags for the browser's Navigate Flags argument; powers of two so they can be OR-ed,
		/// though Navigate passes only navNoHistory.
		/// </summary>
		private enum BrowserNavConstants : int
		{
			navOpenInNewWindow = 1,
			navNoHistory = 2,
			navNoReadFromCache = 4,
			navNoWriteToCache = 8,
			navAllowAutosearch = 16,
			navBrowserBar = 32,
			navHyperlink = 64,
		}
		#endregion Public enums, delegates etc

		#region Explorer object model
		private InternetExplorer ie;
		/// <summary>
		/// doc and doc2 keep the last value returned by the Document and Document2 getters, which
		/// return them as they stand when no browser reference is set.
		/// </summary>
		mshtml.IHTMLDocument doc;
		mshtml.IHTMLDocument2 doc2;
		private AxWebBrowser axBrowser;
		/// <summary>
		/// Raised once a page completes, and also synchronously from Navigate or
		/// SynchronizedNavigate when a cached page is served.
		/// </summary>
		public event ExplorerEventHandler DocumentComplete;
		public event ExplorerEventHandler NavigateError;
		#endregion

		#region Caching
		/// <summary>
		/// Static, so switching it affects every Explorer instance at once.
		/// </summary>
		public static bool UseCache = false;
		/// <summary>
		/// Keyed by the exact string passed to Navigate or SynchronizedNavigate; entries leave only
		/// through ClearCache.
		/// </summary>
		private static Dictionary <string, CachedWebPage> cache = new Dictionary <string, CachedWebPage>();
		/// <summary>
		/// Snapshot of one loaded page: the document fields keep the references returned at capture
		/// time, while the strings and anchor lists are values read at that moment.
		/// </summary>
		private class CachedWebPage
		{
			public AnchorCollection Anchors, AnchorsEx;
			public mshtml.IHTMLDocument Document;
			public mshtml.IHTMLDocument2 Document2;
			public mshtml.IHTMLDocument3 Document3;
			public string InnerHtml, InnerText;

			public CachedWebPage(AnchorCollection anchors, mshtml.IHTMLDocument doc, mshtml.IHTMLDocument2 doc2, 
				mshtml.IHTMLDocument3 doc3, string innerHtml, AnchorCollection anchorsEx, string innerText)
			{
				this.Anchors = anchors;
				this.AnchorsEx = anchorsEx;
				this.Document = doc;
				this.Document2 = doc2;
				this.Document3 = doc3;
				this.InnerHtml = innerHtml;
				this.InnerText = innerText;
			}
		}

		/// <summary>
		/// Non-null means the getters answer from this snapshot instead of the control; set on a
		/// cache hit and cleared by Navigate on a miss.
		/// </summary>
		private CachedWebPage cachedDoc = null;
		#endregion

		public class Anchor
		{
			public string Text = "";
			public string Url = "";
			public Anchor(string text, string url)
			{
				this.Text = text;
				this.Url = url;
			}
		}

		/// <summary>
		/// ArrayList-backed list of Anchor objects exposed through ICollection so it can be
		/// enumerated and copied.
		/// </summary>
		public class AnchorCollection : ICollection
		{
			private ArrayList col = new ArrayList();

			public void Add(Anchor anchor)
			{
				col.Add(anchor);
			}

			public void Remove(Anchor anchor)
			{
				col.Remove(anchor);
			}

			new public int Count
			{
				get 
				{
					return col.Count;
				}
			}

			public Anchor this[int index]
			{
				get
				{
					return (Anchor)col[index];
				}
			}

			public void Clear ()
			{
				col.Clear();
			}

			/// <summary>
			/// Copies into a new array in index order; an empty collection gives a zero-length
			/// array.
			/// </summary>
			public Anchor[] GetAnchors()
			{
				Anchor[] anchors = new Anchor[this.Count];

				for (int n = 0; n < this.Count; n++)
					anchors[n] = this[n];

				return anchors;
			}

			public void CopyTo(Array array, int index)
			{
				col.CopyTo(array, index);
			}

			public bool IsSynchronized
			{
				get { return true; }
			}

			public object SyncRoot
			{
				get { return this; }
			}

			public IEnumerator GetEnumerator()
			{
				return col.GetEnumerator();
			}
		}

		#region Internal classes
		private class NavigateEventArgs : EventArgs
		{
			public string Url;
            
			public NavigateEventArgs(string url)
			{
				this.Url = url;
			}
		}
		#endregion

		/// <summary>
		/// Non-empty while a load started on a cache miss is waiting to be captured; the completion
		/// handlers store the page under this key and then empty it.
		/// </summary>
		private string cacheUrl = "";
		/// <summary>
		/// Manual-reset events stay signaled until SynchronizedNavigate resets them at the start of
		/// its next call.
		/// </summary>
		private ManualResetEvent okEvent = new ManualResetEvent(false);
		private ManualResetEvent errEvent = new ManualResetEvent(false);
		private ManualResetEvent startedEvent = new ManualResetEvent(false);

		/// <summary>
		/// Reads every value through the public getters, so it must run while cachedDoc is null,
		/// otherwise they would copy the old snapshot; Navigate clears cachedDoc on a miss for this
		/// reason. Both anchor walks run here, so a capture scans the page's anchors twice.
		/// </summary>
		private CachedWebPage CreateCachedWebPage()
		{
			return new CachedWebPage(GetAnchors(), Document, Document2, Document3, InnerHtml, GetAnchorsEx(), InnerText);
		}

		public static void ClearCache()
		{
			cache.Clear();
		}

		#region IE window setup, events & logic
		/// <summary>
		/// Attached to DocumentComplete event of InternetExplorerClass object
		/// </summary>
		private void OnDocumentCompleteIE(object source, ref object e)
		{
			// DocumentComplete can fire once per frame; acting only when the whole browser reports
			// complete avoids capturing or signaling on a partly loaded frameset.
			if (ie.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE)
			{
				if (UseCache && cacheUrl != "")
				{
					// Another Explorer may have stored the same url meanwhile; the newer page replaces it.
					cache[cacheUrl] = CreateCachedWebPage();
					cacheUrl = "";
				}
				// Unlike the control handler, subscribers run before okEvent is set here.
				if (DocumentComplete != null) DocumentComplete();
				okEvent.Set();
			}
		}

		/// <summary>
		/// Attached to NavigateError event of InternetExplorerClass object
		/// </summary>
		private void OnNavigateErrorIE(object source, ref object URL, 
			ref object Frame, ref object StatusCode, ref bool Cancel)
		{
			if (NavigateError != null) NavigateError();
			// Setting Cancel keeps the browser from going on to show its own error page.
			Cancel = true;
			errEvent.Set();
		}
		#endregion

		#region AxWebBrowser wrapper
		/// <summary>
		/// Create Explorer object from an AxWebBrowser object.
		/// Attach Document and NavigateError events from AxWebBrowser to allow
		/// Navigate method to synchronize as it should
		/// </summary>
		public Explorer(AxWebBrowser browser)
		{
			// The control holds these delegates, so this Explorer stays reachable for as long as
			// the control does.
			axBrowser = browser;
			axBrowser.DocumentComplete += 
				new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler (OnDocumentCompleteAx);
			axBrowser.NavigateError += 
				new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler (OnNavigateErrorAx);
		}

		/// <summary>
		/// Attached to DocumentComplete event of AxWebBrowser object
		/// </summary>
		private void OnDocumentCompleteAx (object source, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			// Events from any other control sharing these handlers are ignored.
			if (source == axBrowser)
			{
				// Events are expected on the control's own thread, so this throws rather than
				// marshaling.
				if (axBrowser.InvokeRequired)
					throw new Exception("Invoke required in Explorer!");
				if (axBrowser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE)
				{
					// okEvent is set once the cache entry is built, before subscribers run, so a
					// waiting SynchronizedNavigate cannot start the next page before cacheUrl is used.
					this.url = (string)e.uRL;
					if (UseCache && cacheUrl != "")
					{
						cache[cacheUrl] = CreateCachedWebPage();
						cacheUrl = "";
					}
					okEvent.Set();
					if (DocumentComplete != null) DocumentComplete();
				}
			}
		}

		/// <summary>
		/// Attached to NavigateError event of AxWebBrowser object
		/// </summary>
		private void OnNavigateErrorAx (object source, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
		{
			if (source == axBrowser)
			{
				if (axBrowser.InvokeRequired)
					throw new Exception("Invoke required in Explorer!");
				// errEvent is set before subscribers run, so a waiting SynchronizedNavigate may
				// already return false while NavigateError handlers are still executing.
				errEvent.Set();
				e.cancel = true;
				if (NavigateError != null) NavigateError();
			}
		}
		#endregion	

		#region Lot of overloaded properties...
		/// <summary>
		/// Order of sources: snapshot first, then ie, then axBrowser; if both browser references
		/// were set, axBrowser's document wins because it is assigned last.
		/// </summary>
		mshtml.IHTMLDocument2 Document2
		{
			get 
			{
				if (UseCache && cachedDoc != null)
				{
					doc2 = cachedDoc.Document2;
					return doc2;
				}

				if (ie != null)
					doc2 = (mshtml.IHTMLDocument2)(ie.Document);

				if (axBrowser != null)
				{
					if (axBrowser.InvokeRequired)
						throw new Exception ("Invoke required 1");
					doc2 = (mshtml.IHTMLDocument2)(axBrowser.Document);
				}

				return doc2;
			}
		}

		/// <summary>
		/// Unlike Document and Document2, this throws when neither browser reference is set instead
		/// of returning a held value.
		/// </summary>
		mshtml.IHTMLDocument3 Document3
		{
			get
			{
				if (UseCache && cachedDoc != null)
				{
					return cachedDoc.Document3;
				}

				if (ie != null)
					return (mshtml.IHTMLDocument3)(ie.Document);

				if (axBrowser != null)
				{
					if (axBrowser.InvokeRequired)
						throw new Exception ("Invoke required 2");
					return (mshtml.IHTMLDocument3)(axBrowser.Document);
				}

				throw new Exception("Explorer object not initialized.");
			}
		}

		mshtml.IHTMLDocument Document
		{
			get 
			{
				if (UseCache && cachedDoc != null)
				{
					doc = cachedDoc.Document;
					return doc;
				}

				if (ie != null)
					doc = (mshtml.IHTMLDocument)(ie.Document);

				if (axBrowser != null)
				{
					if (axBrowser.InvokeRequired)
						throw new Exception ("Invoke required 3");
					doc = (mshtml.IHTMLDocument)(axBrowser.Document);
				}

				return doc;
			}
		}

        /// <summary>
        /// Return the AxWebBrowser object used. Used in backwards compatibility mode.
        /// </summary>
        public void GetBrowser(out AxWebBrowser browser)
        {
            // The two overloads are told apart only by the out parameter's type, and each throws
            // when its browser reference is unset.
            if (axBrowser == null)
                throw new Exception ("AxWebBrowser object not set. Try GetBrowser(out InternetExplorer browser) instead.");

            browser = axBrowser;
        }

        /// <summary>
        /// Return the InternetExplorer object used. Used when backwards compatibility mode is not allowed.
        /// </summary>
        public void GetBrowser(out InternetExplorer browser)
        {
            if (ie == null)
                throw new Exception ("InternetExplorer object not set. Try GetBrowser(out AxWebBrowser browser) instead.");

            browser = ie;
        }

		/// <summary>
		/// Tell IE to navigate to a web page
		/// </summary>
        public void Navigate(string url)
        {
			// A cache hit returns at once without touching the browser or okEvent, raising
			// DocumentComplete on the caller's thread.
			if (UseCache)
			{
				if (cache.ContainsKey(url))
				{
					cachedDoc = cache[url];
                    if (DocumentComplete != null) DocumentComplete();
					return;
				}
				else
				{
					cacheUrl = url;
					cachedDoc = null;
				}
			}

            // Boxed into object because the browser's Navigate takes every optional argument by
            // ref object; the null values leave those options at their defaults.
            object noHistory = BrowserNavConstants.navNoHistory;
            object forceReload = null;
            object targetFrame = null;
            object postData = null;
			  
            if (ie != null)
            {
                ie.Navigate(url, ref noHistory, ref targetFrame, ref postData, ref forceReload);
            }
            else
            {
				if (axBrowser.InvokeRequired)
				{
					// BeginInvoke queues the load on the control's thread and returns without
					// waiting; NavigateInvoker repeats the same arguments there.
					axBrowser.BeginInvoke(new NavigateDelegate(this.NavigateInvoker), new object[]{url});
				}
				else
				{
					axBrowser.Navigate(url, ref noHistory, ref targetFrame, ref postData, ref forceReload);
				}
            }
        }

		private void NavigateInvoker(string url)
		{
			object noHistory = BrowserNavConstants.navNoHistory;
			object forceReload = null;
			object targetFrame = null;
			object postData = null;
			axBrowser.Navigate(url, ref noHistory, ref targetFrame, ref postData, ref forceReload);
		}

		/// <summary>
		/// NOT PUBLIC!!! Internal thread start method used by SynchronizedNavigate below
		/// </summary>
		private void NavigateThread()
		{
			// Runs on a pool thread started by SynchronizedNavigate and reads the url field set
			// just before; from that thread InvokeRequired is normally true, so Navigate goes
			// through BeginInvoke.
			startedEvent.Set();
			Navigate(url);
		}
		/// <summary>
		/// Written by SynchronizedNavigate with the requested URL and by OnDocumentCompleteAx with
		/// the reported one; read by Url and NavigateThread.
		/// </summary>
		private string url = null;

		/// <summary>
		/// Wait for the IE page to be ready after asyncronous navigate
		/// </summary>
        public bool SynchronizedNavigate(string url)
        {
			// Held for the whole wait, so concurrent calls on one instance run one after another.
			lock(this)
			{
				// Resetting before starting keeps a signal left by the previous page from ending
				// this wait at once.
				okEvent.Reset();
				errEvent.Reset();
				startedEvent.Reset();

				this.url = url;

				if (UseCache)
				{
					if (cache.ContainsKey(url))
					{
						cachedDoc = cache[url];
						if (DocumentComplete != null) DocumentComplete();
						return true;
					}
					else
					{
						cacheUrl = url;
					}
				}

				MethodInvoker method = new MethodInvoker(this.NavigateThread);
				// Delegate BeginInvoke runs NavigateThread on a thread pool thread and its result
				// is never collected.
				method.BeginInvoke(null, null);
				// Returns only once the worker has begun, before the load itself is issued.
				startedEvent.WaitOne();

				// Waits up to 120000 ms (two minutes) for whichever of the ok or error events
				// fires first; WaitAny returns 0 or 1 for those, and WaitHandle.WaitTimeout
				// otherwise, which the default branch reports as failure. On the control's own
				// thread the navigation and its events come through the message queue, so that
				// is pumped while waiting.
				bool pump = axBrowser.IsHandleCreated && !axBrowser.InvokeRequired;
				DateTime end = DateTime.Now.AddMilliseconds(120000);
				int waitIndex;
				// With pumping each pass waits 10 ms and then runs Application.DoEvents, so about
				// 120000 / 10 = 12000 passes fit before the deadline; without pumping a single
				// 120000 ms wait is made and the loop body never runs.
				while ((waitIndex = WaitHandle.WaitAny(new WaitHandle[]{this.okEvent, this.errEvent}, pump ? 10 : 120000, true)) == WaitHandle.WaitTimeout
					&& pump && DateTime.Now < end)
					Application.DoEvents();
				switch(waitIndex)
				{
					case 0:
						return true; //ok
					case 1:
						return false; //error
					default:
						return false; //timeout
				}
			}
        }
		#endregion

		#region Invoker methods
		/// <summary>
		/// Frameset pages have no body text, so null here triggers joining each direct frame's body
		/// text in frame order with no separator; frames with "A" and "B" give "AB".
		/// </summary>
		private string GetInnerTextInvoker()
		{
			if (Document2.body.innerText == null)
			{
				string innerText = "";

				mshtml.FramesCollection frames = Document2.frames;
				for (int n=0; n<frames.length; n++)
				{
					object index = n;
					object item = frames.item(ref index);
					mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
					innerText += window.document.body.innerText;
				}
                
				return innerText;
			}
			else
			{
				return Document2.body.innerText;
			}
		}
		#endregion

		#region More overloaded Explorer object properties...
		/// <summary>
		/// Get the InnerText property of the website's body
		/// </summary>
		public string InnerText
		{
			get
			{
				// The snapshot is checked before the thread test, so a cached page is returned
				// from any thread; otherwise Invoke blocks until GetInnerTextInvoker has run the
				// same logic on the control's thread.
				if (UseCache && cachedDoc != null)
					return cachedDoc.InnerText;

				if (axBrowser.InvokeRequired)
				{
					return (string)axBrowser.Invoke(new GetTextDelegate(this.GetInnerTextInvoker));
				}
				else
				{
					if (Document2.body.innerText == null)
					{
						string innerText = "";

						mshtml.FramesCollection frames = Document2.frames;

						for (int n=0; n<frames.length; n++)
						{
							object index = n;
							object item = frames.item(ref index);
							mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
							innerText += window.document.body.innerText;
						}

						return innerText;
					}
					else
					{
						return Document2.body.innerText;
					}
				}
                
			}
		}

		/// <summary>
		/// Get the current url
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
		}

		/// <summary>
		/// Navigate one step backwards in IE history
		/// </summary>
        public void Back()
        {
            // Only moves the browser; cachedDoc and cacheUrl keep their values.
            if (ie != null)
            {
                ie.GoBack();
            }
            else if (axBrowser != null)
            {
				if (axBrowser.InvokeRequired)
					throw new Exception("Invoke required 4");


                axBrowser.GoBack();
            }
        }

		/// <summary>
		/// Unlike the inner-text path, there is no frame fallback, so a frameset returns its own
		/// body HTML.
		/// </summary>
		private string GetInnerHtmlInvoker()
		{
            return Document2.body.innerHTML;
		}

		/// <summary>
		/// Get the InnerHtml property of the website's body
		/// </summary>
        public string InnerHtml
        {
            get 
            {
				if (UseCache && cachedDoc != null)
					return cachedDoc.InnerHtml;

				if (axBrowser.InvokeRequired)
				{
					return (string)axBrowser.Invoke(new GetTextDelegate(this.GetInnerHtmlInvoker));
				}
				else
				{
					return Document2.body.innerHTML;
				}
            }
        }

		/// <summary>
		/// Keeps links whose text is null by giving them empty text, whereas GetAnchorsInvoker
		/// skips them; links without href are dropped by both. Any failure reading an anchor is
		/// replaced by one generic exception, losing the original.
		/// </summary>
		private AnchorCollection GetAnchorsInvokerEx()
		{
			AnchorCollection ret = new AnchorCollection();
			mshtml.IHTMLElementCollection col = 
				(mshtml.IHTMLElementCollection)Document2.all.tags("a");  // anchors only

			foreach (mshtml.IHTMLAnchorElement anchor in col)
			{
				try
				{
					if (anchor != null)
					{
						mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
						if (iAnchor != null)
						{
							object txt = iAnchor.innerText;
							object href = anchor.href;
							if (href != null)
							{
								if (txt == null)
									txt = "";
								// Trim strips surrounding whitespace, so link text " Home " is
								// stored as "Home".
								ret.Add(new Anchor(((string)txt).Trim(), anchor.href));
							}
						}
					}
				}
				catch
				{
					throw new Exception("Internal error: Failed to add anchor to collection.");
				}

			} // end foreach

			// Frames are searched only when the top document yields no anchors, and only one level
			// deep.
			if (ret.Count == 0)
			{
				mshtml.FramesCollection frames = Document2.frames;

				for (int n=0; n<frames.length; n++)
				{
					object index = n;
					object item = frames.item(ref index);
					mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
					mshtml.IHTMLElementCollection col2 = 
						(mshtml.IHTMLElementCollection)window.document.all.tags("a");  // anchors only

					foreach (mshtml.IHTMLAnchorElement anchor in col2)
					{
						try
						{
							if (anchor != null)
							{
								mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
								if (iAnchor != null)
								{
									object txt = iAnchor.innerText;
									object href = anchor.href;
									if (href != null)
									{
										if (txt == null)
											txt = "";
										ret.Add(new Anchor(((string)txt).Trim(), anchor.href));
									}
								}
							}
						}
						catch
						{
							throw new Exception("Internal error: Failed to add anchor to collection.");
						}

					} // end foreach
				}
			}

			return ret; 
		}

		/// <summary>
		/// Same walk as GetAnchorsInvokerEx, except anchors whose innerText is null are skipped
		/// instead of kept with empty text.
		/// </summary>
		private AnchorCollection GetAnchorsInvoker()
		{
			AnchorCollection ret = new AnchorCollection();
			mshtml.IHTMLElementCollection col = 
				(mshtml.IHTMLElementCollection)Document2.all.tags("a");  // anchors only

			foreach (mshtml.IHTMLAnchorElement anchor in col)
			{
				try
				{
					if (anchor != null)
					{
						mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
						if (iAnchor != null)
						{
							object txt = iAnchor.innerText;
							object href = anchor.href;
							if (txt != null && href != null)
								ret.Add(new Anchor(iAnchor.innerText.Trim(), anchor.href));
						}
					}
				}
				catch
				{
					throw new Exception("Internal error: Failed to add anchor to collection.");
				}

			} // end foreach

			if (ret.Count == 0)
			{
				mshtml.FramesCollection frames = Document2.frames;

				for (int n=0; n<frames.length; n++)
				{
					object index = n;
					object item = frames.item(ref index);
					mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
					mshtml.IHTMLElementCollection col2 = 
						(mshtml.IHTMLElementCollection)window.document.all.tags("a");  // anchors only

					foreach (mshtml.IHTMLAnchorElement anchor in col2)
					{
						try
						{
							if (anchor != null)
							{
								mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
								if (iAnchor != null)
								{
									object txt = iAnchor.innerText;
									object href = anchor.href;
									if (txt != null && href != null)
										ret.Add(new Anchor(iAnchor.innerText.Trim(), anchor.href));
								}
							}
						}
						catch
						{
							throw new Exception("Internal error: Failed to add anchor to collection.");
						}

					} // end foreach
				}
			}

			return ret; 
		}

		public AnchorCollection GetAnchorsEx()
		{
			// The thread test comes before the snapshot test, so an off-thread call rebuilds the
			// list through Document2, which yields the snapshot's document when cached, instead of
			// returning the stored AnchorsEx.
			if (axBrowser.InvokeRequired)
			{
				return (AnchorCollection)axBrowser.Invoke(new GetAnchorsDelegate(this.GetAnchorsInvokerEx));
			}
			else
			{
				if (UseCache && cachedDoc != null)
					return cachedDoc.AnchorsEx;

				AnchorCollection ret = new AnchorCollection();
				mshtml.IHTMLElementCollection col = 
					(mshtml.IHTMLElementCollection)Document2.all.tags("a");  // anchors only

				foreach (mshtml.IHTMLAnchorElement anchor in col)
				{
					try
					{
						if (anchor != null)
						{
							mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
							if (iAnchor != null)
							{
								object txt = iAnchor.innerText;
								object href = anchor.href;
								if (href != null)
								{
									if (txt == null)
										txt = "";
									ret.Add(new Anchor(((string)txt).Trim(), anchor.href));
								}
							}
						}
					}
					catch
					{
						throw new Exception("Internal error: Failed to add anchor to collection.");
					}
				} // end foreach

				if (ret.Count == 0)
				{
					mshtml.FramesCollection frames = Document2.frames;

					for (int n=0; n<frames.length; n++)
					{
						object index = n;
						object item = frames.item(ref index);
						mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
						mshtml.IHTMLElementCollection col2 = 
							(mshtml.IHTMLElementCollection)window.document.all.tags("a");  // anchors only

						foreach (mshtml.IHTMLAnchorElement anchor in col2)
						{
							try
							{
								if (anchor != null)
								{
									mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
									if (iAnchor != null)
									{
										object txt = iAnchor.innerText;
										object href = anchor.href;
										if (href != null)
										{
											if (txt == null)
												txt = "";
											ret.Add(new Anchor(((string)txt).Trim(), anchor.href));
										}
									}
								}
							}
							catch
							{
								throw new Exception("Internal error: Failed to add anchor to collection.");
							}

						} // end foreach
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// Get all anchors (hyper links) from current location
		/// </summary>
		public AnchorCollection GetAnchors()
		{
			// As in GetAnchorsEx, off-thread calls skip the stored Anchors and rebuild the list on
			// the control's thread.
			if (axBrowser.InvokeRequired)
			{
				return (AnchorCollection)axBrowser.Invoke(new GetAnchorsDelegate(this.GetAnchorsInvoker));
			}
			else
			{
				if (UseCache && cachedDoc != null)
					return cachedDoc.Anchors;

				AnchorCollection ret = new AnchorCollection();
				mshtml.IHTMLElementCollection col = 
					(mshtml.IHTMLElementCollection)Document2.all.tags("a");  // anchors only

				foreach (mshtml.IHTMLAnchorElement anchor in col)
				{
					try
					{
						if (anchor != null)
						{
							mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
							if (iAnchor != null)
							{
								object txt = iAnchor.innerText;
								object href = anchor.href;
								if (txt != null && href != null)
									ret.Add(new Anchor(iAnchor.innerText.Trim(), anchor.href));
							}
						}
					}
					catch
					{
						throw new Exception("Internal error: Failed to add anchor to collection.");
					}

				} // end foreach

				if (ret.Count == 0)
				{
					mshtml.FramesCollection frames = Document2.frames;

					for (int n=0; n<frames.length; n++)
					{
						object index = n;
						object item = frames.item(ref index);
						mshtml.HTMLWindow2 window = (mshtml.HTMLWindow2)item;
						mshtml.IHTMLElementCollection col2 = 
							(mshtml.IHTMLElementCollection)window.document.all.tags("a");  // anchors only

						foreach (mshtml.IHTMLAnchorElement anchor in col2)
						{
							try
							{
								if (anchor != null)
								{
									mshtml.IHTMLElement iAnchor = (mshtml.IHTMLElement)anchor;
									if (iAnchor != null)
									{
										object txt = iAnchor.innerText;
										object href = anchor.href;
										if (txt != null && href != null)
											ret.Add(new Anchor(iAnchor.innerText.Trim(), anchor.href));
									}
								}
							}
							catch
							{
								throw new Exception("Internal error: Failed to add anchor to collection.");
							}

						} // end foreach
					}
				}

				return ret; 
			}
		}

		/// <summary>
		/// Is site fully loaded?
		/// </summary>
		public bool ReadyState
		{
			get
			{ 
				// Only the control path answers; with an InternetExplorer object set this throws.
				if (ie != null)
				{
					throw new Exception("NYI");
				}
				else
				{
					if (axBrowser.InvokeRequired)
						throw new Exception("Invoke required in Explorer!");

					return (axBrowser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE);
				}
			}
		}

		/// <summary>
		/// Get the internal OCX of the AxWebBrowser control
		/// </summary>
		public object GetOcx()
		{
			if (axBrowser.InvokeRequired)
				throw new Exception("Invoke required in Explorer!");
			// Returns the control's underlying ActiveX object; allowed only on the control's
			// thread.
			return axBrowser.GetOcx();
		}

		/// <summary>
		/// Keeps the snapshot's InnerHtml equal to the body just written; its InnerText and anchor
		/// lists are not refreshed.
		/// </summary>
		private void SetHtmlBodyInvoker(string body)
		{
			Document2.body.innerHTML = body;
			if (UseCache && cachedDoc != null)
				cachedDoc.InnerHtml = body;
		}

		/// <summary>
		/// Set the document body
		/// </summary>
		public void SetHtmlBody(string body)
		{
			if (axBrowser.InvokeRequired)
			{
				axBrowser.Invoke(new NavigateDelegate(this.SetHtmlBodyInvoker), new object[]{body});
			}
			else
			{
				Document2.body.innerHTML = body;
				if (UseCache && cachedDoc != null)
					cachedDoc.InnerHtml = body;
			}
		}

		/// <summary>
		/// Append a string to the document bodys html
		/// </summary>
		public void AppendHtmlToBody(string html)
		{
			if (axBrowser.InvokeRequired)
			{
				// Re-invokes itself on the control's thread, where InvokeRequired is false and the
				// else branch runs.
				axBrowser.Invoke(new NavigateDelegate(this.AppendHtmlToBody), new object[]{html});
			}
			else
			{
				// The browser reparses and re-serializes the whole body, while the snapshot string
				// is appended literally, so the two texts can differ in form.
				Document2.body.innerHTML += html;
				if (UseCache && cachedDoc != null)
					cachedDoc.InnerHtml += html;
			}
		}
		#endregion
	}
	#endregion
}
