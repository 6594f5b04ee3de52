/*
 * Keeps every source as a Rule wrapped around a row of the Rules table in the Jet database file
 * that InfoletNews.Options names. The single instance builds its adapter's four commands on first
 * use and fills itself; callers then change, add or remove Rules, and Update writes the pending
 * rows back, with inserted rows getting their database ID through AgentCollection.Inserted.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace BribeNia
{
	/// <summary>
	/// The sources: the Rules table, read and written through DataSetRules.
	/// </summary>
	public class RuleCollection : CollectionBase
	{
		public static readonly RuleCollection Rules = new RuleCollection();

		/// <summary>
		/// Order matters: OleDb binds the ? placeholders by position, and Command adds one
		/// parameter per name in this order.
		/// </summary>
		private const string Columns = "DefaultImportance, IsRunning, Name, RefreshedAt, RefreshInterval, SourceName, SourceTypeID, Text1, Text2, Text3";
		private DataSetRules data;
		private OleDbDataAdapter adapter = new OleDbDataAdapter();

		private RuleCollection()
		{
			OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"" + InfoletNews.Options.DatabasePath + "\"");
			adapter.SelectCommand = new OleDbCommand("SELECT RuleID, " + Columns + " FROM Rules", connection);
			adapter.InsertCommand = Command("INSERT INTO Rules(" + Columns + ") VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connection, Columns);
			// Eleven placeholders: the ten columns, then RuleID for the WHERE clause, matching
			// Columns + ", RuleID".
			adapter.UpdateCommand = Command("UPDATE Rules SET DefaultImportance = ?, IsRunning = ?, Name = ?, RefreshedAt = ?, RefreshInterval = ?, SourceName = ?, SourceTypeID = ?, Text1 = ?, Text2 = ?, Text3 = ? WHERE RuleID = ?", connection, Columns + ", RuleID");
			adapter.DeleteCommand = Command("DELETE FROM Rules WHERE RuleID = ?", connection, "RuleID");
			// Fill would otherwise name its result table "Table"; the mapping sends the rows into
			// the Rules table of DataSetRules.
			adapter.TableMappings.Add("Table", "Rules");
			adapter.RowUpdated += new OleDbRowUpdatedEventHandler(AgentCollection.Inserted);
			Refresh();
		}

		private static OleDbCommand Command(string sql, OleDbConnection connection, string columns)
		{
			OleDbCommand command = new OleDbCommand(sql, connection);
			// Each name is trimmed and used both as parameter name and source column, so Update
			// reads the value from that column of the row; "Text3, RuleID" yields Text3 and
			// RuleID.
			foreach (string column in columns.Split(','))
				command.Parameters.Add(new OleDbParameter(column.Trim(), OleDbType.VarWChar, 0, column.Trim()));
			return command;
		}

		/// <summary>
		/// Reloads the table; the rules read before are no longer part of it.
		/// </summary>
		public void Refresh()
		{
			data = new DataSetRules();
			adapter.Fill(data);
			InnerList.Clear();
			foreach (DataSetRules.RulesRow row in data.Rules.Rows)
				InnerList.Add(new Rule(row));
		}

		public void Update()
		{
			adapter.Update(data);
		}

		public Rule Find(string name)
		{
			foreach (Rule rule in InnerList)
				if (rule.Name == name)
					return rule;
			return null;
		}

		public Rule Find(int ruleID)
		{
			foreach (Rule rule in InnerList)
				if (rule.RuleID == ruleID)
					return rule;
			return null;
		}

		/// <summary>
		/// A rule that is not connected gets a new row of the table, with its settings.
		/// </summary>
		public void Add(Rule rule)
		{
			if (!rule.IsConnected)
			{
				DataSetRules.RulesRow row = (DataSetRules.RulesRow)data.Rules.NewRow();
				row.Name = rule.Name;
				row.DefaultImportance = rule.DefaultImportance;
				row.IsRunning = rule.IsRunning;
				row.RefreshedAt = rule.RefreshedAt;
				row.RefreshInterval = rule.RefreshInterval;
				row.SourceName = rule.SourceName;
				row.SourceTypeID = rule.SourceTypeID;
				row.Text1 = rule.Filter;
				row.Text2 = rule.Extract;
				row.Text3 = rule.Split;
				data.Rules.Rows.Add(row);
				rule.Connect(row);
			}
			InnerList.Add(rule);
		}

		public void Remove(Rule rule)
		{
			InnerList.Remove(rule);
			// Delete drops a row that was never saved and marks a saved one for deletion by the
			// next Update.
			rule.row.Delete();
		}
	}
}
