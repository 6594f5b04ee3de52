/*
 * Drives the viewer's Wizard, InfoletNewsView, NewRssFeed dialog and debug export through their
 * private controls and handlers by reflection, on agents and sources each test adds to the shared
 * database. F finds a field on the object's type or any base type, and Call invokes a method by
 * name. Click and Pump run the message loop, so handlers and renders proceed on the test thread. A
 * modal dialog that a handler opens is answered by a timer from AnswerDialogs, which must be
 * started before the handler and checked with Answered after it. Mouse and keys go through
 * xdotool, and the viewer window opens beside a renamed copy of /bin/sleep that is listed as a
 * viewer process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BribeNia;
using InfoletNewsViewer;
using InfoletNewsWizard;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The viewer (003) and its wizard and dialogs, driven through their own controls and handlers
	/// on the tests' database; dialogs a handler opens are answered by a timer.
	/// </summary>
	[Collection("InfoletNews settings")]
	public class ViewerTests
	{
		/// <summary>
		/// Call uses these flags without DeclaredOnly, so it finds methods the type declares or
		/// inherits, except private ones of a base type.
		/// </summary>
		static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static object F(object o, string name)
		{
			// Walks up the base types with DeclaredOnly because GetField on a derived type does
			// not return a base class's private fields; the first type that declares the name
			// wins.
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null)
					return f.GetValue(o);
			}
			// A missing name is an error rather than null, so a renamed control fails the test at
			// once.
			throw new MissingFieldException(name);
		}

		internal static object Call(object o, string name, params object[] args)
		{
			// Invoke returns null for a void method, and an exception thrown inside the method
			// reaches the test wrapped in TargetInvocationException.
			return o.GetType().GetMethod(name, All).Invoke(o, args);
		}

		static void Click(object form, string button)
		{
			((Button)F(form, button)).PerformClick();
			// Pumps once so messages the click posts, such as a page change, are handled before
			// the next step.
			Application.DoEvents();
		}

		internal static void Pump(Func<bool> done)
		{
			// Up to 750 rounds of 20 ms, about 15 s plus the pumping time; the final assert fails
			// the test if done never became true.
			for (int i = 0; i < 750 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done());
		}

		// Answers the modal dialogs (message box, file dialog) by clicking their button with this text, until
		// stopped: a click that comes before the dialog's loop has started is lost, so it clicks again. Its Tag
		// is the dialog answered; the dialog except is left alone.
		internal static System.Windows.Forms.Timer AnswerDialogs(string buttonText, Form except = null)
		{
			// A Forms timer ticks on the UI thread, also inside a modal dialog's own message loop,
			// so it can click while ShowDialog blocks the test.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					Button button = FindButton(form, buttonText);
					// Only a visible modal form with the button counts; except lets a test keep
					// its own modal form from being clicked.
					if (form.Modal && form.Visible && button != null && form != except)
					{
						// Tag holds the last dialog answered, and the timer keeps running until
						// stopped, so every later dialog with that button is answered too, one per
						// tick.
						timer.Tag = form;
						button.PerformClick();
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		static void Answered(System.Windows.Forms.Timer timer)
		{
			// Stopped before the assert, so a failed check leaves no timer clicking dialogs in
			// later tests.
			timer.Stop();
			Assert.NotNull(timer.Tag);
		}

		static Button FindButton(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				// Ampersands are dropped before comparing, so "&Yes" matches "Yes"; the search
				// goes depth-first through nested containers and returns the first match.
				if (c is Button && c.Text.Replace("&", "") == text)
					return (Button)c;
				Button b = FindButton(c, text);
				if (b != null)
					return b;
			}
			return null;
		}

		static Rule AddSourceWithItem(string name, string title)
		{
			Rule rule = new Rule();
			rule.Name = name;
			// Sources.Update runs before the insert, and the item refers to the source through
			// rule.RuleID.
			InfoletNews.System.Sources.Add(rule);
			InfoletNews.System.Sources.Update();
			BribeNiaTests.InsertInfolets("RuleID Title Url ShortText",
				new object[][] { new object[] { rule.RuleID, title, "http://127.0.0.1/" + name, "About " + title } });
			return rule;
		}

		static Agent AddAgent(string name, Rule source)
		{
			Agent agent = new Agent();
			// The agent joins the collection before its fields are set; Agents.Update then saves
			// it with its one source.
			InfoletNews.System.Agents.Add(agent);
			agent.Name = name;
			agent.IsSourceSearch = true;
			agent.Sources.Add(source);
			InfoletNews.System.Agents.Update();
			return agent;
		}

		static Wizard OpenWizard(string choice)
		{
			// Pumps once after Show so the form is laid out, then picks the option on the first
			// page and moves on with Next.
			Wizard wizard = new Wizard();
			wizard.Show();
			Application.DoEvents();
			((RadioButton)F(wizard, choice)).Checked = true;
			Click(wizard, "buttonNext");
			return wizard;
		}

		[Fact]
		public void WizardCreatesEditsAndRemovesAnAgent()
		{
			AddSourceWithItem("Quasar Feed", "Quasar seen from Kiruna");
			Wizard wizard = OpenWizard("radioButtonNew");
			((TextBox)F(wizard, "textBoxNameNew")).Text = "Quasars";
			// Name page, then search page; the two Next clicks after the search pass a page the
			// test leaves as it is.
			Click(wizard, "buttonNext");
			((TextBox)F(wizard, "textBoxSearch1")).Text = "quasar";
			Click(wizard, "buttonNext");
			Click(wizard, "buttonNext");
			// The languages page: English is checked for an English user; French is added.
			CheckedListBox languages = (CheckedListBox)F(wizard, "checkedListBoxLanguage");
			// The list order is fixed as English, French, German, Swedish, so index 1 is French.
			Assert.Equal("English French German Swedish", string.Join(" ", new object[] { languages.Items[0], languages.Items[1], languages.Items[2], languages.Items[3] }));
			languages.SetItemChecked(1, true);
			languages.SelectedIndex = 1;
			Click(wizard, "buttonNext");
			((CheckBox)F(wizard, "checkBoxPopup")).Checked = true;
			Click(wizard, "buttonSave");
			Assert.True(wizard.IsDisposed || !wizard.Visible);

			InfoletNews.System.Agents.Refresh();
			Agent agent = InfoletNews.System.Agents.Find("Quasars");
			// One search word gives ("quasar"); each of the other three groups is (*), and the
			// groups are joined by AND.
			Assert.Equal("(\"quasar\") AND (*) AND (*) AND (*)", agent.Filter);
			Assert.True(agent.DisplayPopup);
			Assert.Equal(new InfoletNews.Languages[] { InfoletNews.Languages.English, InfoletNews.Languages.French }, agent.AllSearchLanguages);
			// A source named INTERNET_SEARCH_<language>_<search> is made for the added language.
			Assert.NotNull(agent.Sources.Find("INTERNET_SEARCH_French_quasar"));
			Assert.Equal("Quasar seen from Kiruna", agent.GetInfolets()[0].Title);

			// A new agent left by Back from its name page is not saved with the edit.
			wizard = OpenWizard("radioButtonNew");
			Click(wizard, "buttonBack");
			((RadioButton)F(wizard, "radioButtonEdit")).Checked = true;
			Click(wizard, "buttonNext");
			ListBox edit = (ListBox)F(wizard, "listBoxEdit");
			edit.SelectedIndex = edit.FindStringExact("Quasars");
			Click(wizard, "buttonNext");
			TextBox search = (TextBox)F(wizard, "textBoxSearch1");
			Assert.Equal("quasar", search.Text);
			search.Text = "quasar kiruna";
			Click(wizard, "buttonNext");
			Click(wizard, "buttonNext");
			Click(wizard, "buttonNext");
			Click(wizard, "buttonSave");
			InfoletNews.System.Agents.Refresh();
			// Two words become two quoted terms joined by AND inside the first group: ("quasar"
			// AND "kiruna").
			Assert.Equal("(\"quasar\" AND \"kiruna\") AND (*) AND (*) AND (*)", InfoletNews.System.Agents.Find("Quasars").Filter);
			Assert.Null(InfoletNews.System.Agents.Find(""));

			wizard = OpenWizard("radioButtonRemove");
			ListBox remove = (ListBox)F(wizard, "listBoxRemove");
			remove.SelectedIndex = remove.FindStringExact("Quasars");
			// The timer starts before the click because the Remove handler asks for confirmation
			// in a modal dialog that blocks until answered.
			System.Windows.Forms.Timer answer = AnswerDialogs("Yes");
			Click(wizard, "buttonRemove");
			Answered(answer);
			Assert.True(wizard.IsDirty);
			InfoletNews.System.Agents.Refresh();
			Assert.Null(InfoletNews.System.Agents.Find("Quasars"));
		}

		static void Xdotool(string args)
		{
			Process.Start("xdotool", args).WaitForExit();
			// After each xdotool call, pumps about half a second so the generated input reaches
			// the form.
			for (int i = 0; i < 25; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		[Fact]
		public void WizardPagesTurnOnlyByNextAndBack()
		{
			Wizard wizard = new Wizard();
			wizard.Show();
			Application.DoEvents();
			TabControl tabs = (TabControl)F(wizard, "tabControl1");
			// A click on the Sources header, then Home and End on the tabs, as a user would.
			System.Drawing.Point header = tabs.PointToScreen(tabs.GetTabRect(2).Location);
			// GetTabRect(2) is the third tab's header; the click lands 5 pixels inside it, and the
			// End and Home keys that follow go to the focused wizard window.
			Xdotool("mousemove " + (header.X + 5) + " " + (header.Y + 5) + " click 1");
			Xdotool("windowfocus " + wizard.Handle + " key End Home End");
			Assert.Equal(0, tabs.SelectedIndex);
			((RadioButton)F(wizard, "radioButtonNew")).Checked = true;
			Click(wizard, "buttonNext");
			// New on the first page leads straight to tab 7, and Back returns to 0, so tab order
			// is not page order.
			Assert.Equal(7, tabs.SelectedIndex);
			Click(wizard, "buttonBack");
			Assert.Equal(0, tabs.SelectedIndex);
			wizard.Close();
		}

		[Fact]
		public void WizardClosedOnANewAgentKeepsNoAgent()
		{
			Wizard wizard = OpenWizard("radioButtonNew");
			((TextBox)F(wizard, "textBoxNameNew")).Text = "Abandoned";
			Click(wizard, "buttonNext");
			((TextBox)F(wizard, "textBoxSearch1")).Text = "never";
			// The close handler asks before discarding the unsaved agent; answering Yes must leave
			// no agent named Abandoned.
			System.Windows.Forms.Timer answer = AnswerDialogs("Yes");
			Click(wizard, "buttonClose");
			Answered(answer);
			InfoletNews.System.Agents.Refresh();
			Assert.Null(InfoletNews.System.Agents.Find("Abandoned"));
		}

		// The viewer window takes its slot among this user's viewer processes; the tests' host is
		// none, so a process of that name stands for the viewer while the window is open.
		static InfoletNewsView OpenViewer(out Process viewerProcess)
		{
			// A fresh temp folder holds a copy of sleep named InfoletNewsViewer, so the process is
			// listed under that name.
			string exe = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "InfoletNewsViewer");
			File.Copy("/bin/sleep", exe);
			// Sleeps 60 seconds, longer than a test needs; CloseViewer kills it.
			viewerProcess = Process.Start(exe, "60");
			// Waits until the process is listed by name before the window is made.
			Pump(() => Process.GetProcessesByName("InfoletNewsViewer").Length > 0);
			InfoletNewsView view = new InfoletNewsView(InfoletNews.Options.DatabasePath, false);
			view.Show();
			return view;
		}

		static void CloseViewer(InfoletNewsView view, Process viewerProcess)
		{
			// Closes the window first, then kills the process and waits for it, so its file can be
			// deleted with the folder.
			view.Close();
			viewerProcess.Kill();
			viewerProcess.WaitForExit();
			Directory.Delete(Path.GetDirectoryName(viewerProcess.StartInfo.FileName), true);
			// The window saved its place and agent; the settings go back to none.
			InfoletNews.Options.windowPositions = InfoletNews.Options.windowAgents = "";
			InfoletNews.Options.WindowPositions.WindowPositions = InfoletNews.Options.WindowAgents.WindowAgents = "";
			InfoletNews.Options.Save();
		}

		static string Page(InfoletNewsView view)
		{
			// Reads the browser's Document, Body and InnerHtml by reflection; with no document
			// yet, or a null InnerHtml, it returns "", so Pump's Contains checks keep waiting.
			object browser = F(view, "webBrowser");
			object document = browser.GetType().GetProperty("Document").GetValue(browser, null);
			if (document == null)
				return "";
			object body = document.GetType().GetProperty("Body").GetValue(document, null);
			return (string)body.GetType().GetProperty("InnerHtml").GetValue(body, null) ?? "";
		}

		[Fact]
		public void ViewerShowsATabPerAgentWithItsNewsAndSearches()
		{
			AddAgent("Comets", AddSourceWithItem("Comet Feed", "Comet over Lund"));
			AddAgent("Pulsars", AddSourceWithItem("Pulsar Feed", "Pulsar timing record"));
			Process viewerProcess;
			InfoletNewsView view = OpenViewer(out viewerProcess);
			try
			{
				// One render at a time: the first tab's, then the search's, then the chosen tab's.
				Pump(() => Page(view).Contains("top"));
				((TextBox)F(view, "textBoxSearch")).Text = "(comet OR pulsar) AND NOT timing";
				// Both items hold a word from the OR group, and NOT timing drops the pulsar one.
				Click(view, "buttonSearch");
				Pump(() => Page(view).Contains("Comet over Lund"));
				Assert.DoesNotContain("Pulsar timing record", Page(view));

				TabControl tabs = (TabControl)F(view, "tabControlAgents");
				// Choosing a tab replaces the search results with that agent's items.
				tabs.SelectedTab = FindTab(tabs, "Pulsars");
				Pump(() => Page(view).Contains("Pulsar timing record"));
				Assert.DoesNotContain("Comet over Lund", Page(view));
			}
			finally
			{
				CloseViewer(view, viewerProcess);
			}
		}

		static TabPage FindTab(TabControl tabs, string text)
		{
			foreach (TabPage page in tabs.TabPages)
				if (page.Text == text)
					return page;
			// null when no tab has that text.
			return null;
		}

		[Fact]
		public void CtrlAltClickOnTheTabsListsAgentsAndSources()
		{
			AddAgent("Nebulae", AddSourceWithItem("Nebula Feed", "Nebula photographed"));
			Process viewerProcess;
			InfoletNewsView view = OpenViewer(out viewerProcess);
			try
			{
				Pump(() => Page(view).Contains("top"));
				// KeyDown with Ctrl and Alt, then a left MouseUp on the tabs, makes the view list
				// agents and sources instead of news.
				Call(view, "tabControlAgents_KeyDown", F(view, "tabControlAgents"), new KeyEventArgs(Keys.Control | Keys.Alt | Keys.ControlKey));
				Call(view, "tabControlAgents_MouseUp", F(view, "tabControlAgents"), new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				Pump(() => Page(view).Contains("<b>Sources</b>"));
				// Each agent shows its news count and its rules, each rule name followed by a bold
				// star.
				Assert.Contains("<b>Nebulae</b><br>News count: 1<br>Rules: <i>Nebula Feed<b>*</b>, </i>", Page(view));
				Assert.Contains(" - 0 - Nebula Feed<br>", Page(view));
			}
			finally
			{
				CloseViewer(view, viewerProcess);
			}
		}

		[Fact]
		public void DebugExportWritesAnAgentFileThatAgentCollectionReads()
		{
			Agent agent = AddAgent("Galaxies", AddSourceWithItem("Galaxy Feed", "Galaxy merger"));
			agent.FilterOn = true;
			agent.Filter = "(\"merger\") AND (*) AND (*) AND (*)";
			InfoletNews.System.Agents.Update();
			string dir = Path.Combine(Path.GetTempPath(), "ViewerExport" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string cwd = Environment.CurrentDirectory;
			Process viewerProcess;
			InfoletNewsView view = OpenViewer(out viewerProcess);
			try
			{
				TabControl tabs = (TabControl)F(view, "tabControlAgents");
				tabs.SelectedTab = FindTab(tabs, "Galaxies");
				// The save dialog starts in the current folder with the agent's name.
				Environment.CurrentDirectory = dir;
				// Save answers the file dialog, and because of the current folder set above the
				// file lands in dir as Galaxies.iz2.
				System.Windows.Forms.Timer answer = AnswerDialogs("Save");
				Call(view, "menuItemDebugExportAgent_Click", view, EventArgs.Empty);
				Answered(answer);
				// The exported file is read back with PrileLin's AgentCollection, where Sources
				// holds the source names as one string.
				PrileLin.AgentCollection agents = new PrileLin.AgentCollection(Path.Combine(dir, "Galaxies.iz2"));
				Assert.Equal(1, agents.Count);
				Assert.Equal("Galaxies", agents[0].Name);
				Assert.Equal("Galaxy Feed", agents[0].Sources);
				Assert.True(agents[0].UseFilter);
				Assert.Equal(agent.Filter, agents[0].Filter);
			}
			finally
			{
				// The working folder goes back first, so later tests resolve relative paths as
				// before.
				Environment.CurrentDirectory = cwd;
				CloseViewer(view, viewerProcess);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void NewRssFeedStaysOpenOnAFeedItCannotReadAndAddsARunningSourceNamedAfterTheFeed()
		{
			// A local web server whose Pages map names under Root to content; missing.xml is not
			// among them.
			WebPages web = new WebPages();
			string url = web.Root + "feed.xml";
			web.Pages["feed.xml"] = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Star Watch</title><link>http://127.0.0.1/</link>"
				+ "<item><title>Supernova</title><link>http://127.0.0.1/sn</link><description>Bright</description></item></channel></rss>";
			NewRssFeed form = new NewRssFeed();
			TextBox address = (TextBox)F(form, "textBoxUrl");
			address.Text = web.Root + "missing.xml";
			string kept = null;
			// OK on the missing feed, its message answered; then OK on the feed, once the dialog is still open.
			System.Windows.Forms.Timer answer = AnswerDialogs("OK", form);
			System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
			user.Interval = 300;
			// Each tick clicks the form's OK; once the answer timer has handled the error message,
			// it keeps the address the form still showed, puts in the good feed, stops, and clicks
			// once more.
			user.Tick += delegate
			{
				if (answer.Tag != null)
				{
					kept = address.Text;
					address.Text = url;
					user.Stop();
				}
				((Button)F(form, "buttonOK")).PerformClick();
			};
			user.Start();
			try
			{
				// ShowDialog blocks the test while both timers run inside its loop; it returns OK
				// only once the good feed is accepted.
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				Answered(answer);
				// The address still in the box after the failed OK shows the form stayed open with
				// the user's text.
				Assert.Equal(web.Root + "missing.xml", kept);
				InfoletNews.System.Sources.Refresh();
				Rule rule = InfoletNews.System.Sources.Find("Star Watch");
				Assert.True(rule.IsRunning);
				Assert.Equal(NewSourceForm.RssSourceType, rule.SourceTypeID);
				// The source stores the feed address passed through Algorithms.Encrypt, not the
				// plain address.
				Assert.Equal(Sollanor.CallaDex.Algorithms.Encrypt(url), rule.SourceName);
			}
			finally
			{
				// Stopped in finally, so a failed assertion leaves no timer clicking the form's
				// OK.
				user.Stop();
				web.Dispose();
			}
		}
	}
}
