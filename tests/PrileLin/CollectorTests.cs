/*
 * Each test instance builds the collector form on its own STA thread, which runs a message loop,
 * and takes the popup form that the collector opened. Tests add sources through Source, which
 * stores them encrypted and due. Run then executes collector.Run on another thread and waits for
 * it. Stored reads the Infolets rows back with OleDb directly from the database file. Dispose
 * unloads the collector on the UI thread, removes every added source and the agent, and stops the
 * web server.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Sollanor.CallaDex;
using Xunit;
using Rule = BribeNia.Rule;
using Agent = BribeNia.Agent;

namespace Tests
{
	/// <summary>The collector of the tray program against pages served on 127.0.0.1 and the settings' database.</summary>
	[Collection("InfoletNews settings")]
	public class CollectorTests : IDisposable
	{
		readonly WebPages web = new WebPages();
		/// <summary>
		/// Holds every source a test adds, including the search source, so Dispose can remove them
		/// by RuleID.
		/// </summary>
		readonly List<Rule> added = new List<Rule>();
		Agent agent;
		SimpleAlgorithmForm collector;
		Form popup;

		public CollectorTests()
		{
			// Only this test's sources are due.
			foreach (Rule rule in InfoletNews.System.Sources)
				rule.IsRunning = false;
			// The constructor waits on this event until both collector and popup exist.
			ManualResetEvent made = new ManualResetEvent(false);
			Thread ui = new Thread(delegate()
			{
				// Made on the UI thread so its windows belong to that thread, whose
				// Application.Run keeps serving Invoke calls.
				collector = new SimpleAlgorithmForm(InfoletNews.Options.DatabasePath, false);
				collector.Hide();
				foreach (Form form in Application.OpenForms)
					if (form is InfoletPopupForm)
						popup = form;
				made.Set();
				Application.Run();
			});
			// A background thread does not keep the test process alive while the message loop is
			// left running.
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			made.WaitOne();
		}

		public void Dispose()
		{
			// Invoking through the popup runs UninitializeCallaDex on the UI thread that owns the
			// collector.
			popup.Invoke(new MethodInvoker(collector.UninitializeCallaDex));
			foreach (Rule rule in added)
				InfoletNews.System.Sources.Remove(InfoletNews.System.Sources.Find(rule.RuleID));
			InfoletNews.System.Sources.Update();
			if (agent != null)
			{
				// Only the popup test sets agent.
				InfoletNews.System.Agents.Remove(InfoletNews.System.Agents.Find(agent.Name));
				InfoletNews.System.Agents.Update();
			}
			web.Dispose();
		}

		// A running source, due since yesterday, with its fields encrypted as the collector reads them.
		Rule Source(string name, int type, string url, string text1, string text2, string text3)
		{
			Rule rule = new Rule();
			rule.Name = name;
			rule.SourceTypeID = type;
			rule.IsRunning = true;
			rule.DefaultImportance = 0.7;
			// A day old, so the source is due at the first Run; the test later shows that 61
			// minutes is also enough.
			rule.RefreshedAt = DateTime.Now.AddDays(-1);
			rule.SourceName = Algorithms.Encrypt(url);
			// Empty texts are stored as "" rather than encrypted.
			rule.Filter = text1 == "" ? "" : Algorithms.Encrypt(text1);
			rule.Extract = text2 == "" ? "" : Algorithms.Encrypt(text2);
			rule.Split = text3 == "" ? "" : Algorithms.Encrypt(text3);
			InfoletNews.System.Sources.Add(rule);
			InfoletNews.System.Sources.Update();
			added.Add(rule);
			return rule;
		}

		void Run()
		{
			// collector.Run executes on its own STA thread; Join fails the test if it takes more
			// than 60 seconds.
			Thread run = new Thread(collector.Run);
			run.SetApartmentState(ApartmentState.STA);
			run.Start();
			Assert.True(run.Join(60000));
		}

		// "title|url|CreatedAt|Importance|Unread" of the source's stored items, in the order stored.
		static List<string> Stored(Rule rule)
		{
			List<string> items = new List<string>();
			OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + InfoletNews.Options.DatabasePath);
			connection.Open();
			OleDbCommand command = new OleDbCommand("SELECT Title, Url, CreatedAt, Importance, Unread FROM Infolets WHERE RuleID = ? ORDER BY InfoletID", connection);
			command.Parameters.Add(new OleDbParameter("RuleID", rule.RuleID));
			OleDbDataReader reader = command.ExecuteReader();
			// CreatedAt is turned to UTC, so a pubDate of 12:00 GMT reads "12:00" in any time
			// zone. Importance and Unread follow, as in "Rss two 1|<url>|...|0.7|True".
			while (reader.Read())
				items.Add(reader.GetString(0) + "|" + reader.GetString(1) + "|" + reader.GetDateTime(2).ToUniversalTime().ToString("yyyy-MM-dd HH:mm") +
					"|" + reader.GetDouble(3) + "|" + reader.GetBoolean(4));
			connection.Close();
			return items;
		}

		static string Rss2(string root, int items)
		{
			string xml = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Two</title>";
			// Items are numbered from 1 and their day is written as "0"+i, which is valid only for
			// counts up to 9. Rss2(root, 3) gives r2/1.html to r2/3.html.
			for (int i = 1; i <= items; i++)
				xml += "<item><title>Rss two " + i + "</title><link>" + root + "r2/" + i + ".html</link><description>D</description>" +
					"<pubDate>0" + i + " Jun 2005 12:00:00 GMT</pubDate></item>";
			return xml + "</channel></rss>";
		}

		[Fact]
		public void RunStoresNewItemsOfDueSourcesOfEveryTypeAndLeavesFailingOnesAside()
		{
			string root = web.Root;
			web.AddNews();
			web.Pages["rss2.xml"] = Rss2(root, 2);
			web.Pages["rss1.xml"] = "<?xml version=\"1.0\"?><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" " +
				"xmlns=\"http://purl.org/rss/1.0/\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><channel><title>One</title></channel>" +
				"<item><title>Rss one</title><link>" + root + "r1.html</link><dc:date>2005-06-03T08:30:00Z</dc:date></item></rdf:RDF>";
			web.Pages["atom.xml"] = "<?xml version=\"1.0\"?><feed version=\"0.3\" xmlns=\"http://purl.org/atom/ns#\"><title>A</title>" +
				"<entry><title>Atom entry</title><link rel=\"alternate\" href=\"" + root + "a.html\"/><issued>2005-06-04T09:00:00Z</issued></entry></feed>";
			// missing.xml is not served and port 1 refuses the connection; neither failure should
			// stop the other sources.
			Rule missing = Source("missing", 3, root + "missing.xml", "", "", "");
			Rule rss2 = Source("rss2", 3, root + "rss2.xml", "", "", "");
			Rule refused = Source("refused", 3, "http://127.0.0.1:1/feed.xml", "", "", "");
			Rule rss1 = Source("rss1", 3, root + "rss1.xml", "", "", "");
			Rule atom = Source("atom", 3, root + "atom.xml", "", "", "");
			// An English news search, its page ending at "Result Page".
			web.Pages["search.html"] = "<html><body><p>Sort by date</p><p><a href=\"q.html\">Quokka wins</a></p><p>Zoo - 2 hours ago</p>" +
				"<p>A quokka won ...</p><p>Result Page: 1</p><p><a href=\"f.html\">Footer</a></p><p>Ads - today</p><p>Buy now ... here</p></body></html>";
			Rule search = InfoletNews.System.AddInternetNewsSearchSource("quokka", InfoletNews.Languages.English);
			// The search is pointed at the local page, and its source is listed for removal.
			search.SourceName = Algorithms.Encrypt(root + "search.html");
			added.Add(search);
			// Extract keeps the text between "News list" and "End of list"; Split's named groups
			// title, url and desc make one item per match.
			Rule page = Source("page", 2, root + "news.html", "", @"(?s)News list(?<contents>.*)End of list", @"(?<title>(?<url>[^:\r\n]+)): (?<desc>[^\r\n]+)");
			// Of the links this filter sees, only item1.html is expected to be stored below.
			Rule anchors = Source("anchors", 4, root + "news.html", @"item\d\.html" + "\t" + "item2", @"""title""\s+(?<desc>[^\r\n]+)", "1\t10\tFalse");
			Rule anchorsMissing = Source("anchors missing", 4, root + "missing.html", "\t", "", "1\t10\tFalse");

			Run();

			// Both items carry DefaultImportance 0.7, are unread, and take their times from
			// pubDate.
			Assert.Equal(new string[] { "Rss two 1|" + root + "r2/1.html|2005-06-01 12:00|0.7|True", "Rss two 2|" + root + "r2/2.html|2005-06-02 12:00|0.7|True" }, Stored(rss2));
			Assert.Equal("Rss one|" + root + "r1.html|2005-06-03 08:30|0.7|True", Assert.Single(Stored(rss1)));
			Assert.Equal("Atom entry|" + root + "a.html|2005-06-04 09:00|0.7|True", Assert.Single(Stored(atom)));
			List<string> items = Stored(page);
			Assert.Equal(2, items.Count);
			Assert.StartsWith("Bridge opens|" + root + "item1.html|", items[0]);
			Assert.StartsWith("Storm warning|" + root + "item2.html|", items[1]);
			Assert.StartsWith("Bridge opens|" + root + "item1.html|", Assert.Single(Stored(anchors)));
			Assert.StartsWith("Quokka wins|" + root + "q.html|", Assert.Single(Stored(search)));
			// The failing sources store nothing, while the sources above still got their items.
			Assert.Empty(Stored(missing));
			Assert.Empty(Stored(refused));
			Assert.Empty(Stored(anchorsMissing));
			InfoletNews.System.Sources.Refresh();
			DateTime refreshed = InfoletNews.System.Sources.Find(rss2.RuleID).RefreshedAt;
			// The run stamps RefreshedAt with the current time.
			Assert.True(refreshed > DateTime.Now.AddMinutes(-1));

			// Not due again within its interval: nothing is fetched, not even a new item.
			web.Pages["rss2.xml"] = Rss2(root, 3);
			// rss2.xml now has a third item, but the source is still within its interval, so it is
			// not fetched and RefreshedAt stays unchanged.
			Run();
			Assert.Equal(2, Stored(rss2).Count);
			Assert.Equal(refreshed, InfoletNews.System.Sources.Find(rss2.RuleID).RefreshedAt);

			// Due once the interval has passed: only the new item is added.
			InfoletNews.System.Sources.Find(rss2.RuleID).RefreshedAt = DateTime.Now.AddMinutes(-61);
			InfoletNews.System.Sources.Update();
			Run();
			// The third row by InfoletID is the new item, and the count of 3 shows the first two
			// were not stored twice.
			Assert.Equal("Rss two 3", Stored(rss2)[2].Split('|')[0]);
			Assert.Equal(3, Stored(rss2).Count);
		}

		[Fact]
		public void FeedsAreReadInTheEncodingTheyDeclare()
		{
			// One rule, run once per feed.
			ParseRssRule rss = new ParseRssRule();
			InfoletCollection items = null;
			// The items are read right after Run returns, so the test relies on Finished being
			// raised before Run returns.
			rss.Finished += delegate(InfoletCollection infolets) { items = infolets; };
			foreach (string encoding in new string[] { "utf-8", "iso-8859-1" })
			{
				// The same text is served under each declared encoding; the asserts need the
				// accented letters back unchanged in both.
				web.Pages[encoding + ".xml"] = "<?xml version=\"1.0\" encoding=\"" + encoding + "\"?><rss version=\"2.0\"><channel><title>Café</title>" +
					"<item><title>Smörgåsbord på café</title><link>" + web.Root + "s.html</link><description>Räksmörgås é</description></item></channel></rss>";
				rss.Url = web.Root + encoding + ".xml";
				rss.Run();
				Assert.Equal("Smörgåsbord på café", items[0].Title);
				Assert.Equal("Räksmörgås é", items[0].ShortText);
			}
		}

		[Fact]
		public void RunShowsNewItemsOfAgentWithPopupInPopup()
		{
			web.Pages["rss2.xml"] = Rss2(web.Root, 1);
			Rule feed = Source("popup feed", 3, web.Root + "rss2.xml", "", "", "");
			// Kept in the field so Dispose removes the agent.
			agent = new Agent();
			InfoletNews.System.Agents.Add(agent);
			agent.Name = "popup agent";
			agent.IsSourceSearch = true;
			agent.Sources.Add(feed);
			agent.DisplayPopup = true;
			InfoletNews.System.Agents.Update();

			Run();

			// Find searches nested controls; [0] throws if the label is missing.
			Control title = popup.Controls.Find("linkLabelTitleUrl", true)[0];
			// The popup fills on the UI thread, so this polls up to 50 times at 200 ms, ten
			// seconds in all.
			for (int i = 0; i < 50 && title.Text != "Rss two 1"; i++)
				Thread.Sleep(200);
			Assert.Equal("Rss two 1", title.Text);
		}

		[Fact]
		public void StopEndsRunWaitingForSourceAndLeavesItDue()
		{
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			// The listener is started but never accepts, so the collector's request gets no answer
			// and the run waits on this source.
			silent.Start();
			Rule rule = Source("silent", 3, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/feed.xml", "", "", "");
			// Started without Join, so Stop can be called while the run waits.
			Thread run = new Thread(collector.Run);
			run.Start();
			// After one second the collector is waiting on "silent".
			Thread.Sleep(1000);
			Assert.Equal("silent", collector.currentRule);

			collector.Stop();

			Assert.True(run.Join(10000));
			silent.Stop();
			// After Stop, currentRule is empty and RefreshedAt stays a day back, so the source is
			// still due.
			Assert.Equal("", collector.currentRule);
			InfoletNews.System.Sources.Refresh();
			Assert.True(InfoletNews.System.Sources.Find(rule.RuleID).RefreshedAt < DateTime.Now.AddHours(-1));
		}
	}
}
