using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Issues 6 and 12: the tray menu's Running and Alerts, the tray text and the published object's
	/// ShowView, in this process on the test settings.
	/// </summary>
	[Collection("InfoletNews settings")]
	public class TrayMenuTests
	{
		static T Field<T>(Form1 form, string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		// As Main starts it: holding the startup mutex, which loading the form releases.
		internal static Form1 Start()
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

		// Moving over the icon: how long ago the last update was; with left Ctrl held, the source being read.
		[Fact]
		public void TrayTextSaysHowLongAgoTheLastUpdateWasOrWithCtrlTheSourceBeingRead()
		{
			Form1 form = Start();
			MethodInfo move = typeof(Form1).GetMethod("trayIcon_MouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
			object[] args = { null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0) };
			try
			{
				Field<SimpleAlgorithmForm>(form, "calladex").LastUpdated = DateTime.Now.AddHours(-3);
				Field<SimpleAlgorithmForm>(form, "calladex").currentRule = "Quokka feed";
				move.Invoke(form, args);
				Assert.Equal("InfoletNews (updated 3 hours ago)", Field<NotifyIcon>(form, "trayIcon").Text);
				Process.Start("xdotool", "keydown Control_L").WaitForExit();
				try
				{
					move.Invoke(form, args);
					Assert.Equal("Quokka feed", Field<NotifyIcon>(form, "trayIcon").Text);
					// The tray text takes 63 characters at most.
					Field<SimpleAlgorithmForm>(form, "calladex").currentRule = new string('q', 70);
					move.Invoke(form, args);
				}
				finally
				{
					Process.Start("xdotool", "keyup Control_L").WaitForExit();
				}
				Assert.Equal(new string('q', 63), Field<NotifyIcon>(form, "trayIcon").Text);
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
	/// stand-in, with a home folder and so settings (~/.mono/registry) of its own, in a process
	/// namespace of its own, where no tray program running elsewhere on the machine counts.
	/// </summary>
	public class TrayProcessTests : IDisposable
	{
		readonly string home = Path.Combine(Path.GetTempPath(), "InfoletNewsHome" + Guid.NewGuid().ToString("N"));
		readonly int port;

		public TrayProcessTests()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Run("mono Installer.exe . '" + Path.Combine(home, "data") + "' 127.0.0.1:1 " + port).WaitForExit();
		}

		public void Dispose()
		{
			Directory.Delete(home, true);
		}

		Process Run(string commands)
		{
			ProcessStartInfo info = new ProcessStartInfo("unshare", "--pid --fork --kill-child --mount-proc sh -c \"" + commands + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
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

		[Fact]
		public void StartsOnceAndExitsWhenAskedThroughItsServer()
		{
			// The second start follows a line on the input and prints its exit code.
			Process tray = Run("mono InfoletNews.exe & read go; mono InfoletNews.exe; echo $?; wait");
			try
			{
				for (int i = 0; i < 600 && !Answers(); i++)
					Thread.Sleep(100);
				Assert.True(Answers());
				tray.StandardInput.WriteLine();
				Task<string> second = tray.StandardOutput.ReadLineAsync();
				Assert.True(second.Wait(30000));
				Assert.Equal("0", second.Result);
				Assert.False(tray.HasExited);

				((InfoletNewsServer)Activator.GetObject(typeof(InfoletNewsServer), "tcp://127.0.0.1:" + port + "/InfoletNews")).Exit();
				Assert.True(tray.WaitForExit(30000));
			}
			finally
			{
				if (!tray.HasExited)
					tray.Kill();
			}
		}

		[Fact]
		public void ReportsInsteadOfEndingWhenTheDatabaseCannotBeMade()
		{
			// The database folder is a file: the seed database cannot be copied to the database path.
			Directory.Delete(Path.Combine(home, "data"), true);
			File.WriteAllText(Path.Combine(home, "data"), "");
			Process tray = Run("mono InfoletNews.exe");
			try
			{
				// The modal ErrorReportForm, found by its title on the display, holds the process; the tray program never publishes itself.
				Assert.True(Process.Start("xdotool", "search --sync --name \"^InfoletNews - error report$\"").WaitForExit(30000));
				Assert.False(tray.HasExited);
				Assert.False(Answers());
			}
			finally
			{
				tray.Kill();
			}
		}
	}
}
