/*
 * Harvests items from one page's text. ContentsFilter cuts out a region, SplitFilter yields one
 * match for each item in it, and each match's named groups fill an Infolet. Item links that are
 * not absolute are resolved by walking the page's anchors in step with the matches. Items lacking
 * a description may be completed by loading their link and applying ExtractFilter. Start runs the
 * work on a worker thread, and Run waits on the finished event until that thread ends. Found fires
 * for each item and Finished once at the end.
 */
using System;
using System.Text.RegularExpressions;
using AxSHDocVw;

namespace Sollanor.CallaDex
{
	public class ParseWebRule
	{
		public string Url = "";

		/// <summary>
		/// A regex whose "contents" group marks the region to split and whose "skipurl" group names
		/// an anchor to move past before links are matched.
		/// </summary>
		public string ContentsFilter = "";
		/// <summary>
		/// Named groups title, desc, shorttext, time, source and url fill each item.
		/// </summary>
		public string SplitFilter = "";
		public string ExtractFilter = "";

		/// <summary>
		/// Reset by Run and set on every exit of RunThread, so Run can block until the worker ends.
		/// </summary>
		private System.Threading.ManualResetEvent finished = new System.Threading.ManualResetEvent(false);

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

		#region Explorer Methods
		private AxWebBrowser browser;
		private Sollanor.Internet.Explorer explorer;
		#endregion Explorer Methods

		public ParseWebRule(AxWebBrowser browser)
		{
			this.browser = browser;
			this.explorer = new Sollanor.Internet.Explorer(browser);
		}

		/// <summary>Begins to parse a web site using a rule set.</summary>
		public void Run()
		{
			// Resetting first keeps a signal left over from an earlier run from releasing the wait
			// at once.
			finished.Reset();
			Start();
			finished.WaitOne();
		}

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
		/// Url and the three filters must hold encrypted text, because each is replaced in place by
		/// its decrypted form.
		/// </summary>
		public void StartRule()
		{
			// Decrypt
			Url = Algorithms.Decrypt(Url);
			ContentsFilter = Algorithms.Decrypt(ContentsFilter);
			SplitFilter = Algorithms.Decrypt(SplitFilter);
			ExtractFilter = Algorithms.Decrypt(ExtractFilter);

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
			// Go to the url
			if ( !explorer.SynchronizedNavigate(Algorithms.TimeFilterUrl(Url)) )
				{ thread = null; if (Finished_ != null) Finished_(result); finished.Set(); return; }

			// Extract contents
			string text = explorer.InnerText;

			// A page without text ends the run as a failed navigation does.
			if (text == null)
				{ thread = null; if (Finished_ != null) Finished_(result); finished.Set(); return; }

			// If ContentsFilter does not match, contents is empty. Any split match then has an
			// empty title, which ends the loop at once.
			Match contentMatch = Regex.Match(text, ContentsFilter);
			string contents = contentMatch.Groups["contents"].Value;
			string skipurl = contentMatch.Groups["skipurl"].Value;

			// Parse contents
			string splitFilter = SplitFilter;
			// With a date format in the split filter, the output of FilterTimeTag is used for
			// matching and the format is used for exact parsing.
			string dateTimeFormat = Algorithms.ExtractDateTimeFormat(splitFilter);
			if (dateTimeFormat != null)
				splitFilter = Algorithms.FilterTimeTag(splitFilter);

			MatchCollection matches = Regex.Matches(contents, splitFilter);

			// Set up iteration for links (put skipurl on correct position)
			Sollanor.Internet.Explorer.AnchorCollection anchors = explorer.GetAnchors();
			// A cursor into the anchors shared by every item. With anchors "Home", "News" and
			// "Story" and skipurl "News", it ends at 2.
			int iterateAnchor = 0;

			if (skipurl != null && skipurl != "")
				while (iterateAnchor < anchors.Count)
				{
					string anchorText = anchors[iterateAnchor].Text;

					if (anchorText != null && anchorText.Length > 0 && ( anchorText == skipurl || skipurl.EndsWith(anchorText) || skipurl.StartsWith(anchorText) ))
						{ iterateAnchor++; break; }

					iterateAnchor++;
				}

			// Fetch infolets
			foreach (Match m in matches)
			{
				bool shortTextMissing = false;

				string title = m.Groups["title"].Value;
				// The first match without a title ends the whole loop, not just this item.
				if (title == "") break;

				Infolet info = new Infolet();
				info.Title = title;
				info.ShortText = m.Groups["desc"].Value;
				// Set when desc was empty, meaning the short text came from the shorttext group or
				// is empty; this triggers the extra extract step below.
				if (info.ShortText == "") { info.ShortText = m.Groups["shorttext"].Value; shortTextMissing = true; }
				string time = m.Groups["time"].Value;
				// Items without a time get the moment this rule object was created, not the moment
				// of the run.
				if (time == "") info.CreatedAt = defaultTime;
				else if (dateTimeFormat != null)
				{
					try { info.CreatedAt = Algorithms.ParseDateTimeExact(time, dateTimeFormat); }
					catch (Exception) { info.CreatedAt = ParseDateTime(time); }
				}
				else info.CreatedAt = ParseDateTime(time);
				info.Source = m.Groups["source"].Value;
				info.Url = m.Groups["url"].Value;
				info.Importance = 0.5f;

				bool foundLink = false;

				if (info.Url.StartsWith("javascript:")) 
				{
					string extractedUrl = ExtractUrl(Url, info.Url);
					if (extractedUrl != "" && extractedUrl != null)
						info.Url = extractedUrl;
				}

				if (!info.Url.StartsWith("http://") && !info.Url.StartsWith("https://"))
				{
					// The cursor wraps to 0 only when it is already past the end, then scans
					// forward. An anchor matches when its text equals, starts or ends the url
					// group. With no match the page Url is used and the cursor stays at the end.
					if (iterateAnchor >= anchors.Count) iterateAnchor = 0;
	
					string url = info.Url.Trim();

					while (iterateAnchor < anchors.Count)
					{
						string anchorText = anchors[iterateAnchor].Text;

						if (anchorText != null && anchorText.Length > 0 && ( anchorText == url || url.EndsWith(anchorText) || url.StartsWith(anchorText) ))
						{
							info.Url = anchors[iterateAnchor].Url;
							foundLink = true;
							iterateAnchor++;
							break;
						}
						iterateAnchor++;
					}

					if (!foundLink)
						info.Url = Url;
				}

				// Checked again because an anchor found above may itself be a javascript link.
				if (info.Url.StartsWith("javascript:")) 
				{
					string extractedUrl = ExtractUrl(Url, info.Url);
					if (extractedUrl != "" && extractedUrl != null)
						info.Url = extractedUrl;
				}

				// The extra page load happens only when the description is missing and the link
				// does not end in a document extension.
				if (info.ShortText == "" || shortTextMissing)
				{
					// Another extract...
					if (ExtractFilter != "" && !info.Url.EndsWith(".mov") && !info.Url.EndsWith(".pdf") && !info.Url.EndsWith(".doc") && !info.Url.EndsWith(".rtf"))
					{
						bool navigated = false;
						try { navigated = explorer.SynchronizedNavigate(info.Url); } catch {}

						if (navigated)
							try
							{
								// The literal "title" in quotes in the extract filter is replaced
								// by the item's title, as plain text, so the filter can anchor on it.
								Match match = Regex.Match(explorer.InnerText, ExtractFilter.Replace("\"title\"", Regex.Escape(info.Title.Trim())));
								// A desc from the split means only the "contents" group is used
								// and the whole page text goes to FullText. Otherwise the
								// shorttext and fulltext groups are used.
								if (!shortTextMissing)
								{
									info.ShortText = match.Groups["contents"].Value;
									// Parse FullText...
									if (FullText_ != null)
										FullText_(explorer.InnerText);
								}
								else
								{
									if (info.ShortText == "")
									{
										info.ShortText = match.Groups["shorttext"].Value;
									}
									string fullText = match.Groups["fulltext"].Value;
									// Parse FullText...
									if (FullText_ != null)
										FullText_(fullText);
								}
							}
							catch {}
					}
				}

				if (Found_ != null)
					Found_(info);

				// Items keep page order and are not de-duplicated.
				result.Add(info);
			}

			thread = null;

			if (Finished_ != null)
				Finished_(result);

			finished.Set();
		}
		private InfoletCollection result = new InfoletCollection();
		private DateTime defaultTime = DateTime.Now;

		/// <summary>
		/// Any parsing exception falls back to the current time.
		/// </summary>
		private DateTime ParseDateTime(string text)
		{
			try { return Algorithms.ParseDateTime(text); }
			catch(Exception) { return DateTime.Now; }
		}
		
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

	}
}
