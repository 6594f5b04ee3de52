/*
 * Adds two agents on two new sources with four dated items. Then it drives the classic
 * InfoletsView and the newer InfoletNewsView through their tabs, search box, refresh and
 * auto-refresh, reading each rendered page from the browser control's HTML document. Page polls
 * until the titles found match an expected string. Items reduces any page text to the known titles
 * in order, minus their "Quokka " prefix, so other rows in the database do not disturb the checks.
 * The constructor inserts the data. Dispose removes the agents and every item titled "Quokka…",
 * and puts the window settings back as they were read when the object was made.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxSHDocVw;
using BribeNia;
using PrileLin;
using Agent = BribeNia.Agent;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Issue 12: the tray program's news windows, the classic InfoletsView and the newer
	/// PrileLin.InfoletNewsView, on two agents of the test settings' database with items of their own.
	/// </summary>
	[Collection("InfoletNews settings")]
	public class ViewsTests : IDisposable
	{
		/// <summary>
		/// Every title starts with "Quokka ", which is 7 characters: Items strips them, and the
		/// cleanup's LIKE 'Quokka%' matches them.
		/// </summary>
		static readonly string[] titles = { "Quokka rover finds water", "Quokka launch delayed", "Quokka oil price falls", "Quokka stocks rise" };
		readonly Agent space, markets;
		// The windows keep their places and agents in the settings; these go back at the end.
		readonly string positions = InfoletNews.Options.windowPositions, agents = InfoletNews.Options.windowAgents;

		public ViewsTests()
		{
			Rule alpha = BribeNiaTests.AddSource("Quokka Alpha"), beta = BribeNiaTests.AddSource("Quokka Beta");
			InfoletNews.System.Sources.Update();
			space = BribeNiaTests.AddAgent("Quokka Space", true, false, alpha);
			markets = BribeNiaTests.AddAgent("Quokka Markets", true, false, beta);
			InfoletNews.System.Agents.Update();
			// Items 0 and 1 go to the Alpha source and so to the Space agent; items 2 and 3 go to
			// Beta and the Markets agent.
			int[] rules = { alpha.RuleID, alpha.RuleID, beta.RuleID, beta.RuleID };
			// Ages in minutes: 20, 3 hours, 5 hours and 2 days, which give the "20 minutes ago"
			// and "3 hours ago" texts checked later and a fixed newest-first order.
			int[] minutesAgo = { 20, 180, 300, 2880 };
			object[][] items = new object[4][];
			for (int i = 0; i < 4; i++)
			{
				DateTime found = DateTime.Now.AddMinutes(-minutesAgo[i]);
				// The short text "Text i five percent" lets a plain search for "3 five" match item
				// 3 alone; FoundAt and CreatedAt get the same time.
				items[i] = new object[] { rules[i], titles[i], i < 2 ? "Alpha News" : "Beta Times", "Text " + i + " five percent", found, found };
			}
			// The first string lists the columns that each row's six values fill, in order.
			BribeNiaTests.InsertInfolets("RuleID Title Source ShortText FoundAt CreatedAt", items);
		}

		public void Dispose()
		{
			InfoletNews.System.Agents.Remove(space);
			InfoletNews.System.Agents.Remove(markets);
			InfoletNews.System.Agents.Update();
			// Deletes by title prefix, so an item whose title a test changed to another Quokka
			// title is still removed.
			Sql("DELETE FROM Infolets WHERE Title LIKE 'Quokka%'");
			// The saved strings and the live WindowPositions and WindowAgents objects are both
			// restored, so no place or tab a test chose stays in the stored or in-memory settings.
			InfoletNews.Options.windowPositions = positions;
			InfoletNews.Options.windowAgents = agents;
			InfoletNews.Options.Save();
			InfoletNews.Options.WindowPositions.WindowPositions = positions;
			InfoletNews.Options.WindowAgents.WindowAgents = agents;
		}

		static void Sql(string sql)
		{
			// A fresh connection per statement works on the database file directly, not through
			// the agent and source collections, so a window sees the change only when it rereads.
			OleDbConnection connection = new OleDbConnection("Data Source=" + InfoletNews.Options.DatabasePath);
			connection.Open();
			new OleDbCommand(sql, connection).ExecuteNonQuery();
			connection.Close();
		}

		static T Field<T>(Form view, string name)
		{
			// GetField on the view's own type finds fields InfoletsView or InfoletNewsView
			// declare, but not private fields of a base class.
			return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
		}

		static void SelectTab(Form view, string agent)
		{
			// Matches tabs by their text; with no match the selection stays as it was, and with
			// several matches the last one wins.
			TabControl tabs = Field<TabControl>(view, "tabControlAgents");
			foreach (TabPage tab in tabs.TabPages)
				if (tab.Text == agent)
					tabs.SelectedTab = tab;
		}

		// Starts a render as a loaded page does; it then waits for the window to draw its first page.
		static void Rendering(Form view)
		{
			ViewerTests.Call(view, "InitializeInfoletsThread");
			// The pause lets the started render get under way, so the next tab change or refresh
			// arrives while it still runs.
			Thread.Sleep(200);
		}

		static void Search(Form view, string text)
		{
			// The text is set before the click, so the click handler reads the new search.
			Field<TextBox>(view, "textBoxSearch").Text = text;
			Field<Button>(view, "buttonSearch").PerformClick();
		}

		// The page's text once its items (ours, in their order) are the expected ones; else after 15 s.
		static string Page(Form view, string expected)
		{
			string text = null;
			// Polls every 20 ms, pumping messages so the browser can load and render; on timeout
			// it returns the last text read, and the caller's assertion then shows what was on the
			// page.
			for (DateTime end = DateTime.Now.AddSeconds(15); DateTime.Now < end; Thread.Sleep(20))
			{
				Application.DoEvents();
				// Document is null until the browser has a page; after that the body's innerText
				// is taken, and Items looks for titles that stand alone on a line.
				mshtml.IHTMLDocument2 page = (mshtml.IHTMLDocument2)Field<AxWebBrowser>(view, "axWebBrowser1").Document;
				text = page == null ? null : page.body.innerText;
				if (Items(text) == expected)
					break;
			}
			return text;
		}

		static string Items(string text)
		{
			// Example: a line "Quokka stocks rise" adds "stocks rise|"; lines that are not exactly
			// one of the four titles are skipped.
			string items = "";
			// Concatenating with "" turns a null text into an empty one, so a page not yet loaded
			// gives "" instead of an exception.
			foreach (string line in ("" + text).Split('\n'))
				if (Array.IndexOf(titles, line.Trim()) >= 0)
					items += line.Trim().Substring(7) + "|";
			return items;
		}

		[Fact]
		public void ClassicWindowListsEachAgentsItemsNewestFirst()
		{
			InfoletsView view = new InfoletsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			try
			{
				SelectTab(view, "Quokka Space");
				// Page waits for this list; if it never comes, the assertion fails with the text
				// last seen.
				string page = Page(view, "rover finds water|launch delayed|");
				Assert.Equal("rover finds water|launch delayed|", Items(page));
				// The line under a title joins the age, the source and the found time in the
				// current culture's short time format, and the short text follows on the next
				// line.
				Assert.Contains("\r\n20 minutes ago - Alpha News - " + DateTime.Now.AddMinutes(-20).ToShortTimeString() + "\r\nText 0 five percent", page);
				Assert.Contains("\r\n3 hours ago - Alpha News", page);
				// Another tab, and auto-refresh for new items, while a render runs.
				Rendering(view);
				SelectTab(view, "Quokka Markets");
				Assert.Equal("oil price falls|stocks rise|", Items(Page(view, "oil price falls|stocks rise|")));
				// After the oil item is deleted behind the window, auto-refresh is turned on, a
				// render is started, and the new-items handler and an idle tick are called by
				// hand; the Markets page must then reread and drop the deleted item.
				Sql("DELETE FROM Infolets WHERE Title = 'Quokka oil price falls'");
				Field<MenuItem>(view, "menuItemAutoRefresh").PerformClick();
				Rendering(view);
				ViewerTests.Call(view, "client_NewInfoletsAdded", 0);
				ViewerTests.Call(view, "timerIdle_Tick", null, EventArgs.Empty);
				Assert.Equal("stocks rise|", Items(Page(view, "stocks rise|")));
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void ClassicSearchTakesAnExpressionElseAPlainMatchAndRefreshRereads()
		{
			InfoletsView view = new InfoletsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			try
			{
				// AND, OR and parentheses are parsed: quokka matches every title, and rover OR
				// stocks picks item 0 and item 3.
				Search(view, "quokka AND (rover OR stocks)");
				Assert.Equal("rover finds water|stocks rise|", Items(Page(view, "rover finds water|stocks rise|")));
				// NOT oil removes only item 2 of the four.
				Search(view, "quokka AND NOT oil");
				Assert.Equal("rover finds water|launch delayed|stocks rise|", Items(Page(view, "rover finds water|launch delayed|stocks rise|")));
				// Two words in a row do not parse: the text is looked for as it stands.
				Search(view, "3 five");
				// Only item 3's short text holds "3 five", so the match is made on the short text,
				// not the title.
				Assert.Equal("stocks rise|", Items(Page(view, "stocks rise|")));

				SelectTab(view, "Quokka Markets");
				Page(view, "oil price falls|stocks rise|");
				// A title is changed behind the window; Refresh must show "launch delayed" in
				// place of "stocks rise", still after the newer oil item.
				Sql("UPDATE Infolets SET Title = 'Quokka launch delayed' WHERE Title = 'Quokka stocks rise'");
				Field<Button>(view, "buttonRefresh").PerformClick();
				Assert.Equal("oil price falls|launch delayed|", Items(Page(view, "oil price falls|launch delayed|")));
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void ClassicWindowKeepsItsPlaceAndAgent()
		{
			InfoletsView view = new InfoletsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			SelectTab(view, "Quokka Markets");
			// The tab is chosen and the bounds set before Close, which is when the window writes
			// both to the settings.
			view.Bounds = new Rectangle(40, 300, 600, 400);
			view.Close();
			// What the next start reads.
			InfoletNews.Options.Load();
			// StartsWith checks only the first entry of each saved string.
			Assert.StartsWith("40,300,600,400", InfoletNews.Options.windowPositions);
			Assert.StartsWith("Quokka Markets", InfoletNews.Options.windowAgents);

			// A new window made after Load must read the saved place and tab back.
			view = new InfoletsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			Assert.Equal(new Rectangle(40, 300, 600, 400), view.Bounds);
			Assert.Equal("Quokka Markets", Field<TabControl>(view, "tabControlAgents").SelectedTab.Text);
			view.Close();
		}

		[Fact]
		public void NewerWindowListsSearchesAndRefreshes()
		{
			InfoletNewsView view = new InfoletNewsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			try
			{
				SelectTab(view, "Quokka Space");
				Assert.Equal("rover finds water|launch delayed|", Items(Page(view, "rover finds water|launch delayed|")));
				Search(view, "quokka AND (rover OR stocks)");
				Assert.Equal("rover finds water|stocks rise|", Items(Page(view, "rover finds water|stocks rise|")));
				// Refresh repeats the search.
				Sql("DELETE FROM Infolets WHERE Title = 'Quokka rover finds water'");
				// With item 0 deleted, the repeated search can only find item 3.
				Field<MenuItem>(view, "menuItemRefresh").PerformClick();
				Assert.Equal("stocks rise|", Items(Page(view, "stocks rise|")));
				SelectTab(view, "Quokka Markets");
				Page(view, "oil price falls|stocks rise|");
				Sql("DELETE FROM Infolets WHERE Title = 'Quokka oil price falls'");
				// On a tab, Refresh rereads that agent's items: the deleted oil item goes and
				// "stocks rise" stays.
				Field<MenuItem>(view, "menuItemRefresh").PerformClick();
				Assert.Equal("stocks rise|", Items(Page(view, "stocks rise|")));
			}
			finally
			{
				view.Close();
			}
		}
	}
}
