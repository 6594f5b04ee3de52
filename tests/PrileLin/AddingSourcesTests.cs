/*
 * The forms of PrileLin are driven without a user: their private controls are reached by
 * reflection, values are set and buttons clicked. The results are read back by reloading the
 * options or by refreshing Sources and Agents from the database. Every test undoes its additions
 * in a finally block, so they are removed even after a failed assert. Feed addresses are served by
 * WebPages on 127.0.0.1. The IE test also starts the tray program, answers its dialogs through
 * ViewerTests, and presses Return in the separate InfoletNews.exe window with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Sollanor.CallaDex;
using Xunit;
using Agent = BribeNia.Agent;

namespace Tests
{
	/// <summary>
	/// Issue 10: settings, agents, and sources added from rule files and feed addresses. What the
	/// tests add to the product's settings and database they take out again.
	/// </summary>
	[Collection("InfoletNews settings")]
	public class AddingSourcesTests
	{
		static T Field<T>(object form, string name)
		{
			// GetField returns null for a wrong name, so a renamed control fails here with a
			// NullReferenceException; a wrong T fails the cast.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static string Results(AddRulesForm form)
		{
			StringBuilder sb = new StringBuilder();
			// Each line ends with '\n', so Contains can match a whole message.
			foreach (object line in Field<ListBox>(form, "listBoxResults").Items)
				sb.Append(line).Append('\n');
			return sb.ToString();
		}

		static void RemoveSources(params string[] names)
		{
			// Names that are not found are skipped, so cleanup also works when the test failed
			// before adding them. The single Update at the end saves all removals.
			foreach (string name in names)
			{
				BribeNia.Rule rule = InfoletNews.System.Sources.Find(name);
				if (rule != null)
					InfoletNews.System.Sources.Remove(rule);
			}
			InfoletNews.System.Sources.Update();
		}

		[Fact]
		public void SettingsOkSavesAlertsSoundAndCorner()
		{
			// The user's values are kept here and written back in the finally block.
			bool alerts = InfoletNews.Options.ShowAlerts;
			bool sound = InfoletNews.Options.PlaySound;
			int corner = InfoletNews.Options.AlertLocation;
			try
			{
				// The start values differ from those the form sets, so the asserts can pass only
				// if OK stored the change.
				InfoletNews.Options.ShowAlerts = true;
				InfoletNews.Options.PlaySound = false;
				InfoletNews.Options.AlertLocation = (int)OptionsForm.InfoletPopupLocations.BottomRight;
				OptionsForm form = new OptionsForm();
				// Show raises the form's Load event before the controls are changed.
				form.Show();
				Field<CheckBox>(form, "checkBoxPlaySound").Checked = true;
				Field<Button>(form, "buttonTopLeft").PerformClick();
				Field<Button>(form, "buttonOK").PerformClick();

				// Reading the options back tests what OK saved, not only the values held in
				// memory.
				InfoletNews.Options.Load();
				Assert.True(InfoletNews.Options.ShowAlerts);
				Assert.True(InfoletNews.Options.PlaySound);
				Assert.Equal((int)OptionsForm.InfoletPopupLocations.TopLeft, InfoletNews.Options.AlertLocation);
			}
			finally
			{
				InfoletNews.Options.ShowAlerts = alerts;
				InfoletNews.Options.PlaySound = sound;
				InfoletNews.Options.AlertLocation = corner;
				InfoletNews.Options.Save();
			}
		}

		[Fact]
		public void RuleFileBecomesRunningSourcesAndMalformedFileIsReported()
		{
			string good = Path.GetTempFileName() + ".iz1";
			string bad = Path.GetTempFileName() + ".iz1";
			Sollanor.CallaDex.RuleCollection rules = new Sollanor.CallaDex.RuleCollection();
			rules.Add(new Sollanor.CallaDex.Rule("Test feed rule", 3, "http://127.0.0.1:9/feed.xml", "", "", ""));
			rules.Add(new Sollanor.CallaDex.Rule("Test page rule", 2, "http://127.0.0.1:9/page.html", "a", "(?<contents>.*)", "b", 45, 0.7));
			rules.Save(good);
			// The XML is cut off, so this file fails to load while the good one is still added.
			File.WriteAllText(bad, "<ArrayOfRule><Rule><Name>cut off");
			try
			{
				// The constructor itself adds the sources and lists the results; no Show is
				// needed.
				AddRulesForm form = new AddRulesForm(new string[] {good, bad});

				// Refresh reloads from the database, so the asserts see what the form stored.
				InfoletNews.System.Sources.Refresh();
				BribeNia.Rule feed = InfoletNews.System.Sources.Find("Test feed rule");
				BribeNia.Rule page = InfoletNews.System.Sources.Find("Test page rule");
				Assert.True(feed.IsRunning);
				Assert.Equal(3, feed.SourceTypeID);
				// Addresses and patterns are stored encrypted, so the expected value is encrypted
				// the same way.
				Assert.Equal(Algorithms.Encrypt("http://127.0.0.1:9/feed.xml"), feed.SourceName);
				Assert.Equal(2, page.SourceTypeID);
				Assert.Equal(45, page.RefreshInterval);
				Assert.Equal(Algorithms.Encrypt("(?<contents>.*)"), page.Extract);
				Assert.Contains("Could not add " + bad, Results(form));
			}
			finally
			{
				RemoveSources("Test feed rule", "Test page rule");
				File.Delete(good);
				File.Delete(bad);
			}
		}

		[Fact]
		public void FeedAddressBecomesRssSourceAndUnreachableFeedIsReported()
		{
			WebPages web = new WebPages();
			string url = web.Root + "feed.xml";
			web.Pages["feed.xml"] = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Test local feed</title>" +
				"<item><title>First</title><link>http://127.0.0.1/1</link><description>One</description></item></channel></rss>";
			try
			{
				// The feed's channel title becomes the source name. The second address, on port 9,
				// cannot be read and is reported.
				AddRulesForm form = new AddRulesForm(new string[] {url, "http://127.0.0.1:9/none.xml"});

				InfoletNews.System.Sources.Refresh();
				BribeNia.Rule rule = InfoletNews.System.Sources.Find("Test local feed");
				Assert.True(rule.IsRunning);
				Assert.Equal(3, rule.SourceTypeID);
				Assert.Equal(Algorithms.Encrypt(url), rule.SourceName);
				Assert.Contains("Could not add http://127.0.0.1:9/none.xml", Results(form));
			}
			finally
			{
				web.Dispose();
				RemoveSources("Test local feed");
			}
		}

		// Opens the address in the IE window and answers with the button a dialog that comes up while it
		// loads; gives the dialog answered, null when none came up.
		static Form Open(SHDocVw.InternetExplorer ie, string url, string answer)
		{
			bool loaded = false;
			// Only the completion of the requested address counts, and |= keeps loaded true
			// through any later events.
			SHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler done = (object pDisp, ref object u) => loaded |= (string)u == url;
			ie.DocumentComplete += done;
			// The timer answers dialogs while Pump runs the message loop; its Tag holds the dialog
			// it answered.
			System.Windows.Forms.Timer timer = ViewerTests.AnswerDialogs(answer);
			object none = null;
			ie.Navigate(url, ref none, ref none, ref none, ref none);
			ViewerTests.Pump(() => loaded);
			timer.Stop();
			// Removed so that a later Open on the same window does not share this flag.
			ie.DocumentComplete -= done;
			return (Form)timer.Tag;
		}

		[Fact]
		public void FeedOpenedInIEWindowIsOfferedAndYesAddsItAsSource()
		{
			WebPages web = new WebPages();
			string url = web.Root + "feed.xml";
			web.Pages["page.html"] = "<html><body>Not a feed</body></html>";
			web.Pages["feed.xml"] = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Test IE feed</title>" +
				"<item><title>First</title><link>http://127.0.0.1/1</link><description>One</description></item></channel></rss>";
			string installPath = InfoletNews.Options.InstallPath;
			Form1 tray = TrayMenuTests.Start();
			SHDocVw.InternetExplorerClass ie = new SHDocVw.InternetExplorerClass();
			try
			{
				// Yes starts InfoletNews.exe from the install path, here the test output folder;
				// the old path is restored in finally.
				InfoletNews.Options.InstallPath = AppDomain.CurrentDomain.BaseDirectory;
				ie.Visible = true;
				// Waits until the tray program has added the new window to its private list, since
				// any navigation before that would go unseen.
				ViewerTests.Pump(() => Field<System.Collections.ArrayList>(tray, "ies").Contains(ie));

				// An HTML page brings up no dialog, so Open returns null.
				Assert.Null(Open(ie, web.Root + "page.html", "Cancel"));
				Assert.Contains("\"Test IE feed\"", Open(ie, url, "No").Controls[0].Text);
				InfoletNews.System.Sources.Refresh();
				Assert.Null(InfoletNews.System.Sources.Find("Test IE feed"));

				// Yes starts InfoletNews.exe with the feed's address; its AddRulesForm adds the feed and lists it, OK closes it.
				Assert.Contains("\"Test IE feed\"", Open(ie, url, "Yes").Controls[0].Text);
				// Waits for the window, focuses it and presses Return for OK; WaitForExit returns
				// false after 30 seconds.
				Assert.True(Process.Start("xdotool", "search --sync --onlyvisible --name \"InfoletNews - Add sources\" windowfocus key Return").WaitForExit(30000));
				InfoletNews.System.Sources.Refresh();
				BribeNia.Rule rule = InfoletNews.System.Sources.Find("Test IE feed");
				Assert.True(rule.IsRunning);
				Assert.Equal(Algorithms.Encrypt(url), rule.SourceName);
			}
			finally
			{
				ie.Visible = false;
				tray.Close();
				InfoletNews.Options.InstallPath = installPath;
				web.Dispose();
				RemoveSources("Test IE feed");
			}
		}

		[Fact]
		public void NewAgentKeepsNameSourcesAndFilterOnOk()
		{
			BribeNia.Rule source = new BribeNia.Rule();
			InfoletNews.System.Sources.Add(source);
			source.Name = "Test agent source";
			InfoletNews.System.Sources.Update();
			try
			{
				AgentsForm form = new AgentsForm(null, true);
				form.Show();
				Field<TextBox>(form, "textBoxName").Text = "Test agent";
				CheckedListBox sources = Field<CheckedListBox>(form, "checkedListBoxSources");
				// IndexOf gives -1 when the source is not listed, and SetItemChecked then throws.
				sources.SetItemChecked(sources.Items.IndexOf("Test agent source"), true);
				Field<CheckBox>(form, "checkBoxFilter").Checked = true;
				Field<TextBox>(form, "textBoxFilter").Text = "rain AND NOT snow";
				Field<Button>(form, "buttonOK").PerformClick();
				form.Close();

				Assert.Equal("Test agent", form.SelectedAgent);
				InfoletNews.System.Agents.Refresh();
				Agent agent = InfoletNews.System.Agents.Find("Test agent");
				Assert.True(agent.FilterOn);
				Assert.Equal("rain AND NOT snow", agent.Filter);
				Assert.NotNull(agent.Sources.Find("Test agent source"));
			}
			finally
			{
				// The agent is removed only if OK created it.
				Agent agent = InfoletNews.System.Agents.Find("Test agent");
				if (agent != null)
				{
					InfoletNews.System.Agents.Remove(agent);
					InfoletNews.System.Agents.Update();
				}
				RemoveSources("Test agent source");
			}
		}
	}
}
