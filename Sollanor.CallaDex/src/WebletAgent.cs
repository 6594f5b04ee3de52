/*
 * A base weblet agent: Work runs against Location and fills Result, signalling success or failure
 * through the WebletComplete and WebletError events, which are raised only when they have
 * subscribers.
 */
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class WebletAgent
	{
		public delegate void WebletEventHandler();
		
		private object loc;

		public WebletCollection Result;

		public WebletAgent()
		{
			Result = new WebletCollection();
			WaitForParent = true;
		}

		public object Location
		{
			get 
			{
				return loc;
			}
			set
			{
				loc = value;
			}
		}
		/// <summary>
		/// The default Work does nothing but report completion and return true.
		/// </summary>
		public virtual bool Work()
		{
			OnComplete();
			return true;
		}

		public event WebletEventHandler WebletComplete;
		public event WebletEventHandler WebletError;
		public bool WaitForParent;

		protected void OnComplete()
		{
			if(WebletComplete != null)
			{
				WebletComplete();
			}
		}

		protected void OnError()
		{
			if(WebletError != null)
			{
				WebletError();
			}
		}
	}
}
