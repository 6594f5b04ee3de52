/*
 * Shows news items for each topic tab in an embedded browser window and saves each window's
 * position and topic when it closes. A tab change, search, refresh or wizard change sets the stop
 * flag and navigates the browser to a blank page. The DocumentCompleted event of that page starts
 * a background thread. The thread takes the window's mutex, gets items from a search or from the
 * selected tab's agent, and builds one HTML string. It posts partial and final pages, the caption,
 * the count and the progress to the UI thread. The flags bThreadPendingAbort, bSearch and
 * SourcesNavigation, together with searchExpr and the mutex, are the state shared between the UI
 * thread and the render threads. Main also starts the background program when no instance of it
 * runs for this user.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using BribeNia;
using Sollanor.WinForms;
using System.Data.OleDb;
using InfoletNewsWizard;
using Infolet = Sollanor.CallaDex.Infolet;
using InfoletCollection = Sollanor.CallaDex.InfoletCollection;

namespace InfoletNewsViewer
{
    public class InfoletNewsView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Held by a render thread from start to end of a render, so a newer render queues behind
        /// the older one and they never write the page in turn. It is an instance field, so two
        /// windows do not wait on each other.
        /// </summary>
        private Mutex mutex = new Mutex();
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Polls bRefresh. The designer code sets 12 seconds and Load shortens it to 3.
        /// </summary>
        private System.Windows.Forms.Timer timerIdle;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Reload request taken by timerIdle_Tick; the tab double-click handler clears it because
        /// it reloads directly.
        /// </summary>
        private bool bRefresh = false;
        /// <summary>
        /// Set to true by StopUpdateThread on the UI thread and set back to false by a render
        /// thread only once it holds the mutex; the render loop polls it between items.
        /// </summary>
        private bool bThreadPendingAbort = false;
        /// <summary>
        /// Filled in Load from the resource text of labelShowAll, together with editTxt from
        /// labelEdit.
        /// </summary>
        private string showAllTxt = "";
        private System.Windows.Forms.TabControl tabControlAgents;
        private System.Windows.Forms.Label labelShowAll;
        /// <summary>
        /// These labels carry localized text in the form's resources; BuildTimeIntervalStrings and
        /// Load fetch their ".Text" entries through a ResourceManager instead of reading the
        /// controls.
        /// </summary>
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
        private string editTxt;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Button buttonSearch;
        private AutoResetEvent updateAborted = new AutoResetEvent(false);
        /// <summary>
        /// Empty until the first search; it keeps the last expression across renders but is read
        /// only while bSearch is set.
        /// </summary>
        private string searchExpr = "";
        /// <summary>
        /// Static, so it is shared by every view in the process: Load raises it and Closing lowers
        /// it again.
        /// </summary>
        private static int counter = 0;
        /// <summary>
        /// 0-based index into Options.WindowPositions and Options.WindowAgents; for example, the
        /// second running viewer of the same user gets slot 1.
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
        private bool bShowUrl = false;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.StatusBarPanel statusBarPanelText;
        private System.Windows.Forms.StatusBarPanel statusBarPanelProgress;
        private System.Windows.Forms.StatusBarPanel statusBarPanelStatusText;
        private System.Windows.Forms.Label labelQuestion1;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.MenuItem menuItemNewRSSFeed;
        private System.Windows.Forms.MenuItem menuItemDebugExportAgent;
        /// <summary>
        /// Holds only the latest render thread; starting a new one overwrites the reference without
        /// joining the old one, which is left to finish or to stop at its next abort check.
        /// </summary>
        private System.Threading.Thread thread = null;
        /// <summary>
        /// Parts of the relative-time text built by GetInterval; null until
        /// BuildTimeIntervalStrings runs in Load, and a null part concatenates as an empty string.
        /// </summary>
        private string preFix = null;
        private string dayAgo = null;
        private string daysAgo = null;
        private string hourAgo = null;
        private string hoursAgo = null;
        private string minuteAgo = null;
        private string minutesAgo = null;
        private string yesterday = null;
        /// <summary>
        /// Title of the selected topic tab. Load sets it from the saved slot and tab changes update
        /// it. It is saved as the global current topic and, on close, into this window's slot.
        /// </summary>
        private string currentAgent;
        /// <summary>
        /// Folder from which each item's mail icon email.bmp is loaded; Load falls back to the
        /// working directory when the options hold an empty path.
        /// </summary>
        private string installPath;
        /// <summary>
        /// Set by Search on the UI thread and cleared by the render thread after it has run the
        /// search; UpdateTitle reads it to choose the caption.
        /// </summary>
        private bool bSearch = false;
        /// <summary>
        /// Backing field of SourcesNavigation.
        /// </summary>
        private bool bSourcesNavigation = false;
        private bool bCtrlAltHeld = false;


        /// <summary>
        /// The databasePath becomes the Data Source of a Jet OLE DB connection string that replaces
        /// the one InitializeComponent loaded from resources, so InitializeComponent has to run
        /// first.
        /// </summary>
        public InfoletNewsView(string databasePath, bool bConnectionString)
        {
            InitializeComponent();
            oleDbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;"
                + "Password=\"\";"
                + "User ID=Admin;"
                + "Data Source=" + databasePath + ";"
                + "Mode=Share Deny None;"
                + "Extended Properties=\"\";"
                + "Jet OLEDB:System database=\"\";"
                + "Jet OLEDB:Registry Path=\"\";"
                + "Jet OLEDB:Database Password=\"\";"
                + "Jet OLEDB:Engine Type=5;"
                + "Jet OLEDB:Database Locking Mode=1;"
                + "Jet OLEDB:Global Partial Bulk Ops=2;"
                + "Jet OLEDB:Global Bulk Transactions=1;"
                + "Jet OLEDB:New Database Password=\"\";"
                + "Jet OLEDB:Create System Database=False;"
                + "Jet OLEDB:Encrypt Database=False;"
                + "Jet OLEDB:Don't Copy Locale on Compact=False;"
                + "Jet OLEDB:Compact Without Replica Repair=False;"
                + "Jet OLEDB:SFP=False";
            // Attached after the controls exist; Closing detaches it first, so no page that
            // completes during shutdown starts a render.
            webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(
                webBrowser_DocumentCompleted);
        }


        /// <summary>
        /// Every navigation to "about:blank" ends here. That blank-page load is how refresh, search
        /// and tab changes restart rendering.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The event fires for external pages as well as the blank page;
            // InitializeInfoletsThread decides whether anything is rendered.
            InitializeInfoletsThread();
        }
        
        
        /// <summary>
        /// This method may be called from the render thread, so it marshals itself synchronously to
        /// the UI thread before touching controls.
        /// </summary>
        private void UpdateTitle()
        {
            // Invoke, unlike the BeginInvoke used by the other setters, blocks the render thread
            // until the caption is set, so the caption is built while bSearch still describes the
            // search.
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateTitleDelegate(UpdateTitle));
                return;
            }
            // Search text wins over the tab title. The caption reads "text - InfoletNews - time
            // date" with the current short time and long date.
            if (bSearch)
            {
                DateTime time = DateTime.Now;
                this.Text = textBoxSearch.Text.Trim() + " - InfoletNews - " + 
                    time.ToShortTimeString() + " " + 
                    time.ToLongDateString();
            }
            else if (tabControlAgents.TabPages.Count != 0)
            {
                DateTime time = DateTime.Now;
                this.Text = tabControlAgents.SelectedTab.Text + " - InfoletNews - " + 
                    time.ToShortTimeString() + " " + 
                    time.ToLongDateString();
            }
            else
            {
                // With no search and no tabs, the caption is just the program name.
                this.Text = "InfoletNews";
            }
        }
        
        private delegate void UpdateTitleDelegate();
        
        
        /// <summary>
        /// A positive count reaches StatusBarInvoker unchanged, so it sets the count label and
        /// rewinds the bar; a count of 0 takes the reset branch.
        /// </summary>
        private void SetNumberOfInfolets(int n)
        {
            object[] args = new object[1];
            args[0] = n;
            // BeginInvoke does not wait, so the render thread goes on at once. Calls posted
            // through the same control run on the UI thread in the order they were posted.
            this.statusBar.BeginInvoke(
                new StatusBarDelegate(StatusBarInvoker),
                args);
        }
        
        
        private void SetProgressBarValue(int n)
        {
            object[] args = new object[1];
            // Negative values mean "progress position" and positive ones mean "item count" to
            // StatusBarInvoker, so a position is passed negated. Position 0 stays 0 and is read as
            // a reset of the count.
            args[0] = -n;
            this.statusBar.BeginInvoke(
                new StatusBarDelegate(StatusBarInvoker),
                args);
        }
        
        
        /// <summary>
        /// Posted through the status bar like the value setters, so a maximum posted before a
        /// position is applied before it.
        /// </summary>
        private void SetProgressBarMaximum(int max)
        {
            object[] args = new object[1];
            args[0] = max;
            this.statusBar.BeginInvoke(
                new StatusBarDelegate(ProgressBarSizeInvoker),
                args);
        }


        /// <summary>
        /// One signature shared by the count, position and maximum setters; the int's sign tells
        /// StatusBarInvoker what it means.
        /// </summary>
        private delegate void StatusBarDelegate(int n);


        /// <summary>
        /// Decodes one signed value. 0 resets the count label to "0". A negative n sets the
        /// progress bar to -n. A positive n sets the count label and rewinds the bar to its
        /// minimum. Example: SetProgressBarValue(200) arrives as -200 and sets Value to 200.
        /// </summary>
        private void StatusBarInvoker(int n)
        {
            if (n == 0)
            {
                this.statusBarPanelText.Text = "0";
                // Panel widths can change with the window size, so the bar is placed again on each
                // reset.
                UpdateProgressBarLocation();
            }
            else if (n < 0)
            {
                // ProgressBar.Value must lie between Minimum and Maximum, which is why each render
                // posts its maximum before any position.
                progressBar.Value = -n;
            }
            else
            {
                this.statusBarPanelText.Text = n.ToString();
                // Rewinding leaves an empty bar once a list is complete, while the label keeps the
                // count.
                progressBar.Value = progressBar.Minimum;
                UpdateProgressBarLocation();
            }
        }


        /// <summary>
        /// Only sets the bar's upper bound; the value and label are left as they are.
        /// </summary>
        private void ProgressBarSizeInvoker(int n)
        {
            progressBar.Maximum = n;
        }


        /// <summary>
        /// The text is encoded as Latin-1 before URL encoding. Characters outside that set become
        /// '?' instead of multibyte escapes. '+' is replaced because mail-to bodies do not read '+'
        /// as a space.
        /// </summary>
        private string EncodeText(string text)
        {
            // Convert string to byte array.
            byte[] encBuff = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(
                text);
            // Url encoding of byte buffer, coded for use in URIs. 
            // Note that we are replacing '+' with "%20" to make URL stricly compatible.
            return HttpUtility.UrlEncode(encBuff).Replace("+", "%20");
        }

        
        private delegate void WebBrowserDelegate(string html);


        /// <summary>
        /// This is posted asynchronously, so the render thread never blocks on the UI thread. Calls
        /// run in order. It needs a loaded document, which is why rendering starts from
        /// DocumentCompleted.
        /// </summary>
        private void SetHtmlBody(string html)
        {
            // From the render thread the HTML is queued and the method returns; the queued call
            // enters this method again on the UI thread, where InvokeRequired is false.
            if (webBrowser.InvokeRequired)
            {
                object[] args = new object[1];
                args[0] = html;
                this.webBrowser.BeginInvoke(
                    new WebBrowserDelegate(SetHtmlBody),
                    args);
                
                return;
            }

            // Each call replaces the whole body, so the partial pages pushed at 20 and 100 items
            // are later overwritten by the full list.
            webBrowser.Document.Body.InnerHtml = html;
        }


        private delegate string GetCurrentAgentDelegate();


        /// <summary>
        /// Lets the render thread read the selected tab title, which it cannot read from the
        /// control itself.
        /// </summary>
        private string GetCurrentAgent()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has read the title and returns it as the
                // call's result, which is cast back to string.
                return (string)this.Invoke(
                    new GetCurrentAgentDelegate(GetCurrentAgent));
            }
            else
            {
                // With no tab selected this throws; on the render thread the catch in
                // InitializeInfolets then ends the render on the cleared page.
                return tabControlAgents.SelectedTab.Text;
            }
        }


        /// <summary>
        /// While the browser shows an external page, rendering is skipped so that the page is not
        /// overwritten by the news list.
        /// </summary>
        private void InitializeInfoletsThread()
        {
            if (SourcesNavigation)
            {
                return;
            }
            // A fresh thread is started for each render; it waits on the mutex itself, so the UI
            // thread is never blocked here.
            thread = new Thread(new ThreadStart(InitializeInfolets));
            thread.Start();
        }


        /// <summary>
        /// Runs on a render thread. It clears the page and counters, then picks the item list from
        /// a search or from the selected tab's agent. It builds one HTML string for the items
        /// shown, pushes partial and final pages, and always releases the mutex at the end.
        /// </summary>
        private void InitializeInfolets()
        {
            // Only one render runs at a time. A new thread started by a DocumentCompleted event
            // waits here until the previous one has seen the abort flag and released the mutex.
            mutex.WaitOne();
            // The flag is cleared only after the mutex is held, so a stop request meant for the
            // previous render does not cancel this one.
            bThreadPendingAbort = false;
            try
            {
                // Both this call and the next take StatusBarInvoker's zero branch, which sets the
                // label to "0"; the bar's value is left unchanged.
                SetNumberOfInfolets(0);
                SetProgressBarValue(0);
                // Counts only items that are shown, which drives the partial pushes and progress
                // steps.
                int n = 0;
                // The page is cleared first so that the old topic is not left on screen while the
                // new list is loaded.
                SetHtmlBody("<BODY><FONT face=Arial size=2>" + "" + "</FONT></BODY>");
                UpdateTitle();
                InfoletCollection infolets;
                // A search runs once. bSearch is cleared after the tab is unselected, and the next
                // DocumentCompleted event reverts to the selected topic.
                if (bSearch)
                {
                    // A new Agent, not one from the Agents table, runs the search, with the same
                    // NewsLimit used for topic views.
                    Agent agent = new Agent();
                    infolets = agent.SearchInfolets(searchExpr, InfoletNews.Options.NewsLimit);
                    // Setting SelectedIndex to -1 raises SelectedIndexChanged. That handler
                    // ignores negative indexes, so the search results are not replaced by a topic
                    // reload.
                    UnselectCurrentAgent();
                    bSearch = false;
                }
                else
                {
                    // The tab title comes through GetCurrentAgent, which blocks until the UI
                    // thread answers.
                    Agent agent = InfoletNews.System.Agents.Find(GetCurrentAgent());
                    infolets = agent.GetInfolets(InfoletNews.Options.NewsLimit);
                }
                // The maximum is the full item count, blank-title items included, so the bar may
                // stop short of its end when some are skipped.
                SetProgressBarMaximum(infolets.Count);
                // The label shows the total count, including items the loop later skips for a
                // blank title.
                SetNumberOfInfolets(infolets.Count);
                // The capacity assumes about 300 characters per item, e.g. 50 items start the
                // builder at 15000; it grows if more is needed.
                StringBuilder sb = new StringBuilder(infolets.Count * 300);
                // The anchor named top comes before the first item in the page body.
                sb.Append("<a name=\"top\"></a>");
                foreach (Infolet infolet in infolets)
                {
                    // bThreadPendingAbort is set from the UI thread by StopUpdateThread. It is
                    // checked here and again before each partial update, so a new navigation stops
                    // the old render from overwriting the page.
                    if (bThreadPendingAbort)
                    {
                        break;
                    }
                    // Items with a blank title are skipped and not counted in n, so the 20/100
                    // thresholds count only shown items.
                    if (infolet.Title.Trim() == "")
                    {
                        continue;
                    }
                    // Only http and ftp addresses become links. Any other Url is shown as bold
                    // plain text.
                    if (infolet.Url.StartsWith("http://") || infolet.Url.StartsWith("ftp://"))
                    {
                        sb.Append("<B><A target=_blank href=\"");
                        // The address is attribute-encoded because it sits inside a double-quoted
                        // href.
                        sb.Append(HttpUtility.HtmlAttributeEncode(infolet.Url));
                        sb.Append("\">");
                        // The title is trimmed and HTML-encoded, so markup in a title shows as
                        // text.
                        sb.Append(HttpUtility.HtmlEncode(infolet.Title.Trim()));
                        sb.Append("</A></B>");
                    }
                    else
                    {
                        sb.Append("<B>");
                        sb.Append(HttpUtility.HtmlEncode(infolet.Title.Trim()));
                        sb.Append("</B>");
                    }

                    // The mail-to link puts the title in the subject and the title, text, address
                    // and source in the body. "%0d%0a%0d%0a" adds a blank line between parts
                    // because the body is already URL-encoded.
                    sb.Append("&nbsp;&nbsp;&nbsp;<a href=\"mailto:?subject=");
                    // Subject and body parts go through EncodeText, so quotes and ampersands
                    // become escapes and cannot end the href or start a new parameter.
                    sb.Append(EncodeText(infolet.Title.Trim()));
                    sb.Append("&body=");
                    sb.Append(EncodeText(infolet.Title.Trim()));
                    sb.Append("%0d%0a%0d%0a");
                    sb.Append(EncodeText(infolet.ShortText.Trim()));
                    sb.Append("%0d%0a%0d%0a");
                    // The address uses the default UTF-8 URL encoding instead of EncodeText, so
                    // its characters outside Latin-1 keep their escapes instead of turning into
                    // '?'.
                    sb.Append(HttpUtility.UrlEncode(infolet.Url));
                    sb.Append("%0d%0a%0d%0a");

                    sb.Append(EncodeText("Source: InfoletNews - "));
                    sb.Append(EncodeText(infolet.Source));
                    sb.Append(EncodeText(" - "));
                    // Only the time the item was found goes into the mail body, not its date.
                    sb.Append(EncodeText(infolet.FoundAt.ToShortTimeString()));
                    sb.Append("\"");

                    sb.Append("><img border=0 src='file://");
                    // installPath is inserted as it is into a file: URL, with the icon name
                    // appended after a backslash.
                    sb.Append(installPath);
                    sb.Append("\\email.bmp'></a>");

                    sb.Append("<BR>");
                    sb.Append("<I>");
                    // An item whose CreatedAt has a time of exactly midnight is treated as having
                    // no creation time, so only the relative found time is shown.
                    if (infolet.CreatedAt.TimeOfDay.Ticks == 0)
                    {
                        sb.Append(GetInterval(infolet.FoundAt));
                        // Sources whose names start with this prefix are left out of the item
                        // line.
                        if (!infolet.Source.StartsWith("INTERNET_SEARCH_"))
                        {
                            sb.Append(" - ");
                            sb.Append(HttpUtility.HtmlEncode(infolet.Source));
                        }
                    }
                    else
                    {
                        sb.Append(GetInterval(infolet.FoundAt));
                        if (!infolet.Source.StartsWith("INTERNET_SEARCH_"))
                        {
                            sb.Append(" - ");
                            sb.Append(HttpUtility.HtmlEncode(infolet.Source));
                        }
                        sb.Append(" - ");
                        // Only the time of day of CreatedAt is added, after the relative found
                        // time and the source.
                        sb.Append(infolet.CreatedAt.ToShortTimeString());
                    }
                    sb.Append("</I>");
                    // The test uses the untrimmed length, so text of spaces only still adds a line
                    // break followed by an empty line.
                    if (infolet.ShortText.Length > 0)
                    {
                        sb.Append("<BR>");
                        sb.Append(HttpUtility.HtmlEncode(infolet.ShortText.Trim()));
                    }
                    sb.Append("<BR><BR>");
                    // Reached only by items with a non-blank title.
                    n++;
                    // The partial page is pushed to the browser after 20 and after 100 items, so
                    // the first items show before a long list is finished. After that, the page is
                    // only replaced once, when the loop ends.
                    if (n == 20 || n == 100)
                    {
                        if (bThreadPendingAbort)
                        {
                            break;
                        }
                        SetHtmlBody("<BODY><FONT face=Arial size=2>" + 
                            sb.ToString() + 
                            "</FONT></BODY>");
                    }
                    // After 100 items the rest of the list is built at lower priority, which keeps
                    // the UI thread responsive while a large topic renders.
                    if (n == 100)
                    {
                        Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                    }
                    // The progress bar moves only every 100 items, which keeps the number of posts
                    // to the UI thread small.
                    if ((n % 100) == 0)
                    {
                        if (bThreadPendingAbort)
                        {
                            break;
                        }
                        // SetProgressBarValue negates n, so it arrives as a position; e.g. at n =
                        // 300 the bar shows 300 out of the item count.
                        SetProgressBarValue(n);
                    }
                }
                if (!bThreadPendingAbort)
                {
                    SetHtmlBody("<BODY><FONT face=Arial size=2>" + 
                        sb.ToString() + 
                        "</FONT></BODY>");
                    // Passing -Count makes SetProgressBarValue negate it again, so a positive
                    // Count reaches StatusBarInvoker as a count, not a position. The label shows
                    // the total and the bar is rewound to its minimum. With zero items this is the
                    // same as a reset.
                    SetProgressBarValue(-infolets.Count);
                }
            }
            catch (Exception)
            {
            }
            // The mutex is released outside the try block, and every exception is swallowed, so a
            // failing topic never leaves the mutex held.
            mutex.ReleaseMutex();
        }
        
        
        private delegate void UnselectCurrentAgentDelegate();


        /// <summary>
        /// Called from the render thread during a search.
        /// </summary>
        private void UnselectCurrentAgent()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the tab is unselected, so bSearch is cleared only after
                // SelectedIndexChanged has run and ignored the -1.
                this.Invoke(
                    new UnselectCurrentAgentDelegate(UnselectCurrentAgent));
            }
            else
            {
                tabControlAgents.SelectedIndex = -1;
            }
        }


        /// <summary>
        /// Looks up the parts by the labels' resource keys, with the current UI culture, so the
        /// time text follows the same localization as the form.
        /// </summary>
        private void BuildTimeIntervalStrings()
        {
            ResourceManager rm = new ResourceManager(typeof(InfoletNewsView));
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
        /// Returns a localized "time ago" string. Each unit is truncated separately. Examples: 30 s
        /// gives "1 minute"; 45 min gives "45 minutes"; 90 min gives "1 hour"; 5 h gives "5 hours";
        /// 30 h gives "yesterday"; 50 h gives "2 days"; 4 days or more gives a short date. A future
        /// t makes every unit 0 or negative, so it falls into the "1 minute" branch.
        /// </summary>
        public string GetInterval(DateTime t)
        {
            TimeSpan interval = DateTime.Now - t;
            // Each Total value is cast on its own, truncating toward zero, so 119 minutes gives
            // hours 1 and minutes 119.
            int hours = (int) interval.TotalHours;
            int minutes = (int) interval.TotalMinutes;
            int days = (int) interval.TotalDays;
            // Covers anything under one hour, e.g. 59 min 59 s gives hours 0 and minutes 59.
            if (hours == 0)
            {
                // Anything under two minutes gives minutes of 0 or 1, and both use the singular
                // text.
                if (minutes <= 1)
                {
                    return preFix + "1 " + minuteAgo;
                }
                else
                {
                    return preFix + minutes + minutesAgo;
                }
            }
            else if (days == 0)
            {
                if (hours <= 1)
                {
                    return preFix + "1 " + hourAgo;
                }
                else
                {
                    return preFix + hours + hoursAgo;
                }
            }
            else if (days <= 3)
            {
                if (days == 1)
                {
                    return yesterday;
                }
                else
                {
                    // Unlike the minutes and hours forms, a space is added between the number and
                    // the days text.
                    return preFix + days + " " + daysAgo;
                }
            }
            else
            {
                return t.ToShortDateString();
            }
        }


        /**
         * Clean up any resources being used.
         */
        protected override void Dispose( bool disposing )
        {
            // components is the container of the timer, the tooltip and the main menu, so this
            // disposes them with the form.
            if( disposing && components != null )
	            components.Dispose();
            try
            {
                base.Dispose( disposing );
            }
            catch {}
        }

        #region Windows Form Designer generated code
        /**
         * Required method for Designer support - do not modify
         * the contents of this method with the code editor.
         */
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
          this.menuItemNewRSSFeed = new System.Windows.Forms.MenuItem();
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
          this.webBrowser = new System.Windows.Forms.WebBrowser();
          this.menuItemDebugExportAgent = new System.Windows.Forms.MenuItem();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProgress)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatusText)).BeginInit();
          this.groupBox1.SuspendLayout();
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
          this.tabControlAgents.DoubleClick += new System.EventHandler(this.tabControlAgents_DoubleClick);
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
                                                                                        this.menuItemNewRSSFeed,
                                                                                        this.menuItemDebugExportAgent,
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
          // menuItemNewRSSFeed
          // 
          this.menuItemNewRSSFeed.Index = 3;
          resources.ApplyResources(this.menuItemNewRSSFeed, "menuItemNewRSSFeed");
          this.menuItemNewRSSFeed.Click += new System.EventHandler(this.menuItemNewRSSFeed_Click);
          // 
          // menuItem2
          // 
          this.menuItem2.Index = 5;
          resources.ApplyResources(this.menuItem2, "menuItem2");
          // 
          // menuItemOptions
          // 
          this.menuItemOptions.Index = 6;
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
          // webBrowser
          // 
          resources.ApplyResources(this.webBrowser, "webBrowser");
          this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
          this.webBrowser.Name = "webBrowser";
          // 
          // menuItemDebugExportAgent
          // 
          this.menuItemDebugExportAgent.Index = 4;
          resources.ApplyResources(this.menuItemDebugExportAgent, "menuItemDebugExportAgent");
          this.menuItemDebugExportAgent.Click += new System.EventHandler(this.menuItemDebugExportAgent_Click);
          // 
          // InfoletNewsView
          // 
          resources.ApplyResources(this, "$this");
          this.Controls.Add(this.webBrowser);
          this.Controls.Add(this.progressBar);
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
          this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Opens the clicked link text with the shell's default handler; any failure to start it is
        /// ignored.
        /// </summary>
        private void richTextBoxInfolets_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.LinkText);
            }
            catch {}
        }


        /// <summary>
        /// Reads options, fills the tabs, loads the time strings, restores this window's slot and
        /// starts the first render through a navigation.
        /// </summary>
        private void InfoletNewsView_Load(object sender, System.EventArgs e)
        {
            installPath = InfoletNews.Options.InstallPath;
            // An empty install path falls back to the working directory, which keeps the mail icon
            // path absolute.
            if (installPath == "")
            {
                installPath = Directory.GetCurrentDirectory();        
            }
            bShowUrl = InfoletNews.Options.ShowUrl;
            // Tabs are filled before the saved topic is looked up, because GetAgentTabIndex
            // searches the tab titles.
            FillTabControl();
            // The time strings must exist before a render formats times; the first render starts
            // only after the navigation further down.
            BuildTimeIntervalStrings();
            // The progress bar is moved into the status bar so that it can sit over the progress
            // panel. UpdateProgressBarLocation places it just after the text panel.
            progressBar.Parent = statusBar;
            ResourceManager rm = new ResourceManager(typeof(InfoletNewsView));
            showAllTxt = rm.GetString("labelShowAll.Text");
            editTxt = rm.GetString("labelEdit.Text");
            InstanceControl ic = new InstanceControl("InfoletNewsViewer");
            // The window's slot in the saved position and topic lists is its 0-based rank among
            // this user's running viewer instances.
            windowSlot = ic.GetInstancesExistSameUser() - 1;
            // With no saved rectangle for this slot, the window keeps its designer size and place;
            // e.g. slot 2 with two saved entries restores nothing.
            if (InfoletNews.Options.WindowPositions.Count > windowSlot)
            {
                int left, top, width, height;
                left = InfoletNews.Options.WindowPositions[windowSlot].X;
                top = InfoletNews.Options.WindowPositions[windowSlot].Y;
                width = InfoletNews.Options.WindowPositions[windowSlot].Width;
                height = InfoletNews.Options.WindowPositions[windowSlot].Height;
                // A saved position is used only if its top-left corner is inside the primary work
                // area's width and height. This stops a window from being restored off screen
                // after a screen change.
                if (left < Screen.PrimaryScreen.WorkingArea.Width)
                {
                    if (top < Screen.PrimaryScreen.WorkingArea.Height)
                    {
                        // Width and height are applied without a check; only the top-left corner
                        // is tested.
                        this.Left = left;
                        this.Top = top;
                        this.Width = width;
                        this.Height = height;
                    }
                }
            }
            // Same rule as for the position: a slot without a saved topic leaves the designer's
            // selection at index 0.
            if (InfoletNews.Options.WindowAgents.Count > windowSlot)
            {
                currentAgent = InfoletNews.Options.WindowAgents[windowSlot];
                // The saved topic for this window slot wins over the first tab. Unknown names fall
                // back to index 0.
                tabControlAgents.SelectedIndex = GetAgentTabIndex(currentAgent);
            }
            // Only the first tab navigates here. Other indexes already navigated through
            // SelectedIndexChanged when SelectedIndex was set.
            if (tabControlAgents.SelectedIndex == 0)
            {
                webBrowser.Navigate("about:blank");
            }
            // Counts the views open in this process; Closing lowers it again.
            counter++;
            // After startup the idle check runs every 3 seconds instead of the designer's 12.
            timerIdle.Interval = 3000;

            // The left-hand test runs first, so the question appears only when there are no
            // topics.
            if (tabControlAgents.TabPages.Count == 0 && MessageBox.Show(
                labelQuestion1.Text, "InfoletNews",
                MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // The wizard handler refills the tabs and reselects the topic if the wizard
                // changed anything.
                menuItemWizard_Click(this, new EventArgs());
            }
        }


        /// <summary>
        /// Called on close; stores this window's bounds in its slot, or appends them when the list
        /// is too short, and saves the options after each change.
        /// </summary>
        private void UpdateWindowPosition()
        {
            // If this exact rectangle is already in any slot, nothing is saved, even when it
            // belongs to another window.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(this.Location, this.Size);
            foreach(System.Drawing.Rectangle rect in
                    InfoletNews.Options.WindowPositions)
            {
                // Rectangle equality compares location and size, so a window moved by one pixel
                // counts as new.
                if (r == rect)
                {
                    return;
                }
            }
            if (InfoletNews.Options.WindowPositions.Count > windowSlot)
            {
                InfoletNews.Options.WindowPositions[windowSlot] =
                    new System.Drawing.Rectangle(r.X, r.Y, r.Width, r.Height);
                InfoletNews.Options.Save();
            }
            else
            {
                // Appending writes the next free index, which equals windowSlot only when the list
                // is exactly windowSlot long; e.g. slot 3 with one saved entry writes index 1.
                InfoletNews.Options.WindowPositions.Add(
                    new System.Drawing.Rectangle(r.X, r.Y, r.Width, r.Height));
                InfoletNews.Options.Save();
            }
        }


        /// <summary>
        /// Called on close right after UpdateWindowPosition; records this window's topic in its
        /// slot with the same overwrite-or-append rule.
        /// </summary>
        private void UpdateWindowAgent()
        {
            // Nothing is saved if any slot already holds this topic. A null topic is never
            // appended, but it can overwrite an existing slot.
            foreach(string agent in InfoletNews.Options.WindowAgents)
            {
                if (currentAgent == agent)
                {
                    return;
                }
            }
            if (InfoletNews.Options.WindowAgents.Count > windowSlot)
            {
                InfoletNews.Options.WindowAgents[windowSlot] = currentAgent;
                InfoletNews.Options.Save();
            }
            else
            {
                if (currentAgent != null)
                {
                    InfoletNews.Options.WindowAgents.Add(currentAgent);
                    InfoletNews.Options.Save();
                }
            }
        }


        /// <summary>
        /// The stop flag comes first, then the navigation; its DocumentCompleted starts the new
        /// render, which waits for the old one to release the mutex.
        /// </summary>
        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            StopUpdateThread();
            webBrowser.Navigate("about:blank");
        }


        private void timerIdle_Tick(object sender, System.EventArgs e)
        {
            // The idle tick reloads only when bRefresh is set and auto refresh is checked.
            // bRefresh is cleared first so that each request reloads once.
            if (bRefresh && menuItemAutoRefresh.Checked)
            {
                bRefresh = false;
                webBrowser.Navigate("about:blank");
            }
        }


        /// <summary>
        /// Returns the tab index with that exact title, or 0 if none matches, so unknown or null
        /// names select the first tab.
        /// </summary>
        private int GetAgentTabIndex(string agentName)
        {
            int i = 0;
            foreach (TabPage tabPage in tabControlAgents.TabPages)
            {
                if (tabPage.Text == agentName)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }


        /// <summary>
        /// The handler is detached while the tabs are cleared so that the clear does not trigger a
        /// reload and a registry save. Hidden agents get no tab, and tabs are sorted by name.
        /// </summary>
        private void FillTabControl()
        {
            tabControlAgents.SelectedIndexChanged -= new System.EventHandler(
                this.tabControlAgents_SelectedIndexChanged);
            tabControlAgents.TabPages.Clear();
            tabControlAgents.SelectedIndexChanged += new System.EventHandler(
                this.tabControlAgents_SelectedIndexChanged);
            // ArrayList.Sort uses the default comparer, which orders strings by the current
            // culture, so tab order does not follow the table order.
            ArrayList list = new ArrayList();
            foreach (Agent agent in InfoletNews.System.Agents)
            {
                if (!agent.Hidden)
                {
                    list.Add(agent.Name);
                }
            }            
            list.Sort();
            foreach (string name in list)
            {
                // Tab titles are the agent names themselves; they serve later as keys for Find and
                // for the saved topic.
                tabControlAgents.TabPages.Add(new TabPage(name));
            }
        }


        /// <summary>
        /// Stores the global current topic at once, separate from the per-window slot written on
        /// close.
        /// </summary>
        private void SaveCurrentAgentToRegistry()
        {
            InfoletNews.Options.CurrentAgent = currentAgent;
            InfoletNews.Options.Save();
        }


        private void InfoletNewsView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With the handler detached first, no page load completing after this point can start
            // a render.
            webBrowser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            // Stopped so that no idle reload navigates while the window closes.
            timerIdle.Stop();
            StopUpdateThread();
            // This is set after StopUpdateThread, which clears it, so that a late
            // DocumentCompleted during close does not start a new render.
            SourcesNavigation = true;
            // Position and topic are written to this window's slot only here, at close.
            UpdateWindowPosition();
            UpdateWindowAgent();
            counter--;
        }
        

        /// <summary>
        /// Clearing SourcesNavigation lets the next blank-page load render again. Callers follow
        /// this with a navigation.
        /// </summary>
        private void StopUpdateThread()
        {
            SourcesNavigation = false;
            bThreadPendingAbort = true;
        }


        /// <summary>
        /// The caption holds the current time, so leaving or entering the form rewrites it with a
        /// fresh time stamp.
        /// </summary>
        private void InfoletNewsView_Leave(object sender, System.EventArgs e)
        {
            UpdateTitle();
        }


        private void InfoletNewsView_Enter(object sender, System.EventArgs e)
        {
            UpdateTitle();
        }


        private void tabControlAgents_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // -1 is set by search and by the wizard refresh, and must not reload a topic.
            if (tabControlAgents.SelectedIndex >= 0)
            {
                StopUpdateThread();
                // Choosing a topic empties the search box, so box and caption no longer show the
                // last search.
                textBoxSearch.Text = "";
                webBrowser.Navigate("about:blank");
                // Read after the navigation call; the render thread reads the tab title itself
                // through GetCurrentAgent, not this field.
                currentAgent = tabControlAgents.SelectedTab.Text;
                SaveCurrentAgentToRegistry();
            }
        }


        private void Search()
        {
            // searchExpr is captured before navigating, because the render thread reads it once
            // the blank page loads.
            StopUpdateThread();
            // bSearch is set before UpdateTitle, so the caption shows the search text at once.
            bSearch = true;
            UpdateTitle();
            // The untrimmed text is the search expression; only the caption trims it.
            searchExpr = textBoxSearch.Text;
            webBrowser.Navigate("about:blank");
        }


        private void buttonSearch_Click(object sender, System.EventArgs e)
        {
            Search();
        }



        private void textBoxSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only a bare Enter key counts. Enter with a modifier does not start a search.
            if (e.KeyData == Keys.Enter)
            {
                Search();
            }
        }

        /// <summary>
        /// True while the browser shows something other than the news list, such as an external
        /// page or the diagnostics. Page loads then render nothing until a refresh, tab change or
        /// search clears it through StopUpdateThread.
        /// </summary>
        private bool SourcesNavigation
        {
            get
            {
                return bSourcesNavigation;
            }
            set
            {
                bSourcesNavigation = value;
            }
        }


        /// <summary>
        /// The flag is set before navigating, so the external page's own load does not start a
        /// render.
        /// </summary>
        private void buttonDownload_Click(object sender, System.EventArgs e)
        {
            try
            {
                SourcesNavigation = true;
                webBrowser.Navigate("http://localhost/sources/default.aspx?language=" +
                    Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
            catch
            {
                // If Navigate throws, the flag is cleared again, so a failed navigation does not
                // block later renders.
                SourcesNavigation = false;
            }
        }


        private void explorer_DocumentComplete()
        {
        }


        /// <summary>
        /// The help page is chosen by the two-letter code of the UI language, with the English page
        /// for any other code; the flag keeps renders from overwriting it.
        /// </summary>
        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            SourcesNavigation = true;
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    webBrowser.Navigate("http://www.newsportal.example/EMAILS/konfigurera.html");
                    break;
                case "sv":
                    webBrowser.Navigate("http://www.newsportal-sv.example/EMAILS/konfigurera.html");
                    break;
                case "de":
                    webBrowser.Navigate("http://www.softvendor.example/marketing/CallaDex%20Benutzerhandbuch.htm");
                    break;
                case "fr":
                    webBrowser.Navigate("http://www.softvendor.example/marketing/CallaDex%20User's%20Guide.htm");
                    break;
                default:
                    webBrowser.Navigate("http://www.newsportal.example/EMAILS/konfigurera.html");
                    break;
            }
        }


        /// <summary>
        /// Previews whatever the browser shows, news list or external page.
        /// </summary>
        private void menuItemPrint_Click(object sender, System.EventArgs e)
        {
            webBrowser.ShowPrintPreviewDialog();
        }


        private void menuItemFind_Click(object sender, System.EventArgs e)
        {
        }


        private void menuItemDownloadSource_Click(object sender, System.EventArgs e)
        {
            SourcesNavigation = true;
            webBrowser.Navigate("http://localhost/sources/default.aspx?language=" +
                Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }


        private void menuItemRSS_Click(object sender, System.EventArgs e)
        {
            SourcesNavigation = true;
            webBrowser.Navigate("http://www.softvendor.example/rss");
        }


        /// <summary>
        /// The help menu reuses the help button's handler and its language choice.
        /// </summary>
        private void menuItemUsersGuide_Click(object sender, System.EventArgs e)
        {
            buttonHelp_Click(sender, e);
        }


        private void menuItemSend_Click(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// Saves whatever the browser currently shows.
        /// </summary>
        private void menuItemSave_Click(object sender, System.EventArgs e)
        {
            webBrowser.ShowSaveAsDialog();
        }


        private void textBoxSearch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Selects the whole search text so typing replaces it.
            textBoxSearch.SelectAll();
        }


        /// <summary>
        /// timerIdle_Tick reads this check mark before acting on an idle reload request.
        /// </summary>
        private void menuItemAutoRefresh_Click(object sender, System.EventArgs e)
        {
            menuItemAutoRefresh.Checked = !menuItemAutoRefresh.Checked;
        }


        private void menuItemClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }


        private void menuItemRefresh_Click(object sender, System.EventArgs e)
        {
            StopUpdateThread();
            webBrowser.Navigate("about:blank");
        }


        private void menuItemHelpRSSBrowser_Click(object sender, System.EventArgs e)
        {
            SourcesNavigation = true;
            webBrowser.Navigate("http://www.softvendor.example/rss");
        }


        /// <summary>
        /// AddSource runs only when the dialog returns OK.
        /// </summary>
        private void menuItemSourcesCreate_Click(object sender, System.EventArgs e)
        {
            NewSourceForm f = new NewSourceForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                f.AddSource();
            }
        }


        /// <summary>
        /// Like the other source pages, this sets the flag first so the loaded page is left on
        /// screen.
        /// </summary>
        private void menuItemSourcesDownload_Click(object sender, System.EventArgs e)
        {
            SourcesNavigation = true;
            webBrowser.Navigate("http://www.softvendor.example/CallaDex/sources/default.aspx?language=" +
                Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }


        /// <summary>
        /// Opens the site in the default browser, not the embedded one, so SourcesNavigation is
        /// left as it is.
        /// </summary>
        private void menuItemVisitUs_Click(object sender, System.EventArgs e)
        {
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "sv":
                    System.Diagnostics.Process.Start("http://www.newsportal-sv.example");
                    break;
                default:
                    System.Diagnostics.Process.Start("http://www.newsportal.example");
                    break;
            }
        }


        /// <summary>
        /// Modal; nothing in this form reloads when it closes.
        /// </summary>
        private void menuItemOptions_Click(object sender, System.EventArgs e)
        {
            OptionsForm2 f = new OptionsForm2();
            f.ShowDialog();
        }


        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            About form = new About();
            form.ShowDialog();
        }


        private void menuItemWizard_Click(object sender, System.EventArgs e)
        {
            // ShowDialog blocks until the wizard closes; IsDirty then tells whether topics
            // changed.
            InfoletNewsWizard.Wizard form = new InfoletNewsWizard.Wizard();
            form.ShowDialog();
            if (form.IsDirty)
            {
                // SelectedIndex is moved away first so that setting it back after the refill
                // raises SelectedIndexChanged and reloads, even at the same index.
                tabControlAgents.SelectedIndex = -1;
                FillTabControl();
                // currentAgent survives the refill; if that topic was removed, GetAgentTabIndex
                // returns 0 and the first tab is shown.
                tabControlAgents.SelectedIndex = GetAgentTabIndex(currentAgent);
            }
        }


        private void InfoletNewsView_Resize(object sender, System.EventArgs e)
        {
            UpdateProgressBarLocation();
        }


        private void UpdateProgressBarLocation()
        {
            // The bar is 5 pixels narrower than its panel and offset 5 pixels past the text panel,
            // so it stays inside the progress panel.
            progressBar.Width = statusBarPanelProgress.Width - 5;
            // For example, a 100-pixel text panel and a 150-pixel progress panel give a 145-pixel
            // bar at x = 105, y = 5.
            progressBar.Location = new Point(statusBarPanelText.Width + 5, 5);
        }


        private void pictureBox1_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking the picture opens the wizard, the same as the menu item.
            menuItemWizard_Click(sender, e);
        }


        private void textBoxSearch_Enter(object sender, System.EventArgs e)
        {
            // Focus entering the box selects all of its text, as a mouse click does.
            textBoxSearch.SelectAll();
        }


        private void tabControlAgents_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Both key events store whether Ctrl and Alt are held, so a click on the tabs while
            // they are held opens the diagnostics page.
            bCtrlAltHeld = e.Control && e.Alt;
        }


        private void tabControlAgents_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            bCtrlAltHeld = e.Control && e.Alt;
        }


        private void tabControlAgents_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Under Mono the main menu takes the Alt key, so the key events never see Ctrl and Alt
            // together; the keys held at the click are read as well.
            if (bCtrlAltHeld || (Control.ModifierKeys & (Keys.Control | Keys.Alt)) == (Keys.Control | Keys.Alt))
            {
                // Builds an HTML report of the program, its license, every agent and every source,
                // and shows it in place of the news list.
                string diagnostics = "";
                try
                {
                    // Rendering is stopped and both collections are refreshed before the report
                    // reads them.
                    StopUpdateThread();
                    InfoletNews.System.Agents.Refresh();
                    InfoletNews.System.Sources.Refresh();
                    diagnostics += "<b>Information</b><br>";
                    diagnostics += "Application: " + InfoletNews.System.ApplicationName + "<br>";
                    diagnostics += "Version: " + InfoletNews.System.VersionString + "<br>";
                    diagnostics += "Language: " + InfoletNews.System.CurrentLanguage + "<br>";
                    diagnostics += "Database: " + InfoletNews.Options.DatabasePath + "<br>";
                    try
                    {
                        // Any exception while reading either license value adds the red markers
                        // instead.
                        diagnostics += "License: " + Sollanor.Licensing.ClientLicense.LoadFromRegistry().LicenseKey + "<br>";
                        diagnostics += "Expires: " + Sollanor.Licensing.ClientLicense.LicenseDaysLeft + "<br>";
                    }
                    catch
                    {
                        diagnostics += "License: <font color=red>empty</font><br>";
                        diagnostics += "Expires: <font color=red>invalid</font><br>";
                    }

                    diagnostics += "<br>";
                    // The maximum is the agent count and positions run from 0 up to that count
                    // minus 1 as each agent starts.
                    SetProgressBarMaximum(InfoletNews.System.Agents.Count);
                    int progress = 0;
                    foreach (Agent agent in InfoletNews.System.Agents)
                    {
                        // The first call passes 0, which StatusBarInvoker treats as a reset, not a
                        // position.
                        SetProgressBarValue(progress++);
                        diagnostics += "<b>" + agent.Name + "</b><br>";
                        // The count comes from GetInfolets without the NewsLimit argument used by
                        // the list view.
                        diagnostics += "News count: " + agent.GetInfolets().Count.ToString() + "<br>";
                        diagnostics += "Rules: <i>";
                        foreach (Rule rule in agent.Sources)
                        {
                            if (rule.IsRunning)
                            {
                                diagnostics += rule.Name + ", ";
                            }
                            else
                            {
                                // An asterisk marks rules that are not running.
                                diagnostics += rule.Name + "<b>*</b>, ";
                            }
                        }
                        diagnostics += "</i><br>";
                        diagnostics += "Languages: " + agent.SearchLanguages.ToString() + "<br>";
                        diagnostics += "All rules: " + agent.UseAllRules.ToString() + "<br>";
                        diagnostics += "Source search: " + agent.IsSourceSearch.ToString() + "<br>";
                        diagnostics += "Internet search: " + agent.IsInternetNewSearch.ToString() + "<br>";
                        diagnostics += "Search: " + agent.Filter + "<br>";
                        diagnostics += "Alert: " + agent.DisplayPopup.ToString() + "<br>";
                        diagnostics += "Sound: " + agent.PlayAudio.ToString() + "<br>";
                        diagnostics += "Interval: " + agent.RefreshInterval.ToString() + "<br>";
                        diagnostics += "Hidden: " + agent.Hidden.ToString() + "<br>";
                        diagnostics += "Newsletter: " + agent.Newsletter.ToString() + "<br>";
                        diagnostics += "<br>";
                    }
                    // Same double negation as after the list render: a positive progress ends up
                    // shown as a count and rewinds the bar.
                    SetProgressBarValue(-progress);
                    diagnostics += "<b>Sources</b><br>";
                    // Each source line reads "refreshed time - 1 or 0 for running - name".
                    foreach (Rule rule in InfoletNews.System.Sources)
                    {
                        if (rule.IsRunning)
                        {
                            // A running source whose last refresh plus its interval lies in the
                            // past is shown in italics.
                            if (rule.RefreshedAt.AddMinutes(rule.RefreshInterval) < DateTime.Now)
                            {
                                diagnostics += "<i>";
                                diagnostics += rule.RefreshedAt + " - " +
                                    (rule.IsRunning ? "1" : "0") + " - " +
                                    rule.Name + "<br>";
                                diagnostics += "</i>";
                            }
                            else
                            {
                                diagnostics += rule.RefreshedAt + " - " +
                                    (rule.IsRunning ? "1" : "0") + " - " +
                                    rule.Name + "<br>";
                            }
                        }
                        else
                        {
                            // Stopped sources are never shown in italics, whatever their refresh
                            // time.
                            diagnostics += rule.RefreshedAt + " - " +
                                (rule.IsRunning ? "1" : "0") + " - " +
                                rule.Name + "<br>";
                        }
                    }
                }
                catch(Exception err)
                {
                    // Any other failure replaces the whole report with the exception message.
                    diagnostics = err.Message;
                }
                // SourcesNavigation is set so that a later page load does not replace the
                // diagnostics text. The text is not HTML-encoded.
                SourcesNavigation = true;
                SetHtmlBody("<BODY><FONT face=Arial size=2>" + 
                    diagnostics + 
                    "</FONT></BODY>");
            }
        }


        /// <summary>
        /// The WebBrowser control and the common dialogs need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            InstanceControl ic = new InstanceControl("InfoletNews");
            // The background program is launched only when no instance named "InfoletNews" exists
            // for this user. The viewer opens either way.
            if (ic.GetInstancesExistSameUser() == 0)
            {
                // Started on a separate thread, so the viewer window does not wait for the process
                // launch.
                Thread thread = new Thread(new ThreadStart(StartInfoletNews));
                thread.Start();
            }
            // The database path from the options goes into the constructor's connection string.
            Application.Run(new InfoletNewsView(InfoletNews.Options.DatabasePath, false));
        }


        static void StartInfoletNews()
        {
            // The executable name from the System object is combined with the install folder from
            // the options.
            Process.Start(Path.Combine(InfoletNews.Options.InstallPath, InfoletNews.System.ExecutableName));
        }


        /// <summary>
        /// Reloads the tab at once and drops any pending idle reload. The stop flag is not set, so
        /// an older render runs to its end while the new one waits on the mutex.
        /// </summary>
        private void tabControlAgents_DoubleClick(object sender, System.EventArgs e)
        {
            bRefresh = false;
            webBrowser.Navigate("about:blank");
        }

        private void menuItemNewRSSFeed_Click(object sender, System.EventArgs e)
        {
            NewRssFeed f = new NewRssFeed();
            // Modal; the tabs are not refilled when it closes.
            f.ShowDialog();
        }

        /// <summary>
        /// Copies the selected tab's agent into a PrileLin.Agent with its rule list, filter switch
        /// and filter, then writes a one-agent collection to the chosen file. Any error, for
        /// example with no tab selected, is shown in a message box.
        /// </summary>
        private void menuItemDebugExportAgent_Click(object sender, System.EventArgs e)
        {
            try
            {
                BribeNia.Agent sourceAgent =
                    BribeNia.InfoletNews.System.Agents.Find(tabControlAgents.SelectedTab.Text);
                PrileLin.Agent agent = new PrileLin.Agent(
                    tabControlAgents.SelectedTab.Text);
                string sources = "";
                // An agent using all rules exports "*". Otherwise it exports rule names joined by
                // "|", with no separator before the first.
                if (sourceAgent.UseAllRules)
                {
                    sources = "*";
                }
                else
                {
                    foreach (BribeNia.Rule rule in sourceAgent.Sources)
                    {
                        if (sources != "")
                        {
                            sources += "|";
                        }
                        sources += rule.Name;
                    }
                }
                agent.Sources = sources;
                agent.UseFilter = sourceAgent.FilterOn;
                agent.Filter = sourceAgent.Filter;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "Export...";
                saveFileDialog.Filter = "InfoletNews Agent files (*.iz2)|*.iz2|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                // The dialog proposes the agent name as the file name, with the .iz2 filter
                // selected.
                saveFileDialog.FileName = agent.Name;
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrileLin.AgentCollection agents = new PrileLin.AgentCollection();
                    agents.Add(agent);
                    agents.Save(saveFileDialog.FileName);
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.Message, "Export...");
            }
        }
    }
}
