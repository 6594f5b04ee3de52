/*
 * Defines a data set with one table, "Infolets", of fourteen columns, and a row class whose
 * properties cast column values straight to their types. The two overrides make the table build
 * InfoletsRow objects, so rows it creates, including filled ones, can be cast to InfoletsRow.
 */
using System;
using System.Data;

namespace PrileLin
{
	/// <summary>
	/// Typed data set of the Infolets joined with their rule's Name, as InfoletsView fills it.
	/// Like a generated typed row, a property throws when its column holds DBNull.
	/// </summary>
	public class DataSetInfolets : DataSet
	{
		public DataSetInfolets()
		{
			DataSetName = "DataSetInfolets";
			Tables.Add(new InfoletsDataTable());
		}

		public InfoletsDataTable Infolets
		{
			// The table is found by its name, so changing the name in InfoletsDataTable's base
			// call would make this return null.
			get { return (InfoletsDataTable)Tables["Infolets"]; }
		}

		public class InfoletsDataTable : DataTable
		{
			public InfoletsDataTable() : base("Infolets")
			{
				// Column names must match the field names of the query that fills the table;
				// otherwise a fill adds new columns for the values.
				Columns.Add("Category", typeof(string));
				Columns.Add("CreatedAt", typeof(DateTime));
				Columns.Add("FoundAt", typeof(DateTime));
				Columns.Add("FullText", typeof(string));
				Columns.Add("Importance", typeof(double));
				Columns.Add("InfoletID", typeof(int));
				Columns.Add("RevisedAt", typeof(DateTime));
				Columns.Add("RuleID", typeof(int));
				Columns.Add("ShortText", typeof(string));
				Columns.Add("Source", typeof(string));
				Columns.Add("Title", typeof(string));
				Columns.Add("Unread", typeof(bool));
				Columns.Add("Url", typeof(string));
				Columns.Add("Name", typeof(string));
			}

			protected override Type GetRowType()
			{
				return typeof(InfoletsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new InfoletsRow(builder);
			}
		}

		public class InfoletsRow : DataRow
		{
			internal InfoletsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Only seven columns have typed properties; the others can be read through the
			/// indexer, as in row["Importance"].
			/// </summary>
			public string Title { get { return (string)this["Title"]; } }
			public string Url { get { return (string)this["Url"]; } }
			public string Source { get { return (string)this["Source"]; } }
			public string Name { get { return (string)this["Name"]; } }
			public string ShortText { get { return (string)this["ShortText"]; } }
			public DateTime FoundAt { get { return (DateTime)this["FoundAt"]; } }
			public DateTime CreatedAt { get { return (DateTime)this["CreatedAt"]; } }
		}
	}
}
