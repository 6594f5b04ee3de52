/*
 * Runs an RSS parser for one feed URL on a worker thread and passes its Found and Finished events
 * on to this rule's subscribers. Start clears the item list and launches RunThread, which builds a
 * fresh parser, hooks the two private forwarders, parses Url, and detaches them afterwards. Run
 * wraps Start and blocks until the worker sets the finished event. The thread field marks a run in
 * progress and is cleared when the worker ends or on Abort.
 */
using System;
using System.Text.RegularExpressions;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Reads a feed through RSS and forwards its Found and Finished events.
	/// </summary>
	public class ParseRssRule
	{
		public string Url = "";

		private System.Threading.ManualResetEvent finished = new System.Threading.ManualResetEvent(false);
		private RSS rss = null;

		#region Events

		public delegate void FoundHandler(Infolet infolet);
		private FoundHandler Found_;
		public event FoundHandler Found
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { Found_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { Found_ -= value; }
		}

		public delegate void FinishedHandler(InfoletCollection infolets);
		private FinishedHandler Finished_;
		public event FinishedHandler Finished
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { Finished_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { Finished_ -= value; }
		}

		public delegate void FullTextHandler(string fullText);
		private FullTextHandler FullText_;
		public event FullTextHandler FullText
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { FullText_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { FullText_ -= value; }
		}

		#endregion

		public ParseRssRule()
		{
		}

		public ParseRssRule(String url)
		{
			this.Url = url;
		}

		/// <summary>
		/// Resets the event before starting so that a signal left by an earlier run does not let
		/// WaitOne return at once.
		/// </summary>
		public void Run()
		{
			finished.Reset();
			Start();
			finished.WaitOne();
		}

		/// <summary>
		/// Only one worker may run per rule. The list is cleared on the calling thread, so a failed
		/// parse reports an empty list.
		/// </summary>
		public void Start()
		{
			if (thread != null)
			{
				throw new Exception("Already running! Use Abort() before running again.");
			}

			result.Clear();

			thread = new System.Threading.Thread( new System.Threading.ThreadStart(RunThread) );
			thread.Start();
		}

		/// <summary>
		/// Url is kept encrypted until this call, so a second call decrypts text that is already
		/// plain.
		/// </summary>
		public void StartRule()
		{
			// Decrypt
			Url = Algorithms.Decrypt(Url);

			Start();
		}

		public void Abort()
		{
			if (thread != null)
			{
				thread.Abort();
				thread = null;
			}
		}

		private System.Threading.Thread thread = null;
		private void RunThread()
		{
			// A fresh parser per run; handlers are detached in finally so a failing parse leaves
			// no references behind.
			rss = new RSS();
			rss.Finished += new RSS.FinishedHandler (rss_Finished);
			rss.Found += new RSS.FoundHandler (rss_Found);
			try 
			{
				rss.Parse(Url);
			}
			catch (Exception)
			{
				// A feed that cannot be fetched or parsed finishes with no items.
				rss_Finished(result);
			}
			finally
			{
				rss.Finished -= new RSS.FinishedHandler (rss_Finished);
				rss.Found -= new RSS.FoundHandler (rss_Found);
				rss = null;
			}

			// The thread field is cleared before the signal so that, once Run returns, a new Start
			// does not throw.
			thread = null;
			finished.Set();
		}
		private InfoletCollection result = new InfoletCollection();
		private DateTime defaultTime = DateTime.Now;

		private DateTime ParseDateTime(string text)
		{
			try { return Algorithms.ParseDateTime(text); }
			catch(Exception) { return DateTime.Now; }
		}
		
		/// <summary>
		/// Takes the first quoted argument. If it has no "://", the scheme and host of sourceUrl
		/// are prefixed, with a slash added unless the argument starts with one. For example,
		/// "javascript:open('a.html')" gives host + "/a.html".
		/// </summary>
		public string ExtractUrl(string sourceUrl, string complexUrl)
		{
			Regex regexp = new Regex(@"\([\'\´](?<url>.*?)[\'\´]");
			Match match = regexp.Match(complexUrl);
			string url = match.Groups["url"].Value;

			if (url != null)
			{
				// Check if url is really an url
				if (url.IndexOf("://") == -1)
				{
					regexp = new Regex(@"(?<url>https?\:\/\/[^\/\?#]+)(\/)*");
					match = regexp.Match(sourceUrl);
					sourceUrl = match.Groups["url"].Value;

					if (sourceUrl != null)
						return sourceUrl + (url.StartsWith("/") ? "" : "/") + url;
				}
				else
				{
					return url;
				}
			}

			return url;
		}

		private void rss_Finished (InfoletCollection infolets)
		{
			// Raised on the worker thread that runs RunThread, not on the caller's thread.
			if (Finished_ != null)
				Finished_(infolets);
		}

		private void rss_Found (Infolet infolet)
		{
			if (Found_ != null)
				Found_(infolet);
		}
	}
}
