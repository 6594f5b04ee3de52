using System;
using System.Collections;

namespace Sollanor.CallaDex
{
	public class HTMLElementShadowOperations
	{
		private static Random rand = new Random();

		/// <summary>
		/// Flips visibility of one random table, table row or frame not under an invisible
		/// ancestor. With no candidates nothing changes.
		/// </summary>
		public static void Mutate(HTMLElementShadow s)
		{
			ArrayList mutationCandidates = GetMutationCandidates(s);
			if(mutationCandidates.Count == 0) return;
			HTMLElementShadow ms = (HTMLElementShadow)mutationCandidates[rand.Next(mutationCandidates.Count)];
			ms.Visible = !ms.Visible;
		}

		/// <summary>
		/// The parents are cloned first, so s1 and s2 are left unchanged. When either tree has
		/// nothing visible but its root, the children stay plain clones.
		/// </summary>
		public static void Crossover(HTMLElementShadow s1, HTMLElementShadow s2, out HTMLElementShadow child1, out HTMLElementShadow child2)
		{
			child1 = new HTMLElementShadow(s1);				//clone of parent 1 shadow
			child2 = new HTMLElementShadow(s2);				//clone of parent 2 shadow
			ArrayList c1Candidates = GetCrossoverCandidates(child1);
			ArrayList c2Candidates = GetCrossoverCandidates(child2);
			if(c1Candidates.Count < 2 || c2Candidates.Count < 2) return;

			// Lower bound 1 skips index 0, the root, so a root is never swapped. For 5 candidates
			// the index falls in 1 to 4.
			int c1RandIndex = (rand.Next(1, c1Candidates.Count));
			int c2RandIndex = (rand.Next(1, c2Candidates.Count));

			HTMLElementShadow c1Mutator = (HTMLElementShadow)c1Candidates[c1RandIndex];
			HTMLElementShadow c2Mutator = (HTMLElementShadow)c2Candidates[c2RandIndex];

			HTMLElementShadow c1ParentOfMutator = c1Mutator.Parent;
			HTMLElementShadow c2ParentOfMutator = c2Mutator.Parent;

			// Each swapped subtree ends up under the other tree's parent, appended after its
			// remaining children.
			c1ParentOfMutator.Children.Remove(c1Mutator);
			c2ParentOfMutator.Children.Remove(c2Mutator);

			c1ParentOfMutator.Children.Add(c2Mutator);
			c2ParentOfMutator.Children.Add(c1Mutator);
			
		}

		// removing frames and tables
		private static ArrayList GetMutationCandidates(HTMLElementShadow s)
		{
			ArrayList candidates = new ArrayList();
			AddMutationCandidates(s, ref candidates);
			return candidates;
		}

		private static void AddMutationCandidates(HTMLElementShadow s, ref ArrayList candidates)
		{
			if(s.Hidden) return;

			if(s.Element != null)
			{
				if(s.Element is mshtml.IHTMLTable ||
					s.Element is mshtml.IHTMLTableRow ||
					s.Element is mshtml.IHTMLFrameElement)
				{
					candidates.Add(s);
				}
			}

			foreach(HTMLElementShadow child in s.Children)
			{
				AddMutationCandidates(child, ref candidates);
			}
		}

		private static ArrayList GetCrossoverCandidates(HTMLElementShadow s)
		{
			ArrayList candidates = new ArrayList();
			AddCrossoverCandidates(s, ref candidates);
			return candidates;
		}

		/// <summary>
		/// Collects visible nodes in preorder, root first; an invisible node and its whole subtree
		/// are left out.
		/// </summary>
		private static void AddCrossoverCandidates(HTMLElementShadow s, ref ArrayList candidates)
		{
			if(s.Visible == false) return;

			candidates.Add(s);
			
			foreach(HTMLElementShadow child in s.Children)
			{
				AddCrossoverCandidates(child, ref candidates);
			}
		}
	}
}
