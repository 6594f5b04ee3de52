using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Issues 6 and 12: the tray menu's Running and Alerts and the published object's ShowView, in
	/// this process on the test settings.
	/// </summary>
	[Collection("InfoletNews settings")]
	public class TrayMenuTests
	{
		static T Field<T>(Form1 form, string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		// As Main starts it: holding the startup mutex, which loading the form releases.
		static Form1 Start()
		{
			typeof(Form1).GetField("startupMutex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Mutex(true));
			Form1 form = new Form1();
			form.Show();
			return form;
		}

		static Color IconColor(Form1 form)
		{
			return Field<NotifyIcon>(form, "trayIcon").Icon.ToBitmap().GetPixel(8, 8);
		}

		[Fact]
		public void RunningSwitchesIconAndSettingAndHoldsAcrossRestart()
		{
			Form1 form = Start();
			Assert.Equal(Color.FromArgb(0, 160, 0), IconColor(form));
			Field<MenuItem>(form, "menuItemRunning").PerformClick();
			Assert.Equal(Color.FromArgb(128, 128, 128), IconColor(form));
			form.Close();
			InfoletNews.Options.Load();
			Assert.False(InfoletNews.Options.IsRunning);

			form = Start();
			Assert.False(Field<MenuItem>(form, "menuItemRunning").Checked);
			Assert.Equal(Color.FromArgb(128, 128, 128), IconColor(form));
			Field<MenuItem>(form, "menuItemRunning").PerformClick();
			form.Close();
			InfoletNews.Options.Load();
			Assert.True(InfoletNews.Options.IsRunning);
		}

		[Fact]
		public void AlertsSwitchesTheSetting()
		{
			Form1 form = Start();
			try
			{
				Field<MenuItem>(form, "menuItemAlerts").PerformClick();
				InfoletNews.Options.Load();
				Assert.False(InfoletNews.Options.ShowAlerts);
				Field<MenuItem>(form, "menuItemAlerts").PerformClick();
				InfoletNews.Options.Load();
				Assert.True(InfoletNews.Options.ShowAlerts);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void ShowViewThroughTheServerOpensTheClassicWindow()
		{
			string positions = InfoletNews.Options.windowPositions;
			string agents = InfoletNews.Options.windowAgents;
			Form1 form = Start();
			try
			{
				Field<InfoletNewsServer>(form, "server").ShowView();
				typeof(Form1).GetMethod("timerShowInfoletsView_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
				InfoletsView view = null;
				foreach (Form open in Application.OpenForms)
					if (open is InfoletsView)
						view = (InfoletsView)open;
				Assert.NotNull(view);
				view.Close();
			}
			finally
			{
				form.Close();
				// The window keeps its place and agent in the settings.
				InfoletNews.Options.windowPositions = positions;
				InfoletNews.Options.windowAgents = agents;
				InfoletNews.Options.Save();
				InfoletNews.Options.WindowPositions.WindowPositions = positions;
				InfoletNews.Options.WindowAgents.WindowAgents = agents;
			}
		}
	}

	/// <summary>
	/// Issues 6 and 12: the tray program started as the README starts it, after the installer
	/// stand-in, with a home folder and so settings (~/.mono/registry) of its own.
	/// </summary>
	public class TrayProcessTests : IDisposable
	{
		readonly string home = Path.Combine(Path.GetTempPath(), "InfoletNewsHome" + Guid.NewGuid().ToString("N"));
		readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
		readonly int port;

		public TrayProcessTests()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Run("Installer.exe", "\"" + dir + "\" \"" + Path.Combine(home, "data") + "\" 127.0.0.1:1 " + port).WaitForExit();
		}

		public void Dispose()
		{
			Directory.Delete(home, true);
		}

		Process Run(string exe, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, exe) + "\" " + args);
			info.UseShellExecute = false;
			info.EnvironmentVariables["HOME"] = home;
			return Process.Start(info);
		}

		bool Answers()
		{
			try
			{
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		InfoletNewsServer Server()
		{
			return (InfoletNewsServer)Activator.GetObject(typeof(InfoletNewsServer), "tcp://127.0.0.1:" + port + "/InfoletNews");
		}

		[Fact]
		public void StartsOnceAndExitsWhenAskedThroughItsServer()
		{
			Process first = Run("InfoletNews.exe", "");
			try
			{
				for (int i = 0; i < 600 && !Answers(); i++)
					Thread.Sleep(100);
				Assert.True(Answers());
				Process second = Run("InfoletNews.exe", "");
				Assert.True(second.WaitForExit(30000));
				Assert.False(first.HasExited);
				Server().Exit();
				Assert.True(first.WaitForExit(30000));
			}
			finally
			{
				if (!first.HasExited)
					first.Kill();
			}
		}

		[Fact]
		public void ReportsInsteadOfEndingWhenTheDatabaseCannotBeMade()
		{
			// The database folder is a file: the seed database cannot be copied to the database path.
			Directory.Delete(Path.Combine(home, "data"), true);
			File.WriteAllText(Path.Combine(home, "data"), "");
			Process tray = Run("InfoletNews.exe", "");
			try
			{
				// The modal ErrorReportForm holds the process; the tray program never publishes itself.
				Assert.False(tray.WaitForExit(10000));
				Assert.False(Answers());
			}
			finally
			{
				tray.Kill();
			}
		}
	}
}
