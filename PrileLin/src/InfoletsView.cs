/*
 * Shows news items from a Jet database over OLE DB inside an embedded web browser, with a "show
 * all" tab first and then one tab per saved agent. An agent is a named set of rules with an
 * optional filter. Choosing a tab, searching or refreshing first cancels any running render with
 * StopUpdateThread, then rewrites the infolets adapter's select text and navigates the browser to
 * about:blank. The browser's DocumentComplete then starts InitializeInfolets on a worker thread,
 * which streams rows, builds HTML and paints it into the page. The worker and the UI thread share
 * three things: the thread field, which doubles as a cancel flag; a mutex that serialises renders;
 * and an event that confirms a cancel. Each open window takes a slot index into the static options
 * object, which stores window positions and selected agents; they are restored in Load and saved
 * in Closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Web;
using System.Text;
using BribeNia;
using InfoletNewsWizard;
using Sollanor.Licensing;
using Parser = BribeNia.Agent.Parser;

namespace PrileLin
{
    public class InfoletsView : System.Windows.Forms.Form
    {
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelTime;
		private System.Data.OleDb.OleDbConnection oleDbConnection;
		private DataSetInfolets dataSetInfolets;
		private System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterRules;
		private System.Data.OleDb.OleDbCommand oleDbSelectCommand2;
		private DataSetRuleNames dataSetRuleNames;
		private Sollanor.Internet.Explorer explorer;
		private System.Windows.Forms.LinkLabel linkLabelWebAccount;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.Timer timerIdle;
		private System.ComponentModel.IContainer components;
		private System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterAgents;
		private DataSetAgents dataSetAgents;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Set to true whenever an agent tab is chosen while agents exist.
		/// </summary>
		private bool bLoaded = false;
		/// <summary>
		/// Raised by the new-infolet event handlers and consumed by the idle timer, which refreshes
		/// only while auto-refresh is checked.
		/// </summary>
		private bool bRefresh = false;
		private System.Data.OleDb.OleDbCommand oleDbSelectCommand3;
		private System.Data.OleDb.OleDbCommand oleDbInsertCommand1;
		private System.Data.OleDb.OleDbCommand oleDbUpdateCommand1;
		private System.Data.OleDb.OleDbCommand oleDbDeleteCommand1;
		private System.Windows.Forms.TabControl tabControlAgents;
		private System.Windows.Forms.Label labelShowAll;
		private System.Windows.Forms.Label labelPrefix;
		private System.Windows.Forms.Label labelEdit;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelMinuteAgo;
		private System.Windows.Forms.Label labelYesterday;
		private System.Windows.Forms.Label labelHoursAgo;
		private System.Windows.Forms.Label labelMinutesAgo;
		private System.Windows.Forms.Label labelDaysAgo;
		private System.Windows.Forms.Label labelDayAgo;
		private System.Windows.Forms.Label labelHourAgo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.GroupBox groupBox1;
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		/// <summary>
		/// Title of tab 0. It is loaded in the constructor, so it must be set before
		/// InitializeAgentTabs runs.
		/// </summary>
		private string showAllTxt;
		private string editTxt;
		private System.Windows.Forms.TextBox textBoxSearch;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.CheckBox checkBoxAutoRefresh;
		private System.Windows.Forms.Button buttonEditAgents;
		/// <summary>
		/// Static, so it is shared by every window in the process. It holds the slot indexes of the
		/// windows currently open. Load takes the lowest free index and Closing removes it again.
		/// </summary>
		private static System.Collections.ArrayList slots = new System.Collections.ArrayList();
		/// <summary>
		/// This window's index into the saved WindowPositions and WindowAgents lists.
		/// </summary>
		private int windowSlot;
		private System.Windows.Forms.Button buttonDownload;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemPrint;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemAutoRefresh;
		private System.Windows.Forms.MenuItem menuItemSend;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterInfolets;
		private System.Data.OleDb.OleDbCommand oleDbCommand1;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItemEditAgents;
		private System.Windows.Forms.MenuItem menuItemAgents;
		private System.Windows.Forms.MenuItem menuItemAgentsEdit;
		private System.Windows.Forms.MenuItem menuItemHelpRSSBrowser;
		private System.Windows.Forms.MenuItem menuItemHelpHelp;
		private System.Windows.Forms.MenuItem menuItemVisitUs;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemNewSource;
		private System.Windows.Forms.MenuItem menuItemDownloadSources;
		private System.Windows.Forms.MenuItem menuItemEditFolders;
		private System.Windows.Forms.MenuItem menuItemNewFolder;
		private System.Windows.Forms.MenuItem menuItemEditSources;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Copied from the options in Load. When true, each item also prints its URL in grey under
		/// the summary.
		/// </summary>
		private bool bShowUrl;

		/// <summary>
		/// Handle of the current render worker. It is also the cancel flag: the worker keeps
		/// reading only while this field is non-null.
		/// </summary>
		private System.Threading.Thread thread;
		/// <summary>
		/// Held by a render for its whole run, so two renders never use the shared connection and
		/// reader at the same time.
		/// </summary>
		private System.Threading.Mutex mutex = new Mutex();
		/// <summary>
		/// Signalled by a worker that finds itself cancelled. StopUpdateThread waits on it.
		/// </summary>
		private System.Threading.AutoResetEvent updateAborted = new AutoResetEvent(false);

		/// <summary>
		/// These localized fragments are used by GetInterval. BuildTimeIntervalStrings loads them
		/// in Load, before any render can run.
		/// </summary>
		private string preFix;
		private string dayAgo;
		private string daysAgo;
		private string hourAgo;
		private string hoursAgo;
		private string minuteAgo;
		private string minutesAgo;
		private string yesterday;
		/// <summary>
		/// The account link opens this address with a key query appended.
		/// </summary>
		private string accountUrl;
		/// <summary>
		/// Text of the selected agent tab. It is saved to the options, passed to the agents dialog
		/// and used to reselect a tab.
		/// </summary>
		private string currentAgent;
		/// <summary>
		/// Folder holding the mail icon that each rendered item links to.
		/// </summary>
		private string installPath;

		private int x = 0;
		private int y = 0;

		/// <summary>
		/// `databasePath` is either a full connection string or a file path wrapped in a Jet 4.0
		/// string. The initial query limits "show all" to items found in the last 7 days. Rule
		/// names and agents must be loaded before the browser wrapper is created, because its
		/// `DocumentComplete` starts rendering.
		/// </summary>
		public InfoletsView(string databasePath, bool bConnectionString)
		{
			// Must run first, because every later step uses the connection, adapters, tab control
			// and browser that it creates.
			InitializeComponent();

			UpdateDateTime();

			// The cutoff is today minus 7 days, written with no time part. If today is day 10 of a
			// month, the cutoff is day 3 at midnight, so anything found from the start of day 3 is
			// included.
			DateTime dt = DateTime.Now;
			string dtString = dt.Subtract(TimeSpan.FromDays(7)).ToString("yyyy-MM-dd");
			// The date goes between # marks, Jet's date literal form. The column list must keep
			// the order that the renderer reads by ordinal.
			oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
				"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
				"WHERE ([FoundAt]>=#" + dtString + "#) " +
				"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";

			// When a plain path is given, it is wrapped in a fixed Jet 4.0 string with shared open
			// mode and no database password.
			if (bConnectionString) this.oleDbConnection.ConnectionString = databasePath;
			else
				this.oleDbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;" +
					"Data Source=" + databasePath + ";Mode=Share Deny None;Extended Properties=\"\";" +
					"Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";" +
					"Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;" +
					"Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";" +
					"Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;" +
					"Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";
			
			// Reads the form's own localized resources, the same ones the designer uses for the
			// labels, so these texts follow the UI culture.
			ResourceManager rm = new ResourceManager(typeof(InfoletsView));
			showAllTxt = rm.GetString("labelShowAll.Text");
			editTxt = rm.GetString("labelEdit.Text");

			// Loads the running rules (IsRunning = -1) by name. The tab handler maps tab n to rule
			// n−1 when no agents exist.
			oleDbDataAdapterRules.Fill(dataSetRuleNames);
			
			// Builds the tabs. On failure the form is closed from inside this call.
			InitializeAgentTabs();

			// The wrapper is created last, so the first DocumentComplete finds the tabs, the query
			// and the connection string already set.
			explorer = new Sollanor.Internet.Explorer(axWebBrowser1);
			explorer.DocumentComplete += new Sollanor.Internet.Explorer.ExplorerEventHandler(InitializeInfoletsThread);
		}

		/// <summary>
		/// The title shows the selected tab plus the current time. Nothing is updated while no tabs
		/// exist.
		/// </summary>
		private void UpdateDateTime()
		{
			if (tabControlAgents.TabPages.Count != 0)
			{
				DateTime dt = DateTime.Now;
				// The title shows the tab text, the application name, the short time and the long
				// date, all in the current culture.
				this.Text = tabControlAgents.SelectedTab.Text + " - InfoletNews - " + dt.ToShortTimeString() + " " + dt.ToLongDateString();
			}
		}

		/// <summary>
		/// Reloads the agents table and rebuilds the tabs, with "show all" first and then one tab
		/// per agent in name order. If the first fill fails, the table is assumed missing: it is
		/// created and the fill is retried. If that also fails, the form closes and no tabs are
		/// added.
		/// </summary>
		private void InitializeAgentTabs()
		{
			// The selection is reset before the tabs are cleared so the index-changed handler does
			// not look up a tab that no longer exists.
			tabControlAgents.SelectedIndex = -1;
			// Clearing the pages after the index reset leaves an empty control, so the next Add
			// starts again from index 0.
			tabControlAgents.TabPages.Clear();
			// Without this clear, Fill would only add or refresh rows, and agents deleted in the
			// database would stay on as tabs.
			dataSetAgents.Agents.Clear();
			try
			{
				oleDbDataAdapterAgents.Fill(dataSetAgents, "Agents");
			}
			catch 
			{
				try
				{
					// The adapter opens and closes the connection by itself during Fill, but a
					// bare command needs an explicit Open.
					oleDbConnection.Open();
					// The columns match the adapter's mappings: AgentID is an autonumber key, Name
					// holds up to 50 characters, Rules and Filter up to 250 each, and FilterOn is
					// yes/no.
					OleDbCommand command = new OleDbCommand("CREATE TABLE Agents " +
						"(AgentID   COUNTER PRIMARY KEY, " +
							"Name   VARCHAR(50) NOT NULL, " +
							"Rules   VARCHAR(250) NOT NULL, " +
							"Filter   VARCHAR(250) NOT NULL, " +
						"  FilterOn YESNO);", oleDbConnection);
					command.ExecuteNonQuery();
					command = null;
					oleDbConnection.Close();
					// Retried once the table exists. A new table fills with zero rows, so only the
					// "show all" tab is added.
					oleDbDataAdapterAgents.Fill(dataSetAgents, "Agents");
				}
				catch 
				{
					// Closes the connection in case Open succeeded but the create or the retry
					// failed.
					oleDbConnection.Close();
					MessageBox.Show("Failed to find or create agents table. Please, re-install InfoletNews or contact support@vendor.example", "InfoletNews Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.Close();
					return;
				}
			}

			// Added first so that tab index n lines up with agent row n−1 in the tab handler.
			tabControlAgents.TabPages.Add(new TabPage(showAllTxt));

			foreach (DataSetAgents.AgentsRow a in dataSetAgents.Agents.Rows)
			{
				// The tab text is the agent name. GetAgentTabIndex matches on this text, so if two
				// agents share a name, the first tab wins.
				tabControlAgents.TabPages.Add(new TabPage(a.Name));
			}
		}

		/// <summary>
		/// Same start logic as InitializeInfoletsThread: it does nothing while a help or download
		/// page is shown, and otherwise starts a new worker on InitializeInfolets.
		/// </summary>
		private void InitializeInfoletsOLD()
		{
			if (SourcesNavigation) return;

			this.thread = new Thread(new ThreadStart(InitializeInfolets));
			thread.Start();
		}

		/// <summary>
		/// Signature used to pass an item count to StatusBarInvoker through BeginInvoke on the UI
		/// thread.
		/// </summary>
		private delegate void StatusBarDelegate(int n);

		/// <summary>
		/// Runs on the UI thread through `BeginInvoke` from the render thread. 0 clears the text;
		/// any other value shows the item count.
		/// </summary>
		private void StatusBarInvoker(int n)
		{
			if (n == 0) statusBar.Text = "";
			else statusBar.Text = n.ToString();
		}

		/// <summary>
		/// Text is first encoded as ISO-8859-1 bytes and then URL-encoded. `+` is turned into `%20`
		/// because mail clients read `+` in a `mailto:` body literally, not as a space.
		/// </summary>
		private string EncodeText(string text)
		{
			// Characters outside Latin-1 have no byte in this encoding and are replaced by the
			// encoder's fallback character.
			byte[] bytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(text);
			// Example: "a b+c" is URL-encoded as "a+b%2bc", then becomes "a%20b%2bc". A literal
			// plus was already turned into %2b, so only spaces are affected by the replace.
			return HttpUtility.UrlEncode(bytes).Replace("+", "%20");
		}

		/// <summary>
		/// Runs after every browser `DocumentComplete`. Each refresh works by navigating to
		/// `about:blank`, and this handler then starts a render thread. When `SourcesNavigation` is
		/// set, a help or download page is showing and must not be overwritten.
		/// </summary>
		private void InitializeInfoletsThread()
		{
			if (SourcesNavigation) return;

			// The field is assigned before Start, so the worker's loop condition sees a non-null
			// thread from its first row.
			this.thread = new Thread(new ThreadStart(InitializeInfolets));
			thread.Start();
		}

		/// <summary>
		/// Older renderer that fills the typed dataset instead of using a reader. It applies the
		/// same `#` to quote fallback and adds an extra repaint at 200 items. Nothing shown here
		/// starts it.
		/// </summary>
		private void InitializeInfoletsFromDataSet()
		{
			mutex.WaitOne();
			try
			{
				// A placeholder shown while the query runs.
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>...</FONT></BODY>");

				// The status bar belongs to the UI thread, so the count is cleared through
				// BeginInvoke.
				statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[1] {0});

				// Cleared before filling, so rows from an earlier run are not merged into this
				// one.
				dataSetInfolets.Clear();
				try
				{
					oleDbDataAdapterInfolets.Fill(dataSetInfolets);
				}
				catch (OleDbException)
				{
					// Uses the same rewrite from # to quotes as the reader-based renderer. The
					// change is kept in CommandText for later runs.
					oleDbDataAdapterInfolets.SelectCommand.CommandText = oleDbDataAdapterInfolets.SelectCommand.CommandText.Replace("#", "'");
					oleDbDataAdapterInfolets.Fill(dataSetInfolets);
				}

				StringBuilder values = new StringBuilder();
				int count = 0;
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2></FONT></BODY>");
				values.Append("<a name=\"top\"></a>");
				
				foreach (DataSetInfolets.InfoletsRow row in dataSetInfolets.Infolets.Rows)
				{
					if (!row.Title.Equals(""))
					{
						string title = row.Title.Trim();
						if (row.Url.StartsWith("http://") || row.Url.StartsWith("ftp://"))
							values.Append("<B><A target=_blank href=\"" + HttpUtility.HtmlAttributeEncode(row.Url) + "\">" + HttpUtility.HtmlEncode(title) + "</A></B>");
						else values.Append("<B>" + HttpUtility.HtmlEncode(title) + "</B>");

						// The rule name comes first and the source is added when present. For
						// example, "Tech" with "" gives "Tech", and "Tech" with "Feed" gives "Tech
						// - Feed".
						string agentOrSource = row.Source.Length == 0 ? row.Name : row.Name + " - " + row.Source;
						values.Append("&nbsp;&nbsp;&nbsp;<a href=\"mailto:?subject=" + EncodeText(title) + "&body=" + EncodeText(title) + "%0d%0a%0d%0a" + EncodeText(row.ShortText.Trim()) + "%0d%0a%0d%0a" + System.Web.HttpUtility.UrlEncode(row.Url) + "%0d%0a%0d%0a" +EncodeText("Source: InfoletNews - " + agentOrSource + " - " + row.FoundAt.ToShortTimeString()) + "\"><img border=0 src='file://" + installPath + "\\email.bmp'></a>");
						values.Append("<BR>");
						values.Append("<I>");
						if (row.CreatedAt.TimeOfDay.Ticks == 0)
							values.Append(GetInterval(row.FoundAt) + " - " + HttpUtility.HtmlEncode(agentOrSource));
						else values.Append(GetInterval(row.FoundAt) + " - " + HttpUtility.HtmlEncode(agentOrSource) + " - " + row.CreatedAt.ToShortTimeString());
						values.Append("</I>");

						if (row.ShortText.Length > 0)
						{
							values.Append("<BR>");
							if (row.ShortText.Length > 250) values.Append(HttpUtility.HtmlEncode(row.ShortText.Substring(0, 250)));
							else values.Append(HttpUtility.HtmlEncode(row.ShortText));
						}

						if (bShowUrl) values.Append("<BR><font color=\"#909090\">" + HttpUtility.HtmlEncode(row.Url) + "</font>");

						values.Append("<BR><BR>");

						count++;
						// Partial repaints after 20, 100 and 200 items let the top of the list
						// appear early.
						if (count == 20 || count == 100 || count == 200)
							explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + values.ToString() + "</FONT></BODY>");

						UpdateDateTime();
					}
				}
				// A failed final paint is ignored, and the status count below is still posted.
				try{explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + values.ToString() + "</FONT></BODY>");}catch{}
				{
					try
					{
						statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[1] {count});
					}
					catch (System.Exception) {}
					// Emptied after rendering, so the typed dataset does not keep rows between
					// runs.
					dataSetInfolets.Clear();
					// A null handle marks this run as finished.
					thread = null;
				}
			}
			catch (ThreadAbortException)
			{
				thread = null;
				// Tells a waiting StopUpdateThread that the aborted run has stopped.
				updateAborted.Set();
			}
			catch 
			{}
			mutex.ReleaseMutex();
		}

		/// <summary>
		/// Background renderer started from `DocumentComplete`. It streams rows from the current
		/// select command and writes them into the browser as HTML. The mutex serialises runs, so a
		/// new worker waits until the previous one has released its connection and reader. A
		/// non-null `thread` means "keep going". `StopUpdateThread` nulls it to end the loop early.
		/// </summary>
		private void InitializeInfolets() 
		{
			// Blocks until any earlier render has closed its reader and connection.
			mutex.WaitOne();
			OleDbDataReader dataReader = null;
			try
			{
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>...</FONT></BODY>");

				// The status bar is owned by the UI thread, so the worker only queues the update.
				statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[1] { 0 });

				// The shared connection may already be open if another caller left it that way. It
				// is opened only when closed, and it is always closed again in the `finally`
				// block.
				if (oleDbConnection.State == ConnectionState.Closed) oleDbConnection.Open();
				
				try
				{
					// Runs whatever select text the last tab, search or refresh wrote into the
					// adapter's command.
					dataReader = oleDbDataAdapterInfolets.SelectCommand.ExecuteReader();
				}
				catch (ThreadAbortException n)
				{
					// Rethrown so that an abort is not mistaken for an OLE DB error and retried.
					// The outer handler then sees a null thread and paints nothing.
					throw n;
				}
				catch (OleDbException)
				{
					// Some date filters fail with Jet's `#date#` literal syntax. The query is
					// retried with quoted literals instead. The rewrite is stored back in
					// `CommandText`, so every later run of this query uses quotes.
					oleDbDataAdapterInfolets.SelectCommand.CommandText = oleDbDataAdapterInfolets.SelectCommand.CommandText.Replace("#", "'");
					dataReader = oleDbDataAdapterInfolets.SelectCommand.ExecuteReader();
				}

				// The HTML for the whole list is built here and pushed into the page in batches.
				StringBuilder values = new StringBuilder();
				int count = 0;
				// The placeholder is cleared before any results are shown.
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2></FONT></BODY>");
				// An anchor at the top of the page.
				values.Append("<a name=\"top\"></a>");

				// Column ordinals follow the SELECT list: 1 CreatedAt, 2 FoundAt, 8 ShortText, 9
				// Source, 10 Title, 12 Url, 13 Rules.Name. Changing the column order in any of the
				// query strings breaks these reads.
				while (dataReader.Read() == true && thread != null)
				{
					// GetString and GetDateTime throw on a NULL value, which ends the run, and the
					// outer catch shows that error instead of the list.
					string title = dataReader.GetString(10);
					string url = dataReader.GetString(12);
					string agent = dataReader.GetString(13);
					string source = dataReader.GetString(9);
					string shortText = dataReader.GetString(8);
					DateTime createdAt = dataReader.GetDateTime(1);
					DateTime foundAt = dataReader.GetDateTime(2);

					// Rows with an empty title are skipped entirely and are not counted in `count`.
					if (!title.Equals(""))
					{
						if (url.StartsWith("http://") || url.StartsWith("ftp://"))
							values.Append("<B><A target=_blank href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(title) + "</A></B>");
						else values.Append("<B>" + HttpUtility.HtmlEncode(title) + "</B>");

						// Builds a `mailto:` link whose subject and body carry the title, short
						// text, URL and source line. Line breaks are encoded as `%0d%0a`. The mail
						// icon is loaded from `installPath`, so that path must be set in `Load`
						// before the first render.
						values.Append("&nbsp;&nbsp;&nbsp;<a href=\"mailto:?subject=" + EncodeText(title) + "&body=" + EncodeText(title) + "%0d%0a%0d%0a" + EncodeText(shortText.Trim()) + "%0d%0a%0d%0a" + System.Web.HttpUtility.UrlEncode(url) + "%0d%0a%0d%0a" + EncodeText("Source: InfoletNews - " + source + " - " + foundAt.ToShortTimeString()) + "\"><img border=0 src='file://" + installPath + "\\email.bmp'></a>");
						values.Append("<BR>");
						// The italic line shows the age, the source and, when known, the creation
						// time.
						values.Append("<I>");
						// A `CreatedAt` at exactly midnight is treated as "date only", so no
						// creation time is printed.
						if (createdAt.TimeOfDay.Ticks == 0)
							values.Append(GetInterval(foundAt) + " - " + HttpUtility.HtmlEncode(source));
						else values.Append(GetInterval(foundAt) + " - " + HttpUtility.HtmlEncode(source) + " - " + createdAt.ToShortTimeString());
						values.Append("</I>");

						if (shortText.Length > 0)
						{
							values.Append("<BR>");
							// The short text is cut to its first 250 characters before encoding,
							// so a long summary does not flood the page.
							if (shortText.Length > 250) values.Append(HttpUtility.HtmlEncode(shortText.Substring(0, 250)));
							else values.Append(HttpUtility.HtmlEncode(shortText));
						}

						// bShowUrl is read once in Load, so changing this option needs a new
						// window.
						if (bShowUrl) values.Append("<BR><font color=\"#909090\">" + HttpUtility.HtmlEncode(url) + "</font>");

						// A blank line separates items.
						values.Append("<BR><BR>");

						count++;
						// The page is repainted after 20 and after 100 items so early results
						// appear while the rest are still loading. The full page is painted once
						// more after the loop.
						if (count == 20 || count == 100)
							explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + values.ToString() + "</FONT></BODY>");

						// The title is refreshed on the UI thread once per rendered item, which
						// keeps the clock in the title current during long renders.
						BeginInvoke(new MethodInvoker(UpdateDateTime));
					}
				}
				// Skipped when cancelled, so an aborted run never overwrites the page a newer run
				// is about to draw.
				if (thread != null)
					explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + values.ToString() + "</FONT></BODY>");

				// The item count is posted only for a run that was not cancelled.
				if (thread != null) 
				{
					statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[1] {count});
				}
			}
			catch (System.Exception ex)
			{
				// A failed run shows its error in place of the news; a cancelled one shows nothing.
				if (thread != null)
					try{explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + HttpUtility.HtmlEncode(ex.Message) + "</FONT></BODY>");}catch{}
			}
			finally
			{
				try
				{
					// The reader is closed before the connection, because an open reader keeps the
					// connection busy.
					if (dataReader != null) dataReader.Close();
				}
				catch
				{}
				try
				{
					// Each close is wrapped in its own try, so a failure in one still lets the
					// other run and lets the mutex be released.
					if (oleDbConnection.State != ConnectionState.Closed) oleDbConnection.Close();
				}
				catch
				{}
				// A null `thread` here means `StopUpdateThread` cancelled this run and may be
				// waiting, so the event is signalled. Otherwise the run finished normally and
				// clears its own handle.
				if (thread == null)
				{
					updateAborted.Set();
				}
				else thread = null;
				// Released here, as an aborted run leaves the `try` by its exception.
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Loads the fragments GetInterval joins into ages. It is called first in Load.
		/// </summary>
		private void BuildTimeIntervalStrings()
		{
			ResourceManager rm = new ResourceManager(typeof(InfoletsView));
			preFix = rm.GetString("labelPrefix.Text");
			dayAgo = rm.GetString("labelDayAgo.Text");
			daysAgo = rm.GetString("labelDaysAgo.Text");
			hourAgo = rm.GetString("labelHourAgo.Text");
			hoursAgo = rm.GetString("labelHoursAgo.Text");
			minuteAgo = rm.GetString("labelMinuteAgo.Text");
			minutesAgo = rm.GetString("labelMinutesAgo.Text");
			yesterday = rm.GetString("labelYesterday.Text");
		}

		/// <summary>
		/// Gives a relative age for `t`. Each unit is truncated, not rounded. For example, 59
		/// minutes shows "59" minutes, and 90 minutes (hours = 1) shows "1 hour". 30 hours (days =
		/// 1) shows the yesterday text, 3.9 days shows 3 days, and 4 days or more shows the short
		/// date. Under two minutes always shows "1 minute", and so does any future time.
		/// </summary>
		public string GetInterval(DateTime t)
		{
		// A future t gives a negative span.
		TimeSpan span = System.DateTime.Now - t;
		// The casts truncate toward zero, so 119 minutes gives hours = 1.
		int hours = (int) span.TotalHours;
		int minutes = (int) span.TotalMinutes;
		int days = (int) span.TotalDays;

		if (hours == 0)
		{
			// Covers 0 and 1 minute, and also any negative value from a future time.
			if (minutes <= 1) return preFix + "1 " + minuteAgo;
			// No space is added between the number and the text here, unlike the days branch
			// below. Example: 45 minutes gives prefix + "45" + minutesAgo.
			return preFix + minutes + minutesAgo;
		}
		// Reached with at least one hour. Example: 5.5 hours gives hours = 5 and prefix + "5" +
		// hoursAgo.
		if (days == 0)
		{
			if (hours <= 1) return preFix + "1 " + hourAgo;
			return preFix + hours + hoursAgo;
		}
		else if (days <= 3)
		{
			// Covers any span from 24 up to just under 48 hours.
			if (days == 1) return yesterday;
			return preFix + days + " " + daysAgo;
		}
		// Four days or more is shown as the short date in the current culture.
		return t.ToShortDateString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Stopped first, so no tick can start a refresh on a form being disposed.
				this.timerIdle.Stop();
				// Detached so a late DocumentComplete cannot start a render after disposal.
				explorer.DocumentComplete -= new Sollanor.Internet.Explorer.ExplorerEventHandler(InitializeInfoletsThread);
				explorer = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer setup. It creates every control and data component, reads layout and text from
		/// the form's localized resources, and wires the event handlers. It also points all OLE DB
		/// commands at the one shared connection. The agents adapter's update and delete commands
		/// match on the original column values. The connection string and the undated infolets
		/// query set here are both replaced in the constructor. The idle timer starts enabled at 12
		/// s.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InfoletsView));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.oleDbConnection = new System.Data.OleDb.OleDbConnection();
			this.dataSetInfolets = new DataSetInfolets();
			this.dataSetRuleNames = new DataSetRuleNames();
			this.oleDbDataAdapterRules = new System.Data.OleDb.OleDbDataAdapter();
			this.oleDbSelectCommand2 = new System.Data.OleDb.OleDbCommand();
			this.linkLabelWebAccount = new System.Windows.Forms.LinkLabel();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.timerIdle = new System.Windows.Forms.Timer(this.components);
			this.oleDbDataAdapterAgents = new System.Data.OleDb.OleDbDataAdapter();
			this.oleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbSelectCommand3 = new System.Data.OleDb.OleDbCommand();
			this.oleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
			this.dataSetAgents = new DataSetAgents();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tabControlAgents = new System.Windows.Forms.TabControl();
			this.labelShowAll = new System.Windows.Forms.Label();
			this.labelPrefix = new System.Windows.Forms.Label();
			this.labelEdit = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelMinuteAgo = new System.Windows.Forms.Label();
			this.labelYesterday = new System.Windows.Forms.Label();
			this.labelHoursAgo = new System.Windows.Forms.Label();
			this.labelMinutesAgo = new System.Windows.Forms.Label();
			this.labelDaysAgo = new System.Windows.Forms.Label();
			this.labelDayAgo = new System.Windows.Forms.Label();
			this.labelHourAgo = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonDownload = new System.Windows.Forms.Button();
			this.buttonEditAgents = new System.Windows.Forms.Button();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.checkBoxAutoRefresh = new System.Windows.Forms.CheckBox();
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemSend = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemEditAgents = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemAutoRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemNewSource = new System.Windows.Forms.MenuItem();
			this.menuItemEditSources = new System.Windows.Forms.MenuItem();
			this.menuItemDownloadSources = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemNewFolder = new System.Windows.Forms.MenuItem();
			this.menuItemEditFolders = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemAgents = new System.Windows.Forms.MenuItem();
			this.menuItemAgentsEdit = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpHelp = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpRSSBrowser = new System.Windows.Forms.MenuItem();
			this.menuItemVisitUs = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.oleDbDataAdapterInfolets = new System.Data.OleDb.OleDbDataAdapter();
			this.oleDbCommand1 = new System.Data.OleDb.OleDbCommand();
			((System.ComponentModel.ISupportInitialize)(this.dataSetInfolets)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetRuleNames)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAgents)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
			this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
			this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
			this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
			this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
			this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
			this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
			this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
			this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
			this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// labelDate
			// 
			this.labelDate.AccessibleDescription = resources.GetString("labelDate.AccessibleDescription");
			this.labelDate.AccessibleName = resources.GetString("labelDate.AccessibleName");
			this.labelDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDate.Anchor")));
			this.labelDate.AutoSize = ((bool)(resources.GetObject("labelDate.AutoSize")));
			this.labelDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDate.Dock")));
			this.labelDate.Enabled = ((bool)(resources.GetObject("labelDate.Enabled")));
			this.labelDate.Font = ((System.Drawing.Font)(resources.GetObject("labelDate.Font")));
			this.labelDate.Image = ((System.Drawing.Image)(resources.GetObject("labelDate.Image")));
			this.labelDate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDate.ImageAlign")));
			this.labelDate.ImageIndex = ((int)(resources.GetObject("labelDate.ImageIndex")));
			this.labelDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDate.ImeMode")));
			this.labelDate.Location = ((System.Drawing.Point)(resources.GetObject("labelDate.Location")));
			this.labelDate.Name = "labelDate";
			this.labelDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDate.RightToLeft")));
			this.labelDate.Size = ((System.Drawing.Size)(resources.GetObject("labelDate.Size")));
			this.labelDate.TabIndex = ((int)(resources.GetObject("labelDate.TabIndex")));
			this.labelDate.Text = resources.GetString("labelDate.Text");
			this.labelDate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDate.TextAlign")));
			this.toolTip.SetToolTip(this.labelDate, resources.GetString("labelDate.ToolTip"));
			this.labelDate.Visible = ((bool)(resources.GetObject("labelDate.Visible")));
			// 
			// labelTime
			// 
			this.labelTime.AccessibleDescription = resources.GetString("labelTime.AccessibleDescription");
			this.labelTime.AccessibleName = resources.GetString("labelTime.AccessibleName");
			this.labelTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTime.Anchor")));
			this.labelTime.AutoSize = ((bool)(resources.GetObject("labelTime.AutoSize")));
			this.labelTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTime.Dock")));
			this.labelTime.Enabled = ((bool)(resources.GetObject("labelTime.Enabled")));
			this.labelTime.Font = ((System.Drawing.Font)(resources.GetObject("labelTime.Font")));
			this.labelTime.Image = ((System.Drawing.Image)(resources.GetObject("labelTime.Image")));
			this.labelTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTime.ImageAlign")));
			this.labelTime.ImageIndex = ((int)(resources.GetObject("labelTime.ImageIndex")));
			this.labelTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTime.ImeMode")));
			this.labelTime.Location = ((System.Drawing.Point)(resources.GetObject("labelTime.Location")));
			this.labelTime.Name = "labelTime";
			this.labelTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTime.RightToLeft")));
			this.labelTime.Size = ((System.Drawing.Size)(resources.GetObject("labelTime.Size")));
			this.labelTime.TabIndex = ((int)(resources.GetObject("labelTime.TabIndex")));
			this.labelTime.Text = resources.GetString("labelTime.Text");
			this.labelTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTime.TextAlign")));
			this.toolTip.SetToolTip(this.labelTime, resources.GetString("labelTime.ToolTip"));
			this.labelTime.Visible = ((bool)(resources.GetObject("labelTime.Visible")));
			// 
			// oleDbConnection
			// 
			this.oleDbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=C:\\Docume" +
				"nts and Settings\\user.DOMAIN\\My Documents\\Visual Studio Projects\\CallaDex1.m" +
				"db;Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet" +
				" OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;J" +
				"et OLEDB:Database Locking Mode=0;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Gl" +
				"obal Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create Sys" +
				"tem Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don\'t Copy Locale" +
				" on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=Fa" +
				"lse";
			// 
			// dataSetInfolets
			// 
			this.dataSetInfolets.DataSetName = "DataSetInfolets";
			this.dataSetInfolets.Locale = new System.Globalization.CultureInfo("sv-SE");
			// 
			// dataSetRuleNames
			// 
			this.dataSetRuleNames.DataSetName = "DataSetRuleNames";
			this.dataSetRuleNames.Locale = new System.Globalization.CultureInfo("sv-SE");
			// 
			// oleDbDataAdapterRules
			// 
			this.oleDbDataAdapterRules.SelectCommand = this.oleDbSelectCommand2;
			this.oleDbDataAdapterRules.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											new System.Data.Common.DataTableMapping("Table", "Rules", new System.Data.Common.DataColumnMapping[] {
																																																					 new System.Data.Common.DataColumnMapping("Name", "Name"),
																																																					 new System.Data.Common.DataColumnMapping("RuleID", "RuleID")})});
			// 
			// oleDbSelectCommand2
			// 
			this.oleDbSelectCommand2.CommandText = "SELECT Name, RuleID FROM Rules WHERE (IsRunning = - 1) ORDER BY Name";
			this.oleDbSelectCommand2.Connection = this.oleDbConnection;
			// 
			// linkLabelWebAccount
			// 
			this.linkLabelWebAccount.AccessibleDescription = resources.GetString("linkLabelWebAccount.AccessibleDescription");
			this.linkLabelWebAccount.AccessibleName = resources.GetString("linkLabelWebAccount.AccessibleName");
			this.linkLabelWebAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("linkLabelWebAccount.Anchor")));
			this.linkLabelWebAccount.AutoSize = ((bool)(resources.GetObject("linkLabelWebAccount.AutoSize")));
			this.linkLabelWebAccount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("linkLabelWebAccount.Dock")));
			this.linkLabelWebAccount.Enabled = ((bool)(resources.GetObject("linkLabelWebAccount.Enabled")));
			this.linkLabelWebAccount.Font = ((System.Drawing.Font)(resources.GetObject("linkLabelWebAccount.Font")));
			this.linkLabelWebAccount.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelWebAccount.Image")));
			this.linkLabelWebAccount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelWebAccount.ImageAlign")));
			this.linkLabelWebAccount.ImageIndex = ((int)(resources.GetObject("linkLabelWebAccount.ImageIndex")));
			this.linkLabelWebAccount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("linkLabelWebAccount.ImeMode")));
			this.linkLabelWebAccount.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("linkLabelWebAccount.LinkArea")));
			this.linkLabelWebAccount.Location = ((System.Drawing.Point)(resources.GetObject("linkLabelWebAccount.Location")));
			this.linkLabelWebAccount.Name = "linkLabelWebAccount";
			this.linkLabelWebAccount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("linkLabelWebAccount.RightToLeft")));
			this.linkLabelWebAccount.Size = ((System.Drawing.Size)(resources.GetObject("linkLabelWebAccount.Size")));
			this.linkLabelWebAccount.TabIndex = ((int)(resources.GetObject("linkLabelWebAccount.TabIndex")));
			this.linkLabelWebAccount.TabStop = true;
			this.linkLabelWebAccount.Text = resources.GetString("linkLabelWebAccount.Text");
			this.linkLabelWebAccount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelWebAccount.TextAlign")));
			this.toolTip.SetToolTip(this.linkLabelWebAccount, resources.GetString("linkLabelWebAccount.ToolTip"));
			this.linkLabelWebAccount.Visible = ((bool)(resources.GetObject("linkLabelWebAccount.Visible")));
			this.linkLabelWebAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebAccount_LinkClicked);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.AccessibleDescription = resources.GetString("buttonRefresh.AccessibleDescription");
			this.buttonRefresh.AccessibleName = resources.GetString("buttonRefresh.AccessibleName");
			this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonRefresh.Anchor")));
			this.buttonRefresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.BackgroundImage")));
			this.buttonRefresh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonRefresh.Dock")));
			this.buttonRefresh.Enabled = ((bool)(resources.GetObject("buttonRefresh.Enabled")));
			this.buttonRefresh.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonRefresh.FlatStyle")));
			this.buttonRefresh.Font = ((System.Drawing.Font)(resources.GetObject("buttonRefresh.Font")));
			this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
			this.buttonRefresh.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRefresh.ImageAlign")));
			this.buttonRefresh.ImageIndex = ((int)(resources.GetObject("buttonRefresh.ImageIndex")));
			this.buttonRefresh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonRefresh.ImeMode")));
			this.buttonRefresh.Location = ((System.Drawing.Point)(resources.GetObject("buttonRefresh.Location")));
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonRefresh.RightToLeft")));
			this.buttonRefresh.Size = ((System.Drawing.Size)(resources.GetObject("buttonRefresh.Size")));
			this.buttonRefresh.TabIndex = ((int)(resources.GetObject("buttonRefresh.TabIndex")));
			this.buttonRefresh.Text = resources.GetString("buttonRefresh.Text");
			this.buttonRefresh.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRefresh.TextAlign")));
			this.toolTip.SetToolTip(this.buttonRefresh, resources.GetString("buttonRefresh.ToolTip"));
			this.buttonRefresh.Visible = ((bool)(resources.GetObject("buttonRefresh.Visible")));
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// timerIdle
			// 
			this.timerIdle.Enabled = true;
			this.timerIdle.Interval = 12000;
			this.timerIdle.Tick += new System.EventHandler(this.timerIdle_Tick);
			// 
			// oleDbDataAdapterAgents
			// 
			this.oleDbDataAdapterAgents.DeleteCommand = this.oleDbDeleteCommand1;
			this.oleDbDataAdapterAgents.InsertCommand = this.oleDbInsertCommand1;
			this.oleDbDataAdapterAgents.SelectCommand = this.oleDbSelectCommand3;
			this.oleDbDataAdapterAgents.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											 new System.Data.Common.DataTableMapping("Table", "Agents", new System.Data.Common.DataColumnMapping[] {
																																																				   new System.Data.Common.DataColumnMapping("AgentID", "AgentID"),
																																																				   new System.Data.Common.DataColumnMapping("Filter", "Filter"),
																																																				   new System.Data.Common.DataColumnMapping("FilterOn", "FilterOn"),
																																																				   new System.Data.Common.DataColumnMapping("Name", "Name"),
																																																				   new System.Data.Common.DataColumnMapping("Rules", "Rules")})});
			this.oleDbDataAdapterAgents.UpdateCommand = this.oleDbUpdateCommand1;
			// 
			// oleDbDeleteCommand1
			// 
			this.oleDbDeleteCommand1.CommandText = "DELETE FROM Agents WHERE (AgentID = ?) AND (Filter = ? OR ? IS NULL AND Filter I" +
				"S NULL) AND (FilterOn = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL)";
			this.oleDbDeleteCommand1.Connection = this.oleDbConnection;
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, 0, 0, "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, 0, 0, "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, 0, 0, "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, 0, 0, "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, 0, 0, "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, 0, 0, "Name", System.Data.DataRowVersion.Original, null));
			// 
			// oleDbInsertCommand1
			// 
			this.oleDbInsertCommand1.CommandText = "INSERT INTO Agents(Filter, FilterOn, Name, Rules) VALUES (?, ?, ?, ?)";
			this.oleDbInsertCommand1.Connection = this.oleDbConnection;
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			// 
			// oleDbSelectCommand3
			// 
			this.oleDbSelectCommand3.CommandText = "SELECT AgentID, Filter, FilterOn, Name, Rules FROM Agents ORDER BY Name";
			this.oleDbSelectCommand3.Connection = this.oleDbConnection;
			// 
			// oleDbUpdateCommand1
			// 
			this.oleDbUpdateCommand1.CommandText = @"UPDATE Agents SET Filter = ?, FilterOn = ?, Name = ?, Rules = ? WHERE (AgentID = ?) AND (Filter = ? OR ? IS NULL AND Filter IS NULL) AND (FilterOn = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL)";
			this.oleDbUpdateCommand1.Connection = this.oleDbConnection;
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, 0, 0, "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, 0, 0, "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, 0, 0, "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, 0, 0, "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, 0, 0, "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, 0, 0, "Name", System.Data.DataRowVersion.Original, null));
			// 
			// dataSetAgents
			// 
			this.dataSetAgents.DataSetName = "DataSetAgents";
			this.dataSetAgents.Locale = new System.Globalization.CultureInfo("sv-SE");
			// 
			// tabControlAgents
			// 
			this.tabControlAgents.AccessibleDescription = resources.GetString("tabControlAgents.AccessibleDescription");
			this.tabControlAgents.AccessibleName = resources.GetString("tabControlAgents.AccessibleName");
			this.tabControlAgents.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlAgents.Alignment")));
			this.tabControlAgents.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlAgents.Anchor")));
			this.tabControlAgents.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlAgents.Appearance")));
			this.tabControlAgents.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlAgents.BackgroundImage")));
			this.tabControlAgents.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlAgents.Dock")));
			this.tabControlAgents.Enabled = ((bool)(resources.GetObject("tabControlAgents.Enabled")));
			this.tabControlAgents.Font = ((System.Drawing.Font)(resources.GetObject("tabControlAgents.Font")));
			this.tabControlAgents.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlAgents.ImeMode")));
			this.tabControlAgents.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlAgents.ItemSize")));
			this.tabControlAgents.Location = ((System.Drawing.Point)(resources.GetObject("tabControlAgents.Location")));
			this.tabControlAgents.Name = "tabControlAgents";
			this.tabControlAgents.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlAgents.Padding")));
			this.tabControlAgents.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlAgents.RightToLeft")));
			this.tabControlAgents.SelectedIndex = 0;
			this.tabControlAgents.ShowToolTips = ((bool)(resources.GetObject("tabControlAgents.ShowToolTips")));
			this.tabControlAgents.Size = ((System.Drawing.Size)(resources.GetObject("tabControlAgents.Size")));
			this.tabControlAgents.TabIndex = ((int)(resources.GetObject("tabControlAgents.TabIndex")));
			this.tabControlAgents.Text = resources.GetString("tabControlAgents.Text");
			this.toolTip.SetToolTip(this.tabControlAgents, resources.GetString("tabControlAgents.ToolTip"));
			this.tabControlAgents.Visible = ((bool)(resources.GetObject("tabControlAgents.Visible")));
			this.tabControlAgents.SelectedIndexChanged += new System.EventHandler(this.tabControlAgents_SelectedIndexChanged);
			// 
			// labelShowAll
			// 
			this.labelShowAll.AccessibleDescription = resources.GetString("labelShowAll.AccessibleDescription");
			this.labelShowAll.AccessibleName = resources.GetString("labelShowAll.AccessibleName");
			this.labelShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelShowAll.Anchor")));
			this.labelShowAll.AutoSize = ((bool)(resources.GetObject("labelShowAll.AutoSize")));
			this.labelShowAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelShowAll.Dock")));
			this.labelShowAll.Enabled = ((bool)(resources.GetObject("labelShowAll.Enabled")));
			this.labelShowAll.Font = ((System.Drawing.Font)(resources.GetObject("labelShowAll.Font")));
			this.labelShowAll.Image = ((System.Drawing.Image)(resources.GetObject("labelShowAll.Image")));
			this.labelShowAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelShowAll.ImageAlign")));
			this.labelShowAll.ImageIndex = ((int)(resources.GetObject("labelShowAll.ImageIndex")));
			this.labelShowAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelShowAll.ImeMode")));
			this.labelShowAll.Location = ((System.Drawing.Point)(resources.GetObject("labelShowAll.Location")));
			this.labelShowAll.Name = "labelShowAll";
			this.labelShowAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelShowAll.RightToLeft")));
			this.labelShowAll.Size = ((System.Drawing.Size)(resources.GetObject("labelShowAll.Size")));
			this.labelShowAll.TabIndex = ((int)(resources.GetObject("labelShowAll.TabIndex")));
			this.labelShowAll.Text = resources.GetString("labelShowAll.Text");
			this.labelShowAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelShowAll.TextAlign")));
			this.toolTip.SetToolTip(this.labelShowAll, resources.GetString("labelShowAll.ToolTip"));
			this.labelShowAll.Visible = ((bool)(resources.GetObject("labelShowAll.Visible")));
			// 
			// labelPrefix
			// 
			this.labelPrefix.AccessibleDescription = resources.GetString("labelPrefix.AccessibleDescription");
			this.labelPrefix.AccessibleName = resources.GetString("labelPrefix.AccessibleName");
			this.labelPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPrefix.Anchor")));
			this.labelPrefix.AutoSize = ((bool)(resources.GetObject("labelPrefix.AutoSize")));
			this.labelPrefix.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPrefix.Dock")));
			this.labelPrefix.Enabled = ((bool)(resources.GetObject("labelPrefix.Enabled")));
			this.labelPrefix.Font = ((System.Drawing.Font)(resources.GetObject("labelPrefix.Font")));
			this.labelPrefix.Image = ((System.Drawing.Image)(resources.GetObject("labelPrefix.Image")));
			this.labelPrefix.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPrefix.ImageAlign")));
			this.labelPrefix.ImageIndex = ((int)(resources.GetObject("labelPrefix.ImageIndex")));
			this.labelPrefix.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPrefix.ImeMode")));
			this.labelPrefix.Location = ((System.Drawing.Point)(resources.GetObject("labelPrefix.Location")));
			this.labelPrefix.Name = "labelPrefix";
			this.labelPrefix.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPrefix.RightToLeft")));
			this.labelPrefix.Size = ((System.Drawing.Size)(resources.GetObject("labelPrefix.Size")));
			this.labelPrefix.TabIndex = ((int)(resources.GetObject("labelPrefix.TabIndex")));
			this.labelPrefix.Text = resources.GetString("labelPrefix.Text");
			this.labelPrefix.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPrefix.TextAlign")));
			this.toolTip.SetToolTip(this.labelPrefix, resources.GetString("labelPrefix.ToolTip"));
			this.labelPrefix.Visible = ((bool)(resources.GetObject("labelPrefix.Visible")));
			// 
			// labelEdit
			// 
			this.labelEdit.AccessibleDescription = resources.GetString("labelEdit.AccessibleDescription");
			this.labelEdit.AccessibleName = resources.GetString("labelEdit.AccessibleName");
			this.labelEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelEdit.Anchor")));
			this.labelEdit.AutoSize = ((bool)(resources.GetObject("labelEdit.AutoSize")));
			this.labelEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelEdit.Dock")));
			this.labelEdit.Enabled = ((bool)(resources.GetObject("labelEdit.Enabled")));
			this.labelEdit.Font = ((System.Drawing.Font)(resources.GetObject("labelEdit.Font")));
			this.labelEdit.Image = ((System.Drawing.Image)(resources.GetObject("labelEdit.Image")));
			this.labelEdit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEdit.ImageAlign")));
			this.labelEdit.ImageIndex = ((int)(resources.GetObject("labelEdit.ImageIndex")));
			this.labelEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelEdit.ImeMode")));
			this.labelEdit.Location = ((System.Drawing.Point)(resources.GetObject("labelEdit.Location")));
			this.labelEdit.Name = "labelEdit";
			this.labelEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelEdit.RightToLeft")));
			this.labelEdit.Size = ((System.Drawing.Size)(resources.GetObject("labelEdit.Size")));
			this.labelEdit.TabIndex = ((int)(resources.GetObject("labelEdit.TabIndex")));
			this.labelEdit.Text = resources.GetString("labelEdit.Text");
			this.labelEdit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEdit.TextAlign")));
			this.toolTip.SetToolTip(this.labelEdit, resources.GetString("labelEdit.ToolTip"));
			this.labelEdit.Visible = ((bool)(resources.GetObject("labelEdit.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// labelMinuteAgo
			// 
			this.labelMinuteAgo.AccessibleDescription = resources.GetString("labelMinuteAgo.AccessibleDescription");
			this.labelMinuteAgo.AccessibleName = resources.GetString("labelMinuteAgo.AccessibleName");
			this.labelMinuteAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMinuteAgo.Anchor")));
			this.labelMinuteAgo.AutoSize = ((bool)(resources.GetObject("labelMinuteAgo.AutoSize")));
			this.labelMinuteAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMinuteAgo.Dock")));
			this.labelMinuteAgo.Enabled = ((bool)(resources.GetObject("labelMinuteAgo.Enabled")));
			this.labelMinuteAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelMinuteAgo.Font")));
			this.labelMinuteAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelMinuteAgo.Image")));
			this.labelMinuteAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinuteAgo.ImageAlign")));
			this.labelMinuteAgo.ImageIndex = ((int)(resources.GetObject("labelMinuteAgo.ImageIndex")));
			this.labelMinuteAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMinuteAgo.ImeMode")));
			this.labelMinuteAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelMinuteAgo.Location")));
			this.labelMinuteAgo.Name = "labelMinuteAgo";
			this.labelMinuteAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMinuteAgo.RightToLeft")));
			this.labelMinuteAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelMinuteAgo.Size")));
			this.labelMinuteAgo.TabIndex = ((int)(resources.GetObject("labelMinuteAgo.TabIndex")));
			this.labelMinuteAgo.Text = resources.GetString("labelMinuteAgo.Text");
			this.labelMinuteAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinuteAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelMinuteAgo, resources.GetString("labelMinuteAgo.ToolTip"));
			this.labelMinuteAgo.Visible = ((bool)(resources.GetObject("labelMinuteAgo.Visible")));
			// 
			// labelYesterday
			// 
			this.labelYesterday.AccessibleDescription = resources.GetString("labelYesterday.AccessibleDescription");
			this.labelYesterday.AccessibleName = resources.GetString("labelYesterday.AccessibleName");
			this.labelYesterday.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelYesterday.Anchor")));
			this.labelYesterday.AutoSize = ((bool)(resources.GetObject("labelYesterday.AutoSize")));
			this.labelYesterday.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelYesterday.Dock")));
			this.labelYesterday.Enabled = ((bool)(resources.GetObject("labelYesterday.Enabled")));
			this.labelYesterday.Font = ((System.Drawing.Font)(resources.GetObject("labelYesterday.Font")));
			this.labelYesterday.Image = ((System.Drawing.Image)(resources.GetObject("labelYesterday.Image")));
			this.labelYesterday.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelYesterday.ImageAlign")));
			this.labelYesterday.ImageIndex = ((int)(resources.GetObject("labelYesterday.ImageIndex")));
			this.labelYesterday.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelYesterday.ImeMode")));
			this.labelYesterday.Location = ((System.Drawing.Point)(resources.GetObject("labelYesterday.Location")));
			this.labelYesterday.Name = "labelYesterday";
			this.labelYesterday.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelYesterday.RightToLeft")));
			this.labelYesterday.Size = ((System.Drawing.Size)(resources.GetObject("labelYesterday.Size")));
			this.labelYesterday.TabIndex = ((int)(resources.GetObject("labelYesterday.TabIndex")));
			this.labelYesterday.Text = resources.GetString("labelYesterday.Text");
			this.labelYesterday.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelYesterday.TextAlign")));
			this.toolTip.SetToolTip(this.labelYesterday, resources.GetString("labelYesterday.ToolTip"));
			this.labelYesterday.Visible = ((bool)(resources.GetObject("labelYesterday.Visible")));
			// 
			// labelHoursAgo
			// 
			this.labelHoursAgo.AccessibleDescription = resources.GetString("labelHoursAgo.AccessibleDescription");
			this.labelHoursAgo.AccessibleName = resources.GetString("labelHoursAgo.AccessibleName");
			this.labelHoursAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelHoursAgo.Anchor")));
			this.labelHoursAgo.AutoSize = ((bool)(resources.GetObject("labelHoursAgo.AutoSize")));
			this.labelHoursAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelHoursAgo.Dock")));
			this.labelHoursAgo.Enabled = ((bool)(resources.GetObject("labelHoursAgo.Enabled")));
			this.labelHoursAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelHoursAgo.Font")));
			this.labelHoursAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelHoursAgo.Image")));
			this.labelHoursAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHoursAgo.ImageAlign")));
			this.labelHoursAgo.ImageIndex = ((int)(resources.GetObject("labelHoursAgo.ImageIndex")));
			this.labelHoursAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelHoursAgo.ImeMode")));
			this.labelHoursAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelHoursAgo.Location")));
			this.labelHoursAgo.Name = "labelHoursAgo";
			this.labelHoursAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelHoursAgo.RightToLeft")));
			this.labelHoursAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelHoursAgo.Size")));
			this.labelHoursAgo.TabIndex = ((int)(resources.GetObject("labelHoursAgo.TabIndex")));
			this.labelHoursAgo.Text = resources.GetString("labelHoursAgo.Text");
			this.labelHoursAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHoursAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelHoursAgo, resources.GetString("labelHoursAgo.ToolTip"));
			this.labelHoursAgo.Visible = ((bool)(resources.GetObject("labelHoursAgo.Visible")));
			// 
			// labelMinutesAgo
			// 
			this.labelMinutesAgo.AccessibleDescription = resources.GetString("labelMinutesAgo.AccessibleDescription");
			this.labelMinutesAgo.AccessibleName = resources.GetString("labelMinutesAgo.AccessibleName");
			this.labelMinutesAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMinutesAgo.Anchor")));
			this.labelMinutesAgo.AutoSize = ((bool)(resources.GetObject("labelMinutesAgo.AutoSize")));
			this.labelMinutesAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMinutesAgo.Dock")));
			this.labelMinutesAgo.Enabled = ((bool)(resources.GetObject("labelMinutesAgo.Enabled")));
			this.labelMinutesAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelMinutesAgo.Font")));
			this.labelMinutesAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelMinutesAgo.Image")));
			this.labelMinutesAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinutesAgo.ImageAlign")));
			this.labelMinutesAgo.ImageIndex = ((int)(resources.GetObject("labelMinutesAgo.ImageIndex")));
			this.labelMinutesAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMinutesAgo.ImeMode")));
			this.labelMinutesAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelMinutesAgo.Location")));
			this.labelMinutesAgo.Name = "labelMinutesAgo";
			this.labelMinutesAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMinutesAgo.RightToLeft")));
			this.labelMinutesAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelMinutesAgo.Size")));
			this.labelMinutesAgo.TabIndex = ((int)(resources.GetObject("labelMinutesAgo.TabIndex")));
			this.labelMinutesAgo.Text = resources.GetString("labelMinutesAgo.Text");
			this.labelMinutesAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinutesAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelMinutesAgo, resources.GetString("labelMinutesAgo.ToolTip"));
			this.labelMinutesAgo.Visible = ((bool)(resources.GetObject("labelMinutesAgo.Visible")));
			// 
			// labelDaysAgo
			// 
			this.labelDaysAgo.AccessibleDescription = resources.GetString("labelDaysAgo.AccessibleDescription");
			this.labelDaysAgo.AccessibleName = resources.GetString("labelDaysAgo.AccessibleName");
			this.labelDaysAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDaysAgo.Anchor")));
			this.labelDaysAgo.AutoSize = ((bool)(resources.GetObject("labelDaysAgo.AutoSize")));
			this.labelDaysAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDaysAgo.Dock")));
			this.labelDaysAgo.Enabled = ((bool)(resources.GetObject("labelDaysAgo.Enabled")));
			this.labelDaysAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelDaysAgo.Font")));
			this.labelDaysAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelDaysAgo.Image")));
			this.labelDaysAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDaysAgo.ImageAlign")));
			this.labelDaysAgo.ImageIndex = ((int)(resources.GetObject("labelDaysAgo.ImageIndex")));
			this.labelDaysAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDaysAgo.ImeMode")));
			this.labelDaysAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelDaysAgo.Location")));
			this.labelDaysAgo.Name = "labelDaysAgo";
			this.labelDaysAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDaysAgo.RightToLeft")));
			this.labelDaysAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelDaysAgo.Size")));
			this.labelDaysAgo.TabIndex = ((int)(resources.GetObject("labelDaysAgo.TabIndex")));
			this.labelDaysAgo.Text = resources.GetString("labelDaysAgo.Text");
			this.labelDaysAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDaysAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelDaysAgo, resources.GetString("labelDaysAgo.ToolTip"));
			this.labelDaysAgo.Visible = ((bool)(resources.GetObject("labelDaysAgo.Visible")));
			// 
			// labelDayAgo
			// 
			this.labelDayAgo.AccessibleDescription = resources.GetString("labelDayAgo.AccessibleDescription");
			this.labelDayAgo.AccessibleName = resources.GetString("labelDayAgo.AccessibleName");
			this.labelDayAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDayAgo.Anchor")));
			this.labelDayAgo.AutoSize = ((bool)(resources.GetObject("labelDayAgo.AutoSize")));
			this.labelDayAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDayAgo.Dock")));
			this.labelDayAgo.Enabled = ((bool)(resources.GetObject("labelDayAgo.Enabled")));
			this.labelDayAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelDayAgo.Font")));
			this.labelDayAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelDayAgo.Image")));
			this.labelDayAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDayAgo.ImageAlign")));
			this.labelDayAgo.ImageIndex = ((int)(resources.GetObject("labelDayAgo.ImageIndex")));
			this.labelDayAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDayAgo.ImeMode")));
			this.labelDayAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelDayAgo.Location")));
			this.labelDayAgo.Name = "labelDayAgo";
			this.labelDayAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDayAgo.RightToLeft")));
			this.labelDayAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelDayAgo.Size")));
			this.labelDayAgo.TabIndex = ((int)(resources.GetObject("labelDayAgo.TabIndex")));
			this.labelDayAgo.Text = resources.GetString("labelDayAgo.Text");
			this.labelDayAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDayAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelDayAgo, resources.GetString("labelDayAgo.ToolTip"));
			this.labelDayAgo.Visible = ((bool)(resources.GetObject("labelDayAgo.Visible")));
			// 
			// labelHourAgo
			// 
			this.labelHourAgo.AccessibleDescription = resources.GetString("labelHourAgo.AccessibleDescription");
			this.labelHourAgo.AccessibleName = resources.GetString("labelHourAgo.AccessibleName");
			this.labelHourAgo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelHourAgo.Anchor")));
			this.labelHourAgo.AutoSize = ((bool)(resources.GetObject("labelHourAgo.AutoSize")));
			this.labelHourAgo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelHourAgo.Dock")));
			this.labelHourAgo.Enabled = ((bool)(resources.GetObject("labelHourAgo.Enabled")));
			this.labelHourAgo.Font = ((System.Drawing.Font)(resources.GetObject("labelHourAgo.Font")));
			this.labelHourAgo.Image = ((System.Drawing.Image)(resources.GetObject("labelHourAgo.Image")));
			this.labelHourAgo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHourAgo.ImageAlign")));
			this.labelHourAgo.ImageIndex = ((int)(resources.GetObject("labelHourAgo.ImageIndex")));
			this.labelHourAgo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelHourAgo.ImeMode")));
			this.labelHourAgo.Location = ((System.Drawing.Point)(resources.GetObject("labelHourAgo.Location")));
			this.labelHourAgo.Name = "labelHourAgo";
			this.labelHourAgo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelHourAgo.RightToLeft")));
			this.labelHourAgo.Size = ((System.Drawing.Size)(resources.GetObject("labelHourAgo.Size")));
			this.labelHourAgo.TabIndex = ((int)(resources.GetObject("labelHourAgo.TabIndex")));
			this.labelHourAgo.Text = resources.GetString("labelHourAgo.Text");
			this.labelHourAgo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHourAgo.TextAlign")));
			this.toolTip.SetToolTip(this.labelHourAgo, resources.GetString("labelHourAgo.ToolTip"));
			this.labelHourAgo.Visible = ((bool)(resources.GetObject("labelHourAgo.Visible")));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			this.label4.Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			this.toolTip.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
			this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// label5
			// 
			this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
			this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
			this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
			this.label5.Name = "label5";
			this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
			this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
			this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
			this.label5.Text = resources.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
			this.toolTip.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
			this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
			// 
			// label6
			// 
			this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
			this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
			this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
			this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
			this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
			this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
			this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.ImageAlign")));
			this.label6.ImageIndex = ((int)(resources.GetObject("label6.ImageIndex")));
			this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label6.ImeMode")));
			this.label6.Location = ((System.Drawing.Point)(resources.GetObject("label6.Location")));
			this.label6.Name = "label6";
			this.label6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label6.RightToLeft")));
			this.label6.Size = ((System.Drawing.Size)(resources.GetObject("label6.Size")));
			this.label6.TabIndex = ((int)(resources.GetObject("label6.TabIndex")));
			this.label6.Text = resources.GetString("label6.Text");
			this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.TextAlign")));
			this.toolTip.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
			this.label6.Visible = ((bool)(resources.GetObject("label6.Visible")));
			// 
			// label7
			// 
			this.label7.AccessibleDescription = resources.GetString("label7.AccessibleDescription");
			this.label7.AccessibleName = resources.GetString("label7.AccessibleName");
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label7.Anchor")));
			this.label7.AutoSize = ((bool)(resources.GetObject("label7.AutoSize")));
			this.label7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label7.Dock")));
			this.label7.Enabled = ((bool)(resources.GetObject("label7.Enabled")));
			this.label7.Font = ((System.Drawing.Font)(resources.GetObject("label7.Font")));
			this.label7.Image = ((System.Drawing.Image)(resources.GetObject("label7.Image")));
			this.label7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.ImageAlign")));
			this.label7.ImageIndex = ((int)(resources.GetObject("label7.ImageIndex")));
			this.label7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label7.ImeMode")));
			this.label7.Location = ((System.Drawing.Point)(resources.GetObject("label7.Location")));
			this.label7.Name = "label7";
			this.label7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label7.RightToLeft")));
			this.label7.Size = ((System.Drawing.Size)(resources.GetObject("label7.Size")));
			this.label7.TabIndex = ((int)(resources.GetObject("label7.TabIndex")));
			this.label7.Text = resources.GetString("label7.Text");
			this.label7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.TextAlign")));
			this.toolTip.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
			this.label7.Visible = ((bool)(resources.GetObject("label7.Visible")));
			// 
			// label8
			// 
			this.label8.AccessibleDescription = resources.GetString("label8.AccessibleDescription");
			this.label8.AccessibleName = resources.GetString("label8.AccessibleName");
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label8.Anchor")));
			this.label8.AutoSize = ((bool)(resources.GetObject("label8.AutoSize")));
			this.label8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label8.Dock")));
			this.label8.Enabled = ((bool)(resources.GetObject("label8.Enabled")));
			this.label8.Font = ((System.Drawing.Font)(resources.GetObject("label8.Font")));
			this.label8.Image = ((System.Drawing.Image)(resources.GetObject("label8.Image")));
			this.label8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.ImageAlign")));
			this.label8.ImageIndex = ((int)(resources.GetObject("label8.ImageIndex")));
			this.label8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label8.ImeMode")));
			this.label8.Location = ((System.Drawing.Point)(resources.GetObject("label8.Location")));
			this.label8.Name = "label8";
			this.label8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label8.RightToLeft")));
			this.label8.Size = ((System.Drawing.Size)(resources.GetObject("label8.Size")));
			this.label8.TabIndex = ((int)(resources.GetObject("label8.TabIndex")));
			this.label8.Text = resources.GetString("label8.Text");
			this.label8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.TextAlign")));
			this.toolTip.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
			this.label8.Visible = ((bool)(resources.GetObject("label8.Visible")));
			// 
			// statusBar
			// 
			this.statusBar.AccessibleDescription = resources.GetString("statusBar.AccessibleDescription");
			this.statusBar.AccessibleName = resources.GetString("statusBar.AccessibleName");
			this.statusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statusBar.Anchor")));
			this.statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar.BackgroundImage")));
			this.statusBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statusBar.Dock")));
			this.statusBar.Enabled = ((bool)(resources.GetObject("statusBar.Enabled")));
			this.statusBar.Font = ((System.Drawing.Font)(resources.GetObject("statusBar.Font")));
			this.statusBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statusBar.ImeMode")));
			this.statusBar.Location = ((System.Drawing.Point)(resources.GetObject("statusBar.Location")));
			this.statusBar.Name = "statusBar";
			this.statusBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statusBar.RightToLeft")));
			this.statusBar.Size = ((System.Drawing.Size)(resources.GetObject("statusBar.Size")));
			this.statusBar.TabIndex = ((int)(resources.GetObject("statusBar.TabIndex")));
			this.statusBar.Text = resources.GetString("statusBar.Text");
			this.toolTip.SetToolTip(this.statusBar, resources.GetString("statusBar.ToolTip"));
			this.statusBar.Visible = ((bool)(resources.GetObject("statusBar.Visible")));
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
			this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.Add(this.buttonHelp);
			this.groupBox1.Controls.Add(this.buttonDownload);
			this.groupBox1.Controls.Add(this.buttonEditAgents);
			this.groupBox1.Controls.Add(this.buttonSearch);
			this.groupBox1.Controls.Add(this.textBoxSearch);
			this.groupBox1.Controls.Add(this.buttonRefresh);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.labelDate);
			this.groupBox1.Controls.Add(this.labelTime);
			this.groupBox1.Controls.Add(this.tabControlAgents);
			this.groupBox1.Controls.Add(this.checkBoxAutoRefresh);
			this.groupBox1.Controls.Add(this.linkLabelWebAccount);
			this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
			this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
			this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
			this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
			this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
			this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
			this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = resources.GetString("groupBox1.Text");
			this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
			// 
			// buttonHelp
			// 
			this.buttonHelp.AccessibleDescription = resources.GetString("buttonHelp.AccessibleDescription");
			this.buttonHelp.AccessibleName = resources.GetString("buttonHelp.AccessibleName");
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHelp.Anchor")));
			this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHelp.BackgroundImage")));
			this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHelp.Dock")));
			this.buttonHelp.Enabled = ((bool)(resources.GetObject("buttonHelp.Enabled")));
			this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHelp.FlatStyle")));
			this.buttonHelp.Font = ((System.Drawing.Font)(resources.GetObject("buttonHelp.Font")));
			this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
			this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.ImageAlign")));
			this.buttonHelp.ImageIndex = ((int)(resources.GetObject("buttonHelp.ImageIndex")));
			this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHelp.ImeMode")));
			this.buttonHelp.Location = ((System.Drawing.Point)(resources.GetObject("buttonHelp.Location")));
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHelp.RightToLeft")));
			this.buttonHelp.Size = ((System.Drawing.Size)(resources.GetObject("buttonHelp.Size")));
			this.buttonHelp.TabIndex = ((int)(resources.GetObject("buttonHelp.TabIndex")));
			this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
			this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
			this.toolTip.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
			this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonDownload
			// 
			this.buttonDownload.AccessibleDescription = resources.GetString("buttonDownload.AccessibleDescription");
			this.buttonDownload.AccessibleName = resources.GetString("buttonDownload.AccessibleName");
			this.buttonDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDownload.Anchor")));
			this.buttonDownload.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDownload.BackgroundImage")));
			this.buttonDownload.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDownload.Dock")));
			this.buttonDownload.Enabled = ((bool)(resources.GetObject("buttonDownload.Enabled")));
			this.buttonDownload.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDownload.FlatStyle")));
			this.buttonDownload.Font = ((System.Drawing.Font)(resources.GetObject("buttonDownload.Font")));
			this.buttonDownload.Image = ((System.Drawing.Image)(resources.GetObject("buttonDownload.Image")));
			this.buttonDownload.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDownload.ImageAlign")));
			this.buttonDownload.ImageIndex = ((int)(resources.GetObject("buttonDownload.ImageIndex")));
			this.buttonDownload.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDownload.ImeMode")));
			this.buttonDownload.Location = ((System.Drawing.Point)(resources.GetObject("buttonDownload.Location")));
			this.buttonDownload.Name = "buttonDownload";
			this.buttonDownload.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDownload.RightToLeft")));
			this.buttonDownload.Size = ((System.Drawing.Size)(resources.GetObject("buttonDownload.Size")));
			this.buttonDownload.TabIndex = ((int)(resources.GetObject("buttonDownload.TabIndex")));
			this.buttonDownload.Text = resources.GetString("buttonDownload.Text");
			this.buttonDownload.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDownload.TextAlign")));
			this.toolTip.SetToolTip(this.buttonDownload, resources.GetString("buttonDownload.ToolTip"));
			this.buttonDownload.Visible = ((bool)(resources.GetObject("buttonDownload.Visible")));
			this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
			// 
			// buttonEditAgents
			// 
			this.buttonEditAgents.AccessibleDescription = resources.GetString("buttonEditAgents.AccessibleDescription");
			this.buttonEditAgents.AccessibleName = resources.GetString("buttonEditAgents.AccessibleName");
			this.buttonEditAgents.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonEditAgents.Anchor")));
			this.buttonEditAgents.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonEditAgents.BackgroundImage")));
			this.buttonEditAgents.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonEditAgents.Dock")));
			this.buttonEditAgents.Enabled = ((bool)(resources.GetObject("buttonEditAgents.Enabled")));
			this.buttonEditAgents.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonEditAgents.FlatStyle")));
			this.buttonEditAgents.Font = ((System.Drawing.Font)(resources.GetObject("buttonEditAgents.Font")));
			this.buttonEditAgents.Image = ((System.Drawing.Image)(resources.GetObject("buttonEditAgents.Image")));
			this.buttonEditAgents.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEditAgents.ImageAlign")));
			this.buttonEditAgents.ImageIndex = ((int)(resources.GetObject("buttonEditAgents.ImageIndex")));
			this.buttonEditAgents.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonEditAgents.ImeMode")));
			this.buttonEditAgents.Location = ((System.Drawing.Point)(resources.GetObject("buttonEditAgents.Location")));
			this.buttonEditAgents.Name = "buttonEditAgents";
			this.buttonEditAgents.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonEditAgents.RightToLeft")));
			this.buttonEditAgents.Size = ((System.Drawing.Size)(resources.GetObject("buttonEditAgents.Size")));
			this.buttonEditAgents.TabIndex = ((int)(resources.GetObject("buttonEditAgents.TabIndex")));
			this.buttonEditAgents.Text = resources.GetString("buttonEditAgents.Text");
			this.buttonEditAgents.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEditAgents.TextAlign")));
			this.toolTip.SetToolTip(this.buttonEditAgents, resources.GetString("buttonEditAgents.ToolTip"));
			this.buttonEditAgents.Visible = ((bool)(resources.GetObject("buttonEditAgents.Visible")));
			this.buttonEditAgents.Click += new System.EventHandler(this.buttonEditAgents_Click);
			// 
			// buttonSearch
			// 
			this.buttonSearch.AccessibleDescription = resources.GetString("buttonSearch.AccessibleDescription");
			this.buttonSearch.AccessibleName = resources.GetString("buttonSearch.AccessibleName");
			this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonSearch.Anchor")));
			this.buttonSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonSearch.BackgroundImage")));
			this.buttonSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonSearch.Dock")));
			this.buttonSearch.Enabled = ((bool)(resources.GetObject("buttonSearch.Enabled")));
			this.buttonSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonSearch.FlatStyle")));
			this.buttonSearch.Font = ((System.Drawing.Font)(resources.GetObject("buttonSearch.Font")));
			this.buttonSearch.Image = ((System.Drawing.Image)(resources.GetObject("buttonSearch.Image")));
			this.buttonSearch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonSearch.ImageAlign")));
			this.buttonSearch.ImageIndex = ((int)(resources.GetObject("buttonSearch.ImageIndex")));
			this.buttonSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonSearch.ImeMode")));
			this.buttonSearch.Location = ((System.Drawing.Point)(resources.GetObject("buttonSearch.Location")));
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonSearch.RightToLeft")));
			this.buttonSearch.Size = ((System.Drawing.Size)(resources.GetObject("buttonSearch.Size")));
			this.buttonSearch.TabIndex = ((int)(resources.GetObject("buttonSearch.TabIndex")));
			this.buttonSearch.Text = resources.GetString("buttonSearch.Text");
			this.buttonSearch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonSearch.TextAlign")));
			this.toolTip.SetToolTip(this.buttonSearch, resources.GetString("buttonSearch.ToolTip"));
			this.buttonSearch.Visible = ((bool)(resources.GetObject("buttonSearch.Visible")));
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.AccessibleDescription = resources.GetString("textBoxSearch.AccessibleDescription");
			this.textBoxSearch.AccessibleName = resources.GetString("textBoxSearch.AccessibleName");
			this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxSearch.Anchor")));
			this.textBoxSearch.AutoSize = ((bool)(resources.GetObject("textBoxSearch.AutoSize")));
			this.textBoxSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxSearch.BackgroundImage")));
			this.textBoxSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxSearch.Dock")));
			this.textBoxSearch.Enabled = ((bool)(resources.GetObject("textBoxSearch.Enabled")));
			this.textBoxSearch.Font = ((System.Drawing.Font)(resources.GetObject("textBoxSearch.Font")));
			this.textBoxSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxSearch.ImeMode")));
			this.textBoxSearch.Location = ((System.Drawing.Point)(resources.GetObject("textBoxSearch.Location")));
			this.textBoxSearch.MaxLength = ((int)(resources.GetObject("textBoxSearch.MaxLength")));
			this.textBoxSearch.Multiline = ((bool)(resources.GetObject("textBoxSearch.Multiline")));
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.PasswordChar = ((char)(resources.GetObject("textBoxSearch.PasswordChar")));
			this.textBoxSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxSearch.RightToLeft")));
			this.textBoxSearch.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxSearch.ScrollBars")));
			this.textBoxSearch.Size = ((System.Drawing.Size)(resources.GetObject("textBoxSearch.Size")));
			this.textBoxSearch.TabIndex = ((int)(resources.GetObject("textBoxSearch.TabIndex")));
			this.textBoxSearch.Text = resources.GetString("textBoxSearch.Text");
			this.textBoxSearch.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxSearch.TextAlign")));
			this.toolTip.SetToolTip(this.textBoxSearch, resources.GetString("textBoxSearch.ToolTip"));
			this.textBoxSearch.Visible = ((bool)(resources.GetObject("textBoxSearch.Visible")));
			this.textBoxSearch.WordWrap = ((bool)(resources.GetObject("textBoxSearch.WordWrap")));
			this.textBoxSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxSearch_MouseDown);
			this.textBoxSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSearch_KeyUp);
			// 
			// checkBoxAutoRefresh
			// 
			this.checkBoxAutoRefresh.AccessibleDescription = resources.GetString("checkBoxAutoRefresh.AccessibleDescription");
			this.checkBoxAutoRefresh.AccessibleName = resources.GetString("checkBoxAutoRefresh.AccessibleName");
			this.checkBoxAutoRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxAutoRefresh.Anchor")));
			this.checkBoxAutoRefresh.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxAutoRefresh.Appearance")));
			this.checkBoxAutoRefresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxAutoRefresh.BackgroundImage")));
			this.checkBoxAutoRefresh.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRefresh.CheckAlign")));
			this.checkBoxAutoRefresh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxAutoRefresh.Dock")));
			this.checkBoxAutoRefresh.Enabled = ((bool)(resources.GetObject("checkBoxAutoRefresh.Enabled")));
			this.checkBoxAutoRefresh.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxAutoRefresh.FlatStyle")));
			this.checkBoxAutoRefresh.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxAutoRefresh.Font")));
			this.checkBoxAutoRefresh.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxAutoRefresh.Image")));
			this.checkBoxAutoRefresh.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRefresh.ImageAlign")));
			this.checkBoxAutoRefresh.ImageIndex = ((int)(resources.GetObject("checkBoxAutoRefresh.ImageIndex")));
			this.checkBoxAutoRefresh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxAutoRefresh.ImeMode")));
			this.checkBoxAutoRefresh.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxAutoRefresh.Location")));
			this.checkBoxAutoRefresh.Name = "checkBoxAutoRefresh";
			this.checkBoxAutoRefresh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxAutoRefresh.RightToLeft")));
			this.checkBoxAutoRefresh.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxAutoRefresh.Size")));
			this.checkBoxAutoRefresh.TabIndex = ((int)(resources.GetObject("checkBoxAutoRefresh.TabIndex")));
			this.checkBoxAutoRefresh.Text = resources.GetString("checkBoxAutoRefresh.Text");
			this.checkBoxAutoRefresh.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRefresh.TextAlign")));
			this.toolTip.SetToolTip(this.checkBoxAutoRefresh, resources.GetString("checkBoxAutoRefresh.ToolTip"));
			this.checkBoxAutoRefresh.Visible = ((bool)(resources.GetObject("checkBoxAutoRefresh.Visible")));
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.AccessibleDescription = resources.GetString("axWebBrowser1.AccessibleDescription");
			this.axWebBrowser1.AccessibleName = resources.GetString("axWebBrowser1.AccessibleName");
			this.axWebBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("axWebBrowser1.Anchor")));
			this.axWebBrowser1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("axWebBrowser1.BackgroundImage")));
			this.axWebBrowser1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("axWebBrowser1.Dock")));
			this.axWebBrowser1.Enabled = ((bool)(resources.GetObject("axWebBrowser1.Enabled")));
			this.axWebBrowser1.Font = ((System.Drawing.Font)(resources.GetObject("axWebBrowser1.Font")));
			this.axWebBrowser1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("axWebBrowser1.ImeMode")));
			this.axWebBrowser1.Location = ((System.Drawing.Point)(resources.GetObject("axWebBrowser1.Location")));
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.RightToLeft = ((bool)(resources.GetObject("axWebBrowser1.RightToLeft")));
			this.axWebBrowser1.Size = ((System.Drawing.Size)(resources.GetObject("axWebBrowser1.Size")));
			this.axWebBrowser1.TabIndex = ((int)(resources.GetObject("axWebBrowser1.TabIndex")));
			this.axWebBrowser1.Text = resources.GetString("axWebBrowser1.Text");
			this.toolTip.SetToolTip(this.axWebBrowser1, resources.GetString("axWebBrowser1.ToolTip"));
			this.axWebBrowser1.Visible = ((bool)(resources.GetObject("axWebBrowser1.Visible")));
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemEdit,
																					  this.menuItemView,
																					  this.menuItemTools,
																					  this.menuItemAgents,
																					  this.menuItem1});
			this.mainMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu1.RightToLeft")));
			// 
			// menuItemFile
			// 
			this.menuItemFile.Enabled = ((bool)(resources.GetObject("menuItemFile.Enabled")));
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemSave,
																						 this.menuItemPrint,
																						 this.menuItemSend,
																						 this.menuItemClose});
			this.menuItemFile.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFile.Shortcut")));
			this.menuItemFile.ShowShortcut = ((bool)(resources.GetObject("menuItemFile.ShowShortcut")));
			this.menuItemFile.Text = resources.GetString("menuItemFile.Text");
			this.menuItemFile.Visible = ((bool)(resources.GetObject("menuItemFile.Visible")));
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = ((bool)(resources.GetObject("menuItemSave.Enabled")));
			this.menuItemSave.Index = 0;
			this.menuItemSave.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSave.Shortcut")));
			this.menuItemSave.ShowShortcut = ((bool)(resources.GetObject("menuItemSave.ShowShortcut")));
			this.menuItemSave.Text = resources.GetString("menuItemSave.Text");
			this.menuItemSave.Visible = ((bool)(resources.GetObject("menuItemSave.Visible")));
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Enabled = ((bool)(resources.GetObject("menuItemPrint.Enabled")));
			this.menuItemPrint.Index = 1;
			this.menuItemPrint.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPrint.Shortcut")));
			this.menuItemPrint.ShowShortcut = ((bool)(resources.GetObject("menuItemPrint.ShowShortcut")));
			this.menuItemPrint.Text = resources.GetString("menuItemPrint.Text");
			this.menuItemPrint.Visible = ((bool)(resources.GetObject("menuItemPrint.Visible")));
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemSend
			// 
			this.menuItemSend.Enabled = ((bool)(resources.GetObject("menuItemSend.Enabled")));
			this.menuItemSend.Index = 2;
			this.menuItemSend.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSend.Shortcut")));
			this.menuItemSend.ShowShortcut = ((bool)(resources.GetObject("menuItemSend.ShowShortcut")));
			this.menuItemSend.Text = resources.GetString("menuItemSend.Text");
			this.menuItemSend.Visible = ((bool)(resources.GetObject("menuItemSend.Visible")));
			this.menuItemSend.Click += new System.EventHandler(this.menuItemSend_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Enabled = ((bool)(resources.GetObject("menuItemClose.Enabled")));
			this.menuItemClose.Index = 3;
			this.menuItemClose.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemClose.Shortcut")));
			this.menuItemClose.ShowShortcut = ((bool)(resources.GetObject("menuItemClose.ShowShortcut")));
			this.menuItemClose.Text = resources.GetString("menuItemClose.Text");
			this.menuItemClose.Visible = ((bool)(resources.GetObject("menuItemClose.Visible")));
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Enabled = ((bool)(resources.GetObject("menuItemEdit.Enabled")));
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemEditAgents});
			this.menuItemEdit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemEdit.Shortcut")));
			this.menuItemEdit.ShowShortcut = ((bool)(resources.GetObject("menuItemEdit.ShowShortcut")));
			this.menuItemEdit.Text = resources.GetString("menuItemEdit.Text");
			this.menuItemEdit.Visible = ((bool)(resources.GetObject("menuItemEdit.Visible")));
			// 
			// menuItemEditAgents
			// 
			this.menuItemEditAgents.Enabled = ((bool)(resources.GetObject("menuItemEditAgents.Enabled")));
			this.menuItemEditAgents.Index = 0;
			this.menuItemEditAgents.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemEditAgents.Shortcut")));
			this.menuItemEditAgents.ShowShortcut = ((bool)(resources.GetObject("menuItemEditAgents.ShowShortcut")));
			this.menuItemEditAgents.Text = resources.GetString("menuItemEditAgents.Text");
			this.menuItemEditAgents.Visible = ((bool)(resources.GetObject("menuItemEditAgents.Visible")));
			this.menuItemEditAgents.Click += new System.EventHandler(this.menuItemAgents_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Enabled = ((bool)(resources.GetObject("menuItemView.Enabled")));
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemRefresh,
																						 this.menuItemAutoRefresh});
			this.menuItemView.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemView.Shortcut")));
			this.menuItemView.ShowShortcut = ((bool)(resources.GetObject("menuItemView.ShowShortcut")));
			this.menuItemView.Text = resources.GetString("menuItemView.Text");
			this.menuItemView.Visible = ((bool)(resources.GetObject("menuItemView.Visible")));
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Enabled = ((bool)(resources.GetObject("menuItemRefresh.Enabled")));
			this.menuItemRefresh.Index = 0;
			this.menuItemRefresh.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRefresh.Shortcut")));
			this.menuItemRefresh.ShowShortcut = ((bool)(resources.GetObject("menuItemRefresh.ShowShortcut")));
			this.menuItemRefresh.Text = resources.GetString("menuItemRefresh.Text");
			this.menuItemRefresh.Visible = ((bool)(resources.GetObject("menuItemRefresh.Visible")));
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// menuItemAutoRefresh
			// 
			this.menuItemAutoRefresh.Enabled = ((bool)(resources.GetObject("menuItemAutoRefresh.Enabled")));
			this.menuItemAutoRefresh.Index = 1;
			this.menuItemAutoRefresh.RadioCheck = true;
			this.menuItemAutoRefresh.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAutoRefresh.Shortcut")));
			this.menuItemAutoRefresh.ShowShortcut = ((bool)(resources.GetObject("menuItemAutoRefresh.ShowShortcut")));
			this.menuItemAutoRefresh.Text = resources.GetString("menuItemAutoRefresh.Text");
			this.menuItemAutoRefresh.Visible = ((bool)(resources.GetObject("menuItemAutoRefresh.Visible")));
			this.menuItemAutoRefresh.Click += new System.EventHandler(this.menuItemAutoRefresh_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Enabled = ((bool)(resources.GetObject("menuItemTools.Enabled")));
			this.menuItemTools.Index = 3;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemNewSource,
																						  this.menuItemEditSources,
																						  this.menuItemDownloadSources,
																						  this.menuItem3,
																						  this.menuItemNewFolder,
																						  this.menuItemEditFolders,
																						  this.menuItem2,
																						  this.menuItemOptions});
			this.menuItemTools.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemTools.Shortcut")));
			this.menuItemTools.ShowShortcut = ((bool)(resources.GetObject("menuItemTools.ShowShortcut")));
			this.menuItemTools.Text = resources.GetString("menuItemTools.Text");
			this.menuItemTools.Visible = ((bool)(resources.GetObject("menuItemTools.Visible")));
			// 
			// menuItemNewSource
			// 
			this.menuItemNewSource.Enabled = ((bool)(resources.GetObject("menuItemNewSource.Enabled")));
			this.menuItemNewSource.Index = 0;
			this.menuItemNewSource.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemNewSource.Shortcut")));
			this.menuItemNewSource.ShowShortcut = ((bool)(resources.GetObject("menuItemNewSource.ShowShortcut")));
			this.menuItemNewSource.Text = resources.GetString("menuItemNewSource.Text");
			this.menuItemNewSource.Visible = ((bool)(resources.GetObject("menuItemNewSource.Visible")));
			this.menuItemNewSource.Click += new System.EventHandler(this.menuItemSourcesCreate_Click);
			// 
			// menuItemEditSources
			// 
			this.menuItemEditSources.Enabled = ((bool)(resources.GetObject("menuItemEditSources.Enabled")));
			this.menuItemEditSources.Index = 1;
			this.menuItemEditSources.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemEditSources.Shortcut")));
			this.menuItemEditSources.ShowShortcut = ((bool)(resources.GetObject("menuItemEditSources.ShowShortcut")));
			this.menuItemEditSources.Text = resources.GetString("menuItemEditSources.Text");
			this.menuItemEditSources.Visible = ((bool)(resources.GetObject("menuItemEditSources.Visible")));
			this.menuItemEditSources.Click += new System.EventHandler(this.menuItemEditSources_Click);
			// 
			// menuItemDownloadSources
			// 
			this.menuItemDownloadSources.Enabled = ((bool)(resources.GetObject("menuItemDownloadSources.Enabled")));
			this.menuItemDownloadSources.Index = 2;
			this.menuItemDownloadSources.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemDownloadSources.Shortcut")));
			this.menuItemDownloadSources.ShowShortcut = ((bool)(resources.GetObject("menuItemDownloadSources.ShowShortcut")));
			this.menuItemDownloadSources.Text = resources.GetString("menuItemDownloadSources.Text");
			this.menuItemDownloadSources.Visible = ((bool)(resources.GetObject("menuItemDownloadSources.Visible")));
			this.menuItemDownloadSources.Click += new System.EventHandler(this.menuItemSourcesDownload_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 3;
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			// 
			// menuItemNewFolder
			// 
			this.menuItemNewFolder.Enabled = ((bool)(resources.GetObject("menuItemNewFolder.Enabled")));
			this.menuItemNewFolder.Index = 4;
			this.menuItemNewFolder.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemNewFolder.Shortcut")));
			this.menuItemNewFolder.ShowShortcut = ((bool)(resources.GetObject("menuItemNewFolder.ShowShortcut")));
			this.menuItemNewFolder.Text = resources.GetString("menuItemNewFolder.Text");
			this.menuItemNewFolder.Visible = ((bool)(resources.GetObject("menuItemNewFolder.Visible")));
			this.menuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
			// 
			// menuItemEditFolders
			// 
			this.menuItemEditFolders.Enabled = ((bool)(resources.GetObject("menuItemEditFolders.Enabled")));
			this.menuItemEditFolders.Index = 5;
			this.menuItemEditFolders.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemEditFolders.Shortcut")));
			this.menuItemEditFolders.ShowShortcut = ((bool)(resources.GetObject("menuItemEditFolders.ShowShortcut")));
			this.menuItemEditFolders.Text = resources.GetString("menuItemEditFolders.Text");
			this.menuItemEditFolders.Visible = ((bool)(resources.GetObject("menuItemEditFolders.Visible")));
			this.menuItemEditFolders.Click += new System.EventHandler(this.menuItemEditFolders_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.Index = 6;
			this.menuItem2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcut = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Enabled = ((bool)(resources.GetObject("menuItemOptions.Enabled")));
			this.menuItemOptions.Index = 7;
			this.menuItemOptions.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptions.Shortcut")));
			this.menuItemOptions.ShowShortcut = ((bool)(resources.GetObject("menuItemOptions.ShowShortcut")));
			this.menuItemOptions.Text = resources.GetString("menuItemOptions.Text");
			this.menuItemOptions.Visible = ((bool)(resources.GetObject("menuItemOptions.Visible")));
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItemAgents
			// 
			this.menuItemAgents.Enabled = ((bool)(resources.GetObject("menuItemAgents.Enabled")));
			this.menuItemAgents.Index = 4;
			this.menuItemAgents.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemAgentsEdit});
			this.menuItemAgents.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAgents.Shortcut")));
			this.menuItemAgents.ShowShortcut = ((bool)(resources.GetObject("menuItemAgents.ShowShortcut")));
			this.menuItemAgents.Text = resources.GetString("menuItemAgents.Text");
			this.menuItemAgents.Visible = ((bool)(resources.GetObject("menuItemAgents.Visible")));
			// 
			// menuItemAgentsEdit
			// 
			this.menuItemAgentsEdit.Enabled = ((bool)(resources.GetObject("menuItemAgentsEdit.Enabled")));
			this.menuItemAgentsEdit.Index = 0;
			this.menuItemAgentsEdit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAgentsEdit.Shortcut")));
			this.menuItemAgentsEdit.ShowShortcut = ((bool)(resources.GetObject("menuItemAgentsEdit.ShowShortcut")));
			this.menuItemAgentsEdit.Text = resources.GetString("menuItemAgentsEdit.Text");
			this.menuItemAgentsEdit.Visible = ((bool)(resources.GetObject("menuItemAgentsEdit.Visible")));
			this.menuItemAgentsEdit.Click += new System.EventHandler(this.menuItemAgentsEdit_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 5;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemHelpHelp,
																					   this.menuItem4,
																					   this.menuItemHelpRSSBrowser,
																					   this.menuItemVisitUs,
																					   this.menuItem5,
																					   this.menuItemAbout});
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			// 
			// menuItemHelpHelp
			// 
			this.menuItemHelpHelp.Enabled = ((bool)(resources.GetObject("menuItemHelpHelp.Enabled")));
			this.menuItemHelpHelp.Index = 0;
			this.menuItemHelpHelp.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemHelpHelp.Shortcut")));
			this.menuItemHelpHelp.ShowShortcut = ((bool)(resources.GetObject("menuItemHelpHelp.ShowShortcut")));
			this.menuItemHelpHelp.Text = resources.GetString("menuItemHelpHelp.Text");
			this.menuItemHelpHelp.Visible = ((bool)(resources.GetObject("menuItemHelpHelp.Visible")));
			this.menuItemHelpHelp.Click += new System.EventHandler(this.menuItemUsersGuide_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = ((bool)(resources.GetObject("menuItem4.Enabled")));
			this.menuItem4.Index = 1;
			this.menuItem4.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem4.Shortcut")));
			this.menuItem4.ShowShortcut = ((bool)(resources.GetObject("menuItem4.ShowShortcut")));
			this.menuItem4.Text = resources.GetString("menuItem4.Text");
			this.menuItem4.Visible = ((bool)(resources.GetObject("menuItem4.Visible")));
			// 
			// menuItemHelpRSSBrowser
			// 
			this.menuItemHelpRSSBrowser.Enabled = ((bool)(resources.GetObject("menuItemHelpRSSBrowser.Enabled")));
			this.menuItemHelpRSSBrowser.Index = 2;
			this.menuItemHelpRSSBrowser.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemHelpRSSBrowser.Shortcut")));
			this.menuItemHelpRSSBrowser.ShowShortcut = ((bool)(resources.GetObject("menuItemHelpRSSBrowser.ShowShortcut")));
			this.menuItemHelpRSSBrowser.Text = resources.GetString("menuItemHelpRSSBrowser.Text");
			this.menuItemHelpRSSBrowser.Visible = ((bool)(resources.GetObject("menuItemHelpRSSBrowser.Visible")));
			this.menuItemHelpRSSBrowser.Click += new System.EventHandler(this.menuItemHelpRSSBrowser_Click);
			// 
			// menuItemVisitUs
			// 
			this.menuItemVisitUs.Enabled = ((bool)(resources.GetObject("menuItemVisitUs.Enabled")));
			this.menuItemVisitUs.Index = 3;
			this.menuItemVisitUs.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemVisitUs.Shortcut")));
			this.menuItemVisitUs.ShowShortcut = ((bool)(resources.GetObject("menuItemVisitUs.ShowShortcut")));
			this.menuItemVisitUs.Text = resources.GetString("menuItemVisitUs.Text");
			this.menuItemVisitUs.Visible = ((bool)(resources.GetObject("menuItemVisitUs.Visible")));
			this.menuItemVisitUs.Click += new System.EventHandler(this.menuItemVisitUs_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = ((bool)(resources.GetObject("menuItem5.Enabled")));
			this.menuItem5.Index = 4;
			this.menuItem5.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem5.Shortcut")));
			this.menuItem5.ShowShortcut = ((bool)(resources.GetObject("menuItem5.ShowShortcut")));
			this.menuItem5.Text = resources.GetString("menuItem5.Text");
			this.menuItem5.Visible = ((bool)(resources.GetObject("menuItem5.Visible")));
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Enabled = ((bool)(resources.GetObject("menuItemAbout.Enabled")));
			this.menuItemAbout.Index = 5;
			this.menuItemAbout.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAbout.Shortcut")));
			this.menuItemAbout.ShowShortcut = ((bool)(resources.GetObject("menuItemAbout.ShowShortcut")));
			this.menuItemAbout.Text = resources.GetString("menuItemAbout.Text");
			this.menuItemAbout.Visible = ((bool)(resources.GetObject("menuItemAbout.Visible")));
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// oleDbDataAdapterInfolets
			// 
			this.oleDbDataAdapterInfolets.SelectCommand = this.oleDbCommand1;
			this.oleDbDataAdapterInfolets.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											new System.Data.Common.DataTableMapping("Table", "Infolets", new System.Data.Common.DataColumnMapping[] {
																																																						new System.Data.Common.DataColumnMapping("Category", "Category"),
																																																						new System.Data.Common.DataColumnMapping("CreatedAt", "CreatedAt"),
																																																						new System.Data.Common.DataColumnMapping("FoundAt", "FoundAt"),
																																																						new System.Data.Common.DataColumnMapping("FullText", "FullText"),
																																																						new System.Data.Common.DataColumnMapping("Importance", "Importance"),
																																																						new System.Data.Common.DataColumnMapping("InfoletID", "InfoletID"),
																																																						new System.Data.Common.DataColumnMapping("RevisedAt", "RevisedAt"),
																																																						new System.Data.Common.DataColumnMapping("RuleID", "RuleID"),
																																																						new System.Data.Common.DataColumnMapping("ShortText", "ShortText"),
																																																						new System.Data.Common.DataColumnMapping("Source", "Source"),
																																																						new System.Data.Common.DataColumnMapping("Title", "Title"),
																																																						new System.Data.Common.DataColumnMapping("Unread", "Unread"),
																																																						new System.Data.Common.DataColumnMapping("Url", "Url"),
																																																						new System.Data.Common.DataColumnMapping("Name", "Name")})});
			// 
			// oleDbCommand1
			// 
			this.oleDbCommand1.CommandText = "SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullTex" +
				"t, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID," +
				" Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets." +
				"Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets" +
				".RuleID = Rules.RuleID ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
			this.oleDbCommand1.Connection = this.oleDbConnection;
			// 
			// InfoletsView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.axWebBrowser1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.labelShowAll);
			this.Controls.Add(this.labelPrefix);
			this.Controls.Add(this.labelEdit);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelMinuteAgo);
			this.Controls.Add(this.labelYesterday);
			this.Controls.Add(this.labelHoursAgo);
			this.Controls.Add(this.labelMinutesAgo);
			this.Controls.Add(this.labelDaysAgo);
			this.Controls.Add(this.labelDayAgo);
			this.Controls.Add(this.labelHourAgo);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.statusBar);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "InfoletsView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InfoletsView_Closing);
			this.Load += new System.EventHandler(this.InfoletsView_Load);
			this.Leave += new System.EventHandler(this.InfoletsView_Leave);
			this.Enter += new System.EventHandler(this.InfoletsView_Enter);
			((System.ComponentModel.ISupportInitialize)(this.dataSetInfolets)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetRuleNames)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAgents)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Opens the clicked link with the shell's default handler. Any failure to start it is
		/// swallowed, so a bad link never raises an error in the form.
		/// </summary>
		private void richTextBoxInfolets_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			try
			{
				// Hands the link text to the shell, which opens it with the registered handler.
				Process.Start(e.LinkText);
			}
			catch
			{}
		}

		/// <summary>
		/// Each window takes the first index into the saved positions and agents that no other open
		/// window holds (`slots`); it gives it back in `Closing`. A saved position is applied only
		/// if its top-left corner lies inside the primary screen's working area. `installPath`
		/// falls back to the current directory when the option is empty.
		/// </summary>
		private void InfoletsView_Load(object sender, System.EventArgs e)
		{
			BuildTimeIntervalStrings();

			// Read here and not in the constructor, so each new window picks up the current
			// option.
			installPath = InfoletNews.Options.InstallPath;

			if (installPath == "") installPath = System.IO.Directory.GetCurrentDirectory();

			bShowUrl = InfoletNews.Options.ShowUrl;

			// Takes the lowest free slot. For example, with slots {0, 2} taken, this window gets
			// slot 1.
			windowSlot = 0;
			while (slots.Contains(windowSlot)) windowSlot++;

			if (InfoletNews.Options.WindowPositions.Count > windowSlot)
			{
				int x = InfoletNews.Options.WindowPositions[windowSlot].X;
				int y = InfoletNews.Options.WindowPositions[windowSlot].Y;
				int width = InfoletNews.Options.WindowPositions[windowSlot].Width;
				int height = InfoletNews.Options.WindowPositions[windowSlot].Height;
				// Only the upper bounds are compared with the working area.
				if (x < System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
					if (y < System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
					{
						this.Left = x;
						this.Top = y;
						this.Width = width;
						this.Height = height;
					}
			}

			if (InfoletNews.Options.WindowAgents.Count > windowSlot)
			{
				currentAgent = InfoletNews.Options.WindowAgents[windowSlot];
				// Selecting a different tab here raises the tab handler, which builds that agent's
				// query and starts the render.
				tabControlAgents.SelectedIndex = GetAgentTabIndex(currentAgent);
			}

			// Selecting a saved agent tab already triggers a render through the tab handler. Tab 0
			// needs an explicit navigation, because setting the index to its current value raises
			// no change event.
			if (tabControlAgents.SelectedIndex == 0) explorer.Navigate("about:blank");

			// The slot is claimed only after setup, so a window whose load fails holds none.
			slots.Add(windowSlot);
			// After the first load, the idle timer is shortened from 12 s to 3 s.
			timerIdle.Interval = 3000;
		}

		/// <summary>
		/// Parses `"x,y,w,h;x,y,w,h"` into rectangles. An empty or blank string gives an empty
		/// array. A malformed part throws from `int.Parse` or from indexing.
		/// </summary>
		private System.Drawing.Rectangle[] GetWindowPositions(string registryString)
		{
			if (registryString.Trim().Length == 0) return new Rectangle[0];

			// Example: "0,0,800,600;50,50,640,480" gives two rectangles.
			string[] stringWindows = registryString.Split(';');
			Rectangle[] windows = new Rectangle[stringWindows.Length];

			int nWindow = 0;
			foreach (string stringWindow in stringWindows)
			{
				string[] stringParts = stringWindow.Split(',');
				// The fields are read in the order x, y, width, height.
				windows[nWindow++] = new Rectangle(int.Parse(stringParts[0]), int.Parse(stringParts[1]), int.Parse(stringParts[2]), int.Parse(stringParts[3]));
			}

			return windows;
		}

		/// <summary>
		/// Nothing is saved if any window already has this exact rectangle. Otherwise this window's
		/// slot is overwritten, or a new slot is appended when the list is shorter than
		/// `windowSlot`.
		/// </summary>
		private void UpdateWindowPosition()
		{
			// Captures the current location and size as one rectangle for comparison with the
			// saved list.
			Rectangle rectangle = new Rectangle(this.Location, this.Size);

			foreach (Rectangle r in InfoletNews.Options.WindowPositions)
			{
				if (rectangle == r) return;
			}

			if (InfoletNews.Options.WindowPositions.Count > windowSlot)
			{
				InfoletNews.Options.WindowPositions[windowSlot] = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
				InfoletNews.Options.Save();
				return;
			}

			InfoletNews.Options.WindowPositions.Add(new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
			InfoletNews.Options.Save();
		}

		/// <summary>
		/// Nothing is saved when the agent already appears in any slot. A null agent is never
		/// appended.
		/// </summary>
		private void UpdateWindowAgent()
		{
			foreach (string s in InfoletNews.Options.WindowAgents)
				if (currentAgent == s) return;

			if (InfoletNews.Options.WindowAgents.Count > windowSlot)
			{
				InfoletNews.Options.WindowAgents[windowSlot] = currentAgent;
				InfoletNews.Options.Save();
				return;
			}

			if (currentAgent != null)
			{
				InfoletNews.Options.WindowAgents.Add(currentAgent);
				InfoletNews.Options.Save();
			}
		}

		private void comboBoxFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Enter cancels the current render and redraws with whatever select text is already set.
		/// </summary>
		private void comboBoxFilter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				StopUpdateThread();
				explorer.Navigate("about:blank");
			}
		}

		private void linkLabelWebAccount_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Opens the account page in the default browser with a key from the licensing
				// class. Failures are ignored.
				Process.Start(accountUrl + "?key=" + ClientLicense.GetWebAccountKey());
			}
			catch
			{}
		}

		/// <summary>
		/// Re-renders with the current query. DocumentComplete on about:blank starts the new
		/// worker.
		/// </summary>
		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			StopUpdateThread();
			dataSetInfolets.Clear();
			explorer.Navigate("about:blank");
		}

		/// <summary>
		/// Auto-refresh fires only when a new-infolet event has set `bRefresh` since the last
		/// refresh and the menu toggle is checked.
		/// </summary>
		private void timerIdle_Tick(object sender, System.EventArgs e)
		{
			if (bRefresh && menuItemAutoRefresh.Checked)
			{
				// Cleared before the refresh, so one burst of new items causes only one redraw.
				bRefresh = false;
				StopUpdateThread();
				dataSetInfolets.Clear();
				explorer.Navigate("about:blank");
			}
		}

		private void comboBoxAgents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Builds a WHERE fragment from an agent row. `Rules` holds rule names separated by `|`,
		/// ORed together, with single quotes doubled. For example, "A|B" becomes `((Rules.Name='A')
		/// OR (Rules.Name='B'))`. The filter is ANDed in only when `FilterOn` is set and the filter
		/// text is not blank. A parse error shows a message box and keeps the rules-only clause.
		/// </summary>
		private string GetAgentWhereClause(DataSetAgents.AgentsRow row)
		{
			string rulesClause = "";
			// Each segment of the pipe-separated list becomes one name test. An empty segment
			// matches rules with an empty name.
			string[] ruleNames = row.Rules.Split('|');

			foreach (string ruleName in ruleNames)
			{
				if (rulesClause != "") rulesClause += " OR ";
				// Quotes are doubled for Jet. For example, O'Neil becomes 'O''Neil'.
				rulesClause = rulesClause + "(Rules.Name='" + ruleName.Replace("'", "''") + "')";
			}

			rulesClause = "(" + rulesClause + ")";

			if (row.FilterOn && row.Filter.Trim().Length > 0)
			{
				try
				{
					Parser.Expression exp = Parser.Parse(row.Filter);
					rulesClause = rulesClause + " AND " + Parser.BuildWhereClause(exp);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show("Agent filter error [" + ex.Message + "]", "InfoletNews", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			return rulesClause;
		}

		/// <summary>
		/// Returns the index of the tab whose text matches `agentName`. An unknown name, including
		/// null, returns 0, the "show all" tab.
		/// </summary>
		private int GetAgentTabIndex(string agentName)
		{
			// A position counter that runs alongside the tab enumeration.
			int counter = 0; 

			foreach (TabPage tab in tabControlAgents.TabPages)
			{
				if (tab.Text == agentName) return counter;
				counter++;
			}

			return 0;
		}

		/// <summary>
		/// Stores the selected agent name in the shared options and saves them. It runs each time
		/// an agent tab is chosen while agents exist.
		/// </summary>
		private void SaveCurrentAgentToRegistry()
		{
			InfoletNews.Options.CurrentAgent = currentAgent;
			InfoletNews.Options.Save();
		}

		/// <summary>
		/// The timer is stopped and the worker cancelled before positions are saved, so no refresh
		/// starts while the form closes.
		/// </summary>
		private void InfoletsView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timerIdle.Stop();

			StopUpdateThread();

			UpdateWindowPosition();

			UpdateWindowAgent();

			// Frees this window's slot so a window opened later can reuse its position and agent.
			slots.Remove(windowSlot);
		}

		/// <summary>
		/// Cancels the worker by nulling `thread` and aborting it. `InitializeInfolets` reads a
		/// null `thread` as "cancelled": it stops its read loop, skips the final paint and sets
		/// `updateAborted`. The wait is capped at 500 ms so the UI thread never blocks longer than
		/// that. The final `Reset` makes the next wait start unsignalled. Clearing
		/// `SourcesNavigation` first lets the next `about:blank` navigation rebuild the list again.
		/// </summary>
		private void StopUpdateThread()
		{
			SourcesNavigation = false;
			if (thread != null)
			{
				try
				{
					// `thread` must be nulled before `Abort`. Otherwise the worker's `finally`
					// could clear the field itself and never signal `updateAborted`.
					Thread running = thread;
					thread = null;
					running.Abort();
					// The true argument leaves the synchronization context during the wait.
					updateAborted.WaitOne(500, true);
				}
				finally
				{
					// Runs even if Abort or the wait throws, so the field is always null
					// afterwards.
					thread = null;
				}
			}
			updateAborted.Reset();
		}

		/// <summary>
		/// Refreshes the title when focus leaves the form.
		/// </summary>
		private void InfoletsView_Leave(object sender, System.EventArgs e)
		{
			UpdateDateTime();
		}

		/// <summary>
		/// Refreshes the title when focus enters the form.
		/// </summary>
		private void InfoletsView_Enter(object sender, System.EventArgs e)
		{
			UpdateDateTime();
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Tab 0 is always "show all". Tab n maps to row n−1 of the agents table. When there are no
		/// agents, tab n maps to the running rules instead, and "show all" covers only the last 2
		/// days rather than 7. Every branch ends by navigating to `about:blank`, which triggers the
		/// render.
		/// </summary>
		private void tabControlAgents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cancelled first, so no worker is running while the shared command text is rewritten.
			StopUpdateThread();

			if (dataSetAgents.Agents.Rows.Count == 0)
			{
				// The index is −1 while InitializeAgentTabs is clearing the tabs. In that case the
				// query is left unchanged.
				if (tabControlAgents.SelectedIndex >= 0)
				{
					// This path returns early, so `currentAgent` is neither updated nor saved when
					// no agents exist.
					if (tabControlAgents.SelectedIndex == 0)
					{
						DateTime dt = DateTime.Now;
						// With no agents, "show all" uses a 2-day cutoff built the same way as the
						// constructor's 7-day one.
						string dtString = dt.Subtract(TimeSpan.FromDays(2)).ToString("yyyy-MM-dd");
						oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
							"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
							"WHERE ([FoundAt]>=#" + dtString + "#) " +
							"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
					}
					else oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
							"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
							"WHERE (Rules.RuleID=" + dataSetRuleNames.Rules[tabControlAgents.SelectedIndex-1].RuleID + ") " +
							"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
				}

				// Cleared so the search box no longer shows a search that is not active.
				textBoxSearch.Text = "";
				explorer.Navigate("about:blank");
				return;
			}

			if (tabControlAgents.SelectedIndex >= 0)
			{
				if (tabControlAgents.SelectedIndex == 0)
				{
					DateTime dt = DateTime.Now;
					string dtString = dt.Subtract(TimeSpan.FromDays(7)).ToString("yyyy-MM-dd");
					oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
						"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
						"WHERE ([FoundAt]>=#" + dtString + "#) " +
						"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
				}
				else oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
						"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
						"WHERE " + GetAgentWhereClause(dataSetAgents.Agents[tabControlAgents.SelectedIndex-1]) + " " +
						"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
				
				bLoaded = true;

				textBoxSearch.Text = "";
				explorer.Navigate("about:blank");

				// Read after the navigation. SelectedTab matches SelectedIndex, which is
				// non-negative here.
				currentAgent = tabControlAgents.SelectedTab.Text;
				SaveCurrentAgentToRegistry();
			}
		}

		private void client_NewInfoletFound(Sollanor.CallaDex.Infolet infolet)
		{
			// Only sets a flag. The redraw waits for the next idle tick.
			bRefresh = true;
		}

		private void client_NewInfoletsAdded(int ruleID)
		{
			// Same flag as for a single new item.
			bRefresh = true;
		}

		/// <summary>
		/// The tab handler is detached while the index is forced to 0. Otherwise it would replace
		/// the search query with the "show all" query and start a render of its own. `Parser`
		/// syntax is tried first. If parsing fails, the search falls back to a LIKE match on title
		/// and texts, where `*` becomes `%` and quotes are doubled.
		/// </summary>
		private void Search()
		{
			StopUpdateThread();
			// The date and time labels are updated, and the title shows the search text in place
			// of the tab name.
			DateTime dateTime = DateTime.Now;
			labelDate.Text = dateTime.ToLongDateString();
			labelTime.Text = dateTime.ToShortTimeString();
			this.Text = textBoxSearch.Text + " - InfoletNews";
			
			tabControlAgents.SelectedIndexChanged -= new EventHandler(tabControlAgents_SelectedIndexChanged);
			tabControlAgents.SelectedIndex = 0;
			tabControlAgents.SelectedIndexChanged += new EventHandler(tabControlAgents_SelectedIndexChanged);

			// Prepared for the LIKE fallback. For example, net*work's becomes net%work''s, and it
			// is matched as '%net%work''s%'.
			string searchText = textBoxSearch.Text.Replace("*", "%").Replace("'", "''");

			try
			{
				// The raw text is parsed without the LIKE changes. A parse failure falls through
				// to the catch below.
				Parser.Expression exp = Parser.Parse(textBoxSearch.Text);
				string where = Parser.BuildWhereClause(exp);

				oleDbDataAdapterInfolets.SelectCommand.CommandText =	"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
					"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
					"WHERE (" + where + ") " +
					"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
			}
			catch  
			{
				oleDbDataAdapterInfolets.SelectCommand.CommandText = 
					"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 " +
					"FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID " +
					"WHERE (((Infolets.Title) Like '%" + searchText + "%') OR ((Infolets.FullText) Like '%" + searchText + "%') OR ((Infolets.ShortText) Like '%" + searchText + "%') OR ((Infolets.FullText) Like '%" + searchText + "%')) " +
					"ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
			}

			// Starts the render of the search query through DocumentComplete.
			explorer.Navigate("about:blank");
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			// Runs the same search as pressing Enter in the box.
			Search();
		}

		private void textBoxSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Searches only on Enter. Other keys just edit the text.
			if (e.KeyData == Keys.Return)
			{
				Search();
			}
		}

		/// <summary>
		/// After the dialog closes, the tabs are rebuilt and the agent the dialog reports is
		/// reselected. The reselection raises the tab handler, which reloads the list.
		/// </summary>
		private void buttonEditAgents_Click(object sender, System.EventArgs e)
		{
			// The dialog opens with the current agent passed in.
			AgentsForm agentsForm = new AgentsForm(currentAgent);
			agentsForm.ShowDialog();

			InitializeAgentTabs();

			// With no agents, only "show all" exists, so the selection is left as it is.
			if (dataSetAgents.Agents.Rows.Count == 0) return;
				tabControlAgents.SelectedIndex = GetAgentTabIndex(agentsForm.SelectedAgent);
		}

		/// <summary>
		/// Backing field for SourcesNavigation. While it is true, DocumentComplete leaves the page
		/// alone.
		/// </summary>
		private bool bSourcesNavigation = false;

		/// <summary>
		/// Set by the help and download actions and cleared by StopUpdateThread.
		/// </summary>
		private bool SourcesNavigation
		{
			get{return bSourcesNavigation;}
			set{bSourcesNavigation=value;}
		}

		/// <summary>
		/// `SourcesNavigation` is set before navigating so the `DocumentComplete` that follows does
		/// not replace the page with the infolet list.
		/// </summary>
		private void buttonDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
				SourcesNavigation = true;
				// The two-letter UI language code is appended as a query value, for example "de".
				explorer.Navigate("http://localhost/sources/default.aspx?language=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			}
			catch 
			{
				// If Navigate throws, the flag is cleared so the next about:blank navigation draws
				// the list again.
				SourcesNavigation = false;
			}
		}

		private void explorer_DocumentComplete()
		{
			
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// Set before the switch, so every branch navigates with list rendering suppressed.
			SourcesNavigation = true;
			// The help page is chosen by UI language, and any language without its own case gets
			// the default page.
			switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "sv":
					explorer.Navigate("http://product-se.example/EMAILS/konfigurera.html");
					return;
				case "de":
					explorer.Navigate("http://vendor.example/marketing/Sollanor%20CallaDex%20Benutzerhandbuch.htm");
					return;
				case "fr":
					explorer.Navigate("http://vendor.example/marketing/Sollanor%20CallaDex%20User's%20Guide.htm");
					return;
				default:
					explorer.Navigate("http://product.example/EMAILS/konfigurera.html");
					return;
			}
		}

		/// <summary>
		/// Opens the browser's print preview without a confirmation prompt.
		/// </summary>
		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			// ExecWB takes ref arguments, so a null object is passed for the unused input and
			// output.
			object missing = null;
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref missing, ref missing);
		}

		private void menuItemFind_Click(object sender, System.EventArgs e)
		{
			object missing = null;
			// Opens the browser's own find dialog on the current page.
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_FIND, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref missing, ref missing);
		}

		private void menuItemDownloadSource_Click(object sender, System.EventArgs e)
		{
			// Uses the same page and flag as the download button, but with no catch around the
			// navigation.
			SourcesNavigation = true;
			explorer.Navigate("http://localhost/sources/default.aspx?language=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
		}

		private void menuItemRSS_Click(object sender, System.EventArgs e)
		{
			// List rendering is suppressed, so the feed page stays on screen.
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/rss");
		}

		private void menuItemUsersGuide_Click(object sender, System.EventArgs e)
		{
			// Shares the language-based help page choice with the help button.
			buttonHelp_Click (sender, e);
		}

		private void menuItemSend_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			object missing = null;
			// Shows the browser's Save As dialog for the rendered page.
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_SAVEAS, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref missing, ref missing);
		}

		private void menuItemAgents_Click(object sender, System.EventArgs e)
		{
			// The same dialog-then-rebuild sequence as the edit-agents button.
			AgentsForm agentsForm = new AgentsForm(currentAgent);
			agentsForm.ShowDialog();

			InitializeAgentTabs();

			if (dataSetAgents.Agents.Rows.Count == 0) return;
			tabControlAgents.SelectedIndex = GetAgentTabIndex(agentsForm.SelectedAgent);
		}

		private void textBoxSearch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Selects the whole text on click, so typing replaces the previous search.
			textBoxSearch.SelectAll();
		}

		private void menuItemAutoRefresh_Click(object sender, System.EventArgs e)
		{
			// Toggles the check mark that timerIdle_Tick reads before auto-refreshing.
			menuItemAutoRefresh.Checked = !menuItemAutoRefresh.Checked;
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, which saves the position and agent and frees the slot.
			Close();
		}

		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			// Same steps as the refresh button.
			StopUpdateThread();
			dataSetInfolets.Clear();
			explorer.Navigate("about:blank");
		}

		private void menuItemHelpRSSBrowser_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/rss");
		}


		private void menuItemSourcesCreate_Click(object sender, System.EventArgs e)
		{
			NewSourceForm nsf = new NewSourceForm();
			// The source is added only when the dialog returns OK.
			if (nsf.ShowDialog() == DialogResult.OK)
				nsf.AddSource();
		}

		private void menuItemSourcesDownload_Click(object sender, System.EventArgs e)
		{
			// List rendering is suppressed so the sources page stays on screen.
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/PrileLin/sources/default.aspx?language=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
		}

		private void menuItemAgentsEdit_Click(object sender, System.EventArgs e)
		{
			// The same dialog-then-rebuild sequence as the edit-agents button.
			AgentsForm agentsForm = new AgentsForm(currentAgent);
			agentsForm.ShowDialog();

			InitializeAgentTabs();

			if (dataSetAgents.Agents.Rows.Count == 0) return;
				tabControlAgents.SelectedIndex = GetAgentTabIndex(agentsForm.SelectedAgent);
		}

		private void menuItemVisitUs_Click(object sender, System.EventArgs e)
		{
			// Opens the site for the UI language in the default browser.
			switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "sv":
					Process.Start("http://www.product-se.example");
					return;
				default:
					Process.Start("http://product.example");
					return;
			}
		}

		private void menuItemEditSources_Click(object sender, System.EventArgs e)
		{
			
		}

		private void menuItemEditFolders_Click(object sender, System.EventArgs e)
		{
			// Opens the agents dialog and rebuilds the tabs like the other agent menu items.
			AgentsForm agentsForm = new AgentsForm(currentAgent);
			agentsForm.ShowDialog();

			InitializeAgentTabs();

			if (dataSetAgents.Agents.Rows.Count == 0) return;
			tabControlAgents.SelectedIndex = GetAgentTabIndex(agentsForm.SelectedAgent);
		}

		private void menuItemNewFolder_Click(object sender, System.EventArgs e)
		{
			// Passes true as a second argument and then rebuilds the tabs like the other agent
			// dialogs.
			AgentsForm agentsForm = new AgentsForm(currentAgent, true);
			agentsForm.ShowDialog();

			InitializeAgentTabs();

			if (dataSetAgents.Agents.Rows.Count == 0) return;
			tabControlAgents.SelectedIndex = GetAgentTabIndex(agentsForm.SelectedAgent);
		}

		private void menuItemOptions_Click(object sender, System.EventArgs e)
		{
			// ShowUrl and the install path are read only in Load, so changes to them take effect
			// in windows opened later.
			OptionsForm options = new OptionsForm();
			options.ShowDialog();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			// Shown modally. Nothing in this window changes afterwards.
			About about = new About();
			about.ShowDialog();
		}
   }
}
