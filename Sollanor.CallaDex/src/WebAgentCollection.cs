/*
 * Runs web agents one after another on a shared browser: each added agent's Acted event calls
 * Next, which starts the following agent, so Browser must be set before Act.
 */
using System;

namespace Sollanor.CallaDex
{
	public class WebAgentCollection
	{
		private CallaDexExplorer m_browser;
		private System.Collections.ArrayList m_set = new System.Collections.ArrayList();

		private int position;

		~WebAgentCollection()
		{
			Clear();
		}

		public CallaDexExplorer Browser
		{
			get
			{
				return m_browser;
			}
			set
			{
				m_browser = value;
			}
		}


		public void Add(IWebAgent agent)
		{
			m_set.Add(agent);
			agent.Acted += new Acted(this.Next);
		}

		public void Remove(IWebAgent agent)
		{
			m_set.Remove(agent);
			agent.Acted -= new Acted(this.Next);
		}

		public int Count
		{
			get
			{
				return m_set.Count;
			}
		}

		public void Clear()
		{
			foreach(object current in m_set)
			{
				(current as IWebAgent).Acted -= new Acted(this.Next);
			}
			m_set.Clear();
		}

		public IWebAgent this[int index]  
		{
			get
			{
				return ((IWebAgent)(m_set[index]));
			}
		}

		public void Act()
		{
			position = 0;
			Next();
		}

		private void Next()
		{
			if(position < this.Count)
			{
				// Position advances before Act runs, so an agent that raises Acted synchronously,
				// such as EnterText, starts the next one correctly; for example, Navigate,
				// EnterText and PushButton run in that order.
				this[position++].Act(this.Browser);
			}
		}
	}
}
