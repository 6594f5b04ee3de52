/*
 * Tests of the CallaDex and Internet types. They cover web agents that drive a browser through a
 * form, and weblets that search HTML documents. They also cover HTMLElementShadow trees for
 * mutation and crossover, text splitting, RSS reading and writing, rule files, date parsing, and
 * browser event wrappers. Each instance runs its own WebPages server holding a GET search form, a
 * result page that echoes its query, and a page with a POST form. Tests that need a document
 * without a server build it with Written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using mshtml;
using Sollanor.CallaDex;
using Sollanor.Internet;
using WebControlVB6;
using Xunit;

namespace Tests
{
	[Collection("Forms")]
	public class CallaDexTests : IDisposable
	{
		readonly WebPages web = new WebPages();

		public CallaDexTests()
		{
			// The form submits by GET to result.html, so the query string carries q, note and the
			// button's go=Go.
			web.Pages["form.html"] = "<html><body><form action=\"result.html\"><input name=\"q\"><textarea name=\"note\"></textarea>" +
				"<input type=\"submit\" name=\"go\" value=\"Go\"></form></body></html>";
			web.Pages["result.html"] = "<html><body><p>Asked QUERY</p><a href=\"post.html\">Next</a></body></html>";
			// The POST form named f sends a=1 to done, and the server answers any POST by echoing
			// its body.
			web.Pages["post.html"] = "<html><body><form method=\"post\" action=\"done\" name=\"f\"><input name=\"a\" value=\"1\"></form>" +
				"<a href=\"result.html\">Back</a></body></html>";
		}

		public void Dispose()
		{
			web.Dispose();
		}

		/// <summary>
		/// Builds an in-memory MSHTML document from markup; close ends the writing so the tree is
		/// complete before use.
		/// </summary>
		static HTMLDocumentClass Written(string html)
		{
			HTMLDocumentClass doc = new HTMLDocumentClass();
			doc.write(html);
			doc.close();
			return doc;
		}

		[Fact]
		public void WebAgentsNavigateFillPushFollowAndAcceptInOrder()
		{
			// Adds a second Next link to the result page, so its text ends "NextNext". FollowLink
			// must take the first one, to post.html, for AcceptForm to post there.
			web.Pages["result.html"] = web.Pages["result.html"].Replace("</body>", "<a href=\"form.html\">Next</a></body>");
			CallaDexExplorer browser = new CallaDexExplorer();
			WebAgentCollection agents = new WebAgentCollection();
			agents.Browser = browser;
			agents.Add(new Navigate(web.Root + "form.html"));
			agents.Add(new EnterText("q", "bridge"));
			agents.Add(new EnterText("note", "a b"));
			agents.Add(new PushButton("go"));
			agents.Add(new FollowLink("Next"));
			agents.Add(new AcceptForm());
			List<string> texts = new List<string>();
			ManualResetEvent done = new ManualResetEvent(false);
			// Each agent's Acted handler records the body text after it acts; the wait ends once
			// all six agents have acted.
			for (int i = 0; i < agents.Count; i++)
				agents[i].Acted += delegate
				{
					texts.Add(browser.Document.body.innerText);
					if (texts.Count == agents.Count)
						done.Set();
				};

			agents.Act();

			Assert.True(done.WaitOne(20000));
			// Index 3 is taken after PushButton: the query encodes the space in "a b" as '+' and
			// includes the button's name and value.
			Assert.Equal("Asked ?q=bridge&note=a+b&go=Go\r\nNextNext", texts[3]);
			// Index 5 is taken after AcceptForm submits post.html's form, whose body is echoed
			// back.
			Assert.Equal("posted a=1", texts[5]);
		}

		[Fact]
		public void LinksWithTextFindsLinksWhoseAddressHasTheText()
		{
			// Both news/ links match, but only the one with link text is returned, so exactly one
			// weblet remains.
			LinksWithText weblet = new LinksWithText("news/");
			weblet.Location = Written("<html><body><a href=\"http://a.example/news/1\">One</a><a href=\"http://a.example/x\">X</a>" +
				"<a href=\"http://a.example/news/2\"><img src=\"i.gif\"></a></body></html>");

			Assert.True(weblet.Work());
			AnchorWeblet found = (AnchorWeblet)Assert.Single(weblet.Result.GetWeblets());
			Assert.Equal("One", found.Title);
			Assert.Equal("http://a.example/news/1", found.Url);
		}

		[Fact]
		public void GotoTAGFindsFirstElementOfTagOnItsAddress()
		{
			// Address is static and given without the scheme.
			GotoTAG.Address = web.Root.Substring("http://".Length) + "result.html";
			// A helper thread waits a second, then closes each open message box form, found by
			// type name, on the box's own thread.
			Thread closer = new Thread(delegate()
			{
				// The weblet waits for the page behind a message box; close it once it shows.
				Thread.Sleep(1000);
				foreach (Form box in Application.OpenForms)
					if (box.GetType().Name == "MessageBoxForm")
						box.Invoke(new MethodInvoker(box.Close));
			});
			closer.IsBackground = true;
			closer.Start();
			GotoTAG weblet = new GotoTAG("a");

			Assert.True(weblet.Work());
			// Location is the first "a" element of result.html, whose text is Next.
			Assert.Equal("Next", ((IHTMLElement)weblet.Location).innerText);
		}

		[Fact]
		public void PageShadowsMutateCrossoverAndBuildDocument()
		{
			IHTMLDocument2 doc = Written("<html><head><title>T</title></head><body><table><tr><td>cell</td></tr></table><p>text</p></body></html>");
			HTMLElementShadow shadow = new HTMLElementShadow(doc);
			// The root's children are head at index 0 and body at index 1.
			HTMLElementShadow body = shadow.Children[1];
			Assert.Equal("BODY", body.Element.tagName);
			HTMLElementShadow table = body.Children[0];

			HTMLElementShadowOperations.Mutate(shadow);
			// Mutate hides exactly one of the table and its first child.
			Assert.True(!table.Visible ^ !table.Children[0].Visible);

			// A child takes a part of the other parent, which has none of this page's elements; the parents stay as they were.
			string parent = shadow.ToString();
			HTMLElementShadow child1, child2;
			// The other parent is a different page; both children are written out while the first
			// parent's text stays unchanged.
			HTMLElementShadowOperations.Crossover(shadow, new HTMLElementShadow(Written("<html><head></head><body><ul><li>x</li></ul></body></html>")), out child1, out child2);
			Assert.NotEqual(parent, child1.ToString());
			Assert.Equal(parent, shadow.ToString());

			// With nothing visible but the root there is nothing to mutate or swap.
			HTMLElementShadow bare = new HTMLElementShadow(doc);
			// With head and body hidden, only the root stays visible.
			bare.Children[0].Visible = bare.Children[1].Visible = false;
			HTMLElementShadowOperations.Mutate(bare);
			HTMLElementShadowOperations.Crossover(bare, shadow, out child1, out child2);
			// With nothing to swap, the first child equals the bare parent.
			Assert.Equal(bare.ToString(), child1.ToString());

			// A fresh shadow of doc rebuilds the visible text: the table cell ends in a tab, then
			// CRLF, then the paragraph.
			IHTMLDocument2 built = new HTMLElementShadow(doc).BuildHTMLDocument();
			Assert.Equal("cell\t\r\ntext", built.body.innerText);
		}

		[Fact]
		public void PageShadowOfPageWithoutHeadHasHtmlHeadAndBody()
		{
			// The markup has no html, head or body tags; MSHTML supplies them, and the shadow
			// mirrors that tree.
			HTMLElementShadow shadow = new HTMLElementShadow(Written("<p>one</p><p>two <b>2</b></p>"));

			Assert.Equal("HTML", shadow.Element.tagName);
			Assert.Equal("HEAD", shadow.Children[0].Element.tagName);
			Assert.Equal(0, shadow.Children[0].Children.Count);
			Assert.Equal("BODY", shadow.Children[1].Element.tagName);
			Assert.Equal(2, shadow.Children[1].Children.Count);
			// The second paragraph's first shadow child is B, so the text "two " before it gets no
			// shadow.
			Assert.Equal("B", shadow.Children[1].Children[1].Children[0].Element.tagName);
		}

		[Fact]
		public void TextSplitsAndTrims()
		{
			// Trimming drops the leading and trailing empty lines, which leaves four rows.
			Text text = new Text("\n* one\nmore\n* two\n12\n\n");
			Assert.Equal(4, text.Trim().Rows);
			Assert.Equal(4, new Text(text).Rows);
			// Splitting at "* " gives two parts of two rows each: "* one" with "more", and "* two"
			// with "12".
			Assert.Equal(new int[] { 2, 2 }, Array.ConvertAll(text.Split("* "), delegate(Text t) { return t.Rows; }));
			// The numeric row ends part 0, which holds the first three rows. Splitting that part
			// at "two" with true puts the "* two" row into part 1.
			Assert.Equal("* two\n", text.SplitExpr(@"^\d+$")[0].Split("two", true)[1].ToString());
			// In chunks of three rows, the second chunk holds only the fourth row, "12".
			Assert.Equal("12\n", text.SplitAtEvery(3)[1].ToString());
		}

		[Fact]
		public void RssParsesFeedCopiedFromBrowserView()
		{
			// Text as a browser displays an XML feed: lines prefixed with "- ", an unescaped & in
			// the title and link, and trailing spaces.
			string view = "<?xml version=\"1.0\" ?> \r\n- <rss version=\"2.0\">\r\n- <channel>\r\n  <title>Local</title> \r\n" +
				"- <item>\r\n  <title>Bridge & ferry</title> \r\n  <link>http://127.0.0.1/item1?a=1&b=2</link> \r\n" +
				"  <description>Ferry traffic ends.</description> \r\n  <pubDate>Tue, 13 Mar 2007 08:00:00 GMT</pubDate> \r\n  </item>\r\n  </channel>\r\n  </rss>";
			RSS rss = new RSS();

			rss.ParseText(view);

			Infolet item = Assert.Single(rss.Infolets.GetInfolets());
			Assert.Equal("Bridge & ferry", item.Title);
			Assert.Equal("http://127.0.0.1/item1?a=1&b=2", item.Url);
			Assert.Equal("Ferry traffic ends.", item.ShortText);
			// The pubDate is in GMT, so CreatedAt is compared after conversion to UTC.
			Assert.Equal(new DateTime(2007, 3, 13, 8, 0, 0), item.CreatedAt.ToUniversalTime());

			// Links in attributes keep their scheme and end at their closing quote; an item's link is not replaced by its source.
			rss.ParseText("- <feed version=\"0.3\" xmlns=\"http://purl.org/atom/ns#\">\r\n- <entry>\r\n  <title>A</title> \r\n" +
				"  <link href=\"http://127.0.0.1/a?x=1&y=2\" rel=\"alternate\" /> \r\n  </entry>\r\n  </feed>");
			// The href keeps its query and stops at its closing quote.
			Assert.Equal("http://127.0.0.1/a?x=1&y=2", rss.Infolets[0].Url);
			rss.ParseText("- <rss version=\"0.92\">\r\n- <channel>\r\n- <item>\r\n  <link>http://127.0.0.1/1</link> \r\n" +
				"  <source url=\"http://127.0.0.1/other.xml\">Other</source> \r\n  </item>\r\n  </channel>\r\n  </rss>");
			// The url attribute of the source element does not replace the item's link.
			Assert.Equal("http://127.0.0.1/1", rss.Infolets[0].Url);
		}

		[Fact]
		public void InfoletCollectionGivesRssAndDataSet()
		{
			InfoletCollection infolets = new InfoletCollection();
			Infolet info = new Infolet();
			info.Title = "Storm <warning>";
			info.Url = "http://127.0.0.1/2";
			info.ShortText = "Winds & rain";
			infolets.Add(info);

			RSS rss = new RSS();
			// The generated feed is served as feed.xml and read back over HTTP, so the title and
			// text must survive escaping of <, > and &.
			web.Pages["feed.xml"] = infolets.GetRSS("Local", "http://127.0.0.1/", "News", "en", "none");
			rss.Parse(web.Root + "feed.xml");
			Assert.Equal("0.91", rss.Version);
			Assert.Equal("Storm <warning>", rss.Infolets[0].Title);
			Assert.Equal("Winds & rain", rss.Infolets[0].ShortText);
			System.Data.DataRow row = infolets.DataSet.Tables["Infolet"].Rows[0];
			Assert.Equal("http://127.0.0.1/2", row["Url"]);
			// An Infolet created without an importance shows 0.5 in its DataSet row.
			Assert.Equal(0.5f, row["Importance"]);
		}

		[Fact]
		public void RuleCollectionSavesAndLoads()
		{
			string file = Path.GetTempFileName();
			RuleCollection rules = new RuleCollection();
			// The rule has a name, type 2, an address and three more strings, the last of which
			// reads back as Split.
			rules.Add(new Rule("Local", 2, "http://127.0.0.1/", "f", "e", "s"));
			rules.Save(file);

			// The constructor that takes a path loads the saved file; the temp file is deleted
			// once it has been read.
			RuleCollection loaded = new RuleCollection(file);
			File.Delete(file);

			Rule rule = Assert.Single(loaded.GetRules());
			Assert.Equal("Local", rule.Name);
			Assert.Equal(2, rule.Type);
			Assert.Equal("s", rule.Split);
			// DefaultInterval was never given and reads back as 30.
			Assert.Equal(30, rule.DefaultInterval);
		}

		[Fact]
		public void AlgorithmsCompareSearchParseDatesAndFillUrlTime()
		{
			Assert.Equal(1.0, Algorithms.Similarity("bridge opens", "bridge opens"));
			Assert.True(Algorithms.Similarity("bridge opens", "bridge closed") < 1.0);
			// The search ignores case and gives the share of words found: one of two gives 0.5.
			Assert.Equal(0.5, Algorithms.Search(new string[] { "BRIDGE", "storm" }, "The bridge opens"));
			// The zone suffix leaves the clock time unchanged, and so does PDT below.
			Assert.Equal(new DateTime(2005, 8, 1, 1, 23, 0), Algorithms.ParseDateTime("August 01, 2005, 1:23 AM PT"));
			Assert.Equal(new DateTime(2007, 3, 13, 8, 0, 0), Algorithms.ParseDateTime("2007-03-13 08:00"));
			// Relative times count back from now; a count of seconds is rejected with an
			// Exception.
			Assert.InRange(Algorithms.ParseDateTime("2 hours ago"), DateTime.Now.AddHours(-2.1), DateTime.Now.AddHours(-1.9));
			Assert.Throws<Exception>(delegate { Algorithms.ParseDateTime("30 seconds ago"); });
			// A date without a year takes the current year; the weekday is computed from that date
			// so the text stays consistent.
			DateTime march12 = new DateTime(DateTime.Now.Year, 3, 12, 5, 12, 0);
			Assert.Equal(march12, Algorithms.ParseDateTime(march12.DayOfWeek + ", March 12, @5:12AM"));
			Assert.Equal(new DateTime(2005, 5, 16, 21, 45, 44), Algorithms.ParseDateTime("Mon, 16 May 2005 21:45:44 PDT"));
			// GetText splits the page into text pieces: "See ", then the link text, then " after"
			// at index 2.
			Assert.Equal(" after", Algorithms.GetText(Written("<html><body>See <a href=\"http://a.example/1\">One</a> after</body></html>"))[2]);
			// <time:yyyy> in an address is replaced by the current time in that format.
			Assert.Equal("http://x/" + DateTime.Now.ToString("yyyy") + "/news", Algorithms.TimeFilterUrl("http://x/<time:yyyy>/news"));
		}

		[Fact]
		public void BrowseUrlLoadsPageAndRemembersUrl()
		{
			BrowseUrl browse = new BrowseUrl();
			ManualResetEvent loaded = new ManualResetEvent(false);
			// DocumentComplete fires once the page is loaded, after which LocationURL holds the
			// address.
			browse.DocumentComplete += delegate { loaded.Set(); };

			browse.Navigate(web.Root + "result.html");

			Assert.True(loaded.WaitOne(10000));
			Assert.Equal(web.Root + "result.html", browse.LocationURL);
		}

		[Fact]
		public void ShadowIEGivesPageText()
		{
			ShadowIE shadow = new ShadowIE(web.Root + "result.html?x");
			// Polls up to 100 times, 100 ms apart, so about ten seconds, until Result is set.
			for (int i = 0; i < 100 && shadow.Result == null; i++)
				Thread.Sleep(100);
			// The query ?x takes the place of QUERY in the page text.
			Assert.Equal("Asked ?x\r\nNext", shadow.Result);
		}

		[Fact]
		public void WebBrowserAndEventHandlersReportClicksSubmitsAndInput()
		{
			Sollanor.Internet.WebBrowser browser = new Sollanor.Internet.WebBrowser();
			List<string> seen = new List<string>();
			EventHandlerClass handler = new EventHandlerClass();
			// A BrowserClick handler on the handler object reports the address of each clicked
			// link.
			handler.BrowserClick.Add(new BrowserClickEvent(delegate(string url) { seen.Add("browser click " + url); }));
			browser.EventHandler = handler;
			ManualResetEvent loaded = new ManualResetEvent(false);
			browser.DocumentComplete += delegate { loaded.Set(); };
			browser.Navigate(web.Root + "post.html");
			Assert.True(loaded.WaitOne(10000));

			BrowserInternalEventsHandler events = new BrowserInternalEventsHandler();
			events.ElementClick += delegate(string url) { seen.Add("click " + url); };
			events.FormSubmit += delegate(string form) { seen.Add("submit " + form); };
			events.InputChange += delegate(string name, string text) { seen.Add("input " + name + "=" + text); };
			// Both handlers hook the loaded document before the loop below acts on it.
			events.Process((IHTMLDocument)browser.Document);
			new InternetRecorder().Process((IHTMLDocument)browser.Document);
			// The elements are visited in document order: the form comes before its input, so
			// "submit f" is recorded before the input change.
			foreach (IHTMLElement e in browser.Document.all)
				if (e is IHTMLInputElement)
					((IHTMLInputElement)e).value = "2";
				else if (e is IHTMLFormElement)
					((IHTMLFormElement)e).submit();
				else if (e is IHTMLAnchorElement)
					e.click();

			// The single click is reported twice: first by the browser's handler, then by the
			// internal events.
			Assert.Equal(new string[] { "submit f", "input a=2", "browser click " + web.Root + "result.html", "click " + web.Root + "result.html" }, seen.ToArray());

			ManualResetEvent failed = new ManualResetEvent(false);
			browser.NavigateError += delegate { failed.Set(); };
			// An https request to a plain HTTP server fails, which raises NavigateError.
			browser.Navigate(web.Root.Replace("http:", "https:"));
			Assert.True(failed.WaitOne(10000));
		}
	}
}
