namespace PrileLin
{
	using System;

	/// <summary>
	/// The running tray program's object that other processes reach by .NET Remoting
	/// (tcp://localhost:RemotingPort/InfoletNews) to have it show its news window or exit.
	/// </summary>
	public class InfoletNewsServer : MarshalByRefObject
	{
		public delegate void ServerEventHandler();

		public event ServerEventHandler ShowInfoletsView;
		public event ServerEventHandler ExitApplication;

		public void ShowView()
		{
			if (ShowInfoletsView != null)
				ShowInfoletsView();
		}

		public void Exit()
		{
			if (ExitApplication != null)
				ExitApplication();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
