/*
 * Scores text similarity and keyword hits for infolets, pulls link-annotated text out of an MSHTML
 * document, encrypts and decrypts strings as hex, and parses or expands dates. The string
 * Similarity combines a length ratio, a word-count ratio and the table-based longest common
 * subsequence. The Infolet overload weights the title, short text and source scores, and the
 * keyword Search overloads build up the same way from single-keyword hits. The time-tag helpers
 * work as a set: FilterTimeTag and ExtractDateTimeFormat split a <time:format> tag into a plain
 * tag and its format for ParseDateTimeExact, while TimeFilterUrl replaces such a tag with the
 * current time.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Microsoft.CSharp;

namespace Sollanor.CallaDex
{
	public class Algorithms
	{
		/// <summary>
		/// Counts words as spaces plus one, so "a b" gives 2, an empty string gives 1, and each
		/// extra space between words adds one more.
		/// </summary>
		static int WordCount(string str)
		{
			int pos = 0, nWords = 0, posSpace;
			do 
			{
				posSpace = str.IndexOf(" ", pos);
				pos = posSpace + 1;
				nWords++;
			} 
			while (posSpace != -1);
			return nWords;
		}

		/// <summary>
		/// Inefficient implementation of LCS algorithm
		/// http://en.wikipedia.org/wiki/Longest_common_subsequence_problem
		/// </summary>
		static int lcs_length(string a, string b)
		{
			// Recursion ends when either string is used up. A match at the front adds one and
			// drops both leading characters; otherwise the better of dropping a leading character
			// from either side wins.
			if (a == "" || b == "")
				return 0;

			if (a[0] == b[0])
				return 1 + lcs_length(a.Substring(1), b.Substring(1));
			return max(lcs_length(a.Substring(1), b), lcs_length(a, b.Substring(1)));
		}
		
		static int max(int a, int b)
		{
			if (a < b)
				return b;
			return a;
		}

		/// <summary>
		/// Bottom-up form of the same recurrence that keeps only two rows: after the inner loop for
		/// i, row[j] holds the LCS length of a from i and b from j, and prev holds the row for i +
		/// 1. For "abc" and "ac" it returns 2.
		/// </summary>
		static int lcs_length2(string a, string b)
		{
			int n = a.Length;
			int m = b.Length;

			// The rows need m + 1 cells for j = 0..m, and sizing them by the longer string covers
			// that.
			int[] row = new int[n > m ? n + 1 : m + 1];
			int[] prev = new int[n > m ? n + 1 : m + 1];

			for (int i = n; i >= 0; i--)
			{
				for (int j = m; j >= 0; j--)
				{
					// The last row and column are the empty-suffix border, where the LCS is 0.
					if (i == a.Length || j == b.Length)
						row[j] = 0;
					else if (a[i] == b[j])
						row[j] = 1 + prev[j + 1];
					else 
						row[j] = max(prev[j], row[j + 1]);
				}
				// Copying instead of swapping leaves prev a separate snapshot for the next i while
				// row is overwritten.
				row.CopyTo(prev, 0);
			}
			// After i reaches 0, row[0] is the LCS of the whole strings.
			return row[0];
		}

		/// <summary>
		/// Multiplies three ratios in the range 0 to 1: shorter length over longer, fewer words
		/// over more, and LCS length over the longer length. For "ab c" and "ab d" the first two
		/// ratios are 1 and the LCS "ab " gives 3/4, so the result is 0.75.
		/// </summary>
		public static double Similarity(string text1, string text2)
		{
			int l = lcs_length2(text1, text2);
			int n1 = text1.Length, n2 = text2.Length;
			int t1 = WordCount(text1), t2 = WordCount(text2);
			double sim = (double)Algorithms.min(n1, n2) / Algorithms.max(n1, n2) *
				Algorithms.min(t1, t2) / Algorithms.max(t1, t2) * (double)l / Math.Max(n1, n2);
			// Two empty strings give 0/0, and the resulting NaN is mapped to 0 so they count as
			// dissimilar.
			if (Double.IsNaN(sim))
				sim = 0.0;
			return sim;
		}

		static int abs(int a)
		{
			if (a < 0)
				return -a;
			return a;
		}

		static int min(int a, int b)
		{
			if (a < b)
				return a;
			return b; 
		}

		/// <summary>
		/// Title similarity is required, so null titles throw. A null short text or source on
		/// either side gets a fixed 0.9, both empty gets 1, and one empty against one non-empty
		/// scores 0 through the length ratio. The weights sum to 0.5 and are doubled, so the result
		/// stays within 0 to 1. Identical titles and sources with a null short text give 2 * (0.2 +
		/// 0.18 + 0.1) = 0.96.
		/// </summary>
		public static double Similarity(Infolet a, Infolet b)
		{
			if (a.Title == null || b.Title == null)
				throw new System.Exception("Can not compare infolets with empty titles");
			
			double titleSim = Similarity(a.Title, b.Title);

			double shortTextSim;
			if (a.ShortText == null || b.ShortText == null)
				shortTextSim = 0.9;
			else if (a.ShortText == "" && b.ShortText == "")
				shortTextSim = 1.0;
			else
				shortTextSim = Similarity(a.ShortText, b.ShortText);

			double sourceSim;
			if (a.Source == null || b.Source == null)
				sourceSim = 0.9;
			else if (a.Source == "" && b.Source == "")
				sourceSim = 1;
			else
				sourceSim = Similarity(a.Source, b.Source);

			double weightTitle = 0.2, weightShortText = 0.2, weightSource = 0.1;
			return 2.0 * (weightTitle * titleSim 
				+ weightShortText * shortTextSim + weightSource * sourceSim);
		}

		/// <summary>
		/// Tests containment without regard to case by upper-casing both sides, and returns 1 or 0
		/// so the caller can average the hits.
		/// </summary>
		static double Search(string keyword, string text)
		{
			if (text.ToUpper().IndexOf(keyword.ToUpper()) >= 0)
				return 1.0;
			return 0.0;
		}

		/// <summary>
		/// Fraction of keywords found in the text, so 1 of 2 gives 0.5; an empty array gives NaN
		/// from floating-point 0/0.
		/// </summary>
		public static double Search(string[] keywords, string text)
		{
			double matches = 0;
			foreach (string keyword in keywords)
				matches += Search(keyword, text);
			return matches / keywords.Length;
		}

		/// <summary>
		/// The weights 0.3, 0.4 and 0.3 sum to 1, so the score stays within 0 to 1. Two keywords
		/// both in the title, one in the short text and none in the full text score 0.3 + 0.2 + 0 =
		/// 0.5.
		/// </summary>
		public static double Search(string[] keywords, Infolet infolet)
		{
			double matchesTitle = Search(keywords, infolet.Title);
			double matchesShortText = Search(keywords, infolet.ShortText);
			double matchesFullText = Search(keywords, infolet.FullText);
			return 0.3 * matchesTitle + 0.4 * matchesShortText + 0.3 * matchesFullText;
		}

		/// <summary>
		/// Rebuilds the body's visible text with each link's href inserted on its own line right
		/// after the link text. Anchors are visited in document order, and each one's text is
		/// searched for from the end of the previous match, so the text is copied once and in
		/// order. An anchor whose text cannot be found after that point throws. The Text
		/// constructor then splits the result into rows.
		/// </summary>
		public static Text GetText(mshtml.IHTMLDocument2 doc)
		{
			StringBuilder sb = new StringBuilder();
			int start = 0;
			mshtml.IHTMLAnchorElement anchor;
			int pos;


			string docText = doc.body.innerText;
			
			foreach (mshtml.IHTMLElement elem in (mshtml.IHTMLElementCollection)doc.body.all)
			{
				if (elem is mshtml.IHTMLAnchorElement)
				{
					anchor = (mshtml.IHTMLAnchorElement)elem;
					// Anchors without inner text add no URL and do not move start.
					if (elem.innerText != null)
					{
						pos = docText.IndexOf(elem.innerText, start);
						if (pos == -1)
							throw new Exception("Could not find anchor text.");
						// Appends everything from start through the end of the anchor text, then
						// the href framed by newlines.
						sb.Append(docText.Substring(start, pos - start + elem.innerText.Length));
						sb.Append("\n" + anchor.href + "\n");
						start = pos + elem.innerText.Length;
					}
				}
			}
			// The tail after the last anchor is appended so no text is lost.
			if (docText != null)
				sb.Append(docText.Substring(start));

			return new Text(sb.ToString());
		}

		/// <summary>
		/// The UTF-8 bytes of the input are DES-encrypted with key and IV both taken from the ASCII
		/// bytes of sKey. Each cipher byte becomes two uppercase hex digits, so the output always
		/// has even length. sKey must give exactly 8 ASCII bytes, the DES key and block size, or
		/// the setters throw.
		/// </summary>
		public static string Encrypt(string pToEncrypt, string sKey) 
		{ 
			DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 
			byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(pToEncrypt);

			des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);

			des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

			System.IO.MemoryStream ms = new System.IO.MemoryStream();

			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write); 
			cs.Write(inputByteArray, 0, inputByteArray.Length); 
			// FlushFinalBlock writes the padded last block; without it, ms would lack the final
			// block.
			cs.FlushFinalBlock(); 
			System.Text.StringBuilder ret = new System.Text.StringBuilder();
			foreach(byte b in ms.ToArray()) ret.AppendFormat("{0:X2}", b); return ret.ToString(); }

		/// <summary>
		/// Reverses Encrypt: hex pairs go back to bytes, are DES-decrypted with the same key-and-IV
		/// rule, and are then decoded as UTF-8.
		/// </summary>
		internal static string Decrypt(string pToDecrypt, string sKey) 
		{ 
			// An empty field, such as the extract filter of a web search source, is stored as "".
			if (pToDecrypt == "") return "";
			DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 

			// Integer halving drops a trailing odd character. Each pair is read as base 16, so
			// "4A" gives 74, and non-hex pairs make Convert throw.
			byte[] inputByteArray = new byte[pToDecrypt.Length/2];
			for (int x = 0; x < pToDecrypt.Length/2; x++) 
			{
				int i = (System.Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
				inputByteArray[x] = (byte)(i);

			}

			des.Key = System.Text.Encoding.ASCII.GetBytes(sKey); 
			des.IV = System.Text.Encoding.ASCII.GetBytes(sKey); System.IO.MemoryStream ms = new System.IO.MemoryStream(); 
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write); 
			cs.Write(inputByteArray, 0, inputByteArray.Length); cs.FlushFinalBlock(); 
			System.Text.StringBuilder ret = new System.Text.StringBuilder(); 
			char[] c =System.Text.Encoding.UTF8.GetChars(ms.ToArray()); 
			ret.Append(c); 
			return ret.ToString(); 
		}

		/// <summary>
		/// Single-string form that uses the shared inline key; Decrypt(string) is its inverse.
		/// </summary>
		public static string Encrypt(string s)
		{
			string sKey = "";
			sKey += "C";
			sKey += "H";
			sKey += "A";
			sKey += "N";
			sKey += "G";
			sKey += "E";
			sKey += "M";
			sKey += "E";

			return Encrypt(s, sKey);
		}

		/// <summary>
		/// Encrypts four values in place with the same key. A failure on s1 is swallowed and leaves
		/// s1 unchanged, while failures on s2 to s4 propagate after the earlier values have already
		/// been replaced.
		/// </summary>
		public static void Encrypt(ref string s1, ref string s2, ref string s3, ref string s4)
		{
			string sKey = "";
			sKey += "C";
			sKey += "H";
			sKey += "A";
			sKey += "N";
			sKey += "G";
			sKey += "E";
			sKey += "M";
			sKey += "E";
			try 
			{
				s1 = Encrypt(s1, sKey);
			} 
			catch (Exception)
			{
			}
			s2 = Encrypt(s2, sKey);
			s3 = Encrypt(s3, sKey);
			s4 = Encrypt(s4, sKey);
		}

		internal static string Decrypt(string s)
		{
			string sKey = "";
			sKey += "C";
			sKey += "H";
			sKey += "A";
			sKey += "N";
			sKey += "G";
			sKey += "E";
			sKey += "M";
			sKey += "E";

			return Decrypt(s, sKey);
		}

		/// <summary>
		/// Mirror of the four-value Encrypt: s1 keeps its original text if decrypting it fails, for
		/// example when it is not hex.
		/// </summary>
		internal static void Decrypt(ref string s1, ref string s2, ref string s3, ref string s4)
		{
			string sKey = "";
			sKey += "C";
			sKey += "H";
			sKey += "A";
			sKey += "N";
			sKey += "G";
			sKey += "E";
			sKey += "M";
			sKey += "E";
			try 
			{
				s1 = Decrypt(s1, sKey);
			} 
			catch (Exception)
			{
			}
			s2 = Decrypt(s2, sKey);
			s3 = Decrypt(s3, sKey);
			s4 = Decrypt(s4, sKey);
		}
		
		/// <summary>
		/// Tries a fixed sequence of interpretations and returns the first that succeeds, so
		/// earlier patterns take precedence for text that fits several. It tries the current
		/// culture's general parser first, then relative "N hours ago" and "N minutes ago" against
		/// local now, then a Pacific-time suffix form, then exact en-US or Swedish formats. If all
		/// of them fail, it throws with the trimmed text.
		/// </summary>
		public static DateTime ParseDateTime(string text)
		{
			text = text.Trim();

			//Try english time format	
			try
			{
				return DateTime.Parse(text);
			}
			catch { }
			
			//Try English relative time
			Match match;
			// The regex is not anchored, so "about 3 hours ago" also yields now minus 3 hours, and
			// the singular "1 hour ago" matches too.
			match = Regex.Match(text, @"(?<hours>\d+) (hours ago|hour ago)");
			if (match.Success)
				return DateTime.Now - TimeSpan.FromHours(Double.Parse(match.Groups["hours"].Value));
			match = Regex.Match(text, @"(?<minutes>\d+) (minutes ago|minute ago)");
			if (match.Success)
				return DateTime.Now - TimeSpan.FromMinutes(Double.Parse(match.Groups["minutes"].Value));

			//Try California time (US)
			if (text.EndsWith("PT") || text.EndsWith("PDT"))
			{
				try
				{
					IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
					string newText = "";
					// Cutting one character before the suffix also removes the space in front of
					// it, so the remainder ends in "AM" or "PM" and fits the format below.
					if (text.EndsWith("PT"))
						newText = text.Substring(0, text.IndexOf("PT") - 1);
					else if (text.EndsWith("PDT"))
						newText = text.Substring(0, text.IndexOf("PDT") - 1);
					//August 01, 2005, 1:23 AM PT
					return DateTime.ParseExact(newText, @"MMMM d, yyyy, h:mm tt", enUs);
				}
				catch { }
			}

			//Try yyMMdd time format
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// Matches six digits such as "050407"; the two-digit year is mapped through the
				// en-US calendar's two-digit-year window.
				return DateTime.ParseExact(text, @"yyMMdd", enUs);
			}
			catch { }
			
			//Try ddd MMM d HH':'mm':'ss 'UTC'zz'00' yyyy time format
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// Wed Aug 17 07:43:26 UTC+0200 2005
				return DateTime.ParseExact(text, @"ddd MMM d HH':'mm':'ss 'UTC'zz'00' yyyy", enUs);
			}
			catch { }

			//Try dddd, MMMM d, @h':'mmtt
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				//Friday, March 12, @5:12AM
				return DateTime.ParseExact(text, @"dddd', 'MMMM d', @'h':'mmtt", enUs);
			}
			catch { }
			
			//Try dd.MM.yyyy HH':'mm
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 16.03.2005 12:48
				return DateTime.ParseExact(text, @"dd'.'MM'.'yyyy HH':'mm", enUs);
			}
			catch { }
			
			//Try dd/MM/yyyy time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 17/03/2005  
				return DateTime.ParseExact(text, @"dd'/'MM'/'yyyy", enUs);
			}
			catch { }

			//Try yyMMdd HH':'mm time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 050407 1:59
				return DateTime.ParseExact(text, @"yyMMdd HH':'mm", enUs);
			}
			catch { }
			
			//Try yyyy-MM-dd HH':'mm 'CET' time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 2005 - 05 - 27   11 : 29 CET 
				return DateTime.ParseExact(text, @"yyyy'-'MM'-'dd HH':'mm 'CET'", enUs);
			}
			catch { }

			//Try ddd MMM d, HH':'mm tt 'ET'
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				return DateTime.ParseExact(text, @"ddd MMMM d',' HH':'mm tt 'ET'", enUs);
			}
			catch { }

			//Try H':'mm tt MMM'.' d', 'yyyy 'PT' time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				//10:54pm May. 26, 2005 PT
				return DateTime.ParseExact(text, @"HH':'mm tt MMM'.' d',' yyyy 'PT'", enUs);
			}
			catch { }

			//Try MMM'.' d, yyyy time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				//May. 27, 2005, 7:00 PM PT
				return DateTime.ParseExact(text, @"MMM'.' d',' yyyy',' H':'mm tt 'PT'", enUs);
			}
			catch { }
	
			//Try ddd d MMM, time
			try
			{
				// The Swedish culture supplies the day and month names here and in the next
				// format.
				IFormatProvider sv = new System.Globalization.CultureInfo("sv", true);
				// 27 maj 17.23
				return DateTime.ParseExact(text, @"ddd d'.' MMM HH':'mm", sv);
			}
			catch { }

			//Try dd'.'MM'.'yyyy time
			try
			{
				IFormatProvider sv = new System.Globalization.CultureInfo("sv", true);
				// 31.05.2005 
				return DateTime.ParseExact(text, @"dd'.'MM'.'yyyy", sv);
			}
			catch { }

			//Try MM'.'dd'.'yy time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 05.05.05 
				return DateTime.ParseExact(text, @"MM\.dd\.yy", enUs);
			}
			catch { }

			//Try dddd', 'MMMM' 'dd', 'yyyy' \@ 'HH':'mm':'ss' CST
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				return DateTime.ParseExact(text, @"dddd', 'MMMM' 'dd', 'yyyy' \@ 'HH':'mm':'ss' CST'", enUs);
			}
			catch { }

			//Try dd/MM/yyyy HH':'mm':'ss
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 05/11/2005  13:37
				return DateTime.ParseExact(text, @"dd'/'MM'/'yyyy HH':'mm':'ss", enUs);
			}
			catch { }
			
			//Try ddd',' dd MMMM yyyy HH':'mm':'ss 'PDT'
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// "Mon, 16 May 2005 21:45:44 PDT
				return DateTime.ParseExact(text, @"ddd',' dd MMMM yyyy HH':'mm':'ss 'PDT'", enUs);
			}
			catch { }
			
			//Try yyMMdd',' HH':'mm time
			try
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				// 050531, 18:55
				return DateTime.ParseExact(text, @"yyMMdd',' HH':'mm", enUs);
			}
			catch { }
			
			throw new Exception("Failed to parse time/date [" + text + "]");
		}

		/// <summary>
		/// RegexEncode and RegexDecode are inverse text substitutions. Decode widens each literal
		/// backslash-n into \s*\n so that whitespace may come before a line break, and Encode
		/// narrows it back. Decode is not idempotent, because its output still contains \n;
		/// applying it twice gives \s*\s*\n.
		/// </summary>
		public static string RegexEncode(string regex)
		{
			regex = regex.Replace("\\s*\\n", @"\n");
			return regex;
		}

		public static string RegexDecode(string regex)
		{
			regex = regex.Replace(@"\n", "\\s*\\n");
			return regex;
		}

		/// <summary>
		/// Turns a tag like &lt;time:dd.MM.yyyy&gt; into &lt;time&gt; so the expression can be used
		/// as a pattern, while ExtractDateTimeFormat returns the dd.MM.yyyy part for
		/// ParseDateTimeExact. The format text is removed wherever ":" followed by it occurs in
		/// expr, not only inside the tag.
		/// </summary>
		public static string FilterTimeTag(string expr)
		{
			string dateFormat = null;
			if (Regex.IsMatch(expr, @"\<time:.+\>"))
			{
				try
				{
					// The greedy IsMatch only decides whether to act; this lazy group takes the
					// format from the first tag.
					dateFormat = Regex.Match(expr, @"\<time:(?<dateFormat>.+?)\>").Groups["dateFormat"].Value;
					expr = expr.Replace(":" + dateFormat, "");
				}
				catch (Exception)
				{
				}
			}
			return expr;
		}

		/// <summary>
		/// Returns null when expr has no &lt;time:...&gt; tag.
		/// </summary>
		public static string ExtractDateTimeFormat(string expr)
		{
			string dateFormat = null;
			if (Regex.IsMatch(expr, @"\<time:.+\>"))
			{
				try
				{
					dateFormat = Regex.Match(expr, @"\<time:(?<dateFormat>.+?)\>").Groups["dateFormat"].Value;
					return dateFormat;
				}
				catch (Exception)
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Parses with en-US after trimming, and rethrows any failure as one exception that names
		/// the text and the format but drops the inner exception.
		/// </summary>
		public static DateTime ParseDateTimeExact(string text, string format)
		{
			try
			{
				text = text.Trim();
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				return DateTime.ParseExact(text, format, enUs);
			}
			catch
			{
				throw new Exception("Unable to parse string '" + text + "' of format '" + format + "'.");
			}
		}

		/// <summary>
		/// Replaces a &lt;time:format&gt; tag with the current local time in that format. The
		/// greedy patterns span from the first "&lt;time:" to the last "&gt;" in the URL.
		/// </summary>
		public static string TimeFilterUrl(string url)
		{
			Match match;
			match = Regex.Match(url, @"\<time:(?<format>.+)\>");		
			if (match.Success)
			{
				IFormatProvider enUs = new System.Globalization.CultureInfo("en-US", true);
				string format = match.Groups["format"].Value;
				string expanded = DateTime.Now.ToString(format, enUs);
				// "q" is not a .NET date specifier and passes through ToString unchanged. "qq"
				// must be replaced before "q" or it would become the digit twice; in month 5,
				// "MM-qq" expands to "05-02".
				expanded = expanded.Replace("qq", "0" + ((DateTime.Now.Month - 1) / 3 + 1).ToString());
				expanded = expanded.Replace("q", ((DateTime.Now.Month- 1) / 3 + 1).ToString());
				return Regex.Replace(url, "<time:.+>", expanded);
			}
			return url;			
		}
   }
}
