/*
 * Harvests items from the links of one page. It loads Url through the browser wrapper and keeps
 * each anchor whose URL or text passes the include and exclude regexes. It then visits each kept
 * link and fills the item's fields by matching ExtractFilter against that page's text. Run does
 * the work on the caller's thread and Start on a worker thread. The thread field marks a run in
 * progress and is cleared when the run ends. Found and FullText fire for each accepted item and
 * Finished once with the final collection.
 */
using System;
using System.Text.RegularExpressions;
using AxSHDocVw;

namespace Sollanor.CallaDex
{
	public class ParseAnchorsRule
	{
		public string Url = "";

		/// <summary>
		/// Both are regexes, and an empty string turns the filter off. IncludeFilter's named groups
		/// title, time and desc feed the new item's fields.
		/// </summary>
		public string IncludeFilter = "";
		public string ExcludeFilter = "";
		/// <summary>
		/// Caps how many of the first-collected links the second pass visits.
		/// </summary>
		public int NewsLimit = 100;
		/// <summary>
		/// When true, the filters match against each anchor's URL; when false, against its visible
		/// text.
		/// </summary>
		public bool FilterUrls = true;
		/// <summary>
		/// When true, the whole page text of each visited link is stored as FullText instead of the
		/// fulltext group.
		/// </summary>
		public bool IndexFullText = false;
		public string ExtractFilter = "";
		private System.Threading.ManualResetEvent finished = new System.Threading.ManualResetEvent(false);

		#region Events

		public delegate void FoundHandler(Infolet infolet);
		private FoundHandler Found_;
		public event FoundHandler Found
		{
			// The Synchronized attribute makes each accessor lock the instance, so concurrent
			// subscriptions cannot lose a handler.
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

		#region Explorer methods
		private AxWebBrowser browser;
		private Sollanor.Internet.Explorer explorer;

		#endregion

		public ParseAnchorsRule(AxWebBrowser browser)
		{
			this.browser = browser;
			this.explorer = new Sollanor.Internet.Explorer(browser);
		}

		/// <summary>
		/// Runs the whole harvest on the calling thread and blocks until it ends; it neither checks
		/// nor clears result.
		/// </summary>
		public void Run()
		{
			RunThread();
		}

		public void Start()
		{
			// Only one worker may run at a time for each instance.
			if (thread != null)
			{
				throw new Exception("Already running! Use Abort() before running again.");
			}

			// Emptied before the worker starts, so URL de-duplication sees only this run's links.
			result.Clear();

			thread = new System.Threading.Thread( new System.Threading.ThreadStart(RunThread) );
			thread.Start();
		}

		/// <summary>
		/// Both arguments are decrypted and split on tabs. The filter gives include [0] and exclude
		/// [1]. The split gives FilterUrls [0] (any non-zero integer means true), NewsLimit [1] and
		/// IndexFullText [2], which is parsed as "True" or "False". Too few fields or bad numbers
		/// throw before any work starts. Url and ExtractFilter must hold encrypted text, because
		/// they are replaced by their decrypted form.
		/// </summary>
		public void StartRule(string filter, string split)
		{
			// decrypt
			string decFilter = Algorithms.Decrypt(filter), decSplit = Algorithms.Decrypt(split);
			string[] includeExclude = decFilter.Split('\t'), downloadAndSettings = decSplit.Split('\t');

			ExcludeFilter = includeExclude[1];
			IncludeFilter = includeExclude[0];

			IndexFullText = Boolean.Parse(downloadAndSettings[2]);
			FilterUrls = (Int32.Parse(downloadAndSettings[0])==0?false:true);
			NewsLimit = Int32.Parse(downloadAndSettings[1]);

			// ..and the rest
			Url = Algorithms.Decrypt(Url);
			ExtractFilter = Algorithms.Decrypt(ExtractFilter);

			Start();
		}

		public void Abort()
		{
			if (thread != null)
			{
				// A run aborted before its end raises no Finished event.
				thread.Abort();
				thread = null;
			}
		}

		private System.Threading.Thread thread = null;
		private InfoletCollection result = new InfoletCollection();
		private void RunThread()
		{
			// Go to the url
			if ( !explorer.SynchronizedNavigate(Algorithms.TimeFilterUrl(Url)) )
				{ thread = null; if (Finished_ != null) Finished_(result); return; }

			// Extract Anchors
			Sollanor.Internet.Explorer.AnchorCollection anchors = explorer.GetAnchorsEx();

			// Parse Contents
			Match includeMatch = Match.Empty, excludeMatch = null;
			foreach (Sollanor.Internet.Explorer.Anchor a in anchors)
			{
				// Decide if include
				if (IncludeFilter != "")
				{
					if (FilterUrls)
						includeMatch = Regex.Match(a.Url, IncludeFilter);
					else
						includeMatch = Regex.Match(a.Text, IncludeFilter);
				}

				if (IncludeFilter != "" && !includeMatch.Success)
					continue;

				// Decide if exclude
				if (ExcludeFilter != "")
				{
					if (FilterUrls)
						excludeMatch = Regex.Match(a.Url, ExcludeFilter);
					else
						excludeMatch = Regex.Match(a.Text, ExcludeFilter);
				}

				if (ExcludeFilter != "" && excludeMatch.Success)
					continue;

				Infolet info = new Infolet();
				info.Category = "";
				info.Source = "";
				info.Url = a.Url;
				info.Title = includeMatch.Groups["title"].Value;
				if (info.Title == "")
					info.Title = a.Text;

				// Set DateTime
				try
				{
					// If parsing the time group throws, for example because the group is absent,
					// the item is dated now.
					info.CreatedAt = Algorithms.ParseDateTime(includeMatch.Groups["time"].Value);
				} 
				catch 
				{ 
					info.CreatedAt = DateTime.Now;
				}

				info.RevisedAt = info.CreatedAt;
				info.ShortText = includeMatch.Groups["desc"].Value;

				bool foundUrl = false;
				// Links are de-duplicated by URL: the first anchor wins, and a later one with the
				// same URL only fills in a blank title.
				foreach (Infolet existing in result)
					if (existing.Url == info.Url)
					{ 
						if (existing.Title == null ||existing.Title.Trim() == "") 
							existing.Title = info.Title; 
						foundUrl = true; break; 
					}

				if (!foundUrl)
					result.Add(info);
			}

			// Handle result
			int matches = result.Count;
			// With 250 unique links and NewsLimit 100, indices 99 down to 0 are visited. These are
			// the first 100 links in page order, processed from last to first.
			if (matches > NewsLimit)
				matches = NewsLimit;

			InfoletCollection newResult = new InfoletCollection();
			for (int i = (matches - 1); i >= 0; i--)
			{
				Infolet info = result[i];

				// The extension check is case-sensitive, so ".PDF" links are still visited.
				if (info.Url.EndsWith(".mov") || info.Url.EndsWith(".pdf") || 
					info.Url.EndsWith(".doc") || info.Url.EndsWith(".rtf") || 
					info.Title == "" || info.Title == null)
					continue;

				if (!explorer.SynchronizedNavigate(info.Url))
				{
					// The item is dropped from this pass either way; only its stored Url changes.
					info.Url = Url;
					continue;
				}

				string dateTimeFormat = null;
				Match match;

				try
				{
					// The quoted literal "title" in the filter is replaced by the escaped item
					// title. An invalid pattern makes the item be skipped.
					match = Regex.Match(explorer.InnerText, 
						Algorithms.FilterTimeTag(ExtractFilter.Replace("\"title\"", Regex.Escape(info.Title))));
					dateTimeFormat = Algorithms.ExtractDateTimeFormat(ExtractFilter);
				}
				catch
				{
					continue;
				}

				// Title from ExtractFilter?
				if (match.Groups["title"].Success)
				{
					info.Title = match.Groups["title"].Value;
				}

				// ShortText from ExtractFilter?
				if (match.Groups["desc"].Success)
				{
					info.ShortText = match.Groups["desc"].Value;
				}
				else if (match.Groups["shorttext"].Success)
				{
					info.ShortText = match.Groups["shorttext"].Value;
				}

				// Source from ExtractFilter?
				if (match.Groups["source"].Success)
				{
					info.Source = match.Groups["source"].Value;
				}

				// DateTime from ExtractFilter?
				try
				{
					// The exact format from ExtractFilter is tried first and the general parser
					// second. If both fail, the date from the first pass stays.
					if (dateTimeFormat != null)
					{
						try 
						{
							info.CreatedAt = 
								Algorithms.ParseDateTimeExact(
								match.Groups["time"].Value, 
								dateTimeFormat);
						}
						catch 
						{ 
							info.CreatedAt = 
								Algorithms.ParseDateTime(match.Groups["time"].Value);
						}
					}
					else
					{
						info.CreatedAt = 
							Algorithms.ParseDateTime(match.Groups["time"].Value);
					}
				}
				catch {}

				info.FoundAt = DateTime.Now;

				// FullText from ExtractFilter?
				if (IndexFullText)
					info.FullText = explorer.InnerText;
				else if (match.Groups["fulltext"].Success)
					info.FullText = match.Groups["fulltext"].Value;
				else
					info.FullText = "";

				// Do not add empties
				if (info.ShortText == "")
					continue;

				// Don't add duplicates
				bool isDuplicate = false;
				// Titles are de-duplicated within this pass. Because links are visited in reverse,
				// the copy lower on the page is the one kept.
				foreach (Infolet added in newResult)
					if (added.Title == info.Title)
					{ isDuplicate = true; break; }

				if (isDuplicate)
					continue;

				if (FullText_ != null)
					FullText_(info.FullText);

				if (Found_ != null)
					Found_(info);

				newResult.Add(info);
			}

			// Cleared before Finished so that a handler may call Start again.
			thread = null;

			if (Finished_ != null)
				Finished_(newResult);

			finished.Set();
		}		
	}
}
