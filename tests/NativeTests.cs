using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sollanor.WinForms;
using Xunit;

namespace Tests
{
	public class NativeTests
	{
		// Runs the commands in a shell that waits for them, so that they are no children of this process (as a
		// second start of a program finds the first) and the shell reaps them.
		static Process Start(string commands)
		{
			Process shell = Process.Start("sh", "-c \"" + commands + " wait\"");
			Thread.Sleep(300);
			return shell;
		}

		[Fact]
		public void InstanceControlCountsOnlyThisUsersProcesses()
		{
			string name = "ic" + Process.GetCurrentProcess().Id;
			string dir = Path.Combine(Path.GetTempPath(), name);
			string path = Path.Combine(dir, name);
			Directory.CreateDirectory(dir);
			File.Copy("/bin/sleep", path, true);
			Process first = Start(path + " 30 & setpriv --reuid=65534 --regid=65534 --clear-groups " + path + " 30 &");
			Process second = null;
			try
			{
				InstanceControl control = new InstanceControl(name);
				Assert.Equal(2, Process.GetProcessesByName(name).Length);
				Assert.Equal(1, control.GetInstancesExistSameUser());
				second = Start(path + " 30 &");
				Assert.Equal(2, control.GetInstancesExistSameUser());
			}
			finally
			{
				foreach (Process p in Process.GetProcessesByName(name))
					p.Kill();
				first.WaitForExit();
				if (second != null)
					second.WaitForExit();
				Directory.Delete(dir, true);
			}
		}
	}
}
