using System.IO;
using System.Security.Cryptography;
using Sollanor.Registry;
using System.Security.AccessControl;
using System.Globalization;
using System;

namespace BribeNia
{
	public class LicenseInfo : Registry
	{
		public const int NumberOfDemoDays = 180;
		public string ErrorText = "";
		public DateTime LastTime;
		public DateTime ValidUntil;
		public long Checksum;
		[RegistryAttribute("LicenseKey2","")]
		string RegistryLicenseKey ="";
		#region Constr..
		public LicenseInfo() : base(InfoletNews.System.CompanyName,InfoletNews.System.ApplicationName)
		{
			Load();
		}
		#endregion
		#region Logg
		void Logg(string text)
		{
			ErrorText = ErrorText +Now.ToString()+"\t"+text+"\n";
		}
		#endregion
		#region Valid
		public bool Valid
		{
			get
			{
				ErrorText="";
				Logg("License key = "+RegistryLicenseKey+" ("+RegistryLicenseKey.Length+")");
				// On first run a trial key is created and saved, and the checks below then run on
				// it.
				if (RegistryLicenseKey == "")
				{
					string time = Now.ToString("yyMMddHHmmss");
					string time2 = Now.AddDays(NumberOfDemoDays).ToString("yyMMdd");
					string key = time+time2;
					key=key + GetChecksum(key).ToString("X4");
					RegistryLicenseKey = key;
					Save();
					Logg("New license key generated.");
				}

				// A database write stamp more than one day ahead of the current clock fails the
				// check; the day allows some clock drift.
				if (GetTime3() > Now.AddDays(1))
				{
					Logg("Clock manipulated!");
					return false;
				}
				string key2 = RegistryLicenseKey; 
				DateTime.ParseExact(key2.Substring(0,12),"yyMMddHHmmss",CultureInfo.CurrentCulture);
				DateTime t11 = DateTime.ParseExact(key2.Substring(12,6),"yyMMdd",CultureInfo.CurrentCulture);
				// Key layout is 12 digits of issue time (yyMMddHHmmss), 6 digits of expiry date
				// (yyMMdd), then 4 hex digits of the checksum of the first 18 characters, 22
				// characters in all.
				ushort check = Convert.ToUInt16(key2.Substring(18,4),16);
				if (check != GetChecksum(key2.Substring(0,18)) )
				{
					Logg("License key manipulated!");
					return false;
				}

				// The expiry date parses as midnight, so the license ends as that day begins.
				if (Now > t11)
				{
					Logg("License out of date!");
					return false;
				}
				Logg("Ok!");
				return true;
			}
		}

		private DateTime Now { get {
									   return DateTime.Now;
		 }}

		#endregion
		#region GetChecksum
		ushort GetChecksum(string str)
		{
			ushort sum =0;
			// The ushort sum wraps modulo 65536. For example, "AB" gives 65+66 = 131, written as
			// "0083".
			foreach (char c in str.ToCharArray())
				sum+=c;
			return sum;
		}
		#endregion
		#region GetTime1-4,GetSize1
		DateTime GetTime1()
		{
			FileInfo i = new FileInfo(InfoletNews.Options.DatabasePath );
			Logg("Time1 = "+i.CreationTime );
			return i.CreationTime ;
		}
		DateTime GetTime2()
		{
			FileInfo i = new FileInfo(InfoletNews.Options.InstallPath + "\\"+InfoletNews.System.ApplicationName+".exe" );
			Logg("Time2 = "+i.CreationTime );
			return i.CreationTime ;
		}
		DateTime GetTime3()
		{
			FileInfo i = new FileInfo(InfoletNews.Options.DatabasePath);
			Logg("Time3 = "+i.LastWriteTime );
			return i.LastWriteTime ;
		}
		DateTime GetTime4()
		{
			FileInfo i = new FileInfo(InfoletNews.Options.InstallPath+ "\\"+InfoletNews.System.ApplicationName+".exe");
			Logg("Time4 = "+i.LastWriteTime );
			return i.LastWriteTime ;
		}
		long GetSize1()
		{
			FileInfo i = new FileInfo(InfoletNews.Options.InstallPath + "\\"+InfoletNews.System.ApplicationName+".exe");
			Logg("Size1 = "+i.Length );
			return i.Length ;
		}
		#endregion
	}
}
