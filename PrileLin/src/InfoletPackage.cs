/*
 * BuildInfoletNews reads all infolets joined to their rule names, newest FoundAt first with
 * CreatedAt breaking ties. It copies at most count rows into a table named "Infolet", and XML
 * serializes the data set.
 */
using System;
using System.Data;
using System.Data.OleDb;
using BribeNia;

namespace PrileLin
{
	/// <summary>
	/// The package pushed to the mobile service: the newest stored infolets as XML.
	/// </summary>
	public class InfoletPackage
	{
		private DataSet dataSet = new DataSet("InfoletNews");

		public static InfoletPackage BuildInfoletNews(int count)
		{
			InfoletPackage package = new InfoletPackage();
			OleDbConnection connection;
			if (InfoletNews.Options.ConnectionString != "")
				connection = new OleDbConnection(InfoletNews.Options.ConnectionString);
			else
				connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + InfoletNews.Options.DatabasePath);
			connection.Open();
			try
			{
				OleDbCommand cmd = new OleDbCommand("SELECT Infolets.Title, Infolets.Url, Infolets.ShortText, Infolets.FoundAt, Infolets.Source, Rules.Name FROM Infolets INNER JOIN Rules ON Infolets.RuleID = Rules.RuleID ORDER BY Infolets.FoundAt DESC, Infolets.CreatedAt DESC", connection);
				OleDbDataReader reader = cmd.ExecuteReader();
				DataTable table = package.dataSet.Tables.Add("Infolet");
				// Columns are added without a type, which makes them string columns named after
				// the query's fields, so values such as FoundAt are stored as text.
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i));
				// Checking the count before Read stops the loop without reading past the limit; a
				// count of zero or less yields an empty table.
				while (table.Rows.Count < count && reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					reader.GetValues(values);
					table.Rows.Add(values);
				}
				reader.Close();
			}
			finally
			{
				connection.Close();
			}
			return package;
		}

		public string XML
		{
			get
			{
				return dataSet.GetXml();
			}
		}
	}
}
