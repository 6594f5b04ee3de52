/*
 * Gives the Rules table a fixed shape for RuleCollection: one RulesDataTable whose rows are
 * RulesRow objects with a property per column. RuleCollection fills it with a SELECT naming these
 * columns, wraps each row in a Rule and builds new rows with NewRow, which yields RulesRow because
 * the table overrides the row factory.
 */
using System;
using System.Data;

namespace BribeNia
{
	/// <summary>
	/// Typed data set of the Rules table. Like a generated typed row, a property throws when its
	/// column holds DBNull.
	/// </summary>
	public class DataSetRules : DataSet
	{
		public DataSetRules()
		{
			DataSetName = "DataSetRules";
			Tables.Add(new RulesDataTable());
		}

		public RulesDataTable Rules
		{
			get { return (RulesDataTable)Tables["Rules"]; }
		}

		public class RulesDataTable : DataTable
		{
			public RulesDataTable() : base("Rules")
			{
				// RuleID must stay the first column, since AgentCollection.Inserted, which
				// RuleCollection also hooks to its adapter, writes the database's ID into Row[0];
				// before that new rows get -1, -2, -3 and so on.
				DataColumn id = Columns.Add("RuleID", typeof(int));
				id.AutoIncrement = true;
				id.AutoIncrementSeed = -1;
				id.AutoIncrementStep = -1;
				// The INSERT and UPDATE parameters of RuleCollection take their values from
				// columns of these names, so renaming one here breaks those commands.
				Columns.Add("DefaultImportance", typeof(double));
				Columns.Add("IsRunning", typeof(bool));
				Columns.Add("Name", typeof(string));
				Columns.Add("RefreshedAt", typeof(DateTime));
				Columns.Add("RefreshInterval", typeof(int));
				Columns.Add("SourceName", typeof(string));
				Columns.Add("SourceTypeID", typeof(int));
				Columns.Add("Text1", typeof(string));
				Columns.Add("Text2", typeof(string));
				Columns.Add("Text3", typeof(string));
			}

			protected override Type GetRowType()
			{
				return typeof(RulesRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new RulesRow(builder);
			}
		}

		public class RulesRow : DataRow
		{
			internal RulesRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
			public double DefaultImportance { get { return (double)this["DefaultImportance"]; } set { this["DefaultImportance"] = value; } }
			public bool IsRunning { get { return (bool)this["IsRunning"]; } set { this["IsRunning"] = value; } }
			public DateTime RefreshedAt { get { return (DateTime)this["RefreshedAt"]; } set { this["RefreshedAt"] = value; } }
			public int RefreshInterval { get { return (int)this["RefreshInterval"]; } set { this["RefreshInterval"] = value; } }
			public int RuleID { get { return (int)this["RuleID"]; } set { this["RuleID"] = value; } }
			public string SourceName { get { return (string)this["SourceName"]; } set { this["SourceName"] = value; } }
			/// <summary>
			/// Text1, Text2 and Text3 hold a Rule's Filter, Extract and Split, as
			/// RuleCollection.Add copies them.
			/// </summary>
			public string Text1 { get { return (string)this["Text1"]; } set { this["Text1"] = value; } }
			public string Text2 { get { return (string)this["Text2"]; } set { this["Text2"] = value; } }
			public string Text3 { get { return (string)this["Text3"]; } set { this["Text3"] = value; } }
			public int SourceTypeID { get { return (int)this["SourceTypeID"]; } set { this["SourceTypeID"] = value; } }
		}
	}
}
