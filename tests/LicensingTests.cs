/*
 * StandInServers picks two free loopback ports and makes a self-signed certificate for the second
 * with makecert. It writes that certificate in PEM form under a numbered name in Mono's trust
 * folder, and only then starts Servers.Server on both ports. Dispose stops the server and deletes
 * every file it made. LicensingTests builds a new StandInServers for each test and drives
 * ClientLicense through the registry and the licence server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Sollanor.Licensing;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The stand-in servers (stubs/Servers) on a free port of 127.0.0.1, writing into a temp folder of their own, and
	/// with https on another (TlsHost), its certificate made by makecert and trusted by this user (Mono's BTLS store).
	/// </summary>
	public class StandInServers : IDisposable
	{
		public readonly string Host, TlsHost;
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N"));
		private readonly Servers.Server server;
		private readonly string certificate, trust;

		public StandInServers()
		{
			// Port 0 lets the system pick a free port; the listeners stop right away so that
			// Servers.Server can bind the same ports.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0), freeTls = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			freeTls.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port, tlsPort = ((IPEndPoint)freeTls.LocalEndpoint).Port;
			free.Stop();
			freeTls.Stop();
			string mono = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono");
			Directory.CreateDirectory(Path.Combine(mono, "httplistener"));
			Directory.CreateDirectory(Path.Combine(mono, "new-certs/Trust"));
			// The files are named after the TLS port, the name Mono's HttpListener uses to look up
			// a port's certificate and key in this folder.
			certificate = Path.Combine(mono, "httplistener/" + tlsPort);
			// WaitForExit makes sure both files exist before the .cer is read below.
			Process.Start("makecert", "-r -n CN=127.0.0.1 -sv " + certificate + ".pvk " + certificate + ".cer").WaitForExit();
			// 88d0bdcb: OpenSSL's hash of the subject CN=127.0.0.1, the name BTLS looks the certificate up by.
			int n = 0;
			// Takes the first free suffix, so if .0 already exists the file becomes .1, and
			// Dispose deletes only the file this instance wrote.
			while (File.Exists(trust = Path.Combine(mono, "new-certs/Trust/88d0bdcb." + n)))
				n++;
			// The DER bytes of the .cer become PEM: base64 with line breaks between the BEGIN and
			// END lines.
			File.WriteAllText(trust, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(File.ReadAllBytes(certificate + ".cer"), Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
			server = new Servers.Server(port, Folder, tlsPort);
			Host = "127.0.0.1:" + port;
			TlsHost = "127.0.0.1:" + tlsPort;
		}

		public void Dispose()
		{
			server.Stop();
			Directory.Delete(Folder, true);
			File.Delete(trust);
			File.Delete(certificate + ".cer");
			File.Delete(certificate + ".pvk");
		}
	}

	/// <summary>
	/// xUnit never runs tests of one collection in parallel, and these tests share the stored
	/// licence and settings.
	/// </summary>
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
			// With no licence stored, reading TimeToCheckLicense throws.
			ClientLicense.ClearLicenseFromRegistry();
			Assert.ThrowsAny<Exception>(() => ClientLicense.TimeToCheckLicense);
			ClientLicense.SetLicense("KEY-TYPED-BY-USER");
			ClientLicense lic = ClientLicense.LoadFromRegistry();
			Assert.Equal("KEY-TYPED-BY-USER", lic.LicenseKey);
			Assert.NotEmpty(lic.MacAddress);
			Assert.Equal(ClientLicense.GetMacAddress(0), lic.MacAddress);
			// An unchecked key counts as expired, with 0 days left, and as due for a check.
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
			// Storing a different MAC address makes the saved licence belong to another machine;
			// the address given to the check is not servers.Host.
			lic.MacAddress = "00:00:00:00:00:01";
			lic.SaveToRegistry();
			Assert.False(ClientLicense.CheckAgainstServerOLD("127.0.0.1:1"));
		}
	}
}
