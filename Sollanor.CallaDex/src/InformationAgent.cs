/*
 * A base for agents with a running flag: Start and Stop flip it, throw when it is already in the
 * requested state, and then call the OnStart or OnStop hook.
 */
using System;

namespace Sollanor.CallaDex
{
	public abstract class InformationAgent
	{
		bool bRunning;
		public string Name;

		public InformationAgent()
		{
			bRunning = false;
		}

		public InformationAgent(string name)
		{
			this.bRunning = false;
			this.Name = name;
		}

		~InformationAgent() 
		{
			// An agent still running when it is collected gets stopped, so OnStop runs on the
			// finalizer thread.
			if(Running == true)
			{
				Stop();
			}
		}

		public void Process()
		{
			OnProcess();
		}

		public abstract void OnProcess();

		public void Start()
		{
			if(bRunning == true)
			{
				throw new Exception("Trying to start already running agent!");
			}

			bRunning = true;
			OnStart();
			return;
		}

		public virtual void OnStart()
		{
		}

		public void Stop()
		{
			if(bRunning == false)
			{
				throw new Exception("Trying to stop an already stopped agent!");
			}

			bRunning = false;
			OnStop();
		}

		public virtual void OnStop()
		{
		}

		public bool Running
		{
			get
			{
				return bRunning;
			}
		}
	}
}
