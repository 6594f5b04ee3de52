/*
 * Holds a document as a list of rows split on '\n' and offers row search, trimming and several
 * ways to cut it into chunks of rows. Rows keep any '\r' from CRLF input, which Trim treats as
 * blank. Split, SplitExpr and SplitAtEvery return new Text chunks built with Add, while
 * RemoveBefore, RemoveAfter, Replace, Insert and Trim change the instance in place. ToString
 * writes a '\n' after every row, so parsing its output again adds one empty last row.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Sollanor.CallaDex
{
	public class Text
	{
		ArrayList lines = new ArrayList();
		public Text()
		{
		}

		public Text(string document)
		{
			this.Parse(document);
		}

		/// <summary>
		/// The copy gets its own row list, so later changes to either Text do not affect the other.
		/// </summary>
		public Text(Text text)
		{
			lines.AddRange(text.lines);
		}

		public void Parse(string document)
		{
			// Split always yields at least one element, so even "" parses to one empty row.
			string[] docLines = document.Split(new char[] {'\n'});
			lines.Clear();
			foreach (string line in docLines)
				lines.Add(line);
		}

		public int Rows
		{
			get
			{
				return lines.Count;
			}
		}

		public string this[int index]
		{
			get
			{
				return (string)lines[index];
			}
		}

		public void Replace(int rowIndex, string newRow)
		{
			lines[rowIndex] = newRow;
		}

		public int IndexOf(string searchFor)
		{
			int index = 0;
			foreach (string line in lines)
			{
				if (line.IndexOf(searchFor) >= 0)
					return index;
				++index;
			}
			return -1;
		}

		/// <summary>
		/// Scans from the last row upward and returns -1 if no row contains the text.
		/// </summary>
		public int LastIndexOf(string searchFor)
		{
			int index = Rows;
			while (index > 0)
			{
				--index;
				if (((string)lines[index]).LastIndexOf(searchFor) >= 0)
					return index;
			}
			return -1;
		}

		/// <summary>
		/// Removes row index and everything after it, keeping rows 0 to index - 1, whereas
		/// RemoveBefore(index) keeps row index itself. Both throw if index exceeds Rows.
		/// </summary>
		public void RemoveAfter(int index)
		{
			lines.RemoveRange(index, Rows - index);
		}

		public void RemoveBefore(int index)
		{
			lines.RemoveRange(0, index);
		}

		/// <summary>
		/// A row starts a new chunk when it begins with searchFor, or, with bContains, when it
		/// contains searchFor anywhere. An empty leading chunk is skipped, but the final chunk is
		/// always added. Rows "x", "#a", "b", "#c" split on "#" give [x], [#a, b], [#c].
		/// </summary>
		public Text[] Split(string searchFor, bool bContains)
		{
			Text currentText = new Text();
			ArrayList chunks = new ArrayList();
			int pos;
			foreach (string line in lines)
			{
				pos = line.IndexOf(searchFor);
				if (!bContains && (pos == 0) || (bContains && (pos >= 0)))
				{
					if (currentText != null)
					{
						if (currentText.Rows > 0)
							chunks.Add(currentText);
						currentText = new Text();
					}
				}
				currentText.Add(line);
			}
			if (currentText != null)
				chunks.Add(currentText);

			Text[] chunkArray = new Text[chunks.Count];
			chunks.CopyTo(chunkArray);
			return chunkArray;
		}

		/// <summary>
		/// Cuts fixed-size chunks with a shorter last one, so 5 rows at 2 give chunks of 2, 2 and
		/// 1. For nRows of 0 or less the counter never matches, so all rows land in one chunk, and
		/// an empty Text gives no chunks.
		/// </summary>
		public Text[] SplitAtEvery(int nRows)
		{
			int currRows = 0;
			Text currText = new Text();
			ArrayList chunks = new ArrayList();

			foreach (string line in lines)
			{
				currText.Add(line);
				++currRows;
				if (currRows == nRows)
				{
					chunks.Add(currText);
					currText = new Text();
					currRows = 0;
				}
			}
			if (currText.Rows > 0)
				chunks.Add(currText);

			Text[] chunkArray = new Text[chunks.Count];
			chunks.CopyTo(chunkArray);
			return chunkArray;
		}

		/// <summary>
		/// Chunks the same way as Split, but a row starts a chunk when the regex expr matches
		/// anywhere in it.
		/// </summary>
		public Text[] SplitExpr(string expr)
		{
			Text currentText = new Text();
			System.Collections.ArrayList chunks = new ArrayList();

			foreach (string line in lines)
			{
				if (Regex.Match(line, expr).Success)
				{
					if (currentText != null)
					{
						if (currentText.Rows > 0)
							chunks.Add(currentText);
						currentText = new Text();
					}
				}
				currentText.Add(line);
			}
			if (currentText != null)
				chunks.Add(currentText);

			Text[] chunkArray = new Text[chunks.Count];
			chunks.CopyTo(chunkArray);
			return chunkArray;
		}

		int IndexOfExpr(string input, string expr)
		{
			int i, j, retVal = -1;
			for (i = 0, j = 0; i < input.Length; )
			{
				char c = expr[j];
				switch (c)
				{
					case '*':
						if ((expr.Length == j + 1) || (input.Length == i + 1))
							return retVal;
						if (expr[j+1] == input[i+1])
						{
							if (j == 0)
								retVal = i;
							j += 2;
							++i;
						}
						++i;
						break;
					case '?':
						if (j == 0)
							retVal = i;
						++i;
						++j;
						break;
					default:
						if (input[i] != expr[j])
						{
							++i;
							j = 0;
							retVal = -1;
						}
						else
						{
							if (j == 0)
								retVal = i;
							++i;
							++j;
						}
						break;
				}

				if (j == expr.Length)
					return retVal;
			}
			return -1;
		}

		public Text[] Split(string searchFor)
		{
			return this.Split(searchFor, false);
		}

		public void Add(string row)
		{
			lines.Add(row);
		}

		public void Insert(string row)
		{
			lines.Insert(0, row);		
		}

		public override string ToString()
		{
			string html = "";
			foreach (string line in lines)
				html += line + "\n";
			return html;
		}

		/// <summary>
		/// Drops leading and trailing rows made only of spaces, '\n' and '\r' (tabs are kept), and
		/// returns this for chaining. If every row is blank the list empties, and the index error
		/// that ends the loop is caught.
		/// </summary>
		public Text Trim()
		{
			char[] chars = {' ', '\n', '\r'};
			try
			{
				while (((string)lines[0]).Trim(chars).Length == 0)
					lines.RemoveAt(0);
			}
			catch
			{
			}
			try
			{
				while (((string)lines[lines.Count - 1]).Trim(chars).Length == 0)
					lines.RemoveAt(lines.Count - 1);
			}
			catch
			{
			}

			return this;
		}
	}
}
