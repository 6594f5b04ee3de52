/*
 * Keeps an ordered list of keyword strings in an ArrayList with duplicates allowed; Remove drops
 * only the first equal entry, and GetKeywords copies the entries into a new array in insertion
 * order.
 */
using System.Collections;

namespace Sollanor.CallaDex
{
	public class KeywordCollectionOLD
	{
		private ArrayList col = new ArrayList();
		public KeywordCollectionOLD()
		{
		}

		public void Add(string keyword)
		{
			col.Add(keyword);
		}

		public void Remove(string keyword)
		{
			col.Remove(keyword);
		}

		public int Count
		{
			get{return col.Count;}
		}

		public string this[int index]  
		{
			get{return (string)col[index];}
		}

		public void Clear()
		{
			col.Clear();
		}

		public string[] GetKeywords()
		{
			string[] kws = new string[Count];
			for (int i = 0; i < Count; i++)
			{
				kws[i] = this[i];
			}
			return kws;
		}
	}
}
