/*
 * Defines empty source types and a Rule, a named set of strings (source, filter, extract, split)
 * with a type, a version, a default interval and a default priority. It also defines a
 * RuleCollection that keeps rules in insertion order and loads or saves them as XML. The file
 * constructor deserializes a temporary collection and appends its rules to the new one; Save
 * writes out the current list.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.IO;

namespace Sollanor.CallaDex
{
	public class InformationSource
	{
		public InformationSource()
		{
		}
	}

	public class EmailInbox2 : InformationSource
	{
		public EmailInbox2()
		{
		}
	}

	public class WebSite : InformationSource
	{
		public WebSite()
		{
		}
	}

	public class WebPage2 : InformationSource
	{
		public WebPage2()
		{
		}
	}

	public class Rule
	{
		public int Version = 1;
		public string Name;
		public int Type;
		public string Source;
		public string Filter;
		public string Extract;
		public string Split;

		public int DefaultInterval;
		public double DefaultPriority;

		public Rule()
		{
		}

		/// <summary>
		/// Sets the interval to 30 and the priority to 0.5 when these are not given; Version keeps
		/// its field default of 1.
		/// </summary>
		public Rule(string name, int type, string source, string filter, string extract, string split)
		{
			Name = name;
			Type = type;
			Source = source;
			Filter = filter;
			Extract = extract;
			Split = split;
			DefaultInterval = 30;
			DefaultPriority = 0.5;
		}

		public Rule(string name, int type, string source, string filter, string extract, string split, int defaultInterval, double defaultPriority)
		{
			Name = name;
			Type = type;
			Source = source;
			Filter = filter;
			Extract = extract;
			Split = split;
			DefaultInterval = defaultInterval;
			DefaultPriority = defaultPriority;
		}

		/// <summary>
		/// Overwrites every field of the given rule, Version included, so an existing object takes
		/// this rule's values while its reference stays the same.
		/// </summary>
		public void CopyTo(Rule rule)
		{
			rule.Version = Version;
			rule.Name = Name;
			rule.Type = Type;
			rule.Source = Source;
			rule.Filter = Filter;
			rule.Extract = Extract;
			rule.Split = Split;
			rule.DefaultInterval = DefaultInterval;
			rule.DefaultPriority = DefaultPriority;
		}

	}

	public class RuleCollection : ICollection
	{
		[XmlArray("Rules")]
		private ArrayList col = new ArrayList();

		public RuleCollection()
		{
		}

		/// <summary>
		/// The stream is closed in the finally block even when deserialization throws; a missing
		/// file throws earlier, from the FileStream constructor.
		/// </summary>
		public RuleCollection(string filename)
		{
			XmlSerializer s = new XmlSerializer(typeof(RuleCollection));
			FileStream fs = new FileStream(filename,FileMode.Open,FileAccess.Read);
			try
			{
				RuleCollection rules = (RuleCollection)s.Deserialize(fs);
				foreach (Rule rule in rules)
				{
					Add(rule);
				}
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// XmlSerializer writes the class as a collection of its rules; this StreamWriter
		/// constructor overwrites an existing file.
		/// </summary>
		public void Save(string filename)
		{
			XmlSerializer s = new XmlSerializer(typeof(RuleCollection));
			TextWriter w = new StreamWriter(filename);
			s.Serialize(w, this);
			w.Close();
		}
	
		/// <summary>
		/// Returns the live internal list, so changes made through it change this collection.
		/// </summary>
		public ArrayList GetArrayList()
		{
			return col;
		}

		public void Add(Rule rule)
		{
			col.Add(rule);
		}

		public void Remove(Rule rule)
		{
			col.Remove(rule);
		}

		public int Count
		{
			get{return col.Count;}
		}

		public Rule this[int index]  
		{
			get{return (Rule)col[index];}
		}

		public void Clear()
		{
			col.Clear();
		}

		public Rule[] GetRules()
		{
			Rule[] rules = new Rule[Count];
			for (int i = 0; i < Count; i++)
			{
				rules[i] = this[i];
			}
			return rules;
		}

		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			// The list has no locking.
			get{return false;}
		}

		public object SyncRoot
		{
			// The collection itself is the lock object for callers that synchronize on it.
			get{return this;}
		}

		public IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}
	}
}
