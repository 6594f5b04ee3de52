/*
 * Holds the program-wide state of a news-gathering application: one shared instance opens an OLE
 * DB connection, exposes the rule and agent collections, and keeps each rule's running flag in
 * line with the agents that reference it. Internet news search rules are created or refreshed from
 * search words and a language, with a request URL and two regular expressions stored through
 * Algorithms. Agent newsletters are built by filling placeholder templates, given an HMAC-SHA1
 * code and forwarded to a web service on the configured server. The nested Settings class loads
 * persisted options through its Registry base and keeps window lists in step with their delimited
 * string forms.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Sollanor.CallaDex;
using Sollanor.Registry;
using Zalromex = Sollanor.CallaDex.Infolet;
using ZalromexCollection = Sollanor.CallaDex.InfoletCollection;

namespace BribeNia {
	public class InfoletNews {
		internal InfoletNews() {
			// A non-empty stored connection string wins; otherwise a Jet provider string is built
			// around DatabasePath, whose getter may first copy a template database into place.
			if ( settings.ConnectionString != "" )
				oleDbConnection = new OleDbConnection(settings.ConnectionString);
			else
				oleDbConnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Password="""";User ID=Admin;Data Source=" + settings.DatabasePath + @";Mode=Share Deny None;Extended Properties="""";Jet OLEDB:System database="""";Jet OLEDB:Registry Path="""";Jet OLEDB:Database Password="""";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password="""";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False");
			Sources = RuleCollection.Rules;
			Agents = AgentCollection.Agents;
			Zalromexs = new ZalromexCollection();
		}

		/// <summary>
		/// Returns the single instance built during type initialization; the constructor is
		/// internal, so code outside the assembly cannot create another.
		/// </summary>
		public static InfoletNews System {
			get {
				return system;
			}
		}

		public static InfoletNews.Settings Options {
			get {
				return settings;
			}
		}

		public readonly string ApplicationName = "DrameMex";
		public readonly string CompanyName     = "Zalromex";
		public readonly string VersionString   = "2.0.133";

		public readonly string ExecutableName       = "InfoletNews.exe";
		public readonly string ViewerExecutableName = "InfoletNewsViewer.exe";

		private OleDbConnection oleDbConnection;

		public readonly AgentCollection Agents;
		public readonly RuleCollection Sources;
		public readonly ZalromexCollection Zalromexs;

		/// <summary>
		/// Static initializers run in textual order, so settings must stay above system: the
		/// InfoletNews constructor reads settings, and reversing the two lines would make it see
		/// null.
		/// </summary>
		private static InfoletNews.Settings settings = new InfoletNews.Settings();
		private static InfoletNews system = new InfoletNews();

		/// <summary>
		/// Maps the UI culture's two-letter code to an agent language, so for example "sv" gives
		/// Swedish and any unlisted code such as "es" falls back to English.
		/// </summary>
		public Agent.Language CurrentLanguage {
			get {
				switch ( Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName ) {
					case "sv":  return Agent.Language.Swedish;
					case "de":  return Agent.Language.German;
					case "fr":  return Agent.Language.French;
					default:    return Agent.Language.English;
				}
			}
		}

		/// <summary>
		/// Values are distinct powers of two, but AddInternetNewsSearchSource matches only single
		/// values, so None or a combined value such as English | French reaches its default branch
		/// and throws.
		/// </summary>
		public enum Languages {
			None = 0,
			English = 1,
			French = 2,
			German = 4,
			Swedish = 8
		}

		/// <summary>
		/// A rule is marked running when at least one agent would use it: either a source-search
		/// agent set to use all rules and the rule is not an internet search, or the agent lists
		/// the rule by name and the agent's search kind matches the rule's kind.
		/// </summary>
		public void RefreshRunningRules() {
			foreach ( Rule source in Sources ) {
				bool running = false;
				foreach ( Agent agent in Agents ) {
					// Example: an agent with IsSourceSearch and UseAllRules set turns on every
					// non-internet rule even if it lists none of them by name.
					if ( agent.IsSourceSearch && agent.UseAllRules && ( ! source.IsInternetNewsSearch ) ) running = true;
					if ( agent.Sources.Find ( source.Name ) != null ) {
						if ( source.IsInternetNewsSearch ) {
							if ( agent.IsInternetNewSearch ) running = true;
						} else {
							if ( agent.IsSourceSearch ) running = true;
						}
					}
				}
				// Every rule is written on each call, so a rule no agent needs is switched off
				// rather than left in its old state.
				if ( ! running ) {
					source.IsRunning = false;
				} else {
					source.IsRunning = true;
				}
			}
		}

		/// <summary>
		/// Deletes internet search rules that no agent lists by name, whatever the agent's search
		/// kind; other rules are never touched.
		/// </summary>
		public void RemoveUnusedNewSearchRules() {
			ArrayList rules = new ArrayList();
			foreach ( Rule source in Sources ) {
				if ( source.IsInternetNewsSearch ) {
					bool exists = false;
					foreach ( Agent agent in Agents )
						if ( agent.Sources.Find ( source.Name ) != null ) exists = true;
					if ( ! exists ) rules.Add ( source );
				}
			}
			// Removal happens after the enumeration loop so Sources is not changed while it is
			// being walked; Update is then called once for the whole batch.
			foreach ( Rule rule in rules ) Sources.Remove ( rule );
			Sources.Update();
		}

		/// <summary>
		/// Unlike RemoveUnusedNewSearchRules, the rule is kept but stopped, and a listing only
		/// counts when the listing agent also has IsInternetNewSearch set.
		/// </summary>
		public void TurnOffUnusedNewSearchRules() {
			ArrayList rules = new ArrayList();
			foreach ( Rule source in Sources ) {
				if ( source.IsInternetNewsSearch ) {
					bool exists = false;
					foreach ( Agent agent in Agents )
						if ( agent.IsInternetNewSearch && agent.Sources.Find ( source.Name ) != null ) exists = true;
					if ( ! exists ) rules.Add ( source );
				}
			}
			foreach ( Rule rule in rules ) rule.IsRunning = false;
			Sources.Update();
		}

		/// <summary>
		/// URL-encodes the text as UTF-8 and strips every "%00", so an embedded NUL character never
		/// reaches the query string.
		/// </summary>
		private string UrlEncode ( string text ) {
			string res = HttpUtility.UrlEncode ( text, new UTF8Encoding() );
			return res.Replace ( "%00", "" );
		}

		/// <summary>
		/// Builds, for the chosen language, the search URL plus an extract pattern whose "contents"
		/// group cuts out the result area and a split pattern whose named groups (url, title, desc,
		/// time and, for most languages, source) break it into items.
		/// </summary>
		public Rule AddInternetNewsSearchSource ( string searchWords, InfoletNews.Languages language ) {
			string search = UrlEncode ( searchWords );
			string url = "";
			string extract = "";
			string split = "";
			switch ( language ) {
				case Languages.Swedish:
					url = @"http://www.eniro.se/query?stq=0&what=news&q=" + search;
					extract = @"\s*\nNyhetssök\s*\n(?<contents>[\w\W]*)";
					split = @"\s*(?<url>(?<title>.{10}.+?[a-zöäå0-9\.\?\!]))\s*(?<desc>[A-ZÅÖÄ].+?)(?<timeALL>\d{8} - (?<time>\d+:\d+:\d+))";

					break;
				case Languages.German:
					url = @"http://news.google.de/news?hl=de&q=" + search + @"&ie=UTF-8&scoring=d";
					extract = @"(Sortiert nach .+)\s*(?<contents>\n[\w\W]*)(Ergebnis-Seite)";
					split = @"\n(?<url>(?<title>[\*'\w].+?))\s*\n(?<source>.+?) - (?<time>.+?)\s*\n(?<desc>[\w\W\n]+?)\s*\.\.\.";
					break;
				case Languages.French:
					url = @"http://news.google.fr/news?hl=fr&q=" + search + @"&ie=UTF-8&scoring=d";
					extract = @"(Tri par .+)\s*(?<contents>\n[\w\W]*)(Page de résultats)";
					split = @"\n(?<url>(?<title>[\*'\w].+?))\s*\n(?<source>.+?) - (?<time>.+?)\s*\n(?<desc>[\w\W\n]+?)\s*\.\.\.";
					break;
				case Languages.English:
					url = @"http://news.google.com/news?hl=en&q=" + search + @"&ie=UTF-8&scoring=d";
					extract = @"(Sort by .+)\s*(?<contents>\n[\w\W]*)(Result Page|In order to show)";
					split = @"\n(?<url>(?<title>[\*'\w].+?))\s*\n(?<source>.+?) - (?<time>.+?)\s*\n(?<desc>[\w\W\n]+?)\s*\.\.\.";
					break;
				default:
					// Reached by None or any combined Languages value, since only single languages
					// have cases.
					throw ( new Exception ( "Language " + language.ToString() + " not supported for rule creation!" ) );
			}

			// The rule name is derived from language and words, so "solar power" in English gives
			// "INTERNET_SEARCH_English_solar_power"; asking again with the same pair finds and
			// rewrites that rule instead of adding a duplicate.
			string name = "INTERNET_SEARCH_" + language.ToString() + "_" + searchWords.Replace ( " ", "_" );
			Rule rule = Sources.Find(name);
			if(rule != null) {
				// RefreshedAt is back-dated by one day, and the URL, extract and split texts are
				// each passed through Algorithms.Encrypt and then Algorithms.RegexEncode before
				// being stored.
				rule.RefreshedAt		= DateTime.Now - TimeSpan.FromDays(1);
				rule.DefaultImportance	= 0.5;
				rule.IsRunning			= true;
				rule.SourceName			= Algorithms.RegexEncode(Algorithms.Encrypt(url));
				rule.Filter				= "";
				rule.Extract			= Algorithms.RegexEncode(Algorithms.Encrypt(extract));
				rule.Split				= Algorithms.RegexEncode(Algorithms.Encrypt(split));
				rule.SourceTypeID		= 2;
			} else {
				// A new rule is added to Sources before its fields are filled; both branches then
				// set the same values.
				rule = new Rule();
				rule.Name				= name;
				Sources.Add(rule);
				rule.RefreshedAt		= DateTime.Now - TimeSpan.FromDays(1);
				rule.DefaultImportance	= 0.5;
				rule.IsRunning			= true;
				rule.SourceName			= Algorithms.RegexEncode(Algorithms.Encrypt(url));
				rule.Filter				= "";
				rule.Extract			= Algorithms.RegexEncode(Algorithms.Encrypt(extract));
				rule.Split				= Algorithms.RegexEncode(Algorithms.Encrypt(split));
				rule.SourceTypeID		= 2;
			}
			return rule;
		}

		/// <summary>
		/// Matching is by rule name only, so every agent listing that name is returned regardless
		/// of its search kind.
		/// </summary>
		public AgentRefCollection FindAgentsUsingSource ( Rule rule ) {
			AgentRefCollection res = new AgentRefCollection();
			foreach ( Agent agent in Agents )
				if ( agent.Sources.Find ( rule.Name ) != null ) res.Add ( agent );
			return res;
		}

		/// <summary>
		/// Forwards one item to the newsletter service, sending an HMAC-SHA1 code computed over the
		/// item's UTF-8 title alongside it.
		/// </summary>
		public void SendAgentNewsletter ( Agent agent, Zalromex zalromex ) {

			DrameMexEmailer.Service1 ws = new BribeNia.DrameMexEmailer.Service1();
			ws.Url = "http://" + Options.NewsletterServer + "/Services.asmx";

			byte[] sharedSecretKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
			byte[] message         = global::System.Text.Encoding.UTF8.GetBytes ( zalromex.Title );
			global::System.Security.Cryptography.HMACSHA1 hmac;
			hmac = new global::System.Security.Cryptography.HMACSHA1 ( sharedSecretKey );
			global::System.Security.Cryptography.CryptoStream cs;
			// The title is streamed through the HMAC into Stream.Null; closing the CryptoStream
			// finishes the hash, and hmac.Hash can only be read after that Close.
			cs = new global::System.Security.Cryptography.CryptoStream ( Stream.Null, hmac, global::System.Security.Cryptography.CryptoStreamMode.Write );
			cs.Write ( message, 0, message.Length );
			cs.Close ();
			byte[] mac = hmac.Hash;

			ws.ForwardDrameMex(
				zalromex.Title,
				zalromex.ShortText,
				zalromex.Url,
				zalromex.Source,
				Options.NewsletterSenderEmail,
				agent.EmailRecipients.ToArray(),
				mac
			);
		}

		private string BuildString() {
			return( @"" );
		}

		/// <summary>
		/// Fills the newsletter wrapper template; each placeholder is replaced at every place it
		/// occurs.
		/// </summary>
		private string BuildString ( string expression, string agent, string person, string itemsString ) {
			expression = Regex.Replace(expression, @"%AgentName%",   agent);
			expression = Regex.Replace(expression, @"%PersonName%",  person);
			expression = Regex.Replace(expression, @"%ZALROMEXS%",    itemsString);
			return(expression);
		}

		/// <summary>
		/// Fills one item's template; title, short text, rule name and source are HTML-encoded,
		/// while the URL is inserted as is and both dates use 24-hour "yyyy-MM-dd HH:mm" form.
		/// </summary>
		private string BuildString(string expression, string url, string title, string shortText, DateTime foundAt, DateTime createdAt, string ruleName, string source) {
			expression = Regex.Replace(expression, @"%Url%",         url);
			expression = Regex.Replace(expression, @"%Title%",       HttpUtility.HtmlEncode(title));
			expression = Regex.Replace(expression, @"%ShortText%",   HttpUtility.HtmlEncode(shortText));
			expression = Regex.Replace(expression, @"%FoundAt%",     foundAt.ToString("yyyy-MM-dd HH:mm"));
			expression = Regex.Replace(expression, @"%CreatedAt%",   createdAt.ToString("yyyy-MM-dd HH:mm"));
			expression = Regex.Replace(expression, @"%RuleName%",    HttpUtility.HtmlEncode(ruleName));
			// "%Source%" needs a closing percent right after "Source", so it cannot match inside
			// "%SourceName%" and the order of these two steps does not matter.
			expression = Regex.Replace(expression, @"%Source%",      HttpUtility.HtmlEncode(source));
			// If replacing with the source throws, the rule name is used for %SourceName% instead.
			try {
				expression = Regex.Replace(expression, @"%SourceName%",  HttpUtility.HtmlEncode(source));
			} catch {
				expression = Regex.Replace(expression, @"%SourceName%",  HttpUtility.HtmlEncode(ruleName));
			}
			return(expression);
		}

		/// <summary>
		/// Builds a plain-text newsletter from all the given items, computes its HMAC-SHA1 code and
		/// forwards it to every recipient of the agent; an empty collection sends nothing.
		/// </summary>
		public void SendAgentNewsletter ( Agent agent, ZalromexCollection zalromexs ) {
			if ( zalromexs.Count == 0 ) return;

			string itemsString = "";
			// Each item becomes a block of a blank line, title, URL, found time with source, and
			// short text; its rule name comes from looking up the item's RuleID in Sources.
			foreach ( Zalromex zalromex in zalromexs )
				itemsString += BuildString(
					"\r\n" +
					"%Title%\r\n" +
					"%Url%\r\n" +
					"%FoundAt% - %SourceName%\r\n" +
					"%ShortText%\r\n",
					zalromex.Url,
					zalromex.Title,
					zalromex.ShortText,
					zalromex.FoundAt,
					zalromex.CreatedAt,
					Sources.Find ( zalromex.RuleID ).Name,
					zalromex.Source
					);

			// The joined item blocks replace %ZALROMEXS% in the wrapper, and the agent and person
			// placeholders are given empty strings.
			string messageString = BuildString(
					"DrameMex Newsletter\r\n" +
					"%ZALROMEXS%\r\n" +
					"http://news.example\r\n",
					"",
					"",
					itemsString
					);

			// The code is computed over the exact message string that is sent, so the text must
			// not be changed between hashing and the service call.
			byte[] sharedSecretKey  = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
			byte[] message          = global::System.Text.Encoding.UTF8.GetBytes(messageString);
			global::System.Security.Cryptography.HMACSHA1 hmac;
			hmac                    = new global::System.Security.Cryptography.HMACSHA1 (sharedSecretKey);
			global::System.Security.Cryptography.CryptoStream cs;
			cs                      = new global::System.Security.Cryptography.CryptoStream(Stream.Null, hmac, global::System.Security.Cryptography.CryptoStreamMode.Write);
			cs.Write ( message, 0, message.Length );
			cs.Close();
			byte[] mac              = hmac.Hash;

			DrameMexEmailer.Service1 ws = new BribeNia.DrameMexEmailer.Service1();
			ws.Url = "http://" + Options.NewsletterServer + "/Services.asmx";

			// The subject is the agent name followed by today's date in the current culture's long
			// date form.
			ws.ForwardDrameMexletter(agent.Name + " - " + DateTime.Now.ToLongDateString(), messageString,
				Options.NewsletterSenderEmail,
				agent.EmailRecipients.ToArray(),
				mac
				);
		}

		/// <summary>
		/// Persisted options read through the Registry base: each field marked with
		/// RegistryAttribute is bound to a stored value name with the default shown beside it.
		/// </summary>
		public class Settings : Registry {
			internal Settings () : base ( "Zalromex", "DrameMex" ) {
				// Load must run first so windowPositions and windowAgents hold stored text before
				// the collections below parse them.
				base.Load();
				WindowPositions = new WindowPositionCollection(this);
				WindowPositions.WindowPositions = windowPositions;
				WindowAgents = new WindowAgentCollection(this);
				WindowAgents.WindowAgents = windowAgents;
			}

			public void Save() {
				base.Save();
			}

			[RegistryAttribute("DatabasePath", "")]  private string databasePath;
			public string DatabasePath {
				get {
					// When no file exists at the stored path, a template database from the same
					// directory is copied there, chosen by UI language: Swedish gets one file and
					// every other language the other.
					if ( ! global::System.IO.File.Exists ( databasePath ) )
						switch ( global::System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName ) {
							case "sv":
								global::System.IO.File.Copy(Path.Combine(Path.GetDirectoryName(databasePath), "DrameMex_se.mdb"), databasePath);
								break;
							default:
								global::System.IO.File.Copy(Path.Combine(Path.GetDirectoryName(databasePath), "DrameMex_en.mdb"), databasePath);
								break;
						}
					return databasePath;
				}
				set {
					databasePath = value;
				}
			}

			[RegistryAttribute("ConnectionString", "")]           public             string ConnectionString;
			[RegistryAttribute("AlertLocation", 3)]               public             int    AlertLocation;
			[RegistryAttribute("CurrentAgent", "")]               public             string CurrentAgent;
			[RegistryAttribute("EventLevel", 2)]                  public             int    EventLevel;
			[RegistryAttribute("InstallPath", "")]                 public            string InstallPath;
			[RegistryAttribute("LicenseKey", "")]                 public             string LicenseKey;
			[RegistryAttribute("LicenseServer", "license.example")]    public        string LicenseServer;
			[RegistryAttribute("NewsletterServer", "newsletters.example")] public string NewsletterServer;
			[RegistryAttribute("PlaySound", "0")]                 private            string playSound;
			  /// <summary>
			  /// Stored as the string "0" or "1"; any stored value other than "0" reads as true.
			  /// </summary>
			  public bool PlaySound {
				get { return playSound != "0"; }
				set {
					if ( value ) playSound = "1"; else playSound = "0";
				}
			}
			[RegistryAttribute("RemotingPort", 0)]                public             int    RemotingPort;
			[RegistryAttribute("Running", 1)]                     int                bRunning;
			  /// <summary>
			  /// Stored as an integer; any non-zero value reads as true, and setting writes 1 or 0.
			  /// </summary>
			  public bool IsRunning {
				get { return bRunning != 0; }
				set {
					if ( value ) bRunning = 1; else bRunning = 0;
				}
			}
			[RegistryAttribute("ShowAlerts", "1")]                private            string bShowAlerts;
			  public bool ShowAlerts {
				get { return bShowAlerts != "0"; }
				set {
					if ( value ) bShowAlerts = "1"; else bShowAlerts = "0";
				}
			}
			[RegistryAttribute("ShowUrl", 0)]                     int                bShowUrl;
			  public bool ShowUrl {
				get { return bShowUrl != 0; }
				set {
					if ( value ) bShowUrl = 1; else bShowUrl = 0;
				}
			}
			[RegistryAttribute("SourcesPath", "")]                public             string SourcesPath;
			[RegistryAttribute("WindowAgents", "")]               public             string windowAgents;
			  /// <summary>
			  /// Splits the stored text on '|', so "A|B" gives two names and an empty string gives
			  /// one empty entry; the setter joins names back with '|'.
			  /// </summary>
			  public string[] WindowAgentsOLD {
				get {
					return windowAgents.Trim().Split(new Char[] {'|'});
				}
				set {
					windowAgents = "";
					foreach ( string r in value ) {
						if ( windowAgents.Length > 0 ) windowAgents += "|";
						windowAgents += r;
					}
				}
			}
			public WindowAgentCollection WindowAgents;
			/// <summary>
			/// Keeps agent names in a list and, after each Add or indexed set, writes the
			/// '|'-joined form back to settings.windowAgents so the stored text always matches.
			/// </summary>
			public class WindowAgentCollection : ICollection {
				private Settings settings;
				private ArrayList col = new ArrayList();
				public WindowAgentCollection(Settings settings) {
					this.settings = settings;
				}
				public void Add ( string s ) {
					col.Add ( s );
					settings.windowAgents = WindowAgents;
				}
				public string this [ int index ] {
					get {
						return (string)col[index];
					}
					set {
						col[index] = value;
						settings.windowAgents = WindowAgents;
					}
				}
				public string WindowAgents {
					get {
						string res = "";
						foreach ( string agent in col ) {
							if ( res.Length > 0 )
								res += "|";
							res += agent;
						}
						return res;
					}
					// Parsing replaces the whole list; unlike the window position parser it keeps
					// empty pieces, so "" yields a single empty name.
					set {
						col.Clear();
						string[] agents = value.Trim().Split(new Char[] {'|'});
						foreach ( string agent in agents ) {
							col.Add ( agent );
						}
					}
				}
				#region ICollection Members
				public bool IsSynchronized {
					get {
						return col.IsSynchronized;
					}
				}
				public int Count {
					get {
						return col.Count;
					}
				}
				public void CopyTo(Array array, int index) {
					col.CopyTo ( array, index );
				}
				public object SyncRoot {
					get {
						return col.SyncRoot;
					}
				}
				#endregion
				#region IEnumerable Members
				public IEnumerator GetEnumerator () {
					return col.GetEnumerator ();
				}
				#endregion
			}

			[RegistryAttribute("WindowPositions", "")]
			public  string windowPositions;
			/// <summary>
			/// Each window is "x,y,width,height" and windows are joined with ';', so a 300 by 200
			/// window at (10,20) is stored as "10,20,300,200"; empty pieces are skipped.
			/// </summary>
			public  Rectangle[] WindowPositionsOLD {
				get {
					ArrayList positions = new ArrayList();
					string[] windows = windowPositions.Trim().Split(new Char[] {';'});
					foreach ( string win in windows ) {
						if ( win == "" ) continue;
						string[] corners = win.Split(new Char[] {','});
						positions.Add ( new Rectangle(int.Parse(corners[0]), int.Parse(corners[1]), int.Parse(corners[2]), int.Parse(corners[3])) );
					}
					return((Rectangle[])positions.ToArray(typeof(Rectangle)));
				}
				set {
					windowPositions = "";
					foreach ( Rectangle rect in value ) {
						if ( windowPositions.Length > 0 ) windowPositions += ";";
						windowPositions += rect.X + "," + rect.Y + "," + rect.Width + "," + rect.Height;
					}
				}
			}
  			public readonly WindowPositionCollection WindowPositions;
			/// <summary>
			/// Holds window rectangles and rewrites settings.windowPositions after each Add or
			/// indexed set, using the same ';' and ',' format as WindowPositionsOLD.
			/// </summary>
			public class WindowPositionCollection : ICollection {
				private Settings settings;
				private ArrayList col = new ArrayList();
				public WindowPositionCollection(Settings settings) {
					this.settings = settings;
				}
				public void Add ( Rectangle rect ) {
					col.Add ( rect );
					settings.windowPositions = WindowPositions;
				}
				public Rectangle this [ int index ] {
					get {
						return( (Rectangle) col[index] );
					}
					set {
						col[index] = value;
						settings.windowPositions = WindowPositions;
					}
				}
				public string WindowPositions {
					get {
						string res = "";
						foreach ( Rectangle win in col ) {
							if ( res.Length > 0 ) res += ";";
							res += win.X + "," + win.Y + "," + win.Width + "," + win.Height;
						}
						return( res );
					}
					// Clears the list before parsing, so an empty string leaves no windows; a
					// piece with fewer than four numbers or non-numeric text makes int.Parse or
					// the indexer throw.
					set {
						col.Clear();
						string[] windows = value.Trim().Split(new Char[] {';'});
						foreach ( string win in windows ) {
							if ( win == "" ) continue;
							string[] corners = win.Split(new Char[] {','});
							col.Add ( new Rectangle(int.Parse(corners[0]), int.Parse(corners[1]), int.Parse(corners[2]), int.Parse(corners[3])) );
						}
					}
				}
				#region ICollection Members
				public bool IsSynchronized {
					get {
						return col.IsSynchronized;
					}
				}
				public int Count {
					get {
						return col.Count;
					}
				}
				public void CopyTo(Array array, int index) {
					col.CopyTo ( array, index );
				}
				public object SyncRoot {
					get {
						return col.SyncRoot;
					}
				}
				#endregion
				#region IEnumerable Members
				public IEnumerator GetEnumerator () {
					return col.GetEnumerator ();
				}
				#endregion
			}

			[RegistryAttribute("Classic", 1)]
			int   bClassic;
			public  bool   Classic {
				get { return bClassic != 0; }
				set {
					if ( value ) bClassic = 1; else bClassic = 0;
				}
			}

			[RegistryAttribute("NewsLimit", 1000)]
			public  int    NewsLimit;

			[RegistryAttribute("Newsletter", 0)]
			int   bNewsletter;
			public  bool   Newsletter {
				get { return bNewsletter != 0; }
				set {
					if ( value ) bNewsletter = 1; else bNewsletter = 0;
				}
			}

			[RegistryAttribute("NewsletterSenderEmail", "info@news.example")]
			public  string NewsletterSenderEmail;

			[RegistryAttribute("WizardIndex", 0)]
			public  int    WizardIndex;

			[RegistryAttribute("WizardAgent", "")]
			public  string WizardAgent;

			[RegistryAttribute("PushNews", false)]
			public  bool   PushNews;

			[RegistryAttribute("PushAccount", "")]
			public  string PushAccount;

			[RegistryAttribute("PushPassword", "")]
			public  string PushPassword;

			[RegistryAttribute("PushInterval", "01:00")]
			string pushInterval;
			/// <summary>
			/// Kept as TimeSpan text, so the default "01:00" parses as one hour; the setter stores
			/// TimeSpan.ToString output.
			/// </summary>
			public  TimeSpan PushInterval {
				get {
					return TimeSpan.Parse ( pushInterval );
				}
				set {
					pushInterval = value.ToString();
				}
			}

			[RegistryAttribute("PushServer", @"mobile.example")]
			public  string PushServer;

			[RegistryAttribute("PushTime", "")]
			string pushTime;
			public  DateTime PushTime {
				get {
					// With nothing stored, PushTime reads as one PushInterval before now; stored
					// text is parsed and written with the current culture's date formats.
					if ( pushTime == "" ) return DateTime.Now - PushInterval;
					else return DateTime.Parse ( pushTime );
				}
				set {
					pushTime = value.ToString();
				}
			}
		}

	}
}
