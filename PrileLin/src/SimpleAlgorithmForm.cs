namespace PrileLin
{
	using System;
	using System.Collections;
	using System.Data.OleDb;
	using System.Threading;
	using System.Windows.Forms;
	using Sollanor.CallaDex;
	using BribeNia;

	/// <summary>
	/// The collector. Run fetches every running source whose refresh interval (minutes) has passed since
	/// RefreshedAt, stores the items not yet stored for that source (same Url) in the Infolets table and
	/// shows the new items of agents with DisplayPopup. It is a form because it hosts the browser that the
	/// web and anchor rules drive from their worker threads.
	/// A source's fields are stored as Algorithms.Encrypt gives them, and its SourceTypeID picks the rule:
	/// 3 an RSS or Atom feed (SourceName the feed url); 4 the anchors of a page (SourceName the page url,
	/// Text1 include and exclude patterns joined by a tab, Text2 the extract filter of the linked pages,
	/// Text3 url filtering 1/0, news limit and full text True/False joined by tabs); any other a web page
	/// (SourceName the url, Text1 the extract filter of the linked pages, Text2 the contents filter, Text3
	/// the split filter), as DrameMex.AddInternetNewsSearchSource makes them with type 2.
	/// </summary>
	public class SimpleAlgorithmForm : System.Windows.Forms.Form
	{
		public int EventLevel;
		public DateTime LastUpdated = DateTime.Now;
		public string currentRule = "";

		private AxSHDocVw.AxWebBrowser axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
		private OleDbConnection oleDbConnection;
		private InfoletPopupForm popup = new InfoletPopupForm();
		private ManualResetEvent finished = new ManualResetEvent(false);
		private InfoletCollection found;
		private MethodInvoker abort;
		private bool bStop;

		public SimpleAlgorithmForm(string databasePath, bool bConnectionString)
		{
			ShowInTaskbar = false;
			Controls.Add(axWebBrowser1);

			if (bConnectionString) oleDbConnection = new OleDbConnection(databasePath);
			else
				oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;" +
					"Data Source=" + databasePath + ";Mode=Share Deny None;Extended Properties=\"\";" +
					"Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1");

			// Its Load starts the thread that shows the queued items.
			popup.Show();
		}

		public void Run()
		{
			bStop = false;
			ArrayList newIDs = new ArrayList();
			InfoletNews.System.Sources.Refresh();

			foreach (BribeNia.Rule rule in InfoletNews.System.Sources)
			{
				if (!rule.IsRunning || rule.RefreshedAt.AddMinutes(rule.RefreshInterval) > DateTime.Now)
					continue;

				currentRule = rule.Name;
				try
				{
					RunRule(rule);
					oleDbConnection.Open();
					try
					{
						foreach (Infolet infolet in found)
							Store(rule, infolet, newIDs);
					}
					finally
					{
						oleDbConnection.Close();
					}
				}
				catch (Exception)
				{
				}
				if (bStop)
					break;
				rule.RefreshedAt = DateTime.Now;
			}

			currentRule = "";
			InfoletNews.System.Sources.Update();
			LastUpdated = DateTime.Now;

			if (newIDs.Count > 0 && InfoletNews.Options.ShowAlerts)
			{
				InfoletNews.System.Agents.Refresh();
				foreach (Agent agent in InfoletNews.System.Agents)
					if (agent.DisplayPopup)
						foreach (Infolet infolet in agent.GetInfolets((int[])newIDs.ToArray(typeof(int))))
							popup.ShowInfolet(infolet, agent.PlayAudio);
			}
		}

		/// <summary>
		/// Starts the rule of the source's type on its worker thread and waits until it has finished.
		/// </summary>
		private void RunRule(BribeNia.Rule rule)
		{
			found = new InfoletCollection();
			finished.Reset();
			switch (rule.SourceTypeID)
			{
				case InfoletNewsWizard.NewSourceForm.RssSourceType:
					ParseRssRule rss = new ParseRssRule(rule.SourceName);
					rss.Finished += new ParseRssRule.FinishedHandler(rule_Finished);
					abort = new MethodInvoker(rss.Abort);
					rss.StartRule();
					break;
				case 4:
					ParseAnchorsRule anchors = new ParseAnchorsRule(axWebBrowser1);
					anchors.Url = rule.SourceName;
					anchors.ExtractFilter = rule.Extract;
					anchors.Finished += new ParseAnchorsRule.FinishedHandler(rule_Finished);
					abort = new MethodInvoker(anchors.Abort);
					anchors.StartRule(rule.Filter, rule.Split);
					break;
				default:
					ParseWebRule web = new ParseWebRule(axWebBrowser1);
					web.Url = rule.SourceName;
					web.ExtractFilter = rule.Filter;
					web.ContentsFilter = rule.Extract;
					web.SplitFilter = rule.Split;
					web.Finished += new ParseWebRule.FinishedHandler(rule_Finished);
					abort = new MethodInvoker(web.Abort);
					web.StartRule();
					break;
			}
			finished.WaitOne();
		}

		private void rule_Finished(InfoletCollection infolets)
		{
			found = infolets;
			finished.Set();
		}

		/// <summary>
		/// Adds the item unless the source already has one with its Url, and collects the new InfoletID.
		/// Text columns get "" for null, as the readers of the table expect.
		/// </summary>
		private void Store(BribeNia.Rule rule, Infolet infolet, ArrayList newIDs)
		{
			OleDbCommand select = new OleDbCommand("SELECT InfoletID FROM Infolets WHERE RuleID = ? AND Url = ?", oleDbConnection);
			select.Parameters.Add(new OleDbParameter("RuleID", rule.RuleID));
			select.Parameters.Add(new OleDbParameter("Url", NotNull(infolet.Url)));
			if (ReadID(select) != -1)
				return;

			OleDbCommand insert = new OleDbCommand("INSERT INTO Infolets (RuleID, Title, Url, ShortText, FullText, Source, Category, " +
				"FoundAt, CreatedAt, RevisedAt, Importance, Unread) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", oleDbConnection);
			object[] values = new object[] { rule.RuleID, NotNull(infolet.Title), NotNull(infolet.Url), NotNull(infolet.ShortText),
				NotNull(infolet.FullText), NotNull(infolet.Source), NotNull(infolet.Category), infolet.FoundAt, infolet.CreatedAt,
				infolet.CreatedAt, rule.DefaultImportance, true };
			foreach (object value in values)
				insert.Parameters.Add(new OleDbParameter("?", value));
			insert.ExecuteNonQuery();

			newIDs.Add(ReadID(select));
		}

		private static int ReadID(OleDbCommand select)
		{
			OleDbDataReader reader = select.ExecuteReader();
			int id = reader.Read() ? reader.GetInt32(0) : -1;
			reader.Close();
			return id;
		}

		private static string NotNull(string text)
		{
			return text == null ? "" : text;
		}

		/// <summary>
		/// Ends a run in progress: the current rule is aborted and no further source is started.
		/// </summary>
		public void Stop()
		{
			bStop = true;
			if (abort != null)
				abort();
			finished.Set();
		}

		public void UninitializeCallaDex()
		{
			popup.Dispose();
			Dispose();
		}
	}
}
