/*
 * An ordered list of child shadows for one owner node; adding a child sets its Parent to the
 * owner, and removing or clearing sets it to null.
 */
namespace Sollanor.CallaDex
{
	public class HTMLElementShadowCollection
	{
		private HTMLElementShadow parent;
		private System.Collections.ArrayList col = new System.Collections.ArrayList();

		public HTMLElementShadowCollection(HTMLElementShadow parent)
		{
			this.parent = parent;
		}

		public void Add(HTMLElementShadow shadow)
		{
			// An earlier parent's collection is not updated, so moving a node takes a Remove from
			// the old collection before the Add here.
			shadow.Parent = parent;
			col.Add(shadow);
		}

		public void Remove(HTMLElementShadow shadow)
		{
			shadow.Parent = null;
			col.Remove(shadow);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public HTMLElementShadow this[int index]  
		{
			get
			{
				return ((HTMLElementShadow)col[index]);
			}
		}

		public void Clear()
		{
			HTMLElementShadow[] shadows = GetElementShadows();
			foreach(HTMLElementShadow s in shadows)
			{
				s.Parent = null;
			}
			col.Clear();
		}
		
		public HTMLElementShadow[] GetElementShadows()
		{
			HTMLElementShadow[] shadows = new HTMLElementShadow[this.Count];
			for(int i = 0; i < this.Count; i++)
			{
				shadows[i] = this[i];
			}
			return shadows;
		}
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			// The ArrayList enumerator throws if the collection is changed during a foreach.
			return this.col.GetEnumerator();
		}
	}
}
