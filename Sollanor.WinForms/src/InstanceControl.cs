/*
 * Counts running processes of one program to tell whether other copies of it are running, either
 * overall or for the current Windows user. The instance methods share the process name given to
 * the constructor and look it up through a name search that also picks up Mono-hosted programs by
 * their command line. The per-user count reads each match's owner from its access token and
 * compares it with the caller's identity. A static method counts all processes whose names match a
 * regular expression.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Sollanor.WinForms
{
    public class InstanceControl
    {
        /// <summary>
        /// Name without extension, compared with Process.ProcessName and with the .exe file name
        /// found in Mono command lines.
        /// </summary>
        string stProcName;

        [DllImport("Advapi32.dll", SetLastError = true)]
        static extern int OpenProcessToken(IntPtr ProcessHandle, TOKEN_ACCESS DesiredAccess, out IntPtr TokenHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hHandle);

        [Flags]
        private enum TOKEN_ACCESS : uint
        {
            TOKEN_QUERY = 0x00000008
        }

        public string GetProcessOwner(Process process)
        {
            string stOwner = "";
            try
            {
                IntPtr tokenHandle = IntPtr.Zero;
                // OpenProcessToken returns zero on failure; the throw is caught below, so the
                // caller gets the initial owner value.
                if (0 == OpenProcessToken(process.Handle, TOKEN_ACCESS.TOKEN_QUERY, out tokenHandle))
                    throw new ApplicationException("Can't open process token for: " + process.ProcessName);
                WindowsIdentity identity = new WindowsIdentity(tokenHandle);
                stOwner = identity.Name;
                CloseHandle(tokenHandle);
            }
            catch (Exception)
            {
            }
            return stOwner;
        }

        // Mono names the process of a managed program after the runtime (mono-sgen) but for the calling
        // process; such a process counts by the program its command line runs.
        static Process[] GetProcessesByName(string name)
        {
            ArrayList processes = new ArrayList(Process.GetProcessesByName(name));
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    // /proc/<pid>/cmdline holds NUL-separated arguments; only the first one ending
                    // in .exe is checked, and the break stops there whether it matches or not, so
                    // later arguments are ignored.
                    if (p.ProcessName.StartsWith("mono"))
                        foreach (string arg in File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0'))
                            if (arg.EndsWith(".exe"))
                            {
                                if (Path.GetFileNameWithoutExtension(arg) == name)
                                    processes.Add(p);
                                break;
                            }
                }
                catch (Exception)
                {
                }
            }
            return (Process[])processes.ToArray(typeof(Process));
        }

        public InstanceControl(String ProcName)
        {
            stProcName = ProcName;
        }

        public bool IsAnyInstanceExist()
        {
            Process[] processes = GetProcessesByName(stProcName);
            // A count of one is read as the calling process alone; zero or two and more give true,
            // so a second copy (count 2) makes this true.
            if (processes.Length != 1)
            {
                return true;
            }
            return false;
        }

        public bool IsAnyInstanceExistSameUser()
        {
            int nInstance = GetInstancesExistSameUser();
            // Same rule as IsAnyInstanceExist, applied to the count of same-user processes.
            if (nInstance != 1)
            {
                return true;
            }
            return false;
        }

        public int GetInstancesExistSameUser()
        {
            Process[] processes = GetProcessesByName(stProcName);
            int nInstances = processes.Length;
            // The caller's account name, in the same form as the owner names read from process
            // tokens.
            string stCurrentThreadUser = WindowsIdentity.GetCurrent().Name;
            foreach (Process p in processes)
            {
                string processUser = GetProcessOwner(p);
                // A process whose owner cannot be read does not match and is subtracted too; for
                // example, three matches with one owned by another user leave 2.
                if (processUser != stCurrentThreadUser)
                {
                    nInstances--;
                }
            }
            return nInstances;
        }

        public static int GetInstanceCount(String pattern)
        {
            Process[] processes = Process.GetProcesses();
            int nCounter = 0;
            foreach (Process p in processes)
            {
                // The pattern is unanchored, so it matches anywhere in the name; an invalid
                // pattern throws. A process that ends while it is counted has no name and is left out.
                try
                {
                    if (Regex.Match(p.ProcessName, pattern).Success)
                    {
                        nCounter++;
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            return nCounter;
        }
    }
}
