/*
 * Tests the registry-backed settings classes under HKCU\Software\InfoletNewsTests, which Dispose
 * deletes with all its subkeys after each test, and InstanceControl's count of processes by a name
 * pattern. A Registry subclass gives defaults through attributes on fields and on a property.
 * RegistryStored is read and written by name through typed getters and an indexer. Each test
 * writes with one instance and reads back with a fresh one.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using PelriNix;
using Sollanor.Registry;
using Sollanor.WinForms;
using Xunit;

namespace Tests
{
	public class RegistryTests : IDisposable
	{
		const string Company = "InfoletNewsTests";

		/// <summary>
		/// The defaults come as a string for the bool and an int for the int, so Load has to turn
		/// "False" into false.
		/// </summary>
		class Settings : Sollanor.Registry.Registry
		{
			public Settings(string product) : base(Company, product) { }
			[Registry("Flag", "False")] public bool Flag;
			[Registry("Count", 3)] public int Count;
			[Registry("Name", "none")] public string Name;
			[Registry("Title", "untitled")] public string Title { get; set; }
		}

		public void Dispose()
		{
			// Passing false means no exception when a test created no key.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Company, false);
		}

		[Fact]
		public void RegistryLoadsDefaultsAndSavesFieldsAndProperties()
		{
			// The product key exists but is empty, so Load finds no values and every member falls
			// back to its default.
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\" + Company + @"\Reg").Close();
			Settings settings = new Settings("Reg");
			settings.Load();
			Assert.False(settings.Flag);
			Assert.Equal(3, settings.Count);
			Assert.Equal("none", settings.Name);
			Assert.Equal("untitled", settings.Title);

			settings.Flag = true;
			settings.Count = 42;
			settings.Name = "agent";
			settings.Title = "news";
			settings.Save();

			// A second object reads only what Save wrote, not the first object's memory.
			Settings again = new Settings("Reg");
			again.Load();
			Assert.True(again.Flag);
			Assert.Equal(42, again.Count);
			Assert.Equal("agent", again.Name);
			Assert.Equal("news", again.Title);
		}

		[Fact]
		public void RegistryStoredCreatesKeyAndKeepsTypes()
		{
			// On names not yet written, GetString and GetBoolean return the default passed in.
			RegistryStored stored = new RegistryStored(Company, "Stored");
			Assert.Equal("x", stored.GetString("S", "x"));
			Assert.True(stored.GetBoolean("B", true));
			stored.SetString("S", "value");
			stored.SetInteger("I", 7);
			stored.SetBoolean("B", false);
			stored["O"] = 5;

			RegistryStored again = new RegistryStored(Company, "Stored");
			Assert.Equal("value", again.GetString("S", "x"));
			Assert.Equal(7, again.GetInteger("I", 0));
			Assert.False(again.GetBoolean("B", true));
			Assert.Equal(5, again["O"]);
			// "S" holds a string, and GetInteger does not convert it: reading it as an integer
			// throws InvalidCastException.
			Assert.Throws<InvalidCastException>(() => again.GetInteger("S", 0));
		}

		[Fact]
		public void InstanceCountMatchesProcessNamesByPattern()
		{
			string name = Process.GetCurrentProcess().ProcessName;
			// The pattern is a regular expression on process names; anchoring and escaping make it
			// match exactly this process's name, which counts at least once.
			Assert.True(InstanceControl.GetInstanceCount("^" + Regex.Escape(name) + "$") >= 1);
			Assert.Equal(0, InstanceControl.GetInstanceCount("^no-such-process-name-here$"));
		}
	}
}
