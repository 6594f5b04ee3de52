using System;
using System.Data;
using System.Data.Common;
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
		readonly string dir = Path.Combine(Path.GetTempPath(), "InfoletNewsDb" + Guid.NewGuid().ToString("N"));
		readonly OleDbConnection connection;

		public DatabaseTests()
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, "InfoletNews.mdb");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DrameMex_en.mdb"), path);
			// The connection string of InfoletsView (001)
			connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=" + path + ";Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:SFP=False");
		}

		public void Dispose()
		{
			connection.Close();
			Directory.Delete(dir, true);
		}

		int Execute(string sql)
		{
			connection.Open();
			try { return new OleDbCommand(sql, connection).ExecuteNonQuery(); }
			finally { connection.Close(); }
		}

		// Form1's parameters, one per column; the stand-in binds them by value, whatever their OleDbType.
		static void AddParameters(OleDbCommand command, string columns, DataRowVersion version)
		{
			foreach (string column in columns.Split(' '))
				command.Parameters.Add(new OleDbParameter(column, OleDbType.VarWChar, 0, ParameterDirection.Input, false, 0, 0, column.TrimEnd('+'), version, null));
		}

		[Fact]
		public void RulesAdapterOfForm1FillsInsertsUpdatesAndDeletes()
		{
			// Form1's oleDbDataAdapterRules
			OleDbDataAdapter adapter = new OleDbDataAdapter();
			adapter.SelectCommand = new OleDbCommand("SELECT DefaultImportance, IsRunning, Name, RefreshedAt, RefreshInterval, RuleID, SourceName, SourceTypeID, Text1, Text2, Text3 FROM Rules", connection);
			adapter.InsertCommand = new OleDbCommand("INSERT INTO Rules(DefaultImportance, IsRunning, Name, RefreshedAt, RefreshInterval, SourceName, SourceTypeID, Text1, Text2, Text3) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connection);
			AddParameters(adapter.InsertCommand, "DefaultImportance IsRunning Name RefreshedAt RefreshInterval SourceName SourceTypeID Text1 Text2 Text3", DataRowVersion.Current);
			adapter.UpdateCommand = new OleDbCommand("UPDATE Rules SET DefaultImportance = ?, IsRunning = ?, Name = ?, RefreshedAt = ?, RefreshInterval = ?, SourceName = ?, SourceTypeID = ?, Text1 = ?, Text2 = ?, Text3 = ? WHERE (RuleID = ?) AND (DefaultImportance = ? OR ? IS NULL AND DefaultImportance IS NULL) AND (IsRunning = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL) AND (RefreshedAt = ? OR ? IS NULL AND RefreshedAt IS NULL) AND (SourceName = ? OR ? IS NULL AND SourceName IS NULL) AND (Text1 = ? OR ? IS NULL AND Text1 IS NULL) AND (Text2 = ? OR ? IS NULL AND Text2 IS NULL) AND (Text3 = ? OR ? IS NULL AND Text3 IS NULL)", connection);
			AddParameters(adapter.UpdateCommand, "DefaultImportance IsRunning Name RefreshedAt RefreshInterval SourceName SourceTypeID Text1 Text2 Text3", DataRowVersion.Current);
			// Original_ values; "+" marks the second of a pair (Original_Name1 in Form1)
			string originals = "RuleID DefaultImportance DefaultImportance+ IsRunning Name Name+ RefreshedAt RefreshedAt+ SourceName SourceName+ Text1 Text1+ Text2 Text2+ Text3 Text3+";
			AddParameters(adapter.UpdateCommand, originals, DataRowVersion.Original);
			adapter.DeleteCommand = new OleDbCommand("DELETE FROM Rules WHERE (RuleID = ?) AND (DefaultImportance = ? OR ? IS NULL AND DefaultImportance IS NULL) AND (IsRunning = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL) AND (RefreshedAt = ? OR ? IS NULL AND RefreshedAt IS NULL) AND (SourceName = ? OR ? IS NULL AND SourceName IS NULL) AND (Text1 = ? OR ? IS NULL AND Text1 IS NULL) AND (Text2 = ? OR ? IS NULL AND Text2 IS NULL) AND (Text3 = ? OR ? IS NULL AND Text3 IS NULL)", connection);
			AddParameters(adapter.DeleteCommand, originals, DataRowVersion.Original);
			adapter.TableMappings.Add("Table", "Rules");

			DataSet data = new DataSet();
			adapter.Fill(data);
			DataTable rules = data.Tables["Rules"];
			Assert.Equal(0, rules.Rows.Count);
			DateTime refreshed = new DateTime(2026, 3, 4, 5, 6, 7, 890);
			rules.Rows.Add(0.5, true, "Feed", refreshed, 60, null, null, 1, "", null, "x");
			adapter.Update(data);

			DataSet again = new DataSet();
			adapter.Fill(again);
			DataRow row = again.Tables["Rules"].Rows[0];
			Assert.Equal(refreshed, row["RefreshedAt"]);
			Assert.Equal(true, row["IsRunning"]);
			Assert.Equal("", row["SourceName"]);
			row["Name"] = "Renamed";
			row["IsRunning"] = false;
			Assert.Equal(1, adapter.Update(again));

			// The first data set still holds the old values, so the optimistic WHERE finds no row.
			rules.Rows[0]["RuleID"] = row["RuleID"];
			rules.AcceptChanges();
			rules.Rows[0]["Name"] = "Stale";
			Assert.Throws<DBConcurrencyException>(delegate { adapter.Update(data); });

			again.Tables["Rules"].Rows[0].Delete();
			adapter.Update(again);
			Assert.Equal(0, Execute("DELETE FROM Rules"));
		}

		[Fact]
		public void InfoletsJoinRulesFilterByParserClauseAndDateLiteral()
		{
			Execute("INSERT INTO Rules (Name, IsRunning) VALUES ('Göteborgs-Posten', -1)");
			Execute("INSERT INTO Rules (Name, IsRunning) VALUES ('Dagens Nyheter', 0)");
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
			Assert.Equal("Volvo in Åre|Volvo sells", Titles(select + "(" + Where("volvo AND NOT saab") + ")" + order));
			Assert.Equal("Volvo in Åre", Titles(select + "(" + Where("Dagens* WITH östersund") + ")" + order));
			Assert.Equal("Göteborgs-Posten", Titles("SELECT Name, RuleID FROM Rules WHERE (IsRunning = - 1) ORDER BY Name"));
			Assert.Equal("Weather|Volvo in Åre|Saab and VOLVO", Titles(select + "([FoundAt]>=#2026-05-02#)" + order));
		}

		static string Where(string search)
		{
			return BribeNia.Agent.Parser.BuildWhereClause(BribeNia.Agent.Parser.Parse(search));
		}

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

		[Fact]
		public void BadStatementRaisesOleDbExceptionAndInfoletsViewCreatesAgentsTable()
		{
			Assert.Throws<OleDbException>(delegate { Execute("SELECT Nothing FROM Nowhere"); });
			Execute("DROP TABLE Agents");
			// InfoletsView.InitializeAgentsCombo makes the table when the fill fails
			Execute("CREATE TABLE Agents (AgentID   COUNTER PRIMARY KEY, Name   VARCHAR(50) NOT NULL, Rules   VARCHAR(250) NOT NULL, Filter   VARCHAR(250) NOT NULL,   FilterOn YESNO);");
			Assert.Equal(1, Execute("INSERT INTO Agents (Name, Rules, Filter, FilterOn) VALUES ('a', 'b', 'c', -1)"));
		}
	}
}
