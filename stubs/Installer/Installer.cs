// Stand-in for the Windows installer of InfoletNews: writes the settings the installer writes into
// HKEY_CURRENT_USER\Software\Zalromex\DrameMex (Mono keeps them under ~/.mono/registry) and puts
// the seed databases DrameMex_en.mdb / DrameMex_se.mdb beside the database, from which
// DrameMex.Settings.DatabasePath makes the database when it is missing.
// Use: mono Installer.exe INSTALLDIR DATADIR SERVERS [REMOTINGPORT [PUSHSERVER]]
// (SERVERS: host:port of the stand-in servers, stubs/Servers, for LicenseServer, NewsletterServer and PushServer;
// PUSHSERVER, host:port of their https, for PushServer instead)
using System;
using System.IO;
using Microsoft.Win32;

class Installer
{
	static void Main(string[] args)
	{
		string installPath = Path.GetFullPath(args[0]);
		string dataPath = Path.GetFullPath(args[1]);
		Directory.CreateDirectory(dataPath);
		foreach (string seed in new string[] { "DrameMex_en.mdb", "DrameMex_se.mdb" })
			File.Copy(Path.Combine(installPath, seed), Path.Combine(dataPath, seed), true);

		RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Zalromex\\DrameMex");
		key.SetValue("InstallPath", installPath);
		key.SetValue("DatabasePath", Path.Combine(dataPath, "DrameMex.mdb"));
		key.SetValue("LicenseServer", args[2]);
		key.SetValue("NewsletterServer", args[2]);
		key.SetValue("PushServer", args.Length > 4 ? args[4] : args[2]);
		if (args.Length > 3)
			key.SetValue("RemotingPort", int.Parse(args[3]));
		key.Close();
	}
}
