/*
 * Gives the Agents table a fixed shape: one AgentsDataTable whose rows are AgentsRow objects with
 * a property per column. AgentCollection fills it through its adapter, reads each row as an
 * AgentsRow and adds rows made by NewRow, which works because the table overrides the row factory.
 */
using System;
using System.Data;

namespace BribeNia
{
	/// <summary>
	/// Typed data set of the Agents table. Like a generated typed row, a property throws when its
	/// column holds DBNull.
	/// </summary>
	public class DataSetAgents : DataSet
	{
		public DataSetAgents()
		{
			DataSetName = "DataSetAgents";
			Tables.Add(new AgentsDataTable());
		}

		public AgentsDataTable Agents
		{
			get { return (AgentsDataTable)Tables["Agents"]; }
		}

		public class AgentsDataTable : DataTable
		{
			public AgentsDataTable() : base("Agents")
			{
				// AgentID must stay the first column, since AgentCollection.Inserted writes the
				// database's ID into Row[0]; until then new rows get -1, -2, -3 and so on.
				DataColumn id = Columns.Add("AgentID", typeof(int));
				id.AutoIncrement = true;
				id.AutoIncrementSeed = -1;
				id.AutoIncrementStep = -1;
				Columns.Add("Filter", typeof(string));
				Columns.Add("FilterOn", typeof(bool));
				Columns.Add("Name", typeof(string));
				Columns.Add("Rules", typeof(string));
				Columns.Add("AllRulesOn", typeof(bool));
				Columns.Add("Properties", typeof(string));
				Columns.Add("RefreshInterval", typeof(int));
			}

			public AgentsRow this[int index]
			{
				get { return (AgentsRow)Rows[index]; }
			}

			protected override Type GetRowType()
			{
				return typeof(AgentsRow);
			}

			/// <summary>
			/// Fill and NewRow both build rows here, so every row is an AgentsRow and the casts in
			/// the indexer and in AgentCollection hold.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AgentsRow(builder);
			}
		}

		public class AgentsRow : DataRow
		{
			internal AgentsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
			public string Filter { get { return (string)this["Filter"]; } set { this["Filter"] = value; } }
			public bool FilterOn { get { return (bool)this["FilterOn"]; } set { this["FilterOn"] = value; } }
			public string Rules { get { return (string)this["Rules"]; } set { this["Rules"] = value; } }
			public bool AllRulesOn { get { return (bool)this["AllRulesOn"]; } set { this["AllRulesOn"] = value; } }
			public string Properties { get { return (string)this["Properties"]; } set { this["Properties"] = value; } }
			public int RefreshInterval { get { return (int)this["RefreshInterval"]; } set { this["RefreshInterval"] = value; } }
		}
	}
}
