/*
 * Defines a base Weblet type, an anchor weblet holding a title and a URL, and a list of weblets
 * kept in insertion order; GetWeblets copies the current entries into a new array, so later adds
 * or removes leave that array unchanged.
 */
using System.Collections;

namespace Sollanor.CallaDex
{
	public class Weblet
	{
		public Weblet()
		{
		}
	}

	public class AnchorWeblet : Weblet
	{
		public string Title;
		public string Url;

		public AnchorWeblet(string title, string url)
		{
			Title = title;
			Url = url;
		}
	}

	public class WebletCollection
	{
		private ArrayList col = new ArrayList();

		public WebletCollection()
		{
		}

		public void Add(Weblet weblet)
		{
			col.Add(weblet);
		}

		public void Remove(Weblet weblet)
		{
			col.Remove(weblet);
		}

		public int Count
		{
			get{return col.Count;}
		}

		public Weblet this[int index]  
		{
			get{return (Weblet)col[index];}
		}

		public void Clear()
		{
			col.Clear();
		}

		public Weblet[] GetWeblets()
		{
			Weblet[] weblets = new Weblet[Count];
			for (int i = 0; i < Count; i++)
			{
				weblets[i] = this[i];
			}
			return weblets;
		}
	}
}
