/*
 * Holds harvested items and a list of them, and turns the list into a DataSet table or an RSS 0.91
 * document. Each Infolet carries text fields, three timestamps and an importance bounded to 0..1.
 * The collection wraps one ArrayList and exposes it through ICollection, an indexer and copying to
 * an array. RSS output writes the channel header itself and then appends each item's own fragment
 * in list order.
 */
using System;
using System.Collections;
using System.Data;
using System.Security;

namespace Sollanor.CallaDex
{
	[Serializable]
	public class Infolet
	{
		public string Url;
		public string Title;
		public string ShortText;
		public string FullText;

		public DateTime FoundAt;
		public DateTime CreatedAt;
		public DateTime RevisedAt;

		public bool Unread;

		public string Category;
		public string Source;

		public int RuleID;

		public Infolet()
		{
			// Only FoundAt gets a value here; CreatedAt and RevisedAt stay DateTime.MinValue until
			// a rule sets them.
			FoundAt = DateTime.Now;
		}

		#region Context

		/// <summary>
		/// Starts at 0.5, the middle of the allowed range.
		/// </summary>
		private float importance = 0.5F;
		public float Importance
		{
			get { return this.importance; }
			set 
			{ 
				// Both bounds are inclusive: 0 and 1 are accepted, while 1.2 or -0.1 throws.
				if (value < 0 || value > 1)
					throw new Exception("Importance can only be in the interval [0.0, 1.0]");

				this.importance = value; 
			}
		}

		/// <summary>
		/// Sums the character codes of Title and then ShortText, so both must be non-null. For
		/// example, Title "Ab" and ShortText "c" give 65 + 98 + 99 = 262. Letter order does not
		/// change the sum, and large texts wrap around under unchecked arithmetic.
		/// </summary>
		public int Checksum
		{
			get
			{
				int checksum = 0;
			
				// Title
				foreach (char c in this.Title)
					checksum += c;

				// Text
				foreach (char c in this.ShortText)
					checksum += c;

				return checksum;
			}
		}

		#endregion

		internal string GetRSS()
		{
			// Each field is escaped so that characters such as &, < and quotes in the text cannot
			// break the surrounding XML.
			return "<item>\n<title>" + SecurityElement.Escape(this.Title) + "</title>\n" + 
				"<link>" + SecurityElement.Escape(this.Url) + "</link>\n" +
				"<description>" + SecurityElement.Escape(this.ShortText) + "</description>\n" + 
				"</item>\n"; 
		}
	}

	/// <summary>
	/// List of infolets; access is not locked, so IsSynchronized reports false.
	/// </summary>
	public class InfoletCollection : ICollection
	{
		/// <summary>
		/// Returns the backing list itself, so changes made through it also show in this
		/// collection.
		/// </summary>
		public ArrayList GetArrayList() { return col; }
        public void Append(Infolet infolet)
		{
			// Inserting at index Count appends at the end, with the same result as Add.
			col.Insert(col.Count, infolet);
		}

		public void Add(Infolet infolet)
		{
			col.Add(infolet);
		}

		public void Remove(Infolet infolet)
		{
			col.Remove(infolet);
		}

		public Int32 Count
		{
			get { return col.Count; }
		}

		public Infolet this[Int32 index]
		{
			get { return (Infolet) col[index]; }
		}

		public void Clear()
		{
			col.Clear();
		}

		public Infolet[] GetInfolets()
		{
			Infolet[] infolets = new Infolet[this.Count];

			for (int i = 0; i < this.Count; i++)
				infolets[i] = this[i];

			return infolets;
		}

		public DataSet DataSet
		{
			get
			{
				// Category, Source and RuleID get no column, so they are left out of the table.
				DataSet result = new DataSet("Information");
			
				result.Tables.Add("Infolet");
				result.Tables["Infolet"].Columns.Add("Title", typeof(string));
				result.Tables["Infolet"].Columns.Add("Url", typeof(string));
				result.Tables["Infolet"].Columns.Add("ShortText", typeof(string));
				result.Tables["Infolet"].Columns.Add("FullText", typeof(string));
				result.Tables["Infolet"].Columns.Add("FoundAt", typeof(DateTime));
				result.Tables["Infolet"].Columns.Add("CreatedAt", typeof(DateTime));
				result.Tables["Infolet"].Columns.Add("RevisedAt", typeof(DateTime));
				result.Tables["Infolet"].Columns.Add("Importance", typeof(float));
				result.Tables["Infolet"].Columns.Add("Unread", typeof(bool));

				foreach (Infolet infolet in col)
				{
					DataRow row = result.Tables["Infolet"].NewRow();
					row["Title"] = infolet.Title;
					row["CreatedAt"] = infolet.CreatedAt;
					row["FoundAt"] = infolet.FoundAt;
					row["FullText"] = infolet.FullText;
					row["Importance"] = infolet.Importance;
					row["RevisedAt"] = infolet.RevisedAt;
					row["ShortText"] = infolet.ShortText;
					row["Unread"] = infolet.Unread;
					row["Url"] = infolet.Url; 
					result.Tables["Infolet"].Rows.Add(row);
				}

				return result;
			}
		}

		private ArrayList col = new ArrayList();

		public void CopyTo(Array array, Int32 index)
		{
			col.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public Object SyncRoot
		{
			// The collection itself serves as the lock object for callers that synchronise on it.
			get { return this; }
		}

		public IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}

		public string GetRSS(string title, string link, string description, string language, string copyright)
		{
			// The XML declaration names ISO-8859-1, so whoever writes this string out must encode
			// it to match.
			string result = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>\n" +
				"<rss version=\"0.91\">\n";
			
			// Channel link
			result += "<channel>\n" + 
				"<title>" + SecurityElement.Escape(title) + "</title>\n" +
				"<link>" + SecurityElement.Escape(link) + "</link>\n" +
				"<description>" + SecurityElement.Escape(description) + "</description>\n" +
				"<language>" + SecurityElement.Escape(language) + "</language>\n" +
				"<copyright>" + SecurityElement.Escape(copyright) + "</copyright>\n"; 

			// Add RSS channel item
			foreach (Infolet info in col)
				result += info.GetRSS();

			result += "</channel>\n</rss>\n";
			
			return result;
		}
	}
}
