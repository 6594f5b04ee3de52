/*
 * Represents a saved news search, an "agent", and runs it against a Jet database of infolets.
 * Every setting comes from a bound DataSetAgents.AgentsRow when one is connected, or from private
 * fields otherwise. Extra settings live in one "name=value;name=value" string that is parsed
 * lazily into a PropertyCollection, and every change is written back to that string; the email
 * recipient list is stored inside it as a pipe-joined value. The nested Parser turns filter text
 * into an Expression tree and then into SQL WHERE text. The GetInfolets and SearchInfolets methods
 * combine that text with the agent's rule names into a SELECT, read the rows into Infolet objects,
 * and always close the connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Xml.Schema;
using System.Web.Services;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Sollanor.CallaDex;
using System.Text;
using Languages = BribeNia.InfoletNews.Languages;
using PelriNix;

namespace BribeNia
{
	/// <summary>
	/// Each setting below follows one pattern: read from or write to row when IsConnected,
	/// otherwise use the matching private field, so an agent can be edited before it is bound to a
	/// row.
	/// </summary>
	public class Agent
	{
		/// <summary>
		/// When non-null, this row is the single store for Name, Filter, FilterOn, Rules,
		/// AllRulesOn, RefreshInterval and the serialized properties.
		/// </summary>
		internal DataSetAgents.AgentsRow row;
		private bool filterOn = false;
		private RuleArray ruleArray;
		private bool allRulesOn;
		/// <summary>
		/// Lazily built cache of PropertiesString; once built it is not re-read, so it reflects the
		/// string only as it was at first access.
		/// </summary>
		private PropertyCollection properties;
		public EmailRecipientCollection EmailRecipients;


		
		
		private string name="";
		private string filter="";
		
		/// <summary>
		/// Default rule list for an unconnected agent; GetWhereClause compares names with '=', so
		/// "*" is matched only as a literal rule name.
		/// </summary>
		private string rules="*";
		private int refreshInterval=60;
		private string propertiesString="";
		
		
		/// <summary>
		/// EmailRecipientCollection loads from this agent's properties in its constructor; with no
		/// row yet, that reads the empty local propertiesString.
		/// </summary>
		public Agent()
		{
			EmailRecipients=new EmailRecipientCollection(this);
		}

		/// <summary>
		/// Only swaps the backing row. The Properties and Sources caches and EmailRecipients, if
		/// already built, keep what they loaded before the call.
		/// </summary>
		public void Connect(DataSetAgents.AgentsRow row)
		{
			this.row=row;
		}

		public bool IsConnected
		{
			get
			{
				return row!=null;
			}
		}

		public bool Valid
		{
			get
			{
				// Requires four parenthesized groups joined by " AND ", for example "(a) AND (b)
				// AND (c) AND (d)". Match searches anywhere in the text and .+ is greedy, so text
				// before or after such a run still passes.
				Regex exp=new Regex(@"(?<string1>\(.+\)) AND (?<string2>\(.+\)) AND (?<string3>\(.+\)) AND (?<string4>\(.+\))");
				Match m=exp.Match(this.Filter);
				return m.Success;
			}
		}

		public int SearchLanguages
		{
			get{
				// Bit mask of InfoletNews.Languages values stored as decimal text; 0 when absent.
				// int.Parse throws on non-numeric stored text.
				return Properties.GetProperty("SearchLanguages",0);
			}
			set
			{
				Properties.SetProperty("SearchLanguages", value);
			}
		}

		public Languages[] AllSearchLanguages
		{
			get
			{
				Languages[] all=new Languages[]{Languages.English, Languages.French, Languages.German, Languages.Swedish};
				ArrayList list=new ArrayList();
				foreach(Languages language in all)
				{
					// A language is kept when its enum value shares any set bit with the
					// SearchLanguages mask; a mask of 0 gives an empty array.
					if((SearchLanguages & (int)language) > 0)
						list.Add(language);
				}

				Languages[] result=new Languages[list.Count];
				list.CopyTo(result);
				return result;
			}
		}


		/// <summary>
		/// Distinct from the InfoletNews.Languages enum used by AllSearchLanguages; it is stored by
		/// its name, not by its number.
		/// </summary>
		public enum Language
		{
				All, SwedishEnglish, Swedish, English, French, German
		}

		public Language PreferredSearchLanguage
		{
			get
			{
				// The stored text is the enum name written by the setter. Any unrecognized text,
				// and a missing entry, falls back to English.
				string prop=Properties["PreferredSearchLanguage"];
				if(prop!=null)
				{
					switch(prop)
					{
						case "All": return Agent.Language.All;
						case "SwedishEnglish": return Agent.Language.SwedishEnglish;
						case "Swedish" : return Agent.Language.Swedish;
						case "English" : return Agent.Language.English;
						case "German" : return Agent.Language.German;
						case "French" : return Agent.Language.French;

						default: return Agent.Language.English;
					}
				}
				return Agent.Language.English;
			}
			set
			{
				// Updating an existing entry and adding a new one both re-serialize the collection
				// into PropertiesString, so the row or field is changed right away.
				Property p=Properties.Find("PreferredSearchLanguage");

				if(p!=null)
					Properties["PreferredSearchLanguage"]=value.ToString();
				else
				{
					p=new Property("PreferredSearchLanguage", value.ToString());
					Properties.Add(p);
				}

			}
		}
		

		public bool IsInternetNewSearch
		{
			get
			{
				// Stored as "True" or "False". bool.Parse throws FormatException on other text,
				// and nothing here catches it.
				return Properties.GetProperty("IsInternetNewSearch", false);
			}
			set
			{
				Properties.SetProperty("IsInternetNewSearch", value);
			}
		}

		public bool Hidden
		{
			get
			{
				return Properties.GetProperty("Hidden", false);
			}
			set
			{
				Properties.SetProperty("Hidden", value);
			}
		}

		public bool IsSourceSearch
		{
			get
			{
				return Properties.GetProperty("IsSourceSearch", false);
			}
			set
			{
				Properties.SetProperty("IsSourceSearch", value);
			}
		}

		public Agent(DataSetAgents.AgentsRow row)
		{
			this.row=row;
			EmailRecipients=new EmailRecipientCollection(this);
		}

		/// <summary>
		/// Rebuilt only when Sources finds no cache. Names from Rules that
		/// InfoletNews.System.Sources cannot find are skipped. For example, with Rules "A|B", only
		/// A known, UseAllRules on, and known sources A, C and an internet-news source D, the
		/// result is A then C: D is excluded by its flag and A is not added twice.
		/// </summary>
		void BuildSourcesArray()
		{
			ruleArray=new RuleArray(this);
			string[] names=this.Rules.Split('|');
			foreach(string name in names)
			{
				Rule rule=InfoletNews.System.Sources.Find(name);
				if(rule!=null)
				{
					ruleArray.Add(rule);
				}
			}
			if(this.UseAllRules)
			{
				foreach(Rule rule in InfoletNews.System.Sources)
				{
					// Sources already in the array are skipped by name, so with all rules on a
					// source is added at most once even when it is also listed in Rules.
					if(rule.IsInternetNewsSearch==false && ruleArray.Find(rule.Name)==null)
						ruleArray.Add(rule);
				}
			}
		}

		public String Name
		{
			get
			{
				if(this.IsConnected)
					return row.Name;
				return this.name;
			}
			set
			{
				if(this.IsConnected)
				{
					row.Name=value;
				}
				else
					name=value;
			}
		}

		public bool FilterOn
		{
			get
			{
				if(this.IsConnected)
					return row.FilterOn;
				return this.filterOn;
			}
			set
			{
				if(this.IsConnected)
				{
					row.FilterOn=value;
				}
				else
					this.filterOn=value;
			}
		}

		public String Filter
		{
			get
			{
				if(this.IsConnected)
					return row.Filter;
				return this.filter;
			}
			set
			{
				if(this.IsConnected)
				{
					row.Filter=value;
				}
				else
					this.filter=value;
			}
		}

		internal String Rules
		{
			get
			{
				// Any exception from reading the row column, such as a null value on the typed
				// row, is turned into an empty rule list.
				if(this.IsConnected)
					try
					{
						return row.Rules;
					}
					catch
					{
						return "";
					}
				return this.rules;
			}
			set
			{
				if(this.IsConnected)
				{
					row.Rules=value;
				}
				else
				{
					this.rules=value;
				}
			}
		}

		public RuleArray Sources
		{
			get
			{
				// Built once. Later changes to Rules or UseAllRules do not change the array
				// already returned.
				if(this.ruleArray==null)
					BuildSourcesArray();
				return this.ruleArray;
			}
		}

		public bool UseAllRules
		{
			get
			{
				if(this.IsConnected)
					return row.AllRulesOn;
				return this.allRulesOn;
			}
			set
			{
				if(this.IsConnected)
				{
					row.AllRulesOn=value;
				}
				else
					this.allRulesOn=value;
			}
		}

		public int RefreshInterval
		{
			get
			{
				// A failed read of the row column gives the same 60 as the unconnected default.
				if(this.IsConnected)
					try
					{
						return row.RefreshInterval;
					}
					catch
					{
						return 60;
					}
				return this.refreshInterval;
			}
			set
			{
				if(this.IsConnected)
				{
					row.RefreshInterval=value;
				}
				else
					this.refreshInterval=value;
			}
		}


		public string PropertiesString
		{
			get
			{
				// Raw serialized form parsed by BuildPropertiesCollection; an unreadable row
				// column is treated as having no properties.
				if(this.IsConnected)
					try
					{
						return this.row.Properties;
					}
					catch
					{
						return "";
					}
				else
					return propertiesString;
			}
			set
			{
				if(this.IsConnected)
				{
					this.row.Properties=value;
				}
				else
					this.propertiesString=value;
			}
		}

		/// <summary>
		/// A name/value pair; the value is always kept as text, and the typed accessors convert it
		/// on each read.
		/// </summary>
		public class Property
		{
			public string Name;
			public string Value;

			public Property(string name, string val)
			{
				Name=name;
				Value=val;
			}
		}

		/// <summary>
		/// Keeps properties in insertion order, and Find returns the first match by exact,
		/// case-sensitive name. Add, Remove and the indexer setter each push the full serialized
		/// text back to agent.PropertiesString, so the agent's store never lags behind the
		/// collection.
		/// </summary>
		public class PropertyCollection:ICollection
		{
			private ArrayList col=new ArrayList();
			private Agent agent;

			public PropertyCollection(Agent agent)
			{
				this.agent=agent;
			}

			/// <summary>
			/// No duplicate check is made here; callers such as SetProperty look the name up with
			/// Find first.
			/// </summary>
			public void Add(Property p)
			{
				this.col.Add(p);
				agent.PropertiesString=this.Properties;

			}

			public void Remove(Property p)
			{
				col.Remove(p);
				agent.PropertiesString=this.Properties;
			}

			public bool GetProperty(string name, bool defaultValue)
			{
				string s=this[name];
				if(s!=null)
					return bool.Parse(s);
				return defaultValue;
			}

			/// <summary>
			/// int.Parse throws on non-numeric stored text; the default is used only when the name
			/// is absent.
			/// </summary>
			public int GetProperty(string name, int defaultValue)
			{
				string s=this[name];
				if(s!=null)
					return int.Parse(s);
				return defaultValue;
			}

			public string GetProperty(string name, string defaultValue)
			{
				string s=this[name];
				if(s!=null)
					return s;
				return defaultValue;
			}

			/// <summary>
			/// Updates an existing entry in place or appends a new one. Either way PropertiesString
			/// is rewritten.
			/// </summary>
			public void SetProperty(string name, bool val)
			{
				Property p=Find(name);
				if(p!=null)
					this[name]=val.ToString();
				else
				{
					p=new Property(name, val.ToString());
					this.Add(p);
				}
			}

			public void SetProperty(string name, string val)
			{
				Property p=Find(name);
				if(p!=null)
					this[name]=val;
				else
				{
					p=new Property(name, val);
					this.Add(p);
				}
			}

			public void SetProperty(string name, int val)
			{
				Property p=Find(name);
				if(p!=null)
					this[name]=val.ToString();
				else
				{
					p=new Property(name, val.ToString());
					this.Add(p);
				}
			}

			/// <summary>
			/// Reading returns null for an unknown name. Writing requires the name to exist
			/// already, because Find's null result is dereferenced; this is why the SetProperty
			/// overloads check Find first.
			/// </summary>
			public string this[string name]
			{
				get
				{
					Property p=Find(name);
					if(p!=null)
						return p.Value;
					else
						return null;					
				}
				set
				{
					Find(name).Value=value;
					agent.PropertiesString=this.Properties;
				}
			}

			public Property Find(string name)
			{
				foreach(Property p in this)
				{
					if(p.Name==name)
						return p;
				}
				return null;
			}

			/// <summary>
			/// Joins entries as name=value with ';' between them. For example, Hidden=True then
			/// Newsletter=False gives "Hidden=True;Newsletter=False", and an empty collection gives
			/// "".
			/// </summary>
			private string Properties
			{
				get
				{
					string retval="";
					foreach(Property p in this)
					{
						if(retval=="")
							retval+=p.Name+"="+p.Value;
						else
							retval+=";"+p.Name+"="+p.Value;
					}
					return retval;
				}
			}

			#region ICollection Members

			public bool IsSynchronized
			{
				get
				{
					return this.col.IsSynchronized;
				}
			}

			public int Count
			{
				get
				{
					return this.col.Count;
				}
			}

			public void CopyTo(Array array, int index)
			{
				this.col.CopyTo(array, index);
			}

			public object SyncRoot
			{
				get
				{
					return this.col.SyncRoot;
				}
			}

			#endregion

			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return this.col.GetEnumerator();
			}

			#endregion
		}

		#region Recipients


		public bool DisplayPopup
		{
			get
			{
				// Same rule as GetProperty(name, false): missing means false, and other text must
				// parse as a boolean.
				string prop=this.Properties["DisplayPopup"];
				if(prop==null)
					return false;
				else
					return bool.Parse(prop);
			}
			set
			{
				Property p=this.Properties.Find("DisplayPopup");
				if(p!=null)
					this.Properties["DisplayPopup"]=value.ToString();
				else
				{
					p=new Property("DisplayPopup", value.ToString());
					this.Properties.Add(p);
				}
			}
		}

		public bool PlayAudio
		{
			get
			{
				string prop=this.Properties["PlayAudio"];
				if(prop==null)
					return false;
				else
					return bool.Parse(prop);
			}
			set
			{
				Property p=this.Properties.Find("PlayAudio");
				if(p!=null)
					this.Properties["PlayAudio"]=value.ToString();
				else
				{
					p=new Property("PlayAudio", value.ToString());
					this.Properties.Add(p);
				}
			}
		}


		public bool Newsletter
		{
			get
			{
				return this.Properties.GetProperty("Newsletter", false);
			}
			set
			{
				this.Properties.SetProperty("Newsletter", value);
			}
		}

		public DateTime NewsletterStart
		{
			get
			{
				// Stored as 24-hour "HH:mm" text with "08:00" as the default. Because only a time
				// is parsed, ParseExact supplies the current date for the date part.
				System.IFormatProvider provider=new System.Globalization.CultureInfo("en-US",true);
				return DateTime.ParseExact(this.Properties.GetProperty("NewsletterStart", "08:00"),"HH:mm", provider);
			}
			set
			{
				this.Properties.SetProperty("NewsletterStart", value.ToString("HH:mm"));
			}
		}

		public int NewsletterInterval
		{
			get
			{
				// Counted in hours; 24 when absent. It also sets the default for
				// NewsletterLastSent.
				return this.Properties.GetProperty("NewsletterInterval", 24);
			}
			set
			{
				this.Properties.SetProperty("NewsletterInterval", value);
			}
		}

		public bool NewsletterTypeMultiple
		{
			get
			{
				return this.Properties.GetProperty("NewsletterTypeMultiple", false);
			}
			set
			{
				this.Properties.SetProperty("NewsletterTypeMultiple", value);
			}
		}

		private string newsletterLastSent
		{
			get
			{
				// When nothing is stored, the last send is taken as one interval before now. With
				// the default 24 hours at noon that is noon the day before, so a newsletter is
				// immediately due.
				return this.Properties.GetProperty("NewsletterLastSent", DateTime.Now.Subtract(TimeSpan.FromHours(this.NewsletterInterval)).ToString());
			}
			set
			{
				this.Properties.SetProperty("NewsletterLastSent", value);
			}
		}

		public DateTime NewsletterLastSent
		{
			get
			{
				// Round-trips through DateTime's default ToString and Parse, so both use the
				// current culture's date format.
				return DateTime.Parse(this.newsletterLastSent);
				
			}
			set
			{
				this.newsletterLastSent=value.ToString();
			}
		}

		public PropertyCollection Properties
		{
			get
			{
				// Built on first access from PropertiesString.
				if(this.properties==null)
					this.BuildPropertiesCollection();
				return this.properties;
			}
		}

		private void BuildPropertiesCollection()
		{
			// Assigned before the loop because each Add below writes the re-serialized text back
			// through agent.PropertiesString.
			this.properties=new PropertyCollection(this);
			string s=this.PropertiesString;
			string[] result=s.Split(';');
			foreach(string pair in result)
			{
				string[] nameAndValue=pair.Split('=');
				// Only segments that split into exactly two parts are kept. An empty
				// PropertiesString splits into one empty segment and yields no entries; a value
				// containing '=' splits into three parts and is dropped.
				if(nameAndValue.Length==2)
					properties.Add(new Property(nameAndValue[0], nameAndValue[1]));
			}
		}

		/// <summary>
		/// Pipe-joined recipient list kept as the "EmailRecipients" property; "" when absent.
		/// </summary>
		private string emailRecipients
		{
			get
			{
				return this.Properties.GetProperty("EmailRecipients", "");
			}
			set
			{
				this.Properties.SetProperty("EmailRecipients", value);
			}
		}


		/// <summary>
		/// In-memory list of addresses mirrored into the agent's "EmailRecipients" property on Add
		/// and on indexed set. Clear only empties the list, so the stored text keeps its old value
		/// until the next Add or indexed set.
		/// </summary>
		public class EmailRecipientCollection:ICollection
		{
			private ArrayList col=new ArrayList();
			private Agent agent;

			public EmailRecipientCollection(Agent agent)
			{
				this.agent=agent;
				// Loading calls the EmailRecipients setter, which does not write back, so
				// constructing the collection leaves the agent's properties unchanged.
				this.EmailRecipients=agent.emailRecipients;
			}

			public void Add(string email)
			{
				this.col.Add(email);
				this.agent.emailRecipients=this.EmailRecipients;
			}

			public void Clear()
			{
				this.col.Clear();
			}


			public string this[int index]
			{
				get
				{
					return (string)this.col[index];
				}
				set
				{
					this.col[index]=value;
					this.agent.emailRecipients=this.EmailRecipients;
				}
			}

			public string EmailRecipients
			{
				get
				{
					// Joins addresses with '|', for example "a@x" and "b@y" give "a@x|b@y"; an
					// empty list gives "".
					string s="";
					foreach(string email in this.col)
					{
						if(s.Length>0)
							s+="|";
						s+=email;
					}
					return s;
				}
				set
				{
					this.col.Clear();
					// Only the whole string is trimmed, and empty segments are skipped. For
					// example, " a||b " becomes "a||b", which splits into "a", "" and "b" and
					// keeps "a" and "b". Spaces inside an address are kept.
					string s=value.Trim();
					foreach(string email in s.Split('|'))
					{
						if(email!="")
							this.col.Add(email);
					}
				}
			}

			public string[] ToArray()
			{
				string[] arr=new string[this.col.Count];
				this.CopyTo(arr, 0);
				return arr;
			}

			public bool IsSynchronized
			{
				get
				{
					return this.col.IsSynchronized;
				}
			}

			public int Count
			{
				get
				{
					return this.col.Count;
				}
			}

			public void CopyTo(Array array, int index)
			{
				this.col.CopyTo(array, index);
			}

			public object SyncRoot
			{
				get
				{
					return this.col.SyncRoot;
				}
			}


			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return this.col.GetEnumerator();
			}

			#endregion
		}
		#endregion


		#region static method GetCallaDexAgents
		/// <summary>
		/// Each returned agent is bound to a row of the given data set, so its setters write into
		/// that data set.
		/// </summary>
		public static AgentCollection GetCallaDexAgents(DataSetAgents dataSet)
		{
			AgentCollection retval=new AgentCollection();
			foreach(DataSetAgents.AgentsRow row in dataSet.Agents.Rows)
				retval.Add(new Agent(row));
			return retval;
		}
		#endregion


		/// <summary>
		/// These members are created fresh by every BuildDataMembers call; nothing here reuses them
		/// between calls.
		/// </summary>
		private System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
		private System.Data.OleDb.OleDbCommand oleDbInsertCommand1;
		private System.Data.OleDb.OleDbCommand oleDbUpdateCommand1;
		private System.Data.OleDb.OleDbCommand oleDbDeleteCommand1;
		private System.Data.OleDb.OleDbConnection oleDbConnection;
		internal System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterAgents;
		/// <summary>
		/// Each call builds a new connection to the Jet 4.0 database whose path is read from
		/// InfoletNews.Options.DatabasePath at that moment, and builds a data adapter for the
		/// Agents table.
		/// </summary>
		internal void BuildDataMembers()
		{
			this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbConnection = new System.Data.OleDb.OleDbConnection();
			this.oleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbDataAdapterAgents = new System.Data.OleDb.OleDbDataAdapter();
			this.oleDbConnection.ConnectionString = @"Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Locking Mode=1;Data Source=""" + InfoletNews.Options.DatabasePath + @""";Jet OLEDB:Engine Type=5;Provider=""Microsoft.Jet.OLEDB.4.0"";Jet OLEDB:System database=;Jet OLEDB:SFP=False;persist security info=False;Extended Properties=;Mode=Share Deny None;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Create System Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;User ID=Admin;Jet OLEDB:Global Bulk Transactions=1";
			this.oleDbSelectCommand1.CommandText = "SELECT AgentID, Filter, FilterOn, Name, Rules, AllRulesOn, Properties, RefreshInterval FROM Agents";
			this.oleDbSelectCommand1.Connection = this.oleDbConnection;
			this.oleDbInsertCommand1.CommandText = "INSERT INTO Agents(Filter, FilterOn, Name, Rules, AllRulesOn, Properties, RefreshInt" +
				"erval) VALUES (?, ?, ?, ?, ?, ?, ?)";
			this.oleDbInsertCommand1.Connection = this.oleDbConnection;
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("AllRulesOn", System.Data.OleDb.OleDbType.Boolean, 2, "AllRulesOn"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Properties", System.Data.OleDb.OleDbType.VarWChar, 0, "Properties"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("RefreshInterval", System.Data.OleDb.OleDbType.Integer, 0, "RefreshInterval"));
			// Updates and deletes only succeed when the row still holds its original AgentID,
			// AllRulesOn, Filter, FilterOn, Name and RefreshInterval; Rules and Properties are not
			// compared. Each "X = ? OR ? IS NULL AND X IS NULL" needs two placeholders.
			this.oleDbUpdateCommand1.CommandText = "UPDATE Agents SET Filter = ?, FilterOn = ?, Name = ?, Rules = ?, AllRulesOn = ?, P" +
				"roperties = ?, RefreshInterval = ? WHERE (AgentID = ?) AND (AllRulesOn = ?) AND " +
				"(Filter = ? OR ? IS NULL AND Filter IS NULL) AND (FilterOn = ?) AND (Name = ? OR " +
				"? IS NULL AND Name IS NULL) AND (RefreshInterval = ? OR ? IS NULL AND RefreshInt" +
				"erval IS NULL)";
			this.oleDbUpdateCommand1.Connection = this.oleDbConnection;
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("AllRulesOn", System.Data.OleDb.OleDbType.Boolean, 2, "AllRulesOn"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Properties", System.Data.OleDb.OleDbType.VarWChar, 0, "Properties"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("RefreshInterval", System.Data.OleDb.OleDbType.Integer, 0, "RefreshInterval"));
			// OLE DB placeholders are positional, so these Original_* parameters must stay in the
			// same order as the '?' marks in the WHERE text. The "1" variants fill the second
			// placeholder of each null test. All of them bind DataRowVersion.Original, the values
			// as loaded.
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AllRulesOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AllRulesOn", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RefreshInterval", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "RefreshInterval", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RefreshInterval1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "RefreshInterval", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.CommandText = "DELETE FROM Agents WHERE (AgentID = ?) AND (AllRulesOn = ?) AND (Filter = ? OR ? IS" +
				" NULL AND Filter IS NULL) AND (FilterOn = ?) AND (Name = ? OR ? IS NULL AND Name" +
				" IS NULL) AND (RefreshInterval = ? OR ? IS NULL AND RefreshInterval IS NULL)";
			this.oleDbDeleteCommand1.Connection = this.oleDbConnection;
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AllRulesOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AllRulesOn", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RefreshInterval", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "RefreshInterval", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RefreshInterval1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "RefreshInterval", System.Data.DataRowVersion.Original, null));
			this.oleDbDataAdapterAgents.DeleteCommand = this.oleDbDeleteCommand1;
			this.oleDbDataAdapterAgents.InsertCommand = this.oleDbInsertCommand1;
			this.oleDbDataAdapterAgents.SelectCommand = this.oleDbSelectCommand1;
			// Maps the adapter's default "Table" result to the Agents table, so Fill(DataSet)
			// fills DataSetAgents.Agents.
			this.oleDbDataAdapterAgents.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
				new System.Data.Common.DataTableMapping("Table", "Agents", new System.Data.Common.DataColumnMapping[] {
					new System.Data.Common.DataColumnMapping("AgentID", "AgentID"),
					new System.Data.Common.DataColumnMapping("Filter", "Filter"),
					new System.Data.Common.DataColumnMapping("FilterOn", "FilterOn"),
					new System.Data.Common.DataColumnMapping("Name", "Name"),
					new System.Data.Common.DataColumnMapping("Rules", "Rules"),
					new System.Data.Common.DataColumnMapping("AllRulesOn", "AllRulesOn"),
					new System.Data.Common.DataColumnMapping("Properties", "Properties"),
					new System.Data.Common.DataColumnMapping("RefreshInterval", "RefreshInterval")})});
			this.oleDbDataAdapterAgents.UpdateCommand = this.oleDbUpdateCommand1;
		}
		
		/// <summary>
		/// Loads every stored agent into a new DataSetAgents; the Fill call opens and closes the
		/// connection itself. Any exception is swallowed and the agents wrapped so far, possibly
		/// none, are returned.
		/// </summary>
		public AgentCollection GetCallaDexAgents2()
		{
			this.BuildDataMembers();
			AgentCollection retval=new AgentCollection();
			try
			{
				DataSetAgents d=new DataSetAgents();
				oleDbDataAdapterAgents.Fill(d);
				foreach(DataSetAgents.AgentsRow row in d.Agents.Rows)
					retval.Add(new Agent(row));
				return retval;
			}
			catch(Exception)
			{
			}
			return retval;
		}

		/// <summary>
		/// Runs a free-text search that ignores this agent's own rules and filter, and returns at
		/// most limit newest infolets. A parse error, a bad query or a read error is caught and
		/// yields whatever was collected before it.
		/// </summary>
		public InfoletCollection SearchInfolets(string searchExpr, int limit)
		{
			InfoletCollection retval=new InfoletCollection();
			this.BuildDataMembers();
			System.Data.OleDb.OleDbConnection oleDbConn=this.oleDbConnection;
			try
			{
				// Open the database
				if(oleDbConn.State==System.Data.ConnectionState.Closed)
					oleDbConn.Open();
	
				// Parse returns null for empty or all-space text; BuildWhereClause then fails on
				// the null, and the exception is caught below.
				Parser.Expression expr=Parser.Parse(searchExpr);

				// Column ordinals used below follow this SELECT list: 5 (InfoletID) and 14 (the
				// second RuleID) are not read, and 13 is the rule's name.
				OleDbCommand cmd=new OleDbCommand(
					"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID WHERE (" + BribeNia.Agent.Parser.BuildWhereClause(expr) + ") ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC"
					, oleDbConn);

				OleDbDataReader dr=cmd.ExecuteReader();

				// Read() runs before the limit test, so once limit reaches 0 one more row is
				// fetched and discarded before the loop ends.
				while(dr.Read() && limit>0)
				{
					limit--;
					Infolet infolet=new Infolet();
					
					if(!dr.IsDBNull(0)) infolet.Category=dr.GetString(0);
					infolet.CreatedAt=dr.GetDateTime(1);
					infolet.FoundAt=dr.GetDateTime(2);
					if(!dr.IsDBNull(3)) infolet.FullText=dr.GetString(3);
					infolet.Importance=(float)dr.GetDouble(4);
					infolet.RevisedAt=dr.GetDateTime(6);
					infolet.RuleID=dr.GetInt32(7);
					if(!dr.IsDBNull(8)) infolet.ShortText=dr.GetString(8);
					if(!dr.IsDBNull(9)) infolet.Source=dr.GetString(9);
					if(!dr.IsDBNull(10)) infolet.Title=dr.GetString(10);
					infolet.Unread=dr.GetBoolean(11);
					if(!dr.IsDBNull(12)) infolet.Url=dr.GetString(12);
					// When the infolet's Source text is still empty after reading, the joined
					// Rules.Name is shown as its source.
					if(infolet.Source.Length==0) infolet.Source=dr.GetString(13);

					retval.Add(infolet);
				}
				

			}
			catch(Exception)
			{
			}
			finally
			{
				// Closing the connection also ends the open data reader, and this runs after both
				// success and a caught exception.
				oleDbConn.Close();
			}

			return retval;
		}

		public InfoletCollection GetInfolets()
		{
			// int.MaxValue acts as no limit.
			return this.GetInfolets(int.MaxValue);
		}

		public InfoletCollection GetInfolets(int limit)
		{
			InfoletCollection retval=new InfoletCollection();
			this.BuildDataMembers();
			System.Data.OleDb.OleDbConnection oleDbConn=this.oleDbConnection;
			try
			{
				// Open the database
				if(oleDbConn.State==System.Data.ConnectionState.Closed)
					oleDbConn.Open();

				// The WHERE text comes from GetWhereClause, so the result holds only this agent's
				// rules, plus its filter when that is on.
				OleDbCommand cmd=new OleDbCommand("SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID WHERE (" + this.GetWhereClause() + ") ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC", oleDbConn);
				
				OleDbDataReader dr=cmd.ExecuteReader();

				while(dr.Read() && limit>0)
				{
					limit--;
					Infolet infolet=new Infolet();

					if(!dr.IsDBNull(0)) infolet.Category=dr.GetString(0);
					infolet.CreatedAt=dr.GetDateTime(1);
					infolet.FoundAt=dr.GetDateTime(2);
					if(!dr.IsDBNull(3)) infolet.FullText=dr.GetString(3);
					infolet.Importance=(float)dr.GetDouble(4);
					infolet.RevisedAt=dr.GetDateTime(6);
					infolet.RuleID=dr.GetInt32(7);
					if(!dr.IsDBNull(8)) infolet.ShortText=dr.GetString(8);
					if(!dr.IsDBNull(9)) infolet.Source=dr.GetString(9);
					if(!dr.IsDBNull(10)) infolet.Title=dr.GetString(10);
					infolet.Unread=dr.GetBoolean(11);
					if(!dr.IsDBNull(12)) infolet.Url=dr.GetString(12);
					if(infolet.Source.Length==0) infolet.Source=dr.GetString(13);

					retval.Add(infolet);
				}


			}
			catch(Exception)
			{
			}
			finally
			{
				oleDbConn.Close();
			}

			return retval;

		}

		/// <summary>
		/// Returns all matching rows with no limit, newest first, that were found at or after the
		/// given time.
		/// </summary>
		public InfoletCollection GetInfolets(DateTime afterTimeStamp)
		{
			InfoletCollection retval=new InfoletCollection();
			this.BuildDataMembers();
			System.Data.OleDb.OleDbConnection oleDbConn=this.oleDbConnection;
			try
			{
				// Open the database
				if(oleDbConn.State==System.Data.ConnectionState.Closed)
					oleDbConn.Open();
				
				// The timestamp becomes a Jet #...# date literal cut to minutes, so seconds are
				// dropped: a cutoff of 14:37:50 becomes 14:37, and a row found at 14:37:10 is
				// included.
				OleDbCommand cmd=new OleDbCommand(
					"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID WHERE ((" + this.GetWhereClause() + ") AND (Infolets.FoundAt>=#" + afterTimeStamp.ToString("yyyy-MM-dd HH:mm") + "#)) ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC"
					, oleDbConn);
				
				OleDbDataReader dr=cmd.ExecuteReader();

				while(dr.Read())
				{
					Infolet infolet=new Infolet();
					
					if(!dr.IsDBNull(0)) infolet.Category=dr.GetString(0);
					infolet.CreatedAt=dr.GetDateTime(1);
					infolet.FoundAt=dr.GetDateTime(2);
					if(!dr.IsDBNull(3)) infolet.FullText=dr.GetString(3);
					infolet.Importance=(float)dr.GetDouble(4);
					infolet.RevisedAt=dr.GetDateTime(6);
					infolet.RuleID=dr.GetInt32(7);
					if(!dr.IsDBNull(8)) infolet.ShortText=dr.GetString(8);
					if(!dr.IsDBNull(9)) infolet.Source=dr.GetString(9);
					if(!dr.IsDBNull(10)) infolet.Title=dr.GetString(10);
					infolet.Unread=dr.GetBoolean(11);
					if(!dr.IsDBNull(12)) infolet.Url=dr.GetString(12);
					if(infolet.Source.Length==0) infolet.Source=dr.GetString(13);
					
					retval.Add(infolet);
				}				
			}
			catch(Exception)
			{
			}
			finally
			{
				oleDbConn.Close();
			}
			
			return retval;
		}

		public InfoletCollection GetInfolets(int[] infoletIDs)
		{
			InfoletCollection retval=new InfoletCollection();
			this.BuildDataMembers();
			System.Data.OleDb.OleDbConnection oleDbConn=this.oleDbConnection;

			// Builds a comma list for the IN clause; for example, {3, 7, 9} gives "3,7,9".
			StringBuilder ids=new StringBuilder();
			foreach(int id in infoletIDs)
			{
				if(ids.Length==0)
					ids.Append(id);
				else
					ids.Append("," + id);
			}

			try
			{
				// Open the database
				if(oleDbConn.State==System.Data.ConnectionState.Closed)
					oleDbConn.Open();

				// The ID list is intersected with the agent's WHERE clause, so an ID outside the
				// agent's rules or filter is not returned.
				OleDbCommand cmd=new OleDbCommand(
					"SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID WHERE ((Infolets.InfoletID IN (" + ids.ToString() +  ")) AND (" + this.GetWhereClause() + ")) ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC"
					, oleDbConn);
				
				OleDbDataReader dr=cmd.ExecuteReader();

				while(dr.Read())
				{
					Infolet infolet=new Infolet();
					
					if(!dr.IsDBNull(0)) infolet.Category=dr.GetString(0);
					infolet.CreatedAt=dr.GetDateTime(1);
					infolet.FoundAt=dr.GetDateTime(2);
					if(!dr.IsDBNull(3)) infolet.FullText=dr.GetString(3);
					infolet.Importance=(float)dr.GetDouble(4);
					infolet.RevisedAt=dr.GetDateTime(6);
					infolet.RuleID=dr.GetInt32(7);
					if(!dr.IsDBNull(8)) infolet.ShortText=dr.GetString(8);
					if(!dr.IsDBNull(9)) infolet.Source=dr.GetString(9);
					if(!dr.IsDBNull(10)) infolet.Title=dr.GetString(10);
					infolet.Unread=dr.GetBoolean(11);
					if(!dr.IsDBNull(12)) infolet.Url=dr.GetString(12);
					if(infolet.Source.Length==0) infolet.Source=dr.GetString(13);
					
					retval.Add(infolet);
				}				
			}
			catch(Exception)
			{
			}
			finally
			{
				oleDbConn.Close();
			}
			
			return retval;
		}

		
		/// <summary>
		/// Builds the agent's WHERE text. For example, Rules "Reuters|O'Brien" gives
		/// "((Rules.Name='Reuters') OR (Rules.Name='O''Brien'))", with quotes doubled for SQL. An
		/// empty Rules gives "((Rules.Name=''))". UseAllRules plays no part here.
		/// </summary>
		public string GetWhereClause()
		{
			string clause="";
			string[] rules=this.Rules.Split('|');
			
			foreach(string rule in rules)
			{
				if(clause!="") clause+=" OR ";
				clause+="(Rules.Name='" + rule.Replace("'", "''") + "')";
			}
			clause="(" + clause + ")";

			// The filter is added only when it is switched on and not blank. A parse error in it
			// propagates to the caller, and the GetInfolets methods catch it and return no rows.
			if(this.FilterOn && this.Filter.Trim().Length!=0)
			{
				Parser.Expression expr=Parser.Parse(this.Filter);
				clause+=" AND " + BribeNia.Agent.Parser.BuildWhereClause(expr);
			}
				
			return clause;
		}

	


		#region class Parser
		/// <summary>
		/// A recursive-descent parser. Parse handles OR at the top level and each parenthesized
		/// group, while ParseLevel1 reads one operand together with any AND or WITH chain to its
		/// right. Parentheses aside, AND and WITH therefore bind tighter than OR and group to the
		/// right.
		/// </summary>
		public class Parser 
		{
			static string GetString(string text, ref int startIndex)
			{
				// startIndex must point just past the opening quote. The text runs to the next '"'
				// with no escape; for example, from index 1 in "\"big deal\" x" it returns "big
				// deal" and leaves startIndex at 10.
				int index=text.IndexOf("\"", startIndex);
				if(index==-1)
					throw new Exception("String expression not terminated.");

				string retval=text.Substring(startIndex, index-startIndex);
				startIndex=index+1;
				return retval;
			}

			static string GetUnquotedString(string text, ref int startIndex)
			{
				int index=startIndex;
				// A term is a run of these characters: ASCII letters, å ä ö in both cases, digits,
				// '-' and the '*' wildcard. It may be empty when the current character is outside
				// the set.
				const string IDENTIFIER_CHARS="*abcdefghijklmnopqrstuvwxyzöäåABCDEFGHIJKLMNOPQRSTUVWXYZÖÄÅ0123456789-";
				while(index<text.Length)
				{
					if(IDENTIFIER_CHARS.IndexOf(text[index])==-1)
					{
						break;
					}
					index++;
				}
				string retval=text.Substring(startIndex, index-startIndex);
				startIndex=index;
				return retval;
			}

			/// <summary>
			/// Keywords are matched as whole words, case-insensitively, so a word that merely
			/// starts with NOT, AND, OR or WITH, such as "Oracle", is a search term.
			/// </summary>
			static Tokens GetToken(string text, ref int index)
			{
				char c=text[index];
				switch(c)
				{
					case '(':
						index++;
						return Tokens.LeftParenthesis;
					case ')':
						index++;
						return Tokens.RightParenthesis;
					case '"':
						index++;
						return Tokens.DoubleQuote;
					case ' ':
						index++;
						return Tokens.Space;
					default:
						int end=index;
						// The whole word is read into a copy of the index. For a non-keyword,
						// index is not advanced, so the caller re-reads the word with
						// GetUnquotedString. Tabs and punctuation also come back as None.
						string t=GetUnquotedString(text, ref end).ToUpper();
						if(t=="NOT") 
						{
							index+=3;
							return Tokens.Not;
						}
						else if(t=="AND") 
						{
							index+=3;
							return Tokens.And;
						}
						else if(t=="OR") 
						{
							index+=2;
							return Tokens.Or;
						}
						else if(t=="WITH") 
						{
							index+=4;
							return Tokens.With;
						}
						else
							return Tokens.None;
				}
			}

			/// <summary>
			/// Text that is empty or holds only spaces yields null. A ')' at the top level ends
			/// parsing, and the rest of the text is ignored.
			/// </summary>
			public static Expression Parse(string text)
			{
				int index=0;
				return Parse(text, ref index, null);
			}

			/// <summary>
			/// For example, "NOT a AND b" reaches here after NOT and returns And(a, b), so NOT
			/// covers the whole AND chain: Not(And(a, b)).
			/// </summary>
			static Expression ParseLevel1(string text, ref int index, Expression lvalue)
			{
				int previousIndex=0;
				while(true)
				{
					if(text.Length==index) 
					{
						return lvalue;
					}

					previousIndex=index;
					Tokens token=GetToken(text, ref index);

					switch(token)
					{
						case Tokens.LeftParenthesis:
							if(lvalue!=null)
								throw new Exception("Misplaced parenthesis operator");
							lvalue=Parse(text, ref index, null);
							continue;
						// The ')' is left unread so that the enclosing Parse consumes it and
						// closes its group.
						case Tokens.RightParenthesis:
							index--;
							return lvalue;
		
						case Tokens.DoubleQuote:
							if(lvalue!=null)
								throw new Exception("Misplaced string expression");
							lvalue=new Expression(GetString(text, ref index));
							continue;
						// A character outside the term set gives an empty term without advancing.
						// The next pass then sees None again with lvalue set and throws "Misplaced
						// string expression", as a comma does.
						case Tokens.None:
							if(lvalue!=null)
								throw new Exception("Misplaced string expression");
							lvalue=new Expression(GetUnquotedString(text, ref index));
							continue;

						case Tokens.And:
							if(lvalue==null)
								throw new Exception("Misplaced AND operand");
							// Recursing here makes chains group to the right: "a AND b AND c"
							// becomes And(a, And(b, c)).
							Expression operand=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.And, lvalue, operand);
							continue;

						case Tokens.With:
							if(lvalue==null)
								throw new Exception("Misplaced WITH operand");
							lvalue=new Expression(Tokens.With, lvalue, ParseLevel1(text, ref index, null));
							continue;

						case Tokens.Not:
							if(lvalue!=null)
								throw new Exception("Misplaced NOT operator");
							Expression rvalue=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.Not, rvalue);
							continue;

						case Tokens.Space:
							continue;

					}

					// Any other token ends this operand
					break;
				}
				// Only OR leads here. With no operand before it, as in "a AND OR b", parsing
				// fails.
				if(lvalue==null)
					throw new Exception("Error in expression");

				// Moves back to the OR so that the calling Parse reads it as its own operator.
				index=previousIndex;
				return lvalue;
			}

			static Expression Parse(string text, ref int index, Expression lvalue)
			{
				while(true)
				{
					if(text.Length==index) 
					{
						return lvalue;
					}
					// Two terms with only a space between them throw "Misplaced string
					// expression"; a phrase must be quoted or joined by an operator.
					switch(GetToken(text, ref index))
					{
						case Tokens.LeftParenthesis:
							if(lvalue!=null)
								throw new Exception("Misplaced parenthesis operator");
							lvalue=Parse(text, ref index, null);
							break;
						case Tokens.RightParenthesis:
							return lvalue;
		
						case Tokens.DoubleQuote:
							if(lvalue!=null)
								throw new Exception("Misplaced string expression");
							lvalue=new Expression(GetString(text, ref index));
							break;
						case Tokens.None:
							if(lvalue!=null)
								throw new Exception("Misplaced string expression");
							lvalue=new Expression(GetUnquotedString(text, ref index));
							break;
						case Tokens.Space:
							continue;
						case Tokens.Not:
							if(lvalue!=null)
								throw new Exception("Misplaced NOT operator");
							Expression rvalue=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.Not, rvalue);
							break;
						// For example, "a AND b OR c" gives Or(And(a, b), c), and "a OR b AND c"
						// gives Or(a, And(b, c)).
						case Tokens.Or:
							rvalue=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.Or, lvalue, rvalue);
							break;
						case Tokens.And:
							rvalue=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.And, lvalue, rvalue);
							break;
						case Tokens.With:
							rvalue=ParseLevel1(text, ref index, null);
							lvalue=new Expression(Tokens.With, lvalue, rvalue);
							break;
						default:
							throw new Exception("Invalid expression");
					}
				}
				
			}

			/// <summary>
			/// Builds SQL for the source side of WITH. Terms match Rules.Name with Like, with '*'
			/// turned into '%': "Reu*" gives "(Rules.Name Like 'Reu%')". OR and NOT are allowed;
			/// AND and nested WITH throw.
			/// </summary>
			public static string BuildRuleClause(Expression expr)
			{
				switch(expr.Token)
				{
					case Tokens.String:
					{
						string f=expr.Value;
						f=f.Replace("*", "%");
						return "(Rules.Name Like '" + f.Replace("'", "''") + "')";
					}
					case Tokens.And:
						throw new Exception("AND token not allowed for sources");
					case Tokens.Or:
						return "(" + BuildRuleClause(expr.Left) + " OR " + BuildRuleClause(expr.Right) + ")";
					case Tokens.Not:
						return "(NOT " + BuildRuleClause(expr.Left) + ")";
					default:
						throw new Exception("Unexpected token " + expr.Token);
				}
			}

			/// <summary>
			/// Exact, trimmed name comparison; it accepts a single term only.
			/// </summary>
			public static string BuildRuleClauseOLD(Expression expr)
			{
				switch(expr.Token)
				{
					case Tokens.String:
						string name=expr.Value;
						return "(Rules.Name = '" + name.Trim().Replace("'", "''") + "')";
					default:
						throw new Exception("Unexpected token " + expr.Token);
				}
			}

			public static string BuildWhereClause(Expression expr)
			{
				switch(expr.Token)
				{
					case Tokens.String:
						string s=expr.Value;
						// A term with no '*' at either end is wrapped as "%term%", so it matches
						// anywhere. Any '*' at an end keeps it anchored: "gold*" becomes "gold%",
						// which matches only when the joined text starts with gold.
						if(!s.StartsWith("*")&&!s.EndsWith("*"))
						{
							if(!s.StartsWith("*"))
								s="*"+s;
							if(!s.EndsWith("*"))
								s+="*";
						}
						s=s.Replace("*", "%");
						// Searches Title, ShortText and FullText joined with spaces as one string,
						// with single quotes doubled.
						return "((Infolets.Title & ' ' & Infolets.ShortText & ' ' & Infolets.FullText) Like '" + s.Replace("'", "''") + "')";
						
					case Tokens.And:
						return "(" + BuildWhereClause(expr.Left) + " AND " + BuildWhereClause(expr.Right) + ")";
					case Tokens.Or:
						return "(" + BuildWhereClause(expr.Left) + " OR " + BuildWhereClause(expr.Right) + ")";
					case Tokens.Not:
						return "(NOT " + BuildWhereClause(expr.Left) + ")";
					case Tokens.With:
						// WITH restricts the text match to the sources named on its left: "Reu*
						// WITH gold" gives the rule clause AND the '%gold%' text clause.
						return "(" + Agent.Parser.BuildRuleClause(expr.Left) + " AND " + BuildWhereClause(expr.Right) + ")";
					default:
						throw new Exception("Unknown token " + expr.Token);

				}
			}

			/// <summary>
			/// A tree node. Binary operators use Left and Right, NOT uses Left only, and a term has
			/// Token String with its text in Value.
			/// </summary>
			public class Expression
			{
				public Tokens Token;
				public Expression Left;
				public Expression Right;
				public string Value;

				public Expression(Tokens token, Expression lvalue)
				{
					this.Token=token;
					Left=lvalue;
				}
				public Expression(Tokens token, Expression lvalue, Expression rvalue)
				{
					Token=token;
					Left=lvalue;
					Right=rvalue;
				}
				public Expression(string text)
				{
					Value=text;
					Token=Tokens.String;
				}

				/// <summary>
				/// For example, And(a, Not(b)) prints as "( a And ( Not b ) )".
				/// </summary>
				public override string ToString()
				{
					if(this.Right!=null) // Binary operator
					{
						return "( " + this.Left + " " + this.Token + " " + this.Right + " )";
					}
					else // Unary operator
						if(this.Left!=null)
					{
						return "( " + this.Token + " " + this.Left + " )";
					}
					else
						// This is a string expression
						return this.Value;
				}
			}

			/// <summary>
			/// The token kinds returned by GetToken, plus String, which marks term nodes in
			/// Expression.
			/// </summary>
			public enum Tokens
			{
				None=0,
				LeftParenthesis=1,
				RightParenthesis=2,
				DoubleQuote=3,
				Or=4,
				Not=5,
				And=6,
				Space=7,
				Expression=8,
				String=9,
				With=10
			}

			
		}
		#endregion
	}
}
