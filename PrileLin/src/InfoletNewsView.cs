/*
 * Shows one window of news items in an embedded web browser, with one tab per visible agent plus a
 * free-text search, and rebuilds the page on a worker thread. Every reload starts by navigating
 * the browser to about:blank. Its DocumentComplete event calls InitializeInfoletsThread, which
 * starts InitializeInfolets unless SourcesNavigation marks the current page as a help, sources or
 * report page. The worker fetches items for the selected agent or the search text, renders them as
 * HTML with mailto links and relative times, and posts progress to the status bar with
 * BeginInvoke. StopUpdateThread raises a flag the worker polls, and a mutex makes each new worker
 * wait for the previous one. Window bounds and the shown agent are kept per window in numbered
 * slots of the saved options, claimed on load and released on close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using System.Threading;
using System.Web;
using BribeNia;
using InfoletNewsWizard;
using Infolet = Sollanor.CallaDex.Infolet;
using Sollanor.Internet;
using Sollanor.Licensing;

namespace PrileLin
{
	public class InfoletNewsView : System.Windows.Forms.Form
	{
		/// <summary>
		/// The sign of the argument picks the action in StatusBarInvoker, and the Set methods below
		/// encode it.
		/// </summary>
		delegate void StatusBarDelegate(int n);
		/// <summary>
		/// Used with Invoke so the worker can read control text on the UI thread and get the string
		/// back.
		/// </summary>
		delegate string TextDelegate();
		private System.Windows.Forms.PictureBox pictureBox1;
		private Sollanor.Internet.Explorer explorer;
		private System.Windows.Forms.Timer timerIdle;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Checked by timerIdle_Tick: when set and auto refresh is on, the next tick clears it and
		/// reloads.
		/// </summary>
		private bool bRefresh = false;
		/// <summary>
		/// Written on the UI thread through StopUpdateThread and polled by the load thread between
		/// items. The next load thread resets it to false once it owns the mutex.
		/// </summary>
		private bool bThreadPendingAbort = false;
		/// <summary>
		/// Held for the whole of InitializeInfolets, so a new load waits until an aborted one has
		/// finished writing to the browser.
		/// </summary>
		private System.Threading.Mutex mutex = new Mutex();
		private System.Threading.AutoResetEvent updateAborted = new AutoResetEvent(false);
		private string showAllTxt;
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
		private string editTxt;
		private System.Windows.Forms.TextBox textBoxSearch;
		private System.Windows.Forms.Button buttonSearch;
		/// <summary>
		/// Static, so every window in the process shares it; it holds the slot numbers of the open
		/// windows.
		/// </summary>
		private static ArrayList slots = new ArrayList();
		/// <summary>
		/// Index into the saved WindowPositions and WindowAgents lists for this window.
		/// </summary>
		private int windowSlot;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemPrint;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemAutoRefresh;
		private System.Windows.Forms.MenuItem menuItemSend;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItemHelpRSSBrowser;
		private System.Windows.Forms.MenuItem menuItemHelpHelp;
		private System.Windows.Forms.MenuItem menuItemVisitUs;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemDownloadSources;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemWizard;
		private System.Data.OleDb.OleDbConnection oleDbConnection;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanelText;
		private System.Windows.Forms.StatusBarPanel statusBarPanelProgress;
		private System.Windows.Forms.StatusBarPanel statusBarPanelStatusText;
		private System.Windows.Forms.Label labelQuestion1;
		/// <summary>
		/// When true, each item also shows its URL in grey; read from the options on load.
		/// </summary>
		private bool bShowUrl;
		private System.Threading.Thread thread;
		/// <summary>
		/// Localized phrases for GetInterval, filled by BuildTimeIntervalStrings before the first
		/// load.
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
		/// Name of the agent tab last selected; saved to the options and used to reselect the tab
		/// after the wizard.
		/// </summary>
		private string currentAgent;
		/// <summary>
		/// Folder holding email.bmp, the image of each item's mailto link.
		/// </summary>
		private string installPath;
		/// <summary>
		/// True while the page shows search results instead of an agent; decides both the title and
		/// the data source in the load thread.
		/// </summary>
		private bool bSearch;
		/// <summary>
		/// True while the browser shows a page that is not the news list; InitializeInfoletsThread
		/// then ignores DocumentComplete.
		/// </summary>
		private bool bSourcesNavigation;
		/// <summary>
		/// Set by the tab strip's key events when Ctrl and Alt are both down; a mouse-up then opens
		/// the diagnostic report.
		/// </summary>
		private bool bCtrlAltHeld;

		/// <summary>
		/// The connection string set here replaces the one InitializeComponent loaded from
		/// resources and opens the Jet database at databasePath in shared mode. Hooking
		/// DocumentComplete is what makes every later navigation to about:blank start a news load.
		/// </summary>
		public InfoletNewsView(string databasePath, bool bConnectionString)
		{
			InitializeComponent();

			oleDbConnection.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Password=""""" + 
				@";User ID=Admin;Data Source=" + databasePath + 
				@";Mode=Share Deny None;Extended Properties="""";Jet OLEDB:System database="""";Jet OLEDB:Registry Path="""";Jet OLEDB:Database Password="""";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password="""";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";

			explorer = new Sollanor.Internet.Explorer(axWebBrowser1);
			explorer.DocumentComplete += new Sollanor.Internet.Explorer.ExplorerEventHandler(this.InitializeInfoletsThread);
		}

		/// <summary>
		/// Runs on the UI thread; the worker calls it through Invoke. In search mode or with tabs,
		/// the title is the search or tab text plus the current time and date; with no tabs and no
		/// search it is just the product name.
		/// </summary>
		private void UpdateTitle()
		{
			if (bSearch)
			{
				DateTime now = DateTime.Now;
				Text = textBoxSearch.Text.Trim() + " - InfoletNews - " + now.ToShortTimeString() + " " + now.ToLongDateString() ;
			}
			else if (tabControlAgents.TabPages.Count > 0)
			{
				DateTime now = DateTime.Now;
				Text = tabControlAgents.SelectedTab.Text + " - InfoletNews - " + now.ToShortTimeString() + " " + now.ToLongDateString() ;
			}
			else
				Text = "InfoletNews";
		}


		/// <summary>
		/// These three run on the worker thread and post to the UI thread with BeginInvoke, so they
		/// never wait for it. SetNumberOfInfolets passes n unchanged, while SetProgressBarValue
		/// negates it: SetProgressBarValue(200) reaches the invoker as -200 and sets the bar to
		/// 200.
		/// </summary>
		private void SetNumberOfInfolets(int n)
		{
			statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[] {n});
		}

		private void SetProgressBarValue(int n)
		{
			statusBar.BeginInvoke(new StatusBarDelegate(StatusBarInvoker), new object[] {-n});
		}

		private void SetProgressBarMaximum(int max)
		{
			statusBar.BeginInvoke(new StatusBarDelegate(ProgressBarSizeInvoker), new object[] {max});
		}

		/// <summary>
		/// Decodes the sign. 0 shows "0" and repositions the bar; a negative value sets the bar to
		/// its magnitude; a positive value shows the count and resets the bar to its minimum. So
		/// SetProgressBarValue(0) acts as a count reset, and the final
		/// SetProgressBarValue(-coll.Count) arrives positive, showing the total and emptying the
		/// bar.
		/// </summary>
		private void StatusBarInvoker(int n)
		{
			if (n == 0)
			{
				statusBarPanelText.Text = "0";
				UpdateProgressBarLocation();
			}
			else if (n < 0)
				progressBar.Value = -n;
			else
			{
				statusBarPanelText.Text = n.ToString();
				progressBar.Value = progressBar.Minimum;
				UpdateProgressBarLocation();
			}
		}

		private void ProgressBarSizeInvoker(int n)
		{
			progressBar.Maximum = n;
		}

		/// <summary>
		/// Runs on the UI thread: the search text while a search is shown, else the selected tab's
		/// name.
		/// </summary>
		private string TopicInvoker()
		{
			return bSearch ? textBoxSearch.Text : tabControlAgents.SelectedTab.Text;
		}


		/// <summary>
		/// Turns the text into ISO-8859-1 bytes and percent-escapes them for the mailto link.
		/// UrlEncode writes spaces as "+", and the Replace turns each into "%20", so "Hello world"
		/// becomes "Hello%20world".
		/// </summary>
		private string EncodeText(string text)
		{
			byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(text); 
			return HttpUtility.UrlEncode(bytes).Replace("+", "%20");
		}

		/// <summary>
		/// Handler for the browser's DocumentComplete. Each completed about:blank load starts a new
		/// thread, and the mutex in InitializeInfolets runs them one after another.
		/// </summary>
		private void InitializeInfoletsThread()
		{
			if (SourcesNavigation)
				return;

			thread = new Thread(new ThreadStart(this.InitializeInfolets));
			thread.Start();
		}


		/// <summary>
		/// Worker thread body. It clears the page, reads the topic through the UI thread, fetches
		/// up to NewsLimit items and appends one HTML block per item with a non-blank title. Items
		/// with blank titles are skipped and not counted in n.
		/// </summary>
		private void InitializeInfolets()
		{	
			mutex.WaitOne();

			// Reset only after taking the mutex, when the previous load has already seen any stop
			// request and exited.
			bThreadPendingAbort = false;

			try
			{				
				SetNumberOfInfolets(0);
				SetProgressBarValue(0);

				int n = 0;
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2></FONT></BODY>");

				// Invoke blocks until the UI thread has run the call, so topic holds the text
				// current at that moment.
				Invoke(new MethodInvoker(UpdateTitle));
				string topic = (string)Invoke(new TextDelegate(TopicInvoker));

				Sollanor.CallaDex.InfoletCollection coll;

				// A search asks a new Agent for items matching the text; otherwise the agent found
				// by the tab's name supplies them.
				if (bSearch)
				{
					coll =  new Agent().SearchInfolets(topic, BribeNia.InfoletNews.Options.NewsLimit);
				}
				else
				{
					BribeNia.Agent agent = BribeNia.InfoletNews.System.Agents.Find(topic);
					coll = agent.GetInfolets(BribeNia.InfoletNews.Options.NewsLimit);
				}

				SetProgressBarMaximum(coll.Count);
				SetNumberOfInfolets(coll.Count);

				// Presized at about 300 characters per item.
				StringBuilder html = new StringBuilder(coll.Count * 300);
				html.Append("<a name=\"top\"></a>");

				foreach (Infolet infolet in coll)
				{
					if (bThreadPendingAbort)
						break;

					if (infolet.Title.Trim() != "")
					{
						// Only http and ftp URLs become links that open in a new window; any other
						// URL leaves the title as plain bold text.
						if (infolet.Url.StartsWith("http://") || infolet.Url.StartsWith("ftp://"))
						{
							html.Append("<B><A target=_blank href=\"");
							html.Append(HttpUtility.HtmlAttributeEncode(infolet.Url));
							html.Append("\">");
							html.Append(HttpUtility.HtmlEncode(infolet.Title.Trim()));
							html.Append("</A></B>");
						}
						else
						{
							html.Append("<B>");
							html.Append(HttpUtility.HtmlEncode(infolet.Title.Trim()));
							html.Append("</B>");
						}

						// Use mailto to send the processed infolet
						html.Append("&nbsp;&nbsp;&nbsp;<a href=\"mailto:?subject=");
						// Subject and body are escaped with EncodeText. Each %0d%0a is an escaped
						// CR LF, so the body reads title, blank line, summary, blank line, URL,
						// blank line, source line. The URL alone goes through UrlEncode's default
						// UTF-8 encoding.
						html.Append(EncodeText(infolet.Title.Trim()));
						html.Append("&body=");
						html.Append(EncodeText(infolet.Title.Trim()));
						html.Append("%0d%0a%0d%0a");
						html.Append(EncodeText(infolet.ShortText.Trim()));
						html.Append("%0d%0a%0d%0a");
						html.Append(HttpUtility.UrlEncode(infolet.Url));
						html.Append("%0d%0a%0d%0a");
						html.Append(EncodeText("Source: InfoletNews - "));
						html.Append(EncodeText(infolet.Source));
						html.Append(EncodeText(" - "));
						html.Append(EncodeText(infolet.FoundAt.ToShortTimeString()));
						html.Append("\"");
						// The image is loaded from installPath as a file URL.
						html.Append("><img border=0 src='file://");
						html.Append(installPath);
						html.Append("\\");
						html.Append("email.bmp'></a>");

						// Source and time
						html.Append("<BR>");
						html.Append("<I>");
						// A creation time of exactly midnight is treated as a date only, so just
						// the relative found time and the source are shown; otherwise the creation
						// time is appended.
						if (infolet.CreatedAt.TimeOfDay.Ticks == 0)
						{
							html.Append(GetInterval(infolet.FoundAt));
							html.Append(" - ");
							html.Append(HttpUtility.HtmlEncode(infolet.Source));
						}
						else
						{
							html.Append(GetInterval(infolet.FoundAt));
							html.Append(" - ");
							html.Append(HttpUtility.HtmlEncode(infolet.Source));
							html.Append(" - ");
							html.Append(infolet.CreatedAt.ToShortTimeString());
						}
						html.Append("</I>");

						// Text
						if (infolet.ShortText.Length > 0)
						{
							html.Append("<BR>");
							// The summary is cut to its first 250 characters before HTML-encoding,
							// so entities added by encoding do not count toward the limit.
							if (infolet.ShortText.Length > 250)
								html.Append(HttpUtility.HtmlEncode(infolet.ShortText.Substring(0, 250)));
							else
								html.Append(HttpUtility.HtmlEncode(infolet.ShortText));
						}

						if (bShowUrl)
						{
							html.Append("<BR><font color=\"#909090\">");
							html.Append(HttpUtility.HtmlEncode(infolet.Url));
							html.Append("</font>");
						}

						html.Append("<BR><BR>");

						n ++;

						// The page is redrawn after 20 and after 100 items, so the first items
						// appear before the whole list is built.
						if (n == 20 || n == 100)
						{
							if (bThreadPendingAbort)
								break;

							explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + html.ToString() + "</FONT></BODY>");
						}

						// From the 100th item on, the rest is built at below-normal priority.
						if (n == 100)
							Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

						// Progress is posted every 100 items, at 100, 200, 300 and so on.
						if (n % 100 == 0)
						{
							if (bThreadPendingAbort)
								break;

							SetProgressBarValue(n);
						}
					}
				}

				// An aborted load leaves the partial page as it is and posts no final count.
				if (!bThreadPendingAbort)
				{
					explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + html.ToString() + "</FONT></BODY>");
					SetProgressBarValue(-coll.Count);
				}
			}
			catch (Exception x)
			{
				// A stopped load shows nothing; a failed one shows its error in place of the news.
				if (!bThreadPendingAbort)
				{
					try
					{
						explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + HttpUtility.HtmlEncode(x.Message) + "</FONT></BODY>");
					}
					catch
					{
					}
				}
			}

			// Reached after success, abort or a caught failure, because the catch swallows every
			// exception.
			mutex.ReleaseMutex();
		}

		/// <summary>
		/// The phrases come from the resources of InfoletsView, keyed by label names such as
		/// "labelPrefix.Text".
		/// </summary>
		private void BuildTimeIntervalStrings()
		{
			ResourceManager r = new ResourceManager(typeof(InfoletsView));
			preFix = r.GetString("labelPrefix.Text");
			dayAgo = r.GetString("labelDayAgo.Text");
			daysAgo = r.GetString("labelDaysAgo.Text");
			hourAgo = r.GetString("labelHourAgo.Text");
			hoursAgo = r.GetString("labelHoursAgo.Text");
			minuteAgo = r.GetString("labelMinuteAgo.Text");
			minutesAgo = r.GetString("labelMinutesAgo.Text");
			yesterday = r.GetString("labelYesterday.Text");
		}

		/// <summary>
		/// Builds a phrase from the time since t, counted in truncated whole units. Under an hour,
		/// 45 minutes gives preFix + "45" + minutesAgo, and anything up to 1 minute, including
		/// times up to an hour in the future, gives "1 " + minuteAgo. Under a day, 5 h 40 min gives
		/// preFix + "5" + hoursAgo. One whole day gives yesterday, 2 or 3 days give preFix + "2 " +
		/// daysAgo, and 4 days or more give the short date. minutesAgo and hoursAgo are appended
		/// with no added space.
		/// </summary>
		public string GetInterval(DateTime t)
		{
			TimeSpan span = DateTime.Now - t;
			int hours = (int)span.TotalHours;
			int minutes = (int)span.TotalMinutes;
			int days = (int)span.TotalDays;

			if (hours == 0)
			{
				if (minutes <= 1)
					return preFix + "1 " + minuteAgo;

				return preFix + minutes  + minutesAgo;
			}

			if (days == 0)
			{
				if (hours <= 1)
					return preFix + "1 " + hourAgo;

				return preFix + hours  + hoursAgo;
			}

			if (days <= 3)
			{
				if (days == 1)
					return yesterday;

				return preFix + days + " " + daysAgo;
			}

			return t.ToShortDateString();
		}

		/// <summary>
		/// Exceptions thrown by the base disposal are swallowed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			try
			{
				base.Dispose(disposing);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Designer-built layout; most text, placement and the browser's initial state come from
		/// the form's resources. The timer is created enabled with a 12-second interval, which the
		/// Load handler lowers to 3 seconds.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoletNewsView));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timerIdle = new System.Windows.Forms.Timer(this.components);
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
			this.statusBarPanelText = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelProgress = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelStatusText = new System.Windows.Forms.StatusBarPanel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelQuestion1 = new System.Windows.Forms.Label();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemSend = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemAutoRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemDownloadSources = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemWizard = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpHelp = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpRSSBrowser = new System.Windows.Forms.MenuItem();
			this.menuItemVisitUs = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.oleDbConnection = new System.Data.OleDb.OleDbConnection();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProgress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatusText)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
			this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
			// 
			// timerIdle
			// 
			this.timerIdle.Enabled = true;
			this.timerIdle.Interval = 12000;
			this.timerIdle.Tick += new System.EventHandler(this.timerIdle_Tick);
			// 
			// tabControlAgents
			// 
			resources.ApplyResources(this.tabControlAgents, "tabControlAgents");
			this.tabControlAgents.HotTrack = true;
			this.tabControlAgents.Name = "tabControlAgents";
			this.tabControlAgents.SelectedIndex = 0;
			this.tabControlAgents.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabControlAgents_KeyUp);
			this.tabControlAgents.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabControlAgents_MouseUp);
			this.tabControlAgents.SelectedIndexChanged += new System.EventHandler(this.tabControlAgents_SelectedIndexChanged);
			this.tabControlAgents.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControlAgents_KeyDown);
			// 
			// labelShowAll
			// 
			resources.ApplyResources(this.labelShowAll, "labelShowAll");
			this.labelShowAll.Name = "labelShowAll";
			// 
			// labelPrefix
			// 
			resources.ApplyResources(this.labelPrefix, "labelPrefix");
			this.labelPrefix.Name = "labelPrefix";
			// 
			// labelEdit
			// 
			resources.ApplyResources(this.labelEdit, "labelEdit");
			this.labelEdit.Name = "labelEdit";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// labelMinuteAgo
			// 
			resources.ApplyResources(this.labelMinuteAgo, "labelMinuteAgo");
			this.labelMinuteAgo.Name = "labelMinuteAgo";
			// 
			// labelYesterday
			// 
			resources.ApplyResources(this.labelYesterday, "labelYesterday");
			this.labelYesterday.Name = "labelYesterday";
			// 
			// labelHoursAgo
			// 
			resources.ApplyResources(this.labelHoursAgo, "labelHoursAgo");
			this.labelHoursAgo.Name = "labelHoursAgo";
			// 
			// labelMinutesAgo
			// 
			resources.ApplyResources(this.labelMinutesAgo, "labelMinutesAgo");
			this.labelMinutesAgo.Name = "labelMinutesAgo";
			// 
			// labelDaysAgo
			// 
			resources.ApplyResources(this.labelDaysAgo, "labelDaysAgo");
			this.labelDaysAgo.Name = "labelDaysAgo";
			// 
			// labelDayAgo
			// 
			resources.ApplyResources(this.labelDayAgo, "labelDayAgo");
			this.labelDayAgo.Name = "labelDayAgo";
			// 
			// labelHourAgo
			// 
			resources.ApplyResources(this.labelHourAgo, "labelHourAgo");
			this.labelHourAgo.Name = "labelHourAgo";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelText,
																						 this.statusBarPanelProgress,
																						 this.statusBarPanelStatusText});
			this.statusBar.ShowPanels = true;
			// 
			// statusBarPanelText
			// 
			resources.ApplyResources(this.statusBarPanelText, "statusBarPanelText");
			// 
			// statusBarPanelProgress
			// 
			resources.ApplyResources(this.statusBarPanelProgress, "statusBarPanelProgress");
			// 
			// statusBarPanelStatusText
			// 
			resources.ApplyResources(this.statusBarPanelStatusText, "statusBarPanelStatusText");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelQuestion1);
			this.groupBox1.Controls.Add(this.buttonSearch);
			this.groupBox1.Controls.Add(this.textBoxSearch);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.tabControlAgents);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelQuestion1
			// 
			resources.ApplyResources(this.labelQuestion1, "labelQuestion1");
			this.labelQuestion1.Name = "labelQuestion1";
			// 
			// buttonSearch
			// 
			resources.ApplyResources(this.buttonSearch, "buttonSearch");
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// textBoxSearch
			// 
			resources.ApplyResources(this.textBoxSearch, "textBoxSearch");
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSearch_KeyUp);
			// 
			// axWebBrowser1
			// 
			resources.ApplyResources(this.axWebBrowser1, "axWebBrowser1");
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemEdit,
																					  this.menuItemView,
																					  this.menuItemTools,
																					  this.menuItem1});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemSave,
																						  this.menuItemPrint,
																						  this.menuItemSend,
																						  this.menuItemClose});
			resources.ApplyResources(this.menuItemFile, "menuItemFile");
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 0;
			resources.ApplyResources(this.menuItemSave, "menuItemSave");
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Index = 1;
			resources.ApplyResources(this.menuItemPrint, "menuItemPrint");
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemSend
			// 
			this.menuItemSend.Index = 2;
			resources.ApplyResources(this.menuItemSend, "menuItemSend");
			this.menuItemSend.Click += new System.EventHandler(this.menuItemSend_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 3;
			resources.ApplyResources(this.menuItemClose, "menuItemClose");
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			resources.ApplyResources(this.menuItemEdit, "menuItemEdit");
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemRefresh,
																						  this.menuItemAutoRefresh});
			resources.ApplyResources(this.menuItemView, "menuItemView");
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 0;
			resources.ApplyResources(this.menuItemRefresh, "menuItemRefresh");
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// menuItemAutoRefresh
			// 
			this.menuItemAutoRefresh.Checked = true;
			this.menuItemAutoRefresh.Index = 1;
			this.menuItemAutoRefresh.RadioCheck = true;
			resources.ApplyResources(this.menuItemAutoRefresh, "menuItemAutoRefresh");
			this.menuItemAutoRefresh.Click += new System.EventHandler(this.menuItemAutoRefresh_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Index = 3;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemDownloadSources,
																						  this.menuItem3,
																						  this.menuItemWizard,
																						  this.menuItem2,
																						  this.menuItemOptions});
			resources.ApplyResources(this.menuItemTools, "menuItemTools");
			// 
			// menuItemDownloadSources
			// 
			this.menuItemDownloadSources.Index = 0;
			resources.ApplyResources(this.menuItemDownloadSources, "menuItemDownloadSources");
			this.menuItemDownloadSources.Click += new System.EventHandler(this.menuItemSourcesDownload_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// menuItemWizard
			// 
			this.menuItemWizard.Index = 2;
			resources.ApplyResources(this.menuItemWizard, "menuItemWizard");
			this.menuItemWizard.Click += new System.EventHandler(this.menuItemWizard_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Index = 4;
			resources.ApplyResources(this.menuItemOptions, "menuItemOptions");
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemHelpHelp,
																					   this.menuItem4,
																					   this.menuItemHelpRSSBrowser,
																					   this.menuItemVisitUs,
																					   this.menuItem5,
																					   this.menuItemAbout});
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItemHelpHelp
			// 
			this.menuItemHelpHelp.Index = 0;
			resources.ApplyResources(this.menuItemHelpHelp, "menuItemHelpHelp");
			this.menuItemHelpHelp.Click += new System.EventHandler(this.menuItemUsersGuide_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// menuItemHelpRSSBrowser
			// 
			this.menuItemHelpRSSBrowser.Index = 2;
			resources.ApplyResources(this.menuItemHelpRSSBrowser, "menuItemHelpRSSBrowser");
			this.menuItemHelpRSSBrowser.Click += new System.EventHandler(this.menuItemHelpRSSBrowser_Click);
			// 
			// menuItemVisitUs
			// 
			this.menuItemVisitUs.Index = 3;
			resources.ApplyResources(this.menuItemVisitUs, "menuItemVisitUs");
			this.menuItemVisitUs.Click += new System.EventHandler(this.menuItemVisitUs_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 5;
			resources.ApplyResources(this.menuItemAbout, "menuItemAbout");
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// oleDbConnection
			// 
			this.oleDbConnection.ConnectionString = resources.GetString("oleDbConnection.ConnectionString");
			// 
			// InfoletNewsView
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.progressBar);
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
			this.Menu = this.mainMenu1;
			this.Name = "InfoletNewsView";
			this.Resize += new System.EventHandler(this.InfoletNewsView_Resize);
			this.Enter += new System.EventHandler(this.InfoletNewsView_Enter);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InfoletNewsView_Closing);
			this.Leave += new System.EventHandler(this.InfoletNewsView_Leave);
			this.Load += new System.EventHandler(this.InfoletNewsView_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProgress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatusText)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Opens the clicked link through the shell, and a failure to launch is ignored.
		/// </summary>
		private void richTextBoxInfolets_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(e.LinkText);
			}
			catch
			{
			}
		}
		/// <summary>
		/// An empty install path from the options falls back to the working directory.
		/// </summary>
		private void InfoletNewsView_Load(object sender, System.EventArgs e)
		{
			installPath = BribeNia.InfoletNews.Options.InstallPath;

			if (installPath == "")
				installPath = System.IO.Directory.GetCurrentDirectory();

			bShowUrl = BribeNia.InfoletNews.Options.ShowUrl;

			FillTabControl();
			BuildTimeIntervalStrings();

			// Reparenting puts the progress bar inside the status bar, where
			// UpdateProgressBarLocation places it over the middle panel.
			progressBar.Parent = statusBar;

			ResourceManager resources = new ResourceManager(typeof(InfoletsView));
			showAllTxt = resources.GetString("labelShowAll.Text");
			editTxt = resources.GetString("labelEdit.Text");

			// Each open window takes the first slot in the saved WindowPositions and WindowAgents
			// lists that no other open window holds. It is taken here and given back on close.
			windowSlot = 0;
			// With slots {0, 1, 3} open, for example, this window takes slot 2.
			while (slots.Contains(windowSlot))
				windowSlot ++;

			if (BribeNia.InfoletNews.Options.WindowPositions.Count > windowSlot)
			{
				int left = BribeNia.InfoletNews.Options.WindowPositions[windowSlot].X;
				int top = BribeNia.InfoletNews.Options.WindowPositions[windowSlot].Y;
				int width = BribeNia.InfoletNews.Options.WindowPositions[windowSlot].Width;
				int height = BribeNia.InfoletNews.Options.WindowPositions[windowSlot].Height;

				// Saved bounds are applied only when the saved left and top are less than the
				// primary screen's working-area width and height; otherwise the designer bounds
				// stay.
				if (left < Screen.PrimaryScreen.WorkingArea.Width)
				{
					if (top < Screen.PrimaryScreen.WorkingArea.Height)
					{
						Left = left;
						Top = top;
						Width = width;
						Height = height;
					}
				}
			}

			if (BribeNia.InfoletNews.Options.WindowAgents.Count > windowSlot)
			{
				currentAgent = BribeNia.InfoletNews.Options.WindowAgents[windowSlot];
				// An agent name that no tab has maps to index 0.
				tabControlAgents.SelectedIndex = GetAgentTabIndex(currentAgent);
			}

			// Setting SelectedIndex to its current value raises no SelectedIndexChanged, so tab 0
			// needs this explicit navigation to start its load. Any other index was already loaded
			// by the change handler.
			if (tabControlAgents.SelectedIndex == 0)
				explorer.Navigate("about:blank");

			// Stays registered until the Closing handler removes it.
			slots.Add(windowSlot);

			// 12000 give us some speed-up at startup
			timerIdle.Interval = 3000;

			// With no visible agents, the user is asked whether to run the wizard.
			if (tabControlAgents.TabPages.Count == 0)
				if (MessageBox.Show(labelQuestion1.Text, "InfoletNews", MessageBoxButtons.OKCancel) == DialogResult.OK)
					menuItemWizard_Click(this, new EventArgs());
		}

		/// <summary>
		/// Writes this window's bounds into its slot, or appends them when the list is shorter.
		/// Nothing is saved when the bounds equal any stored rectangle, including another slot's.
		/// </summary>
		private void UpdateWindowPosition()
		{
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(Location, Size);

			foreach (System.Drawing.Rectangle r in BribeNia.InfoletNews.Options.WindowPositions)
				if (rect == r)
					return;

			if (BribeNia.InfoletNews.Options.WindowPositions.Count > windowSlot)
			{
				BribeNia.InfoletNews.Options.WindowPositions[windowSlot] = new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
				BribeNia.InfoletNews.Options.Save();
			}
			else
			{
				BribeNia.InfoletNews.Options.WindowPositions.Add(new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height));
				BribeNia.InfoletNews.Options.Save();
			}
		}

		/// <summary>
		/// Same rule for the agent name: nothing is saved if the name already appears in any slot,
		/// and a null name is never appended.
		/// </summary>
		private void UpdateWindowAgent()
		{
			foreach (string name in BribeNia.InfoletNews.Options.WindowAgents)
				if (currentAgent == name)
					return;

			if (BribeNia.InfoletNews.Options.WindowAgents.Count > windowSlot)
			{
				BribeNia.InfoletNews.Options.WindowAgents[windowSlot] = currentAgent;
				BribeNia.InfoletNews.Options.Save();
			}
			else if (currentAgent != null)
			{
				BribeNia.InfoletNews.Options.WindowAgents.Add(currentAgent);
				BribeNia.InfoletNews.Options.Save();
			}
		}


		/// <summary>
		/// Stops the running load, then navigates so that DocumentComplete starts a fresh one; the
		/// Refresh menu item does the same.
		/// </summary>
		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			StopUpdateThread();
			explorer.Navigate("about:blank");
		}

		/// <summary>
		/// Clearing the flag before navigating means each request causes one reload.
		/// </summary>
		private void timerIdle_Tick(object sender, System.EventArgs e)
		{
			if (bRefresh && menuItemAutoRefresh.Checked)
			{
				bRefresh = false;
				explorer.Navigate("about:blank");
			}
		}

		/// <summary>
		/// Linear search by tab text. It returns 0 when no tab matches, so callers fall back to the
		/// first tab.
		/// </summary>
		private int GetAgentTabIndex(string agentName)
		{
			int n = 0;

			foreach (TabPage page in tabControlAgents.TabPages)
			{
				if (page.Text == agentName)
					return n;

				n ++;
			}

			return 0;
		}

		private void FillTabControl()
		{
			// The handler is detached while the pages are cleared, so the index change caused by
			// Clear starts no load and saves no agent.
			tabControlAgents.SelectedIndexChanged -= new EventHandler(tabControlAgents_SelectedIndexChanged);
			tabControlAgents.TabPages.Clear();
			tabControlAgents.SelectedIndexChanged += new EventHandler(tabControlAgents_SelectedIndexChanged);

			ArrayList newList = new ArrayList();

			foreach (Agent agent in BribeNia.InfoletNews.System.Agents)
				if (!agent.Hidden)
					newList.Add(agent.Name);

			// Tabs appear in sorted name order, with hidden agents left out.
			newList.Sort();

			foreach (string name in newList)
				tabControlAgents.TabPages.Add(new TabPage(name));
		}

		/// <summary>
		/// Stores the agent name in the shared options and saves them at once.
		/// </summary>
		private void SaveCurrentAgentToRegistry()
		{
			BribeNia.InfoletNews.Options.CurrentAgent = currentAgent;
			BribeNia.InfoletNews.Options.Save();
		}

		private void InfoletNewsView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Make sure we don't Navigate on the Explorer-control
			explorer.DocumentComplete -= new Sollanor.Internet.Explorer.ExplorerEventHandler(this.InitializeInfoletsThread);

			timerIdle.Stop();
			// StopUpdateThread clears SourcesNavigation, so it is set back to true only after this
			// call.
			StopUpdateThread();
			// Make sure our call to DocumentCompleted is handled
			// by doing nothing.. dirty, but OK..
			SourcesNavigation = true;
			// Bounds and agent are saved before the slot is freed, while windowSlot still names
			// this window's entries.
			UpdateWindowPosition();
			UpdateWindowAgent();
			slots.Remove(windowSlot);
		}

		/// <summary>
		/// Only raises flags: the load thread stops at its next check and is not waited for.
		/// Clearing SourcesNavigation lets the next about:blank completion start a load.
		/// </summary>
		private void StopUpdateThread()
		{
			SourcesNavigation = false;
			bThreadPendingAbort = true;
		}

		private void InfoletNewsView_Leave(object sender, System.EventArgs e)
		{
			UpdateTitle();
		}

		private void InfoletNewsView_Enter(object sender, System.EventArgs e)
		{
			UpdateTitle();
		}

		/// <summary>
		/// Index -1, set by Search and the wizard, is ignored here, so it does not clear bSearch or
		/// start an agent load.
		/// </summary>
		private void tabControlAgents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tabControlAgents.SelectedIndex >= 0)
			{
				StopUpdateThread();
				bSearch = false;
				// Emptying the box makes the search text blank for later titles.
				textBoxSearch.Text = "";
				explorer.Navigate("about:blank");
				currentAgent = tabControlAgents.SelectedTab.Text;
				SaveCurrentAgentToRegistry(); 
			}
		}

		private void Search()
		{
			StopUpdateThread();
			// Read by every load thread until a tab is selected again, so a refresh repeats the
			// search.
			bSearch = true;
			// Deselects every tab; because the change handler ignores -1, bSearch stays true.
			tabControlAgents.SelectedIndex = -1;
			UpdateTitle();
			explorer.Navigate("about:blank");
		}
		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			Search();
		}

		private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyData matches only a plain Return with no modifier keys.
			if (e.KeyData == Keys.Return)
				Search();
		}

		/// <summary>
		/// Set to true before navigating to a page that is not the news list, so that page's
		/// DocumentComplete starts no load; StopUpdateThread sets it back to false.
		/// </summary>
		private bool SourcesNavigation
		{
			set { bSourcesNavigation = value; }
			get { return bSourcesNavigation; }
		}

		private void buttonDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
				SourcesNavigation = true;
				explorer.Navigate("http://localhost/sources/default.aspx?language=" +
					System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
			}
			catch
			{
				// If navigation throws, the flag is cleared again so later news loads are not
				// blocked.
				SourcesNavigation = false;
			}
		}


		private void explorer_DocumentComplete()
		{
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			// Picks a help page by the two-letter UI language; any other language gets the same
			// page as "en".
			switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "en":
					explorer.Navigate("http://reader.example/EMAILS/konfigurera.html");
					break;
				case "sv":
					explorer.Navigate("http://reader-se.example/EMAILS/konfigurera.html");
					break;
				case "de":
					explorer.Navigate("http://vendor.example/marketing/Sollanor%20CallaDex%20Benutzerhandbuch.htm");
					break;
				case "fr":
					explorer.Navigate("http://vendor.example/marketing/Sollanor%20CallaDex%20User's%20Guide.htm");
					break;
				default:
					explorer.Navigate("http://reader.example/EMAILS/konfigurera.html");
					break;
			}
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			object o = null;
			// Opens the browser's print preview without prompting.
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref o, ref o);
		}

		private void menuItemFind_Click(object sender, System.EventArgs e)
		{
			object o = null;
			// Opens the browser's own find dialog.
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_FIND, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref o, ref o);
		}

		private void menuItemDownloadSource_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			explorer.Navigate("http://localhost/sources/default.aspx?language=" +
				System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
		}

		private void menuItemRSS_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/rss");
		}

		private void menuItemUsersGuide_Click(object sender, System.EventArgs e)
		{
			buttonHelp_Click(sender, e);
		}

		private void menuItemSend_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			object o = null;
			// Opens the browser's Save As dialog for the current page.
			axWebBrowser1.ExecWB(SHDocVw.OLECMDID.OLECMDID_SAVEAS, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref o, ref o);
		}

		private void textBoxSearch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			textBoxSearch.SelectAll();
		}

		private void menuItemAutoRefresh_Click(object sender, System.EventArgs e)
		{
			// Toggles the check mark that timerIdle_Tick reads.
			menuItemAutoRefresh.Checked = !menuItemAutoRefresh.Checked;
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			StopUpdateThread();
			explorer.Navigate("about:blank");
		}

		private void menuItemHelpRSSBrowser_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/rss");
		}

		private void menuItemSourcesCreate_Click(object sender, System.EventArgs e)
		{
			NewSourceForm form = new NewSourceForm();

			// The source is added only when the dialog closes with OK.
			if (form.ShowDialog() == DialogResult.OK)
				form.AddSource();
		}

		private void menuItemSourcesDownload_Click(object sender, System.EventArgs e)
		{
			SourcesNavigation = true;
			explorer.Navigate("http://vendor.example/PrileLin/sources/default.aspx?language=" +
				System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
		}

		private void menuItemVisitUs_Click(object sender, System.EventArgs e)
		{
			// These pages open in the default browser through the shell, not in the embedded
			// control, so SourcesNavigation is left alone.
			switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "sv":
					System.Diagnostics.Process.Start("http://www.reader-se.example");
					break;
				default:
					System.Diagnostics.Process.Start("http://reader.example");
					break;
			}
		}

		private void menuItemOptions_Click(object sender, System.EventArgs e)
		{
			OptionsForm2 options = new OptionsForm2();
			options.ShowDialog();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			About about = new About();
			about.ShowDialog();

		}

		private void menuItemWizard_Click(object sender, System.EventArgs e)
		{
			InfoletNewsWizard.Wizard wizard = new InfoletNewsWizard.Wizard();
			wizard.ShowDialog();	

			// The tabs are rebuilt only when the wizard changed something; afterwards the agent
			// shown before is reselected, or tab 0 if it no longer exists.
			if (wizard.IsDirty)
			{
				tabControlAgents.SelectedIndex = -1;
				FillTabControl();
				tabControlAgents.SelectedIndex = GetAgentTabIndex(currentAgent);
			}
		}

		private void InfoletNewsView_Resize(object sender, System.EventArgs e)
		{
			UpdateProgressBarLocation();
		}

		/// <summary>
		/// The bar sits just right of the count panel: with a 100-pixel text panel and a 200-pixel
		/// progress panel it is placed at (105, 5) and is 195 pixels wide.
		/// </summary>
		private void UpdateProgressBarLocation()
		{
			progressBar.Width = statusBarPanelProgress.Width - 5;
			progressBar.Location = new Point(statusBarPanelText.Width + 5, 5);
		}

		private void pictureBox1_DoubleClick(object sender, System.EventArgs e)
		{
			menuItemWizard_Click(sender, e);
		}

		private void textBoxSearch_Enter(object sender, System.EventArgs e)
		{
			textBoxSearch.SelectAll();
		}

		private void tabControlAgents_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Both key handlers store the current Ctrl and Alt state, so the flag follows the keys
			// while the tab strip has focus.
			bCtrlAltHeld = e.Control & e.Alt;
		}

		private void tabControlAgents_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bCtrlAltHeld = e.Control & e.Alt;
		}

		/// <summary>
		/// A Ctrl+Alt click on the tab strip stops any load, reloads agents and sources, and shows
		/// a report of application and license data, each agent's settings and each source's
		/// refresh state.
		/// </summary>
		private void tabControlAgents_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bCtrlAltHeld)
			{
				string text = "";

				try
				{
					StopUpdateThread();
					BribeNia.InfoletNews.System.Agents.Refresh();
					BribeNia.InfoletNews.System.Sources.Refresh();

					text += "<b>Information</b><br>";
					text += "Application: " + BribeNia.InfoletNews.System.ApplicationName + "<br>";
					text += "Version: " + BribeNia.InfoletNews.System.VersionString + "<br>";
					text += "Language: " + BribeNia.InfoletNews.System.CurrentLanguage + "<br>";
					text += "Database: " + BribeNia.InfoletNews.Options.DatabasePath + "<br>";
					text += "License: " + ClientLicense.LoadFromRegistry().LicenseKey + "<br>";
					text += "Expires: " + ClientLicense.LicenseDaysLeft + "<br>";
					text += "<br>";


					foreach (BribeNia.Agent agent in BribeNia.InfoletNews.System.Agents)
					{
						text += "<b>" + agent.Name + "</b><br>";
						text += "News count: " + agent.GetInfolets().Count.ToString() + "<br>";

						text += "Rules: <i>";
						foreach (BribeNia.Rule rule in agent.Sources)
						{
							// Rules that are not running get a bold asterisk after their name.
							if (rule.IsRunning)
								text += rule.Name + ", ";
							else
								text += rule.Name + "<b>*</b>, ";
						}
						text += "</i><br>";
						text += "Languages: " + agent.SearchLanguages.ToString() + "<br>";
						text += "All rules: " + agent.UseAllRules.ToString() + "<br>";
						text += "Source search: " + agent.IsSourceSearch.ToString() + "<br>";
						text += "Internet search: " + agent.IsInternetNewSearch.ToString() + "<br>";
						text += "Search: " + agent.Filter + "<br>";
						text += "Alert: " + agent.DisplayPopup.ToString() + "<br>";
						text += "Sound: " + agent.PlayAudio.ToString() + "<br>";
						text += "Interval: " + agent.RefreshInterval.ToString() + "<br>";
						text += "Hidden: " + agent.Hidden.ToString() + "<br>";
						text += "Newsletter: " + agent.Newsletter.ToString() + "<br>";
						text += "<br>";
					}

					text += "<b>Sources</b><br>";
					foreach (BribeNia.Rule source in BribeNia.InfoletNews.System.Sources)
					{
						if (source.IsRunning)
						{
							DateTime checkTime = source.RefreshedAt;
							// A running source whose RefreshedAt plus RefreshInterval minutes lies
							// in the past is listed in italics: refreshed at 10:00 with an
							// interval of 30, it turns italic after 10:30.
							if (checkTime.AddMinutes(source.RefreshInterval) < DateTime.Now)
							{
								text += "<i>";
								text += source.RefreshedAt + " - " + (source.IsRunning ? "1" : "0") + " - " + source.Name + "<br>";
								text += "</i>";
								continue;
							}
						}
						
						text += source.RefreshedAt + " - " + (source.IsRunning ? "1" : "0") + " - " + source.Name + "<br>";
					}
				}
				catch (Exception x)
				{
					// On failure the exception message replaces the partial report.
					text = x.Message;
				}

				// Marks the browser as showing a page that is not the news list, so its document
				// events start no news load.
				SourcesNavigation = true;
				explorer.SetHtmlBody("<BODY><FONT face=Arial size=2>" + text + "</FONT></BODY>");
			}
		}  
	}
}
