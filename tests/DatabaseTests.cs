/*
 * Each test instance copies the seed database DrameMex_en.mdb from the output folder into a new
 * temp folder and works on that copy through one OleDb connection, which stays closed between
 * statements. Execute and Titles each open and close the connection around their own work. The
 * test fills Rules and Infolets, builds queries from the view's SELECT and ORDER BY text with
 * WHERE clauses made by BribeNia.Agent.Parser, and compares the result rows joined by "|".
 */
using System;
using System.Data.OleDb;
using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Jet database through the OleDb stand-in, on a seed database copied to a temp folder,
	/// with the first commit's own SQL.
	/// </summary>
	public class DatabaseTests : IDisposable
	{
		/// <summary>
		/// The Guid suffix gives each test instance its own folder, and xUnit makes a new instance
		/// for every test, so no two tests share a database file.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "InfoletNewsDb" + Guid.NewGuid().ToString("N"));
		readonly OleDbConnection connection;

		public DatabaseTests()
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, "InfoletNews.mdb");
			// File.Copy throws when the seed is missing from the output folder or when the target
			// already exists; the new folder rules out the second case.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DrameMex_en.mdb"), path);
			// The connection string of InfoletsView (001)
			connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=" + path + ";Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:SFP=False");
		}

		public void Dispose()
		{
			// Close does nothing on a connection that is already closed, and closing before the
			// recursive delete releases the database file.
			connection.Close();
			Directory.Delete(dir, true);
		}

		int Execute(string sql)
		{
			// Opening an OleDbConnection that is already open throws, so the close in finally
			// keeps the next Open valid even when the SQL fails.
			connection.Open();
			try { return new OleDbCommand(sql, connection).ExecuteNonQuery(); }
			finally { connection.Close(); }
		}

		[Fact]
		public void InfoletsJoinRulesFilterByParserClauseAndDateLiteral()
		{
			// Jet stores true as -1, and the Rules query below selects running rules by that
			// value. The Infolets rows use RuleID 1 and 2, so these two inserts must get those
			// ids.
			Execute("INSERT INTO Rules (Name, IsRunning) VALUES ('Göteborgs-Posten', -1)");
			Execute("INSERT INTO Rules (Name, IsRunning) VALUES ('Dagens Nyheter', 0)");
			// OleDb binds "?" parameters by position, not by name, so the order of the Split list
			// must match the column list.
			OleDbCommand insert = new OleDbCommand("INSERT INTO Infolets (RuleID, Title, ShortText, FullText, FoundAt) VALUES (?, ?, ?, ?, ?)", connection);
			foreach (string column in "RuleID Title ShortText FullText FoundAt".Split(' '))
				insert.Parameters.Add(new OleDbParameter(column, OleDbType.VarWChar, 0, column));
			object[][] items = {
				new object[] { 1, "Volvo sells", "cars", null, new DateTime(2026, 5, 1, 10, 0, 0) },
				new object[] { 1, "Saab and VOLVO", "", "trucks", new DateTime(2026, 5, 2, 9, 30, 0) },
				new object[] { 2, "Volvo in Åre", "ÖSTERSUND", "", new DateTime(2026, 5, 2, 9, 31, 0) },
				new object[] { 2, "Weather", "rain", "", new DateTime(2026, 5, 3, 8, 0, 0) } };
			connection.Open();
			foreach (object[] item in items)
			{
				for (int i = 0; i < item.Length; i++)
					insert.Parameters[i].Value = item[i];
				insert.ExecuteNonQuery();
			}
			connection.Close();

			// InfoletsView: the search and agent filter clauses of Parser (BribeNia.Agent.Parser), the
			// names of the running rules and "show all" of the last days.
			string select = "SELECT Infolets.Category, Infolets.CreatedAt, Infolets.FoundAt, Infolets.FullText, Infolets.Importance, Infolets.InfoletID, Infolets.RevisedAt, Infolets.RuleID, Infolets.ShortText, Infolets.Source, Infolets.Title, Infolets.Unread, Infolets.Url, Rules.Name, Rules.RuleID AS Expr1 FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID WHERE ";
			string order = " ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC";
			// "volvo AND NOT saab" matches regardless of case: "Saab and VOLVO" drops out for its
			// "Saab", "Weather" has no volvo, and the two left come out with the later FoundAt
			// first.
			Assert.Equal("Volvo in Åre|Volvo sells", Titles(select + "(" + Where("volvo AND NOT saab") + ")" + order));
			// Only the third item has a rule whose name starts with "Dagens" and a text holding
			// "östersund" in any case.
			Assert.Equal("Volvo in Åre", Titles(select + "(" + Where("Dagens* WITH östersund") + ")" + order));
			Assert.Equal("Göteborgs-Posten", Titles("SELECT Name, RuleID FROM Rules WHERE (IsRunning = - 1) ORDER BY Name"));
			// The #...# literal means midnight of the second day, so only the first item, found
			// the day before, falls out.
			Assert.Equal("Weather|Volvo in Åre|Saab and VOLVO", Titles(select + "([FoundAt]>=#2026-05-02#)" + order));
		}

		static string Where(string search)
		{
			return BribeNia.Agent.Parser.BuildWhereClause(BribeNia.Agent.Parser.Parse(search));
		}

		/// <summary>
		/// Three or more columns mean the Infolets select, whose Title is column 10; in the Rules
		/// query, Name is column 0.
		/// </summary>
		string Titles(string sql)
		{
			string titles = "";
			connection.Open();
			OleDbDataReader reader = new OleDbCommand(sql, connection).ExecuteReader();
			while (reader.Read())
				titles += (titles.Length == 0 ? "" : "|") + (reader.FieldCount > 2 ? reader.GetString(10) : reader.GetString(0));
			connection.Close();
			return titles;
		}
	}
}
