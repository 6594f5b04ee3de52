/*
 * Tests of the browser wrappers against WebPages, a small HTTP server that serves in-memory pages
 * on a free loopback port. Each BrowserTests instance owns its own server. When a browser is
 * needed, it starts a form on a separate UI thread to host the IE control, and Dispose closes that
 * form through Invoke before stopping the server. Tests drive Explorer synchronously, from either
 * the UI thread or the test thread, and run the two parse rules. Those rules report through events
 * that the tests wait on with timeouts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AxSHDocVw;
using Sollanor.CallaDex;
using Sollanor.Internet;
using Xunit;

namespace Tests
{
	/// <summary>Serves the given pages on 127.0.0.1 (a free port); a form post is answered with its body.</summary>
	public class WebPages : IDisposable
	{
		public readonly string Root;
		public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
		readonly HttpListener listener = new HttpListener();

		public WebPages()
		{
			// Port 0 makes the system choose a free port; the probe is stopped at once so that
			// HttpListener can bind the same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Root = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Root);
			listener.Start();
			// A background thread, so a server left running does not keep the test process alive.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				// GetContext throws once Dispose closes the listener, and that ends the loop.
				try { c = listener.GetContext(); } catch { return; }
				string body;
				string path = c.Request.Url.AbsolutePath.TrimStart('/');
				// Any POST, whatever its path, is echoed back: a form field a=1 gives "posted
				// a=1".
				if (c.Request.HttpMethod == "POST")
					body = "<html><body>posted " + new System.IO.StreamReader(c.Request.InputStream).ReadToEnd() + "</body></html>";
				else if (!Pages.TryGetValue(path, out body))
				{
					c.Response.StatusCode = 404;
					body = "missing";
				}
				else
					body = body.Replace("QUERY", c.Request.Url.Query);
				// A body is sent as Latin-1 only when it declares that encoding; every other body
				// goes out as UTF-8, and the charset header matches.
				Encoding encoding = body.Contains("encoding=\"iso-8859-1\"") ? Encoding.GetEncoding("iso-8859-1") : Encoding.UTF8;
				byte[] b = encoding.GetBytes(body);
				// Paths ending in .xml are sent as text/xml so feeds read as XML; a 404 body still
				// goes out as text/html.
				c.Response.ContentType = (path.EndsWith(".xml") ? "text/xml" : "text/html") + "; charset=" + encoding.WebName;
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		/// <summary>A news page whose items link to pages of their own.</summary>
		public void AddNews()
		{
			// The list has three anchors: a relative link, a root-relative link, and an image-only
			// link to another host. Both item pages exist on the server.
			Pages["news.html"] = "<html><head><title>T</title></head><body><h1>News list</h1>" +
				"<p><a href=\"item1.html\">Bridge opens</a>: Ferry traffic ends.</p>" +
				"<p><a href=\"/item2.html\">Storm warning</a>: Winds up to 30 m/s.</p>" +
				"<p>End of list <a href=\"http://other.example/\"><img src=\"x.gif\"></a></p></body></html>";
			Pages["item1.html"] = "<html><body><h1>Bridge opens</h1><p>The new bridge opened today.</p></body></html>";
			Pages["item2.html"] = "<html><body><h1>Storm warning</h1><p>Stay indoors tonight.</p></body></html>";
		}
	}

	/// <summary>
	/// Shares the Forms collection with CallaDexTests, so tests that host browser forms never run
	/// at the same time.
	/// </summary>
	[Collection("Forms")]
	public class BrowserTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets a fresh server.
		/// </summary>
		readonly WebPages web = new WebPages();
		Form form;

		/// <summary>An IE control on a form that runs on a UI thread of its own.</summary>
		AxWebBrowser BrowserOnUiThread()
		{
			AxWebBrowser ax = new AxWebBrowser();
			ManualResetEvent shown = new ManualResetEvent(false);
			Thread ui = new Thread(delegate()
			{
				form = new Form();
				form.Controls.Add(ax);
				form.Shown += delegate { shown.Set(); };
				// Application.Run gives the thread the message loop that the hosted control needs
				// to load pages and raise events.
				Application.Run(form);
			});
			ui.IsBackground = true;
			ui.Start();
			// Waiting for Shown makes sure the control exists on its form before a test navigates
			// it.
			shown.WaitOne();
			return ax;
		}

		public void Dispose()
		{
			if (form != null)
				form.Invoke(new MethodInvoker(form.Close));
			web.Dispose();
		}

		[Fact]
		public void ExplorerNavigatesFromWorkerOrUiThreadAndReadsTextAndLinks()
		{
			web.AddNews();
			Explorer explorer = new Explorer(BrowserOnUiThread());
			ManualResetEvent error = new ManualResetEvent(false);
			explorer.NavigateError += delegate { error.Set(); };

			// One navigation runs on the UI thread through Invoke and the next on the test thread;
			// both must report success.
			Assert.True((bool)form.Invoke(new Func<bool>(delegate { return explorer.SynchronizedNavigate(web.Root + "item1.html"); })));
			Assert.True(explorer.SynchronizedNavigate(web.Root + "news.html"));
			// The paragraphs' text is joined with CRLF.
			Assert.Contains("Bridge opens: Ferry traffic ends.\r\nStorm warning: Winds", explorer.InnerText);
			Explorer.AnchorCollection anchors = explorer.GetAnchors();
			// GetAnchors leaves out the image-only link, while GetAnchorsEx includes it at index
			// 2.
			Assert.Equal(2, anchors.Count);
			// The root-relative href is resolved against the server root.
			Assert.Equal(web.Root + "item2.html", anchors[1].Url);
			Assert.Equal("Storm warning", anchors[1].Text);
			Assert.Equal("http://other.example/", explorer.GetAnchorsEx()[2].Url);

			// A missing page (404) returns false and also raises NavigateError.
			Assert.False(explorer.SynchronizedNavigate(web.Root + "nothing.html"));
			Assert.True(error.WaitOne(5000));
		}

		[Fact]
		public void ExplorerCachesEachPageUnderItsOwnUrl()
		{
			web.AddNews();
			AxWebBrowser ax = BrowserOnUiThread();
			// Two Explorers share one control: other navigates without waiting while explorer
			// loads the same address.
			Explorer explorer = new Explorer(ax), other = new Explorer(ax);
			ManualResetEvent otherDone = new ManualResetEvent(false);
			other.DocumentComplete += delegate { otherDone.Set(); };
			// UseCache is static, so the finally block turns it off and clears the cache for later
			// tests.
			Explorer.UseCache = true;
			try
			{
				other.Navigate(web.Root + "news.html");
				Assert.True(explorer.SynchronizedNavigate(web.Root + "news.html"));
				Assert.True(otherDone.WaitOne(10000));
				Assert.True(explorer.SynchronizedNavigate(web.Root + "news.html"));
				// A page fetched after the cached news page must give its own text, not the cached
				// one.
				Assert.True(explorer.SynchronizedNavigate(web.Root + "item1.html"));
				Assert.Equal("Bridge opens\r\nThe new bridge opened today.", explorer.InnerText);
			}
			finally
			{
				Explorer.UseCache = false;
				Explorer.ClearCache();
			}
		}

		[Fact]
		public void ExplorerReadsTextAndLinksOfFramesOfLocalFrameset()
		{
			// The frameset needs file addresses, so a uniquely named temp folder holds it and its
			// two frame pages.
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "frames" + Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(dir);
			System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "top.html"),
				"<html><frameset cols=\"50%,50%\"><frame src=\"a.html\"><frame src=\"b.html\"></frameset></html>");
			System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "a.html"), "<html><body>Left <a href=\"x.html\">X</a></body></html>");
			System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "b.html"), "<html><body>Right</body></html>");
			Explorer explorer = new Explorer(BrowserOnUiThread());

			Assert.True(explorer.SynchronizedNavigate(new Uri(System.IO.Path.Combine(dir, "top.html")).AbsoluteUri));
			// The text of both frames is joined in frame order with nothing between them.
			Assert.Equal("Left XRight", explorer.InnerText);
			// The frame's relative link resolves against the frame's own file, and it is the only
			// anchor found.
			Assert.Equal(new Uri(System.IO.Path.Combine(dir, "x.html")).AbsoluteUri, Assert.Single(explorer.GetAnchors().GetAnchors()).Url);
			System.IO.Directory.Delete(dir, true);
		}

		[Fact]
		public void ParseWebRuleTurnsNewsPageIntoInfoletsFollowingItemLinks()
		{
			web.AddNews();
			ParseWebRule rule = new ParseWebRule(BrowserOnUiThread());
			// Here the address and filters are given through Algorithms.Encrypt; the second run
			// below sets them as plain text.
			rule.Url = Algorithms.Encrypt(web.Root + "news.html");
			rule.ContentsFilter = Algorithms.Encrypt(@"(?s)News list(?<contents>.*)End of list");
			// Each "title: short text" line of the contents becomes an item. Title and url capture
			// the same link text, yet the assertions show that Url comes out as the page the link
			// points to.
			rule.SplitFilter = Algorithms.Encrypt(@"(?<title>(?<url>[^:\r\n]+)): (?<shorttext>[^\r\n]+)");
			// This filter runs on each followed item page, and each fulltext match is raised
			// through FullText in item order.
			rule.ExtractFilter = Algorithms.Encrypt(@"""title""\s+(?<fulltext>[^\r\n]+)");
			InfoletCollection found = null;
			List<string> fullTexts = new List<string>();
			ManualResetEvent done = new ManualResetEvent(false);
			rule.FullText += delegate(string t) { fullTexts.Add(t); };
			rule.Finished += delegate(InfoletCollection c) { found = c; done.Set(); };

			// The rule runs in the background; Finished hands over the collection and releases the
			// wait.
			rule.StartRule();

			Assert.True(done.WaitOne(30000));
			Assert.Equal(2, found.Count);
			Assert.Equal("Bridge opens", found[0].Title);
			Assert.Equal("Ferry traffic ends.", found[0].ShortText);
			Assert.Equal(web.Root + "item1.html", found[0].Url);
			Assert.Equal(web.Root + "item2.html", found[1].Url);
			Assert.Equal(new string[] { "The new bridge opened today.", "Stay indoors tonight." }, fullTexts.ToArray());

			// Run again: an https link, a script's link beside the page, a title with regex characters.
			web.Pages["links.html"] = "<html><body><p>Secure|https://secure.example/s.html|Signed in.</p><p>Popup|javascript:open('item1.html')|Opens.</p>" +
				"<p>Who (else)?|" + web.Root + "who.html|</p></body></html>";
			web.Pages["who.html"] = "<html><body><h1>Who (else)?</h1><p>Nobody.</p></body></html>";
			// The same handlers stay attached for the second run.
			rule.Url = web.Root + "links.html";
			rule.ContentsFilter = "(?s)(?<contents>.*)";
			rule.SplitFilter = @"(?<title>[^|\r\n]+)\|(?<url>[^|\r\n]+)\|(?<desc>[^\r\n]*)";
			rule.ExtractFilter = @"""title""\s+(?<shorttext>[^\r\n]+)";
			// The event is reset so that the wait below sees only the second Finished.
			done.Reset();
			rule.Start();
			Assert.True(done.WaitOne(30000));
			Assert.Equal("https://secure.example/s.html", found[0].Url);
			// The javascript link yields the item page that sits beside links.html.
			Assert.Equal(web.Root + "item1.html", found[1].Url);
			// The regex characters in the title do not stop who.html from being read, and its text
			// becomes the short text.
			Assert.Equal("Nobody.", found[2].ShortText);
		}

		[Fact]
		public void ParseAnchorsRuleTurnsMatchingLinksIntoInfolets()
		{
			web.AddNews();
			// A third item link whose text holds regex characters is placed first in the body.
			web.Pages["news.html"] = web.Pages["news.html"].Replace("<body>", "<body><a href=\"item3.html\">Who (else)?</a>");
			web.Pages["item3.html"] = "<html><body><h1>Who (else)?</h1><p>Nobody.</p></body></html>";
			ParseAnchorsRule rule = new ParseAnchorsRule(BrowserOnUiThread());
			rule.Url = Algorithms.Encrypt(web.Root + "news.html");
			rule.ExtractFilter = Algorithms.Encrypt(@"""title""\s+(?<desc>[^\r\n]+)");
			InfoletCollection found = null;
			ManualResetEvent done = new ManualResetEvent(false);
			rule.Finished += delegate(InfoletCollection c) { found = c; done.Set(); };

			// The first argument holds a pattern for item links and a further term, separated by a
			// tab; the second holds three tab-separated settings. Of the three item links, item2
			// is absent from the results.
			rule.StartRule(Algorithms.Encrypt(@"item\d\.html" + "\t" + "item2"), Algorithms.Encrypt("1\t10\tFalse"));

			Assert.True(done.WaitOne(30000));
			Assert.Equal(2, found.Count);
			Assert.Equal("Bridge opens", found[0].Title);
			Assert.Equal("The new bridge opened today.", found[0].ShortText);
			Assert.Equal(web.Root + "item1.html", found[0].Url);
			Assert.Equal("Nobody.", found[1].ShortText);
		}
	}
}
