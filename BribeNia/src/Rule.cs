/*
 * Holds one rule's settings and turns rule query text into SQL conditions for a Jet database. Each
 * property of Rule reads and writes the bound DataSetRules.RulesRow once Connect or the row
 * constructor has set one, and uses private fields while no row is bound. Values put in the fields
 * before Connect are not carried into the row. The nested Parser turns query text into an
 * Expression tree through Parse, and BuildWhereClause or BuildRuleClause then walk that tree into
 * a parenthesized SQL condition over Infolets text or Rules names. BuildDataMembers separately
 * prepares an OleDb connection, commands and adapter for the Agents table.
 */
using System;
using System.Data.OleDb;

namespace BribeNia
{
	public class Rule  
	{
		/// <summary>
		/// The bound row. While it is null every property falls back to its matching private field,
		/// and Connect replaces it outright.
		/// </summary>
		internal DataSetRules.RulesRow row;
		string name = "";
		/// <summary>
		/// Field defaults apply only to an unbound rule: importance 0.5, refresh interval 60, type
		/// 0 and empty strings for the text settings.
		/// </summary>
		double defaultImportance = 0.5;
		bool bRunning;
		DateTime refreshedAt;
		int refreshInterval=60;
		int ruleID;
		string sourceName = "";
		string filter = "";
		string extract = "" ;
		string split = "";

		/// <summary>
		/// Creates a new connection, four commands and an adapter each time it runs. The connection
		/// points at the database file named by InfoletNews.Options.DatabasePath as it reads at
		/// that moment.
		/// </summary>
		private void BuildDataMembers() 
		{
			this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbConnection = new System.Data.OleDb.OleDbConnection();
			this.oleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
			this.oleDbDataAdapterAgents = new System.Data.OleDb.OleDbDataAdapter();
			// The path is wrapped in double quotes inside the string, so it may contain spaces.
			this.oleDbConnection.ConnectionString = "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Datab" +
				"ase Locking Mode=1;Data Source=\"" + InfoletNews.Options.DatabasePath + "\";Jet OLEDB:Engine Type=5;" +
				"Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:System database=;Jet OLEDB:SFP=False" +
				";persist security info=False;Extended Properties=;Mode=Share Deny None;Jet OLED" +
				"B:Encrypt Database=False;Jet OLEDB:Create System Database=False;Jet OLEDB:Don\'t" +
				" Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Us" +
				"er ID=Admin;Jet OLEDB:Global Bulk Transactions=1";
			// Rules is read and written but never compared in the WHERE clauses below.
			this.oleDbSelectCommand1.CommandText = "SELECT AgentID, Filter, FilterOn, Name, Rules FROM Agents";
			this.oleDbSelectCommand1.Connection = this.oleDbConnection;
			this.oleDbInsertCommand1.CommandText = "INSERT INTO Agents(Filter, FilterOn, Name, Rules) VALUES (?, ?, ?, ?)";
			this.oleDbInsertCommand1.Connection = this.oleDbConnection;
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			// OleDb placeholders are positional, so the parameters must be added in the exact
			// order of the ? marks: the four new values, then the original AgentID, Filter twice,
			// FilterOn, and Name twice. Filter and Name each need two marks because "Filter = ?"
			// is never true for Null, so the "? IS NULL AND Filter IS NULL" branch lets a row
			// whose original value was Null still match. If the row changed underneath, nothing
			// matches and the adapter reports a concurrency failure.
			this.oleDbUpdateCommand1.CommandText = "UPDATE Agents SET Filter = ?, FilterOn = ?, Name = ?, Rules = ? WHERE (AgentID " +
				"= ?) AND (Filter = ? OR ? IS NULL AND Filter IS NULL) AND (FilterOn = ?) AND (Na" +
				"me = ? OR ? IS NULL AND Name IS NULL)";
			this.oleDbUpdateCommand1.Connection = this.oleDbConnection;
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Filter", System.Data.OleDb.OleDbType.VarWChar, 250, "Filter"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, "FilterOn"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 50, "Name"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Rules", System.Data.OleDb.OleDbType.VarWChar, 0, "Rules"));
			// Original_ parameters take the row's Original version, the value as last loaded or
			// accepted, not the edited one.
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			// Uses the same optimistic check as the update, so its parameters repeat the original
			// ones in the same order.
			this.oleDbDeleteCommand1.CommandText = "DELETE FROM Agents WHERE (AgentID = ?) AND (Filter = ? OR ? IS NULL AND Filter " +
				"IS NULL) AND (FilterOn = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL)";
			this.oleDbDeleteCommand1.Connection = this.oleDbConnection;
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_AgentID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AgentID", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Filter1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Filter", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterOn", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterOn", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Name", System.Data.DataRowVersion.Original, null));
			this.oleDbDataAdapterAgents.DeleteCommand = this.oleDbDeleteCommand1;
			this.oleDbDataAdapterAgents.InsertCommand = this.oleDbInsertCommand1;
			this.oleDbDataAdapterAgents.SelectCommand = this.oleDbSelectCommand1;
			// Maps the provider's default result name "Table" to the DataSet table "Agents", so
			// Fill and Update find it. Columns keep their names.
			this.oleDbDataAdapterAgents.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											  new System.Data.Common.DataTableMapping("Table", "Agents", new System.Data.Common.DataColumnMapping[] {
																																																	   new System.Data.Common.DataColumnMapping("AgentID", "AgentID"),
																																																	   new System.Data.Common.DataColumnMapping("Filter", "Filter"),
																																																	   new System.Data.Common.DataColumnMapping("FilterOn", "FilterOn"),
																																																	   new System.Data.Common.DataColumnMapping("Name", "Name"),
																																																	   new System.Data.Common.DataColumnMapping("Rules", "Rules")})});
			this.oleDbDataAdapterAgents.UpdateCommand = this.oleDbUpdateCommand1;

		}

		private OleDbCommand oleDbSelectCommand1;
		private OleDbCommand oleDbInsertCommand1;
		private OleDbCommand oleDbUpdateCommand1;
		private OleDbCommand oleDbDeleteCommand1;
		private OleDbConnection oleDbConnection;
		private OleDbDataAdapter oleDbDataAdapterAgents;
		int sourceTypeID = 0;


		/// <summary>
		/// From here on every property reads and writes this row, and earlier field values are left
		/// behind. Passing null unbinds the rule and brings the field values back.
		/// </summary>
		public void Connect(  DataSetRules.RulesRow row )
		{
			this.row = row;
		}

		public bool IsConnected
		{
			get { return row != null; }
		}

		public Rule()
		{
		}

		public Rule( DataSetRules.RulesRow row)
		{
			this.row = row;
		}

		/// <summary>
		/// Yields Name, which follows the row when one is bound.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Bare words are made of letters (including öäå), digits, '-' and '*'; double-quoted text
		/// may hold anything but a quote. NOT, AND and WITH take only the next single term or
		/// parenthesized group, while OR takes everything to its right up to the closing
		/// parenthesis or the end, so OR binds loosest. Two terms side by side with no operator
		/// between them throw.
		/// </summary>
		public class Parser 
		{
			public class Expression 
			{
				/// <summary>
				/// Token is String for a leaf holding Value. Not uses Left only, and Or, And and
				/// With use both Left and Right.
				/// </summary>
				public Tokens Token;
				public Expression Left;
				public Expression Right;
				public string Value;

				public Expression(Tokens token, Expression lvalue)
				{
					this.Token = token;
					this.Left = lvalue;
				}

				public Expression(Tokens token, Expression lvalue, Expression rvalue)
				{
					this.Token = token;
					this.Left = lvalue;
					this.Right = rvalue;
				}

				public Expression(string text)
				{
					this.Value = text;
					this.Token = Tokens.String;
				}

				/// <summary>
				/// Prints the tree with every node parenthesized and enum names as operators. For
				/// example, Or(a, And(b, c)) prints as "( a Or ( b And c ) )".
				/// </summary>
				public override string ToString()
				{
					if(Right==null)
					{
						if(Left==null)
						{
							return Value;
						}
						return "( " + Token.ToString() + " " + Left.ToString() + " )";
					}
					return "( " + Left.ToString() + " " + Token.ToString() + " " + Right.ToString() + " )";
				}
			}

			public enum Tokens 
			{
				None,
				LeftParenthesis,
				RightParenthesis,
				DoubleQuote,
				Or,
				Not,
				And,
				Space,
				Expression,
				String,
				With
			}


			/// <summary>
			/// startIndex must sit just past the opening quote, and there is no escape for a quote
			/// inside. Example: for "a b" OR c with startIndex 1, the closing quote is at 4, the
			/// method returns "a b" and leaves startIndex at 5.
			/// </summary>
			static string GetString(string text, ref int startIndex)
			{
																
					int i = text.IndexOf("\"",startIndex);
					if(i==-1)
					{
						throw new Exception("String expression not terminated.");
					}
					string s = text.Substring(startIndex,i-startIndex);
					startIndex = i+1;
					return s;
				
			}

			static string GetUnquotedString(string text, ref int startIndex)
			{
				// Characters that may form a bare word. Anything else, such as '.', ',' or an
				// apostrophe, ends the word.
				const string terminal = "*abcdefghijklmnopqrstuvwxyz" + 
					"öäåABCDEFGHIJKLMNOPQRSTUVWXYZ" + 
					"ÖÄÅ0123456789-";
				int index = startIndex;
				while(index < text.Length)
				{
					if( terminal.IndexOf(text[index]) == -1 )
						break;
					index ++;
				}
				// Example: "ab-1 OR" from 0 gives "ab-1" and moves startIndex to 4. If the first
				// character is outside the set, the word is empty and startIndex does not move.
				string tok =  text.Substring(startIndex,index-startIndex) ; 
				startIndex = index;
				return tok;
			}

			/// <summary>
			/// Keywords are whole words, upper-cased, so a word such as "order" or "notice" is a
			/// search term and not OR followed by "der" or NOT followed by "ice".
			/// </summary>
			static Tokens GetToken(string text, ref int index)
			{
				// index must be inside text; the Parse loop checks this before each call.
				char c = text[index];
				switch(c)
				{
					case '(': 
						index ++;
						return Tokens.LeftParenthesis;
					case ')':
						index ++;
						return Tokens.RightParenthesis;
					case '"':
						index ++;
						return Tokens.DoubleQuote;
					case ' ':
						index ++;
						return Tokens.Space;
				}
				int end = index;
				// Reads the word ahead through a copy of the index, so a non-keyword word is left
				// for the caller to read as a term. Because the whole run must equal a keyword,
				// the fixed advances below equal the run's length.
				string u = GetUnquotedString(text,ref end).ToUpper();
				if(u == "NOT")
				{
					index += 3;
					return Tokens.Not;
				}
				if(u == "AND")
				{
					index += 3;
					return Tokens.And;
				}
				if(u == "OR")
				{
					index += 2;
					return Tokens.Or;
				}
				if(u == "WITH")
				{
					index += 4;
					return Tokens.With;
				}
				return Tokens.None;
			}


			/// <summary>
			/// Empty or all-space text returns null. The Build methods read expr.Token at once, so
			/// a null tree throws there.
			/// </summary>
			public static Expression Parse(string text)
			{
				int index = 0;
				return Parse(text,ref index,null,false);
			}

			/// <summary>
			/// lvalue is the tree built so far at this level. With bReturn set, the call returns
			/// right after its first term; this is how NOT, AND and WITH bind a single term. With
			/// bReturn false, it reads until ')' or the end. index is shared by ref, so every
			/// return leaves it just past what was consumed.
			/// </summary>
			static Expression Parse(string text, ref int index, Expression lvalue, bool bReturn)
			{ 
				while(index < text.Length)
				{
					Tokens tok = GetToken(text,ref index);

					switch(tok)
					{
						case Tokens.None:
							// A term may only start a level or follow an operator, so "a b"
							// arrives here with a already held and throws. A character outside the
							// word set gives an empty term without advancing, and the next pass
							// throws here as well.
							if(lvalue!=null)
							{
								throw new Exception("Misplaced string expression");
							}
							lvalue = new Expression(GetUnquotedString(text,ref index));
							if(bReturn)
							{
								return lvalue;
							}
							break;
						case Tokens.LeftParenthesis:
							if(lvalue!=null)
							{
								throw new Exception("Misplaced parenthesis operator");
							}
							// bReturn is passed through: when it is set, the inner call returns
							// after the group's first term, and this frame reads the rest of the
							// group up to its ')'. Example: NOT (a OR b) yields Not(Or(a, b)).
							lvalue = Parse(text,ref index,null,bReturn);
							break;
						// A ')' is consumed and ends the current level (and the one of an OR it
						// ends the right side of); an unmatched ')' at the top ends the parse
						// early and the rest of the text is ignored.
						case Tokens.RightParenthesis:
							return lvalue;
						case Tokens.DoubleQuote:
							if(lvalue != null)
							{
								throw new Exception("Misplaced string expression");
							}
							lvalue = new Expression(GetString(text,ref index));
							if(bReturn)
							{
								return lvalue;
							}
							break;
						case Tokens.Or:
							// The right side is read with bReturn false, so everything up to ')'
							// or the end joins it. For example, a OR b AND c becomes Or(a, And(b,
							// c)), while a AND b OR c becomes Or(And(a, b), c).
							lvalue = new Expression(Tokens.Or,lvalue,Parse(text,ref index,null, false));
							// The ')' that ended the right side closes this level as well.
							if(text[index-1] == ')')
							{
								return lvalue;
							}
							break;
						case Tokens.Not:
							if(lvalue!=null)
							{
								throw new Exception("Misplaced NOT operator");
							}
							// Only valid before a term. Its operand is one term or group, so NOT a
							// AND b becomes And(Not(a), b).
							lvalue = new Expression(Tokens.Not, Parse(text,ref index, null, true));
							break;
						case Tokens.And:
							lvalue = new Expression(Tokens.And,lvalue,Parse(text,ref index,null, true));
							break;
						case Tokens.With:
							// Binds like AND: the left side is everything read so far at this
							// level, and the right side is one term or group.
							lvalue = new Expression(Tokens.With,lvalue,Parse(text,ref index,null, true));
							break;
						case Tokens.Space:
							break;
						default:
							throw new Exception("Invalid expression");
					}
				}

				return lvalue;
			}

			/// <summary>
			/// Builds the condition on Rules.Name used for the left side of WITH. Terms are matched
			/// as written, with '*' turned into the LIKE wildcard '%' and single quotes doubled so
			/// they stay inside the SQL literal: src* gives (Rules.Name Like 'src%'). Only terms,
			/// OR and NOT are accepted, so WITH falls to the default and throws.
			/// </summary>
			public static string BuildRuleClause(Expression expr)
			{
				switch(expr.Token)
				{
					case Tokens.String:
						string s = expr.Value;
						s = s.Replace("*", "%");
						s = s.Replace("'", "''");
						return "(" + "Rules.Name Like '" + s + "'" + ")";
					case Tokens.And:
						throw new Exception("AND token not allowed for sources");
					case Tokens.Or:
						return "(" + BuildRuleClause(expr.Left) + " OR " +
							BuildRuleClause(expr.Right) + ")";
					case Tokens.Not:
						return "(" + "NOT " + BuildRuleClause(expr.Left) + ")";
					default:
						throw new Exception("Unexpected token " + expr.Token);
				}
			}


			/// <summary>
			/// Exact-name form: accepts a single term only, trims it and compares with = with no
			/// wildcard handling.
			/// </summary>
			public static string BuildRuleClauseOLD(Expression expr)
			{
				if(expr.Token != Tokens.String)
					throw new Exception("Unexpected token " + expr.Token );

				string s = expr.Value;
				return "(" + 
					"Rules.Name = '" + s.Trim().Replace("'", "''") + "'" +
					")";
			}

			/// <summary>
			/// Builds the condition on article text. AND, OR and NOT map to their SQL forms, and
			/// WITH is split into a name condition and a text condition.
			/// </summary>
			public static string BuildWhereClause(Expression expr)
			{
				string s;
				switch(expr.Token)
				{
					case Tokens.String:
						s = expr.Value;
						// A term with no '*' at either end becomes a contains-search: oil becomes
						// '%oil%' and o*l becomes '%o%l%'. A term with '*' at either end is kept
						// as written, so oil* matches only text that starts with oil.
						if(s.StartsWith("*") == false  &&  s.EndsWith("*") == false)
						{
							if(!s.StartsWith("*")) s = "*" + s;
							if(!s.EndsWith("*")) s = s + "*";
						}
						s = s.Replace("*", "%");
						s = s.Replace("'", "''");
						// Title, ShortText and FullText are joined with spaces by the & operator,
						// so one LIKE searches all three. A pattern can therefore also match
						// across the joins.
						return "(" + 
							"((Infolets.Title & ' ' & Infolets.ShortText & ' ' & Infolets.FullText) Like '" + s + "')" +
							")";
					case Tokens.And:
						return "(" + BuildWhereClause(expr.Left) + " AND " +
							BuildWhereClause(expr.Right) + ")";
					case Tokens.Or:
						return "(" + BuildWhereClause(expr.Left) + " OR " +
							BuildWhereClause(expr.Right) + ")";
					case Tokens.Not:
						return "(" + "NOT " + BuildWhereClause(expr.Left) + ")";
					case Tokens.With:
						// Example: src WITH oil gives ((Rules.Name Like 'src') AND ((...) Like
						// '%oil%')). An AND on the left side throws inside BuildRuleClause.
						return "(" + BuildRuleClause(expr.Left) + " AND " +
							BuildWhereClause(expr.Right) + ")";
					default:
						throw new Exception("Unknown token " + expr.Token);
				}
			}
		}
		/// <summary>
		/// Every property from here on uses the row when one is bound and the field otherwise,
		/// except IsInternetNewsSearch, which goes through Name.
		/// </summary>
		public string Name
		{
			get 
			{
				return IsConnected ? row.Name : name;
			}
			set 
			{
				if(IsConnected)
					row.Name = value;
				else
					name = value;
			}
		}


		public double DefaultImportance
		{
			get 
			{
				if(IsConnected)
				{
					return row.DefaultImportance;
				}
				return defaultImportance;
			}
			set 
			{
				if(IsConnected)
				{
					row.DefaultImportance = value;
				}
				else
				{
					defaultImportance = value;
				}
			}

		}

		public bool IsRunning
		{
			get 
			{
				if(IsConnected)
				{
					return row.IsRunning;
				}
				return bRunning;
			}
			set 
			{
				if(IsConnected)
				{
					row.IsRunning = value;
				}
				else
				{
					bRunning = value;
				}
			}
		}

		/// <summary>
		/// Marks a rule by a name prefix. Setting it to true adds the prefix when it is missing,
		/// and false takes it off.
		/// </summary>
		public bool IsInternetNewsSearch
		{
			get
			{
				return Name.StartsWith("INTERNET_SEARCH_");
			}
			set
			{
				// Because this goes through Name, a bound rule's row name changes too. Example:
				// weather becomes INTERNET_SEARCH_weather, and setting true again leaves it
				// unchanged.
				if(value && !IsInternetNewsSearch)
					Name = "INTERNET_SEARCH_" + Name;
				else if(!value && IsInternetNewsSearch)
					Name = Name.Substring("INTERNET_SEARCH_".Length);
			}
		}

		public DateTime RefreshedAt
		{
			get 
			{ 
				if(IsConnected)
				{
					return row.RefreshedAt;
				}
				return refreshedAt;
			}
			set 
			{
				if(IsConnected)
				{
					row.RefreshedAt = value;
				}
				else
				{
					refreshedAt = value;
				}
			}
		}

		public int RefreshInterval
		{
			get 
			{ 
				if(IsConnected)
				{
					return row.RefreshInterval;
				}
				return refreshInterval;
			}
			set 
			{
				if(IsConnected)
				{
					row.RefreshInterval = value;
				}
				else
				{
					refreshInterval = value;
				}
			}
		}

		public int RuleID
		{
			get 
			{ 
				if(IsConnected)
				{
					return row.RuleID;
				}
				return ruleID;
			}
			set 
			{
				if(IsConnected)
				{
					row.RuleID = value;
				}
				else
				{
					ruleID = value;
				}
			}
		}

		public string SourceName
		{
			get 
			{
				if(IsConnected)
				{
					return row.SourceName;
				}
				return sourceName;
			}
			set 
			{
				if(IsConnected)
				{
					row.SourceName = value;
				}
				else
				{
					sourceName = value;
				}
			}

		}

		public string Filter
		{
			get 
			{
				if(IsConnected)
				{
					// Filter, Extract and Split are stored in the row's Text1, Text2 and Text3
					// columns respectively.
					return row.Text1;
				}
				return filter;
			}
			set 
			{
				if(IsConnected)
				{
					row.Text1 = value;
				}
				else
				{
					filter = value;
				}
			}

		}

		public string Extract
		{
			get 
			{
				if(IsConnected)
				{
					return row.Text2;
				}
				return extract;
			}
			set 
			{
				if(IsConnected)
				{
					row.Text2 = value;
				}
				else
				{
					extract = value;
				}
			}

		}

		public string Split
		{
			get 
			{
				if(IsConnected)
				{
					return row.Text3;
				}
				return split;
			}
			set 
			{
				if(IsConnected)
				{
					row.Text3 = value;
				}
				else
				{
					split = value;
				}
			}

		}

		public int SourceTypeID
		{
			get 
			{ 
				if(IsConnected)
				{
					return row.SourceTypeID;
				}
				return sourceTypeID;
			}
			set 
			{
				if(IsConnected)
				{
					row.SourceTypeID = value;
				}
				else
				{
					sourceTypeID = value;
				}
			}
		}
	}


}
