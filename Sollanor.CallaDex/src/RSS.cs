/*
 * Reads an RSS 0.91, 0.92, 1.0 (RDF), 2.0 or Atom 0.3 feed into an InfoletCollection. It either
 * downloads the feed (Parse, also run by the url constructor) or takes text already in hand
 * (ParseText), which first repairs characters that would stop XmlDocument from loading. Both walk
 * the top-level nodes, pick a format-specific parser from the root element's name and version
 * attribute, and return after the first match. Each parser turns every item or entry into an
 * Infolet through AddInfolet, which appends it to Infolets and raises Found; Finished is then
 * raised once with the whole collection. Each call also sets Version and ChannelTitle as it goes.
 */
using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Net;
using System.IO;

namespace Sollanor.CallaDex
{
	public class RSS
	{
		public delegate void FoundHandler(Infolet infolet);
		public delegate void FinishedHandler(InfoletCollection infolets);
		public delegate void FullTextHandler(string fullText);

		/// <summary>
		/// Backing delegates for the public events; each is null until a handler subscribes, hence
		/// the null checks before every raise.
		/// </summary>
		private FoundHandler found;
		private FinishedHandler finished;
		private FullTextHandler fullText;

		/// <summary>
		/// Replaced by a new collection only after the XML loads, so when loading throws, the
		/// previous call's results are still here.
		/// </summary>
		public InfoletCollection Infolets;
		/// <summary>
		/// Set from the root's version attribute, or to "1.0" for an RDF root; it keeps its last
		/// value when no root matches.
		/// </summary>
		public string Version = "0.0";
		public string ChannelTitle = "";

		public event FoundHandler Found
		{
			add {found += value;}
			remove {found -= value;}
		}

		public event FinishedHandler Finished
		{
			add {finished += value;}
			remove {finished -= value;}
		}

		public event FullTextHandler FullText
		{
			add {fullText += value;}
			remove {fullText -= value;}
		}

		public RSS()
		{
		}

		/// <summary>
		/// Fetches and parses at once; nothing can subscribe before the constructor runs, so Found
		/// and Finished reach no handler on this path.
		/// </summary>
		public RSS(string url)
		{
			Parse(url);
		}

		/// <summary>
		/// Match evaluator for text between tags: HTML-encodes the captured text and puts back the
		/// '&gt;' and '&lt;' that the match consumed.
		/// </summary>
		private string FixIEXMLText(Match match)
		{
			string result = match.Groups["result"].Value;
			result = HttpUtility.HtmlEncode(result);
			return ">" + result + "<";
		}

		/// <summary>
		/// Rebuilds href="..." around the encoded URL, since the match consumed the attribute name
		/// and quotes.
		/// </summary>
		private string FixIEXMLHref(Match match)
		{
			string result = match.Groups["result"].Value;
			result = HttpUtility.HtmlEncode(result);
			return "href=\"" + result + "\"";
		}

		/// <summary>
		/// Rebuilds the leading =" and closing quote around an encoded http URL in any other
		/// attribute.
		/// </summary>
		private string FixIEXMLAttribute(Match match)
		{
			string result = match.Groups["result"].Value;
			result = HttpUtility.HtmlEncode(result);
			return "=\"" + result + "\"";
		}

		/// <summary>
		/// Loads feed text after textual repairs, applied in order: markers before tags at line
		/// starts, text between tags, href values, other URL attributes, dc: prefixes, then the
		/// DOCTYPE; dispatch then works as in Parse.
		/// </summary>
		public void ParseText(string text)
		{
			string s = text.Trim();
			// XmlDocument knows no HTML entities, so &mdash; becomes its numeric form; other named
			// HTML entities will still fail to load.
			s = s.Replace("&mdash;", "&#8212;"); 
			// A line break followed by "- <" or " <" collapses to "\n<", dropping the marker or
			// the space before a tag at a line start.
			s = s.Replace("\r\n- <", "\n<");
			s = s.Replace("\r\n <", "\n<");
			// Without RegexOptions.Singleline '.' stops at line breaks, so each match runs
			// greedily from the first '>' to the last '<' on one line; "<title>A & B</title>"
			// gives the match ">A & B<", which becomes ">A &amp; B<".
			Regex r = new Regex(">(?<result>.*)<");
			s = r.Replace(s, new MatchEvaluator(FixIEXMLText));
			r = new Regex("href\\s*=\\s*\"(?<result>http://.*?)\"");
			s = r.Replace(s, new MatchEvaluator(FixIEXMLHref));
			r = new Regex("(?<!href\\s*)=\\s*\"(?<result>http://.*?)\"");
			s = r.Replace(s, new MatchEvaluator(FixIEXMLAttribute));
			// Dropping the prefix makes dc:date a plain date element, which Parse_RSS_100 reads;
			// every other dc: element loses its prefix too.
			s = s.Replace("<dc:", "<");
			s = s.Replace("</dc:", "</");
			// Removes a DOCTYPE declaration, up to the last '>' on its line.
			r = new Regex("<!DOCTYPE.+>");
			s = r.Replace(s, "");
			// Text starting with "- <" has no line break before the marker, so the first two
			// characters are cut here and the document starts with '<'.
			if (s.StartsWith("- <"))
			{
				s = s.Substring(2);
			}
			XmlDocument XML_doc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			XML_doc.XmlResolver = null;
			XML_doc.LoadXml(s);
			Infolets = new InfoletCollection();

			// Top-level nodes include the XML declaration and any comments, whose names match no
			// branch, so the loop passes over them until it reaches the root element.
			foreach (XmlNode node in XML_doc.ChildNodes)
			{
				if (node.Name == "feed")
				{
					// A root without a version attribute yields null, and the exception from
					// reading it is caught; the loop moves on and, with no other match, ends in
					// "Could not parse RSS.".
					try
					{
						Version = node.Attributes["version"].InnerText;
					}
					catch
					{
						continue;
					}
					// Finished fires only after a parser completes without throwing, and the
					// return keeps any later top-level nodes from being examined.
					switch (Version)
					{
						case "0.3":
							Parse_Atom_03(node);
							if (finished != null)
								finished(Infolets);
							return;
						default:
							throw new Exception("Unsupported Atom version [" + Version + "].");						
					}
				}
				else if (node.Name == "rss")
				{
					try
					{
						Version = node.Attributes["version"].InnerText;
					}
					catch
					{
						continue;
					}
					switch (Version)
					{
						case "0.91":
							Parse_RSS_091(node);
							if (finished != null)
								finished(Infolets);
							return;
						case "0.92":
							Parse_RSS_092(node);
							if (finished != null)
								finished(Infolets);
							return;							
						case "2.0":
							Parse_RSS_200(node);
							if (finished != null)
								finished(Infolets);
							return;
						default:
							throw new Exception("Unsupported RSS version [" + Version + "].");
					}
				}
				else if (node.Name == "rdf:RDF")
				{
					// An RDF root carries no version attribute, so the version is fixed here.
					Version = "1.0";
					Parse_RSS_100(node);
					if (finished != null)
						finished(Infolets);
					return;
				}
			}
			throw new Exception("Could not parse RSS.");
		}

		/// <summary>
		/// Downloads and dispatches like ParseText, but only its &amp;mdash; substitution is
		/// applied, so the body must already be well-formed XML.
		/// </summary>
		public void Parse(string url)
		{
			HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
			WebResponse resp = req.GetResponse();
			Stream stream = resp.GetResponseStream();
			// The whole body is buffered so it can first be scanned for an encoding and then
			// decoded from the start.
			MemoryStream body = new MemoryStream();
			stream.CopyTo(body);
			// The body is read in the encoding the XML declaration names, else the response's
			// charset, else UTF-8 as XML defaults.
			Match declared = Regex.Match(Encoding.ASCII.GetString(body.ToArray()), "^[^<]*<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)");
			if (!declared.Success)
				declared = Regex.Match("" + resp.ContentType, "(?i)charset=\"?([^\";]+)");
			// Encoding.GetEncoding throws for a name it does not recognise, which ends the parse.
			Encoding encode = declared.Success ? Encoding.GetEncoding(declared.Groups[1].Value.Trim()) : Encoding.UTF8;
			// CopyTo left the position at the end, so it is rewound; this StreamReader constructor
			// also follows a byte-order mark over the chosen encoding.
			body.Position = 0;
			StreamReader sr = new StreamReader(body, encode);
			string s = sr.ReadToEnd();
			// Closing frees the connection; a host serves only two open responses at a time.
			resp.Close();
			s = s.Replace("&mdash;", "&#8212;"); 
			XmlDocument XML_doc = new XmlDocument();
			XML_doc.XmlResolver = null;
			XML_doc.LoadXml(s);
			Infolets = new InfoletCollection();

			foreach (XmlNode node in XML_doc.ChildNodes)
			{
				if (node.Name == "feed")
				{
					try
					{
						Version = node.Attributes["version"].InnerText;
					}
					catch
					{
						continue;
					}
					switch (Version)
					{
						case "0.3":
							Parse_Atom_03(node);
							if (finished != null)
								finished(Infolets);
							return;
						default:
							throw new Exception("Unsupported Atom version [" + Version + "].");						
					}
				}
				else if (node.Name == "rss")
				{
					try
					{
						Version = node.Attributes["version"].InnerText;
					}
					catch
					{
						continue;
					}
					switch (Version)
					{
						case "0.91":
							Parse_RSS_091(node);
							if (finished != null)
								finished(Infolets);
							return;
						case "0.92":
							Parse_RSS_092(node);
							if (finished != null)
								finished(Infolets);
							return;							
						case "2.0":
							Parse_RSS_200(node);
							if (finished != null)
								finished(Infolets);
							return;
						default:
							throw new Exception("Unsupported RSS version [" + Version + "].");
					}
				}
				else if (node.Name == "rdf:RDF")
				{
					Version = "1.0";
					Parse_RSS_100(node);
					if (finished != null)
						finished(Infolets);
					return;
				}
			}
			throw new Exception("Could not parse RSS.");
		}

		/// <summary>
		/// Builds one Infolet from a parsed item; fields the item lacked stay empty strings. Found
		/// is raised after the append, so a handler already sees the item in Infolets.
		/// </summary>
		private void AddInfolet(string title, string desc, string time, string url)
		{
			Infolet info = new Infolet();
			info.Title = title;
			info.ShortText = desc;
			info.FoundAt = DateTime.Now;
			// When Algorithms.ParseDateTime throws, CreatedAt falls back to the current time, read
			// separately from FoundAt.
			try
			{
				info.CreatedAt = Algorithms.ParseDateTime(time);
			}
			catch
			{
				info.CreatedAt = DateTime.Now;
			}
			info.Url = url;
			info.Source = "";
			info.Category = "";
			info.FullText = "";
			Infolets.Add(info);
			if (found != null)
				found(info);
		}

		/// <summary>
		/// RSS 0.91: items and the channel title are children of channel; when an element repeats
		/// within an item, the last one wins.
		/// </summary>
		private void Parse_RSS_091(XmlNode node)
		{
			string title, time, desc, url;
			foreach (XmlNode node0 in node.ChildNodes)
			{
				if (node0.Name == "channel")
				{
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						if (node1.Name == "item")
						{
							// Reset for each item so a field missing from one item does not
							// inherit the previous item's value.
							url = time = desc = title = "";
							foreach (XmlNode node2 in node1.ChildNodes)
							{
								switch (node2.Name)
								{
									case "title":
										title = node2.InnerText;
										break;
									case "link":
										url = node2.InnerText;
										break;
									case "description":
										desc = node2.InnerText;
										break;
									case "pubDate":
										time = node2.InnerText;
										break;
								}
							}
							AddInfolet(title, desc, time, url);
						}
						else if (node1.Name == "title")
						{
							// Only a direct title child of channel sets this; item titles sit one
							// level deeper.
							ChannelTitle = node1.InnerText;
						}
					}
				}
			}
		}

		/// <summary>
		/// RSS 0.92 reads no pubDate, so the time string of every item is empty.
		/// </summary>
		private void Parse_RSS_092(XmlNode node)
		{
			string title, time, desc, url;
			foreach (XmlNode node0 in node.ChildNodes)
			{
				if (node0.Name == "channel")
				{
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						if (node1.Name == "item")
						{
							url = time = desc = title = "";
							foreach (XmlNode node2 in node1.ChildNodes)
							{
								switch (node2.Name)
								{
									case "title":
										title = node2.InnerText;
										break;
									case "link":
										url = node2.InnerText;
										break;
									// The source (the channel the item came from) and an enclosure
									// give the URL only when the item has no link.
									case "source":
										if (url == "")
										{
											// A source or enclosure without a url attribute makes
											// Attributes["url"] null and throws, ending the whole
											// parse; a link later in the item still overwrites a
											// URL taken here.
											url = node2.Attributes["url"].InnerText;
										}
										break;
									case "description":
										desc = node2.InnerText;
										break;
									case "enclosure":
										if (url == "")
										{
											url = node2.Attributes["url"].InnerText;
										}
										break;
								}
							}
							AddInfolet(title, desc, time, url);
						}
						else if (node1.Name == "title")
						{
							ChannelTitle = node1.InnerText;
						}
					}
				}
			}
		}

		/// <summary>
		/// RSS 1.0 (RDF): channel and items are siblings under the root, so items are read directly
		/// from it and only the title is taken from channel.
		/// </summary>
		private void Parse_RSS_100(XmlNode node)
		{
			string title, time, desc, url;
			foreach (XmlNode node0 in node.ChildNodes)
			{
				if (node0.Name == "channel")
				{
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						if (node1.Name == "title")
						{
							ChannelTitle = node1.InnerText;
						}
					}
				}
				else if (node0.Name == "item")
				{
					url = time = desc = title = "";
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						switch (node1.Name)
						{
							case "title":
								title = node1.InnerText;
								break;
							case "description":
								desc = node1.InnerText;
								break;
							case "link":
								url = node1.InnerText;
								break;
							// "date" when ParseText has stripped the dc: prefix, "dc:date" through Parse.
							case "date":
							case "dc:date":
								time = node1.InnerText;
								break;
						}
					}
					AddInfolet(title, desc, time, url);
				}
			}
		}

		/// <summary>
		/// Atom 0.3: the title and entries sit directly under feed; an entry's content becomes the
		/// description, issued becomes the time, and the link's href attribute becomes the URL,
		/// with the last link winning.
		/// </summary>
		private void Parse_Atom_03(XmlNode node)
		{
			string title, time, desc, url;
			foreach (XmlNode node0 in node.ChildNodes)
			{
				if (node0.Name == "title")
				{
					ChannelTitle = node0.InnerText;
				}
				else if (node0.Name == "entry")
				{
					url = time = desc = title = "";
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						switch (node1.Name)
						{
							case "title":
								title = node1.InnerText;
								break;
							case "content":
								desc = node1.InnerText;
								break;
							case "link":
								// A link without an href attribute throws here and ends the parse.
								url = node1.Attributes["href"].InnerText;
								break;
							case "issued":
								time = node1.InnerText;
								break;
						}
					}
					AddInfolet(title, desc, time, url);
				}
			}
		}

		private void Parse_RSS_200(XmlNode node)
		{
			string title, time, desc, url;
			foreach (XmlNode node0 in node.ChildNodes)
			{
				if (node0.Name == "channel")
				{
					foreach (XmlNode node1 in node0.ChildNodes)
					{
						if (node1.Name == "item")
						{
							url = time = desc = title = "";
							foreach (XmlNode node2 in node1.ChildNodes)
							{
								switch (node2.Name)
								{
									case "title":
										title = node2.InnerText;
										break;
									case "link":
									// Whichever of link or guid comes first in the item supplies
									// the URL: <guid>a</guid><link>b</link> gives "a".
									case "guid":
										if (url == "") url = node2.InnerText;
										break;
									case "description":
										desc = node2.InnerText;
										break;
									case "pubDate":
										time = node2.InnerText;
										break;
								}
							}
							AddInfolet(title, desc, time, url);
						}
						else if (node1.Name == "title")
						{
							ChannelTitle = node1.InnerText;
						}
					}
				}
			}
		}
	}
}
