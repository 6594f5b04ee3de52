using System;
using System.Collections;

namespace BribeNia
{
	/// <summary>
	/// Agents found by InfoletNews.FindAgentsUsingSource.
	/// </summary>
	public class AgentRefCollection : CollectionBase
	{
		public void Add(Agent agent)
		{
			InnerList.Add(agent);
		}
	}
}
