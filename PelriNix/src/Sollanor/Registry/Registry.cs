/*
 * Loads and saves a subclass's settings in a per-user registry key by reflection. Every instance
 * field or property, public or not, that carries RegistryAttribute maps to the registry value that
 * the attribute names. The key is HKCU\software\company\product, which is opened but never
 * created, or it is passed in ready-made; the two-argument constructor opens it writable. Load
 * fills the tagged members from the key, using each attribute's default when the value is absent,
 * and Save writes their current values back.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Sollanor.Registry
{
	public class Registry
	{
		RegistryKey key;
		public Registry(string company, string product)
		{
			key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("software\\" + company + "\\" + product, true);
		}

		public Registry(string company, string product, bool bWritable)
		{
			key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("software\\" + company + "\\" + product, bWritable);
		}		
		
		public Registry(RegistryKey key)
		{
			this.key = key;
		}
		
		public void Load()
		{
			//Hantera privata med.
			FieldInfo[] fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo fi in fields)
			{
				RegistryAttribute[] registryAttribArray = (RegistryAttribute[])fi.GetCustomAttributes(typeof(RegistryAttribute), true);
				foreach (RegistryAttribute registryAttrib in registryAttribArray)
				{
					// Bool fields go through ToString and Boolean.Parse because the registry keeps
					// a saved bool as text: saving true stores "True", which parses back to true.
					if (fi.FieldType == typeof(bool))
						fi.SetValue(this, Boolean.Parse(key.GetValue(registryAttrib.Name, registryAttrib.DefaultValue).ToString()));
					else
						fi.SetValue(this, key.GetValue(registryAttrib.Name, registryAttrib.DefaultValue));
				}
			}


			PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo pi in properties)
			{
				RegistryAttribute[] registryAttribArray = (RegistryAttribute[])pi.GetCustomAttributes(typeof(RegistryAttribute), true);
				foreach (RegistryAttribute registryAttrib in registryAttribArray)
				{
					// Properties get the raw stored object, with no conversion.
					pi.SetValue(this, key.GetValue(registryAttrib.Name, registryAttrib.DefaultValue), null);
				}
			}
		}

		public void Save()
		{
			//Hantera privata med.
			FieldInfo[] fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo fi in fields)
			{
				RegistryAttribute[] registryAttribArray = (RegistryAttribute[])fi.GetCustomAttributes(typeof(RegistryAttribute), true);
				foreach (RegistryAttribute registryAttrib in registryAttribArray)
				{
					key.SetValue(registryAttrib.Name, fi.GetValue(this));
				}
			}


			PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo pi in properties)
			{
				RegistryAttribute[] registryAttribArray = (RegistryAttribute[])pi.GetCustomAttributes(typeof(RegistryAttribute), true);
				foreach (RegistryAttribute registryAttrib in registryAttribArray)
				{
					key.SetValue(registryAttrib.Name, pi.GetValue(this, null));
				}
			}
		}
	}

	/// <summary>
	/// Name is the registry value name; Load uses DefaultValue when that value does not exist.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class RegistryAttribute : Attribute
	{
		public string Name;
		public object DefaultValue;
		public RegistryAttribute(string name, object defaultValue)
		{
			this.Name = name;
			this.DefaultValue = defaultValue;
		}
	}

}
