/*
 * Keeps an agent's rules in insertion order and rebuilds the agent's Rules text from them. Add and
 * Remove write that text back to the agent at once; Clear does not. Lookups match by Name, and the
 * first match wins.
 */
using System;
using System.Collections;
using System.Web;
using System.Data.OleDb;

namespace BribeNia
{
	public class RuleArray : ICollection

	{
		Agent agent=null;
		ArrayList col = new ArrayList();

		public RuleArray(Agent agent)
		{
			this.agent = agent;
		}

		public Rule Find(string name)
		{
			foreach(Rule r in col)
			{
				if(r.Name == name)
				{
					return r;
				}
			}
			return null;
		}

		public void Add(Rule r)
		{
			col.Add(r);
			agent.Rules = Rules;
		}

		public void Remove(Rule r)
		{
			col.Remove(r);
			agent.Rules = Rules;
		}

		public void Clear()
		{
			col.Clear();
		}

		public bool Contains(Rule r)
		{
			return Find(r.Name) != null;
		}

		/// <summary>
		/// Matches are gathered first because removing from the ArrayList during its own foreach
		/// would break the enumeration.
		/// </summary>
		public void RemoveInternetNewSearch()
		{
			ArrayList matches = new ArrayList();
			foreach(Rule r in col)
			{
				if(r.IsInternetNewsSearch)
					matches.Add(r);
			}
			foreach(Rule r in matches)
			{
				Remove(r);
			}
		}


		public string Rules
		{
			get 
			{
				string s="";
				foreach(Rule r in col)
				{
					// A rule with IsInternetNewsSearch is kept only for an internet-search agent,
					// and any other rule only for a source-search agent. Names are joined with
					// '|', e.g. a|INTERNET_SEARCH_b.
					if( agent.IsSourceSearch || r.IsInternetNewsSearch )
					{
						if( agent.IsInternetNewSearch || r.IsInternetNewsSearch == false)
						{
							if(s.Length == 0)
							{
								s += r.Name;
							}
							else
							{
								s = s + "|" + r.Name;
							}
						}
					}
				}
				return s;
			}
		}


		#region ICollection Members

		public bool IsSynchronized
		{
			get
			{
				return col.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array ,index);
		}

		public object SyncRoot
		{
			get
			{
				return col.SyncRoot;
			}
		}
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}

		#endregion
	}

}
