/*
 * Defines a data set with one table, "Rules", of Name and RuleID. Its two overrides make every row
 * a RulesRow, so the indexer can cast Rows[index] directly.
 */
using System;
using System.Data;

namespace PrileLin
{
	/// <summary>
	/// Typed data set of the names and IDs of the running rules, as InfoletsView fills it.
	/// </summary>
	public class DataSetRuleNames : DataSet
	{
		public DataSetRuleNames()
		{
			DataSetName = "DataSetRuleNames";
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
				Columns.Add("Name", typeof(string));
				Columns.Add("RuleID", typeof(int));
			}

			public RulesRow this[int index]
			{
				// An index outside 0 to Rows.Count - 1 throws, as Rows does.
				get { return (RulesRow)Rows[index]; }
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

			/// <summary>
			/// Unboxing DBNull to int throws InvalidCastException.
			/// </summary>
			public int RuleID { get { return (int)this["RuleID"]; } }
		}
	}
}
