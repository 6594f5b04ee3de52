using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace BribeNia
{
	/// <summary>
	/// A list of agents. The static Agents is the Agents table, read and written through
	/// DataSetAgents and the adapter Agent builds; the others are plain lists.
	/// </summary>
	public class AgentCollection : CollectionBase
	{
		public static readonly AgentCollection Agents = Load();

		private DataSetAgents data;
		private OleDbDataAdapter adapter;

		private static AgentCollection Load()
		{
			AgentCollection agents = new AgentCollection();
			Agent agent = new Agent();
			agent.BuildDataMembers();
			agents.adapter = agent.oleDbDataAdapterAgents;
			agents.adapter.RowUpdated += new OleDbRowUpdatedEventHandler(Inserted);
			agents.Refresh();
			return agents;
		}

		/// <summary>
		/// A row the adapter inserted gets the ID the database gave it (the first column of the
		/// Agents and Rules tables), so that later updates find it.
		/// </summary>
		internal static void Inserted(object sender, OleDbRowUpdatedEventArgs e)
		{
			if (e.StatementType == StatementType.Insert && e.Status == UpdateStatus.Continue)
				e.Row[0] = new OleDbCommand("SELECT @@IDENTITY", e.Command.Connection).ExecuteScalar();
		}

		/// <summary>
		/// Reloads the table; the agents read before are no longer part of it.
		/// </summary>
		public void Refresh()
		{
			data = new DataSetAgents();
			adapter.Fill(data);
			RejectChanges();
		}

		/// <summary>
		/// Drops the changes made since the last Update or Refresh and builds new agents on the
		/// rows.
		/// </summary>
		public void RejectChanges()
		{
			data.RejectChanges();
			InnerList.Clear();
			foreach (DataSetAgents.AgentsRow row in data.Agents.Rows)
				InnerList.Add(new Agent(row));
		}

		public void Update()
		{
			adapter.Update(data);
		}

		public Agent Find(string name)
		{
			foreach (Agent agent in InnerList)
				if (agent.Name == name)
					return agent;
			return null;
		}

		/// <summary>
		/// An agent that is not connected gets a new row of the table, with its settings.
		/// </summary>
		public void Add(Agent agent)
		{
			if (data != null && !agent.IsConnected)
			{
				DataSetAgents.AgentsRow row = (DataSetAgents.AgentsRow)data.Agents.NewRow();
				row.Name = agent.Name;
				row.Filter = agent.Filter;
				row.FilterOn = agent.FilterOn;
				row.Rules = agent.Rules;
				row.AllRulesOn = agent.UseAllRules;
				row.Properties = agent.PropertiesString;
				row.RefreshInterval = agent.RefreshInterval;
				data.Agents.Rows.Add(row);
				agent.Connect(row);
			}
			InnerList.Add(agent);
		}

		public void Remove(Agent agent)
		{
			InnerList.Remove(agent);
			if (data != null)
				agent.row.Delete();
		}
	}
}
