// Stand-in for the Jet 4.0 SQL dialect (part of the System.Data.OleDb stand-in): turns the Jet SQL
// the code sends into SQLite's, gives parameter values the form the database stores, and makes Like
// match as Jet's does.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class JetSql
	{
		// Outside string literals: #date# literals, positional ?, & concatenation, "= - 1" (Jet's
		// true), @@IDENTITY, and the COUNTER and YESNO column types of CREATE TABLE.
		private static Regex tokens = new Regex(@"'(?:[^']|'')*'|#[^#']*#|\?|&|(?<![<>])=\s*-\s*1\b|@@IDENTITY|\bCOUNTER\b|\bYESNO\b", RegexOptions.IgnoreCase);
		private int count;

		public static string Translate(string sql)
		{
			return tokens.Replace(sql, new MatchEvaluator(new JetSql().Token));
		}

		private string Token(Match m)
		{
			string t = m.Value;
			switch (t[0])
			{
				case '\'': return t;
				case '#': return "'" + t.Substring(1, t.Length - 2) + "'";
				case '?': return "@p" + count++;
				case '&': return "||";
				case '=': return "<> 0";
				case '@': return "last_insert_rowid()";
			}
			return t.ToUpper() == "COUNTER" ? "INTEGER" : "BOOLEAN";
		}

		/// <summary>
		/// Dates are stored as text that sorts in time order and compares with the translated
		/// #yyyy-MM-dd HH:mm# literals; booleans as 1 and 0.
		/// </summary>
		public static object Value(object value)
		{
			if (value == null)
				return DBNull.Value;
			if (value is DateTime)
				return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
			if (value is bool)
				return (bool)value ? 1 : 0;
			return value;
		}
	}

	/// <summary>
	/// Jet's Like: % any text, _ one character, case-insensitive also beyond ASCII (å, ä, ö).
	/// SQLite calls like(pattern, text) for "text LIKE pattern".
	/// </summary>
	[SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal sealed class JetLike : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (Convert.IsDBNull(args[0]) || Convert.IsDBNull(args[1]) || args[0] == null || args[1] == null)
				return null;
			string pattern = "^" + Regex.Escape(args[0].ToString()).Replace("%", ".*").Replace("_", ".") + "$";
			return Regex.IsMatch(args[1].ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1 : 0;
		}
	}
}
