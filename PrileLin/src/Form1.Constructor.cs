/*
 * Picks the database location from the options and publishes an InfoletNewsServer so that other
 * processes can reach this instance.
 */
namespace PrileLin
{
	using System;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;
	using BribeNia;

	public partial class Form1
	{
		private InfoletNewsServer server;

		public Form1()
		{
			InitializeComponent();

			// A non-empty connection string takes precedence over DatabasePath, and
			// bConnectionString records which of the two databasePath holds.
			bConnectionString = InfoletNews.Options.ConnectionString != "";
			if (bConnectionString)
				databasePath = InfoletNews.Options.ConnectionString;
			else
				databasePath = InfoletNews.Options.DatabasePath;

			server = new InfoletNewsServer();
			server.ShowInfoletsView += new InfoletNewsServer.ServerEventHandler(server_ShowInfoletsView);
			server.ExitApplication += new InfoletNewsServer.ServerEventHandler(server_ExitApplication);
			// A RemotingPort of 0 leaves the server unpublished; its events still work within the
			// process.
			if (InfoletNews.Options.RemotingPort != 0)
			{
				ChannelServices.RegisterChannel(new TcpChannel(InfoletNews.Options.RemotingPort), false);
				RemotingServices.Marshal(server, "InfoletNews");
			}

			UpdateIEs();
		}
	}
}
