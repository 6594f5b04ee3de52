using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Sollanor.Licensing;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The stand-in servers (stubs/Servers) on a free port of 127.0.0.1, writing into a temp folder of their own.
	/// </summary>
	public class StandInServers : IDisposable
	{
		public readonly string Host;
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N"));
		private readonly Servers.Server server;

		public StandInServers()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			server = new Servers.Server(port, Folder);
			Host = "127.0.0.1:" + port;
		}

		public void Dispose()
		{
			server.Stop();
			Directory.Delete(Folder, true);
		}
	}

	[Collection("InfoletNews settings")]
	public class LicensingTests : IDisposable
	{
		StandInServers servers = new StandInServers();

		public void Dispose()
		{
			servers.Dispose();
		}

		[Fact]
		public void TypedKeyIsStoredForThisMachineButNotValid()
		{
			ClientLicense.ClearLicenseFromRegistry();
			Assert.ThrowsAny<Exception>(() => ClientLicense.TimeToCheckLicense);
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			ClientLicense lic = ClientLicense.LoadFromRegistry();
			Assert.Equal("KEY-TYPED-BY-USER", lic.LicenseKey);
			Assert.NotEmpty(lic.MacAddress);
			Assert.Equal(ClientLicense.GetMacAddress(0), lic.MacAddress);
			Assert.True(ClientLicense.LicenseExpired);
			Assert.Equal(0, ClientLicense.LicenseDaysLeft);
			Assert.True(ClientLicense.TimeToCheckLicense);
		}

		[Fact]
		public void LicenceServerRefusesUpdate()
		{
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			Assert.False(ClientLicense.UpdateAgainstServer20041211(servers.Host));
			Assert.True(ClientLicense.LicenseExpired);
		}

		[Fact]
		public void LicenceServerRefusesCheck()
		{
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			Assert.False(ClientLicense.CheckAgainstServerOLD(servers.Host));
			Assert.False(ClientLicense.LoadFromRegistry().Valid);
		}

		[Fact]
		public void LicenceOfAnotherMachineFailsCheck()
		{
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			ClientLicense lic = ClientLicense.LoadFromRegistry();
			lic.MacAddress = "00:00:00:00:00:01";
			lic.SaveToRegistry();
			Assert.False(ClientLicense.CheckAgainstServerOLD("127.0.0.1:1"));
		}
	}
}
