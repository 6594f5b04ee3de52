/*
 * A typed list of information agents over an ArrayList, implementing ICollection so it can be
 * enumerated and copied into arrays.
 */
using System;

namespace Sollanor.CallaDex
{
	public class InformationAgentCollection : System.Collections.ICollection, System.Collections.IEnumerable
	{
		private System.Collections.ArrayList col = new System.Collections.ArrayList();

		public System.Collections.ArrayList GetArrayList()
		{
			// Returns the live internal list, not a copy; changes made through it change this
			// collection, and a non-agent item added there makes the indexer throw on the cast.
			return col;
		}
		
		public void Add(InformationAgent informationAgent)
		{
			col.Add(informationAgent);
		}

		public void Remove(InformationAgent informationAgent)
		{
			col.Remove(informationAgent);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public InformationAgent this[int index]  
		{
			get
			{
				return ((InformationAgent)col[index]);
			}
		}
		
		public void Clear()
		{
			col.Clear();
		}
		
		public InformationAgent[] GetInformationAgents()
		{
			// Returns a snapshot array, which later Add or Remove calls do not change.
			InformationAgent[] agents = new InformationAgent[this.Count];
			for(int i = 0; i < this.Count; i++)
			{
				agents[i] = this[i];
			}
			return agents;
		}

		public void CopyTo(Array array, int index)
		{
			this.col.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get{return false;}
		}

		public Object SyncRoot
		{
			// The collection is not synchronized; callers that lock use this instance as the lock
			// object.
			get{ return this; }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return this.col.GetEnumerator();
		}
	}// End class;
}// End namespace;
