/*
 * Tests of the BribeNia news layer against a real database and the per-user registry. A shared
 * fixture points the settings at a temporary copy of the seed databases. The tests then add rules
 * (sources) and agents through the static InfoletNews.System collections and write them with
 * Update. They check what comes back from a refresh, from a fresh application domain, or from the
 * registry. Helpers add sources and agents in memory and write Infolets rows straight into the
 * table with OleDb. All tests in the collection share those static collections, so an item one
 * test adds stays visible to later tests.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using BribeNia;
using Microsoft.Win32;
using Infolet = Sollanor.CallaDex.Infolet;
using InfoletCollection = Sollanor.CallaDex.InfoletCollection;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The settings key of the programs (Software\Zalromex\DrameMex) with DatabasePath pointing at a
	/// temp folder that holds the seed databases; BribeNia copies one there as the database. The
	/// key and the folder go at the end. Tests that use InfoletNews.System or Options join the
	/// "InfoletNews settings" collection: BribeNia reads the settings once per process.
	/// </summary>
	public class InfoletNewsSettings : IDisposable
	{
		/// <summary>
		/// A GUID suffix gives each fixture instance its own folder, so two fixtures never share
		/// database files.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "InfoletNewsSettings" + Guid.NewGuid().ToString("N"));

		public InfoletNewsSettings()
		{
			Directory.CreateDirectory(Dir);
			// The seed files must sit beside the test assembly; File.Copy throws if either is
			// missing, which fails the fixture and with it every test in the collection.
			foreach (string seed in new string[] { "DrameMex_en.mdb", "DrameMex_se.mdb" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, seed), Path.Combine(Dir, seed));
			// CreateSubKey opens the key if it already exists, so a DatabasePath left there is
			// simply overwritten.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Zalromex\DrameMex");
			key.SetValue("DatabasePath", Path.Combine(Dir, "InfoletNews.mdb"));
			// Flushing before Close writes the value out before the first test reads the settings.
			key.Flush();
			key.Close();
		}

		public void Dispose()
		{
			// Removes the parent key with every subkey under it, not only DrameMex; false keeps
			// the call from throwing when the key is already absent.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Zalromex", false);
			// The delete is recursive and takes the copied seeds and the database together; it
			// throws if a file in the folder is still open.
			Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// xUnit creates one InfoletNewsSettings for all classes in this collection, disposes it after
	/// the last test, and runs those classes one after another rather than in parallel.
	/// </summary>
	[CollectionDefinition("InfoletNews settings")]
	public class InfoletNewsSettingsCollection : ICollectionFixture<InfoletNewsSettings>
	{
	}

	[Collection("InfoletNews settings")]
	public class BribeNiaTests
	{
		/// <summary>
		/// The rule is added to the shared Sources unsaved; a test that needs its RuleID must call
		/// Sources.Update first, as the Infolets test does.
		/// </summary>
		internal static Rule AddSource(string name)
		{
			Rule rule = new Rule();
			rule.Name = name;
			InfoletNews.System.Sources.Add(rule);
			return rule;
		}

		// Stores the items in Infolets, each with its values of the columns named.
		internal static void InsertInfolets(string columns, object[][] items)
		{
			// Builds one parameterised INSERT: for "RuleID Title Source FoundAt" the text is
			// INSERT INTO Infolets (RuleID, Title, Source, FoundAt) VALUES (?, ?, ?, ?). OleDb
			// binds ? marks by position, so parameters are added in column order.
			OleDbConnection connection = new OleDbConnection("Data Source=" + InfoletNews.Options.DatabasePath);
			connection.Open();
			string[] names = columns.Split(' ');
			string marks = "?";
			for (int i = 1; i < names.Length; i++)
				marks += ", ?";
			OleDbCommand insert = new OleDbCommand("INSERT INTO Infolets (" + string.Join(", ", names) + ") VALUES (" + marks + ")", connection);
			foreach (string column in names)
				insert.Parameters.Add(new OleDbParameter(column, OleDbType.VarWChar, 0, column));
			// The same command is reused for every row, and only the parameter values change. Each
			// item must list its values in the order of the column names.
			foreach (object[] item in items)
			{
				// An item shorter than the column list leaves its trailing parameters holding the
				// previous row's values.
				for (int i = 0; i < item.Length; i++)
					insert.Parameters[i].Value = item[i];
				insert.ExecuteNonQuery();
			}
			connection.Close();
		}

		// An agent keeps the names of its web page sources with IsSourceSearch, of its internet
		// news searches with IsInternetNewSearch.
		internal static Agent AddAgent(string name, bool sourceSearch, bool newsSearch, params Rule[] sources)
		{
			Agent agent = new Agent();
			InfoletNews.System.Agents.Add(agent);
			agent.Name = name;
			agent.IsSourceSearch = sourceSearch;
			agent.IsInternetNewSearch = newsSearch;
			foreach (Rule rule in sources)
				agent.Sources.Add(rule);
			return agent;
		}

		// What a new process reads: a fresh application domain loads the settings and the tables again.
		static string ReadInNewDomain()
		{
			// The new domain gets this domain's setup, so it finds the same assemblies and
			// registry settings. It loads its own copy of the static InfoletNews state, which
			// reads the settings and tables afresh.
			AppDomain domain = AppDomain.CreateDomain("reader", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				// ReadAgent is static, so no instance has to cross domains; its answer comes back
				// as a string through SetData and GetData.
				domain.DoCallBack(new CrossAppDomainDelegate(ReadAgent));
				return (string)domain.GetData("agent");
			}
			finally
			{
				// Unloading in finally drops that domain's static state even when the callback
				// throws.
				AppDomain.Unload(domain);
			}
		}

		static void ReadAgent()
		{
			// The agent is looked up by the name it is given just before the last update, so
			// finding it shows that the rename was saved.
			Agent agent = InfoletNews.System.Agents.Find("Cars");
			if (agent == null)
			{
				AppDomain.CurrentDomain.SetData("agent", "none");
				return;
			}
			// The found source and the agent's filter are joined with '|' into the string the test
			// compares.
			Rule rule = InfoletNews.System.Sources.Find(agent.Sources.Rules);
			AppDomain.CurrentDomain.SetData("agent", agent.Filter + "|" + rule.Name + "|" + rule.IsRunning + "|" + rule.SourceTypeID);
		}

		[Fact]
		public void AgentsAndSearchSourcesPersistAfterUpdate()
		{
			// The source's name is generated from the language and the query; the assertion below
			// expects spaces turned into underscores.
			Rule search = InfoletNews.System.AddInternetNewsSearchSource("electric cars", InfoletNews.Languages.Swedish);
			Agent agent = AddAgent("Car", false, true, search);
			agent.Filter = "volvo";
			// Sources are written before Agents, so the search rule already has its database ID
			// when the agent's row is written.
			InfoletNews.System.Sources.Update();
			InfoletNews.System.Agents.Update();
			// A second update of the new row finds it by the ID the database gave it.
			agent.Name = "Cars";
			InfoletNews.System.Agents.Update();
			// Same instance: Find by the new RuleID returns the object already in memory, not a
			// reloaded copy.
			Assert.Same(search, InfoletNews.System.Sources.Find(search.RuleID));
			Assert.Equal("volvo|INTERNET_SEARCH_Swedish_electric_cars|True|2", ReadInNewDomain());

			// After removal and Update, the fresh domain finds no agent of that name and reports
			// "none".
			InfoletNews.System.Agents.Remove(agent);
			InfoletNews.System.Agents.Update();
			Assert.Equal("none", ReadInNewDomain());
		}

		[Fact]
		public void AgentPropertiesRoundTripThroughPropertiesColumn()
		{
			Agent agent = AddAgent("Props", false, false);
			agent.DisplayPopup = true;
			agent.Newsletter = true;
			agent.SearchLanguages = (int)(InfoletNews.Languages.English | InfoletNews.Languages.Swedish);
			agent.NewsletterStart = new DateTime(2026, 1, 1, 7, 30, 0);
			agent.PreferredSearchLanguage = Agent.Language.German;
			agent.EmailRecipients.Add("a@news.example");
			// Update followed by Refresh reloads Agents from the database, so Find returns a new
			// object built from the stored row.
			InfoletNews.System.Agents.Update();
			InfoletNews.System.Agents.Refresh();

			Agent again = InfoletNews.System.Agents.Find("Props");
			Assert.NotSame(agent, again);
			// All settings travel in one PropertiesString of name=value pairs joined by ';'. The
			// newsletter start keeps only hours and minutes, and the language flags are stored as
			// their combined number.
			Assert.Equal("IsSourceSearch=False;IsInternetNewSearch=False;DisplayPopup=True;Newsletter=True;SearchLanguages=9;NewsletterStart=07:30;PreferredSearchLanguage=German;EmailRecipients=a@news.example", again.PropertiesString);
			// PlayAudio was never set and reads back false.
			Assert.True(again.DisplayPopup && again.Newsletter && !again.PlayAudio);
			Assert.Equal(new InfoletNews.Languages[] { InfoletNews.Languages.English, InfoletNews.Languages.Swedish }, again.AllSearchLanguages);
			Assert.Equal(Agent.Language.German, again.PreferredSearchLanguage);
			Assert.Equal(new string[] { "a@news.example" }, again.EmailRecipients.ToArray());
		}

		[Fact]
		public void AgentInfoletsComeFromItsSourcesFilteredNewestFirst()
		{
			// There are three sources, but the agent gets only A and B, so C's item stays out of
			// GetInfolets yet can still turn up in SearchInfolets.
			Rule a = AddSource("Feed A"), b = AddSource("Feed B"), c = AddSource("Feed C");
			// Update gives the sources their RuleIDs before the rows below use them.
			InfoletNews.System.Sources.Update();
			Agent agent = AddAgent("Reader", true, false, a, b);
			object[][] items = {
				new object[] { a.RuleID, "Volvo news", "", new DateTime(2026, 6, 1, 8, 0, 0) },
				new object[] { b.RuleID, "Weather notice", "SMHI", new DateTime(2026, 6, 3, 8, 0, 0) },
				new object[] { c.RuleID, "Volvo elsewhere", "", new DateTime(2026, 6, 4, 8, 0, 0) },
				new object[] { a.RuleID, "Saab and Volvo", "", new DateTime(2026, 6, 2, 8, 0, 0) } };
			// The rows go straight into the table. Items stored with an empty Source come back
			// showing the rule's name, which is why the titles read "Feed A".
			InsertInfolets("RuleID Title Source FoundAt", items);

			// Items come newest first and only from the agent's sources: the B item, then the two
			// A items.
			Assert.Equal("Weather notice SMHI|Saab and Volvo Feed A|Volvo news Feed A", Titles(agent.GetInfolets()));
			// With this cut-off, the item found half a minute before it still appears, while the
			// one a day earlier drops out.
			Assert.Equal("Weather notice SMHI|Saab and Volvo Feed A", Titles(agent.GetInfolets(new DateTime(2026, 6, 2, 8, 0, 30))));
			// Once FilterOn is set, the filter keeps only items with the word and without the
			// excluded one, which leaves a single item.
			agent.FilterOn = true;
			agent.Filter = "volvo AND NOT saab";
			Assert.Equal("Volvo news Feed A", Titles(agent.GetInfolets()));
			// SearchInfolets looks across all sources, not only the agent's, returns newest first,
			// and stops at the count given, here 2.
			Assert.Equal("Volvo elsewhere Feed C|Saab and Volvo Feed A", Titles(agent.SearchInfolets("volvo", 2)));
			// A quoted phrase is one term; here it matches the feed name shown for an empty
			// Source.
			Assert.Equal("Saab and Volvo Feed A|Volvo news Feed A", Titles(agent.SearchInfolets("\"Feed A\" WITH volvo", 10)));
			// A word that begins with a keyword is a term, and WITH may follow the operand of AND.
			Assert.Equal("Weather notice SMHI", Titles(agent.SearchInfolets("notice", 10)));
			Assert.Equal("Saab and Volvo Feed A", Titles(agent.SearchInfolets("saab AND \"Feed A\" WITH volvo", 10)));
		}

		// Rule.Parser: AND, WITH and NOT take one term or bracketed group, and "order" or "notice" is a term.
		[Fact]
		public void RuleParserGroupsOperandsAsWritten()
		{
			// ToString brackets every node, showing that NOT takes only the bracketed group and
			// AND joins that result to the last term.
			Assert.Equal("( ( Not ( order Or notice ) ) And android )", Rule.Parser.Parse("NOT (order OR notice) AND android").ToString());
		}

		/// <summary>
		/// Joins "Title Source" pairs with '|' in collection order; an empty collection gives an
		/// empty string.
		/// </summary>
		static string Titles(InfoletCollection infolets)
		{
			string titles = "";
			foreach (Infolet infolet in infolets)
				titles += (titles.Length == 0 ? "" : "|") + infolet.Title + " " + infolet.Source;
			return titles;
		}

		[Fact]
		public void RunningRulesFollowTheAgentsThatUseThem()
		{
			// Each rule is used by exactly one agent: page by a page-reading agent, used by a
			// news-search agent, and unused by an agent with both searches off.
			Rule page = AddSource("Page"), used = AddSource("INTERNET_SEARCH_English_used"), unused = AddSource("INTERNET_SEARCH_English_unused");
			AddAgent("Pages", true, false, page);
			Agent search = AddAgent("Search", false, true, used);
			AddAgent("Idle", false, false, unused);
			unused.IsRunning = true;
			page.IsInternetNewsSearch = false;

			// The running flags are recomputed from the agents, so unused is switched off even
			// though it was just set running.
			InfoletNews.System.RefreshRunningRules();
			Assert.True(page.IsRunning && used.IsRunning);
			Assert.False(unused.IsRunning);

			unused.IsRunning = true;
			search.IsInternetNewSearch = false;
			// With the Search agent no longer searching news, both search rules stop, while the
			// page rule, whose agent reads pages, keeps running.
			InfoletNews.System.TurnOffUnusedNewSearchRules();
			Assert.False(used.IsRunning || unused.IsRunning);
			Assert.True(page.IsRunning);
			// After reloading from the database the used rule still reads not running, so the
			// turn-off was saved and not only changed in memory.
			InfoletNews.System.Sources.Refresh();
			Assert.False(InfoletNews.System.Sources.Find("INTERNET_SEARCH_English_used").IsRunning);
			// Drops the unsaved agent changes so they do not reach later tests that share the
			// collections.
			InfoletNews.System.Agents.RejectChanges();
		}

		[Fact]
		public void WindowPositionsAndAgentsRoundTripThroughRegistry()
		{
			InfoletNews.Options.WindowPositions.Add(new Rectangle(10, 20, 300, 400));
			// WindowAgents must already hold an entry at index 0, which is overwritten here.
			InfoletNews.Options.WindowAgents[0] = "News";
			InfoletNews.Options.WindowAgents.Add("Sport");
			InfoletNews.Options.Save();
			// Blanking the string fields after Save means the values asserted below can only come
			// from Load reading the registry.
			InfoletNews.Options.windowPositions = "";
			InfoletNews.Options.windowAgents = "";
			InfoletNews.Options.Load();
			// Serialised forms: a rectangle as x,y,width,height, and agent names joined by '|'.
			Assert.Equal("10,20,300,400", InfoletNews.Options.windowPositions);
			Assert.Equal("News|Sport", InfoletNews.Options.windowAgents);
			// Assigning the string back parses it into rectangles again.
			InfoletNews.Options.WindowPositions.WindowPositions = InfoletNews.Options.windowPositions;
			Assert.Equal(new Rectangle(10, 20, 300, 400), InfoletNews.Options.WindowPositions[0]);
		}
	}
}
