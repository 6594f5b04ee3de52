/*
 * Stores one machine-bound license as a DES-encrypted, hex-encoded string in the application
 * options, and checks or refreshes it against a license web service. EncryptedLicense and the
 * string constructor are the two halves of one semicolon-separated record format; every load and
 * save goes through them. The server methods try several transports in turn and save the returned
 * record. The static ShadowIE field is shared by the polling fallbacks, so a request started by
 * one call is finished by a later call. The timing properties reload the stored license on each
 * read to decide when the next check is due.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using BribeNia;
using System.Xml.Xsl;
using System.Net;
using System.Management;
using System.Text.RegularExpressions;
using Sollanor.Internet;

namespace Sollanor.Licensing
{
	public class ClientLicense
	{
		public string MacAddress;
		internal DateTime ExpiresAt;
		public string LicenseKey;
		internal DateTime LastContactAt;
		/// <summary>
		/// This value marks a timestamp as never set; TimeToCheckLicense compares against it and
		/// replaces it with the current time on first access.
		/// </summary>
		internal DateTime LastCheckedAt	= new DateTime(1968,4,12);
		public bool Valid;

		/// <summary>
		/// Holds an in-flight background request between calls; it is static, so
		/// CheckAgainstServerOLD and UpdateLicenseFallback2 can pick up each other's pending
		/// result.
		/// </summary>
		static ShadowIE shadow;

		internal ClientLicense(string macAddress, DateTime expiresAt, string licenseKey, bool bValid)
		{
			MacAddress = macAddress;
			ExpiresAt = expiresAt;
			LicenseKey = licenseKey;
			LastContactAt = new DateTime(1968,4,12);
			Valid=bValid;
		}

		internal ClientLicense()
		{
			Valid=false;
			GetMacAddress(0);
		}


		/// <summary>
		/// DES needs an 8-byte key, so sKey must be 8 ASCII characters or setting Key throws; the
		/// same bytes serve as the IV. Each output byte becomes two uppercase hex digits, and
		/// padding rounds up to 8-byte blocks: a 5-byte input gives 8 bytes, or 16 hex characters,
		/// and an 8-byte input gives 16 bytes, or 32 characters.
		/// </summary>
		internal static string Encrypt(string pToEncrypt, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//put the string into a byte array
			byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
    
			des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			//create the memory stream for output
			MemoryStream ms = new MemoryStream();
			//create the CryptoStream
			CryptoStream cs = new CryptoStream(ms,des.CreateEncryptor(),CryptoStreamMode.Write);
			//write out encrypted content into MemoryStream
			cs.Write(inputByteArray,0,inputByteArray.Length);
			cs.FlushFinalBlock();
			//Create StringBuilder to hold string

			StringBuilder ret = new StringBuilder();

			foreach(byte b in ms.ToArray())
			{
				ret.AppendFormat("{0:X2}",b);
			}
			return ret.ToString();
		}

		/// <summary>
		/// Reads hex digit pairs back into bytes; an odd trailing character is dropped because
		/// Length/2 truncates. A wrong key or damaged input makes FlushFinalBlock throw a
		/// CryptographicException.
		/// </summary>
		internal static string Decrypt(string pToDecrypt, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//convert pToDecrypt from hex to byte[]
			byte[] inputByteArray = new byte[pToDecrypt.Length / 2];

			int x;
			int i;

			for (x = 0; x < pToDecrypt.Length/2; x++)
			{
				i = (Convert.ToInt32(pToDecrypt.Substring( (x * 2) , 2),16));
				inputByteArray[x] = (byte)(i);
			}
			//take in key and IV
			des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			//streams
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms,des.CreateDecryptor(),CryptoStreamMode.Write);
			//write out the decrpyted data
			cs.Write(inputByteArray,0,inputByteArray.Length);
			cs.FlushFinalBlock();
			//convert back to a string
			StringBuilder ret = new StringBuilder();

			ret.Append(Encoding.UTF8.GetChars(ms.ToArray()));
			return ret.ToString();

		}

		/// <summary>
		/// The key is assembled one character at a time into the same 8 letters that each of the
		/// four wrappers builds, so all stored strings share one key.
		/// </summary>
		internal static string Encrypt(string s)
		{
			string key = "";
			key = key + "C";
			key = key + "H";
			key = key + "A";
			key = key + "N";
			key = key + "G";
			key = key + "E";
			key = key + "M";
			key = key + "E";
			return Encrypt(s, key);
		}
		/// <summary>
		/// Only a failure on s1 is swallowed, leaving s1 as it was; failures on s2 to s4 propagate.
		/// </summary>
		internal static void Encrypt(ref string s1, ref string s2, ref string s3, ref string s4)
		{
			string key = "";
			key = key + "C";
			key = key + "H";
			key = key + "A";
			key = key + "N";
			key = key + "G";
			key = key + "E";
			key = key + "M";
			key = key + "E";
			try{
				s1 = Encrypt(s1, key);
			}
			catch
			{
			}
			s2 = Encrypt(s2, key);
			s3 = Encrypt(s3, key);
			s4 = Encrypt(s4, key);
		}

		internal static string Decrypt(string  s)
		{
			string key = "";
			key = key + "C";
			key = key + "H";
			key = key + "A";
			key = key + "N";
			key = key + "G";
			key = key + "E";
			key = key + "M";
			key = key + "E";
			// An empty input has no padding block to remove, so it is returned as is; the string
			// constructor then fails on the missing fields.
			if(s == "") return "";
			return Decrypt(s, key);
		}

		/// <summary>
		/// Only a failure on s1 is swallowed, leaving s1 unchanged.
		/// </summary>
		internal static void Decrypt(ref string s1, ref string s2, ref string s3, ref string s4)
		{
			string key = "";
			key = key + "C";
			key = key + "H";
			key = key + "A";
			key = key + "N";
			key = key + "G";
			key = key + "E";
			key = key + "M";
			key = key + "E";
			try{
				s1 = Decrypt(s1, key);
			}
			catch
			{
			}
			s2 = Decrypt(s2, key);
			s3 = Decrypt(s3, key);
			s4 = Decrypt(s4, key);
		}
		
		/// <summary>
		/// Field order is mac;expires;key;lastContact;valid;lastChecked, the order EncryptedLicense
		/// writes. A record with fewer than six fields throws IndexOutOfRangeException, and an
		/// unparsable date or flag throws FormatException.
		/// </summary>
		internal ClientLicense(string encryptedLicense)
		{
			string s = Decrypt(encryptedLicense);
			char[] arrAttr = new char[]{';'};
			string[] arrValues = s.Split(arrAttr, 10);
			
			MacAddress					= arrValues[0];
			ExpiresAt					= DateTime.Parse(arrValues[1]);
			LicenseKey					= arrValues[2];
			LastContactAt				= DateTime.Parse(arrValues[3]);
			LastCheckedAt				= DateTime.Parse(arrValues[5]);
			Valid						= bool.Parse(arrValues[4]);
		}

		/// <summary>
		/// The dates are written as "yyyy-MM-dd HH:mm:ss" and the flag as "True" or "False", which
		/// DateTime.Parse and bool.Parse read back in the constructor.
		/// </summary>
		internal string EncryptedLicense
		{
			get
			{
				string sDecrypted = MacAddress			+ ";" +
					ExpiresAt.ToString("yyyy-MM-dd HH:mm:ss")	+ ";" +
					LicenseKey					+ ";" +
					LastContactAt.ToString("yyyy-MM-dd HH:mm:ss")+ ";" +
					Valid.ToString()			+ ";" + 
					LastCheckedAt.ToString("yyyy-MM-dd HH:mm:ss");
				return Encrypt(sDecrypted);
			}
		}

		public string GetHttpLicenseCheckUrl(string server)
		{
			// The hex output holds only 0-9 and A-F, so it goes into the query string without
			// escaping.
			return "http://" + server + "/Activation.asmx/UpdateLicense?encryptedLicense=" + EncryptedLicense;
		}

		/// <summary>
		/// Throws when the stored string is empty or malformed, for example after
		/// ClearLicenseFromRegistry.
		/// </summary>
		public static ClientLicense LoadFromRegistry()
		{
			string s = InfoletNews.Options.LicenseKey;
			return new ClientLicense(s);
		}
		public static void ClearLicenseFromRegistry()
		{
			InfoletNews.Options.LicenseKey = "";
		}
		
		public void SaveToRegistry()
		{
			InfoletNews.Options.LicenseKey = EncryptedLicense;
			InfoletNews.Options.Save();
		}

		/// <summary>
		/// Works as a poll across calls. The first call starts the request and returns null; a
		/// later call, once Result is set, returns the text of the first string element, or null
		/// when it is empty, and resets the field so the next call starts over. The argument is
		/// only used when a request is started.
		/// </summary>
		private static string UpdateLicenseFallback2(string licenseServer, string encryptedLicense)
		{
			try
			{
				if(shadow == null)
				{
					shadow = new ShadowIE("http://" + licenseServer + "/Activation.asmx/UpdateLicense?encryptedLicense=" + encryptedLicense);
				}
				else
				{
					if(shadow.Result != null)
					{
						string ret = Regex.Match(shadow.Result, "<string.*>(?<result>.*?)</string>").Groups["result"].Value;					
						if(ret == "") ret = null;
						shadow = null;
						return ret;
					}
				}
			}
			catch(Exception e)
			{
				shadow = null;
			}
			return null;
		}

		/// <summary>
		/// A blocking GET; it returns an empty string when the response has no string element, and
		/// null on any exception.
		/// </summary>
		private static string UpdateLicenseFallback(string licenseServer, string licenseKey)
		{
			try
			{
				WebRequest myReq=System.Net.HttpWebRequest.Create("http://" + licenseServer + "/Activation.asmx/UpdateLicense?encryptedLicense=" + licenseKey);
				System.Net.HttpWebResponse myResp = (System.Net.HttpWebResponse)myReq.GetResponse();
				System.IO.StreamReader sr = new StreamReader(myResp.GetResponseStream());	
				string xmlResponse = sr.ReadToEnd();
				string ret = Regex.Match(xmlResponse, "<string.*>(?<result>.*?)</string>").Groups["result"].Value;					
				myResp.Close();
				return ret;
			}
			catch(Exception e)
			{
			}
			return null;
		}

		private static bool CheckLicenseFallback(string licenseServer, string licenseKey)
		{
			try
			{
				WebRequest myReq=System.Net.HttpWebRequest.Create("http://" + licenseServer + "/Activation.asmx/CheckLicense?data=" + licenseKey);
				System.Net.HttpWebResponse myResp = (System.Net.HttpWebResponse)myReq.GetResponse();
				System.IO.StreamReader sr = new StreamReader(myResp.GetResponseStream());	
				string xmlResponse = sr.ReadToEnd();
				string ret = Regex.Match(xmlResponse, "<boolean.*>(?<result>.*?)</boolean>").Groups["result"].Value;					
				// An empty match makes bool.Parse throw, which the catch turns into false.
				bool retBool = bool.Parse(ret);
				myResp.Close();
				return retBool;
			}
			catch(Exception e)
			{
			}
			return false;
		}
	
		/// <summary>
		/// Fails at once when the stored MAC is not the first adapter's. A true reply from the
		/// pending background request ends the check; otherwise a new request is queued and the
		/// SOAP call is tried, then again through the default proxy with default credentials, then
		/// with the plain HTTP fallback. The outcome and both timestamps are saved whichever path
		/// answered.
		/// </summary>
		public static bool CheckAgainstServerOLD(string licenseServer)
		{
			sollanor.Activation ws = new sollanor.Activation();
			ws.Url = "http://" + licenseServer + "/Activation.asmx";

			ClientLicense lic = ClientLicense.LoadFromRegistry();
			if(lic.MacAddress !=  ClientLicense.GetMacAddress(0))
				return false;
			
			bool bValid = false;

			if(shadow == null)
			{
				shadow = new ShadowIE(ws.Url + "/CheckLicense?data=" + lic.EncryptedLicense);
			}
			else
			{
				if(shadow.Result != null)
				{
					// The test needs a character before ">true<", which any XML reply has.
					bValid = shadow.Result.IndexOf(">true<") > 0;
					if(!bValid)
					{
						shadow = new ShadowIE(ws.Url + "/CheckLicense?data=" + lic.EncryptedLicense);
					}
				}
			}
			if(!bValid)
			{

				try
				{
					bValid = ws.CheckLicense(lic.EncryptedLicense);
				}
				catch(Exception e)
				{
					try
					{
						WebProxy wp = WebProxy.GetDefaultProxy();
						wp.Credentials = CredentialCache.DefaultCredentials;
						ws.Proxy = wp; 
						bValid = ws.CheckLicense(lic.EncryptedLicense);
					}
					catch(Exception e2)
					{
						bValid = CheckLicenseFallback(licenseServer, lic.EncryptedLicense);
					}
				}
			}
			lic.Valid = bValid;
			lic.LastContactAt = DateTime.Now;
			lic.LastCheckedAt = DateTime.Now;
			lic.SaveToRegistry();
			return bValid;
		}

		public static bool BeginUpdateAgainstServer(string licenseServer, Sollanor.Internet.Explorer explorer)
		{
			// Going to a blank page first means InnerText read by EndUpdateAgainstServer comes
			// from the new response.
			explorer.SynchronizedNavigate("about:blank");
			ClientLicense lic = ClientLicense.LoadFromRegistry();		
			return explorer.SynchronizedNavigate("http://" + licenseServer + "/PrileLinActivation/Activation.asmx/UpdateLicense?encryptedLicense=" + lic.EncryptedLicense);
		}

		/// <summary>
		/// Call after the navigation started by BeginUpdateAgainstServer has finished.
		/// </summary>
		public static bool EndUpdateAgainstServer(Sollanor.Internet.Explorer explorer)
		{
			try
			{
				string xmlResponse = explorer.InnerText;
				xmlResponse = Regex.Match(xmlResponse, "<string.*>(?<result>.*?)</string>").Groups["result"].Value;
				if(xmlResponse != null && xmlResponse != "")
				{
					ClientLicense NewLicense = new ClientLicense(xmlResponse);
					NewLicense.LastCheckedAt = DateTime.Now;
					NewLicense.SaveToRegistry();
					
					// This reloads the record just saved, so the MAC being compared is the
					// server's.
					ClientLicense OldLicense = ClientLicense.LoadFromRegistry();
					// Looks at up to 10 IP-enabled adapters: a match at index 2 breaks out, and
					// running out of adapters first returns false. If none of the 10 match, the
					// loop ends and the result comes from the expiry test alone.
					for(int i=0; i<10; i++)
					{
						string s = GetMacAddress(i);
						if(s == null || s == "")
						{
							return false;
						}
						if(OldLicense.MacAddress == s)
						{
							break;
						}
					}
					return (!LicenseExpired);
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Tries the background poll, then SOAP, SOAP through the default proxy, and plain HTTP,
		/// stopping at the first non-null reply.
		/// </summary>
		public static bool UpdateAgainstServer20041211(string licenseServer)
		{
			string xmlResponse = null;

			sollanor2.Activation ws = new sollanor2.Activation();
			ws.Url = "http://" + licenseServer + "/Activation.asmx";

			ClientLicense lic = ClientLicense.LoadFromRegistry();		
			xmlResponse = UpdateLicenseFallback2(licenseServer, lic.EncryptedLicense);
		
			if(xmlResponse == null)
			{
				try
				{
					xmlResponse = ws.UpdateLicense(lic.EncryptedLicense);
				}
				catch(Exception e)
				{
					try
					{
						WebProxy wp = WebProxy.GetDefaultProxy();
						wp.Credentials = CredentialCache.DefaultCredentials;
						ws.Proxy = wp; 
						xmlResponse = ws.UpdateLicense(lic.EncryptedLicense);
					}
					catch(Exception e2)
					{
						try
						{
							xmlResponse = UpdateLicenseFallback(licenseServer, lic.EncryptedLicense);
						}
						catch(Exception e3)
						{}
					}
				}
			}
			if(xmlResponse == null)
			{
				return false;
			}
			try
			{
				ClientLicense newLic = new ClientLicense(xmlResponse);
				newLic.LastCheckedAt = DateTime.Now;
				newLic.SaveToRegistry();
			}
			catch
			{
				return false;
			}

			// lic is the record loaded before the update, so the MAC tested is the locally stored
			// one.
			if(lic.MacAddress !=  ClientLicense.GetMacAddress(0))
				return false;
			
			return (!LicenseExpired);
		}

		/// <summary>
		/// Worked cases: checked 30 minutes ago gives false; checked 2 hours ago with the last
		/// contact 6 days ago gives true; an expired license gives true at once.
		/// </summary>
		public static bool TimeToCheckLicense
		{
			get
			{
				ClientLicense lic = LoadFromRegistry();
				if(LicenseExpired) return true;

				if(lic.LastCheckedAt == new DateTime(1968,4,12))
				{
					// first time we access this -> init it
					lic.LastCheckedAt = DateTime.Now;
					lic.SaveToRegistry();
					return false;
				}


				if(lic.LastCheckedAt.AddHours(1) > DateTime.Now)
				{ 
					// not time yet. wait another hour until trying to access
					return false;
				}

				if(lic.LastContactAt == new DateTime(1968,4,12))
				{
					// first time we access this -> init it
					lic.LastContactAt = DateTime.Now;
					lic.SaveToRegistry();
					return false;
				}

				return(lic.LastContactAt.AddDays(5) < DateTime.Now);
			}
		}

		public static bool LicenseExpired
		{
			get
			{
				ClientLicense lic = LoadFromRegistry();
				// A license stays usable for one day past ExpiresAt.
				return (lic.Valid==false || lic.ExpiresAt.AddDays(1) < DateTime.Now);
			}
		}

		public bool Expired
		{
			get
			{
				return (Valid==false || ExpiresAt.AddDays(1) < DateTime.Now);
			}
		}

		public static int LicenseDaysLeft
		{
			get
			{
				ClientLicense lic = LoadFromRegistry();
				if(lic.ExpiresAt < DateTime.Now)
				{
					return 0;
				}
				// Truncates toward zero, so 2.9 days left gives 2.
				return (int)(lic.ExpiresAt - DateTime.Now).TotalDays;
			}
		}

		/// <summary>
		/// When no stored license loads, the new instance keeps its defaults, so Valid is false and
		/// the saved record counts as expired until the server replaces it.
		/// </summary>
		public static void SetLicense(string newLicenseKey)
		{
			ClientLicense lic;
			try
			{
				 lic = ClientLicense.LoadFromRegistry();
			}
			catch
			{
				lic = new ClientLicense();
			}
			lic.LicenseKey = newLicenseKey;
			lic.MacAddress = ClientLicense.GetMacAddress(0);
			lic.SaveToRegistry();
		}
		
		public static string GetLicense(string newLicenseKey, string macAddress, DateTime expirationDate)
		{	
			// only return license for 'secret' key
			if(newLicenseKey != "MASTER_KEY_PLACEHOLDER")
			{
				// Any key other than the expected one gets this fixed string back, not a record
				// built from the arguments.
				return "6C786993908424C9CC540ABAD66A02481D717B3B34D7BE6BA8DAECEC3F768364F185AD5F0FCB89D320C3C245022BD6086ACEE16344730E08879E11F391F582E9A4453E5F7119CF2F9B4535A9A0B838927B76796F7B75F31C3ED04A9310ACF8F7";
			}

			ClientLicense lic = new ClientLicense();
			lic.LicenseKey = newLicenseKey;
			lic.MacAddress = macAddress;
			lic.ExpiresAt = expirationDate;
			lic.Valid = true;
			// Both timestamps are set to the expiration date, so they are not at the never-set
			// value when TimeToCheckLicense reads them.
			lic.LastCheckedAt = expirationDate;
			lic.LastContactAt = expirationDate;
			return lic.EncryptedLicense;
		}
		
		
		/// <summary>
		/// The native component is tried first; when it fails or returns nothing, WMI is queried.
		/// index counts only IP-enabled adapters, so index 1 returns the second such adapter. The
		/// result is null when fewer adapters exist.
		/// </summary>
		public static string GetMacAddress(int index)
		{
			string s = null;
			// ord. faster method for computers running new SollanorNetwork.dll
			try
			{
				SollanorNetwork.CNetworkCardClass netCard = new SollanorNetwork.CNetworkCardClass();
				s = netCard.get_MacAddress(index);
				if(s != null && s != "")
					return s;
			}
			catch { }

			// fallback, old method. works, but slow on computers that have a lot of network cards, such as servers
			try 
			{
				ManagementClass mgmt = new ManagementClass("Win32_NetworkAdapterConfiguration"); 
				ManagementObjectCollection objCol = mgmt.GetInstances(); 
				foreach (ManagementObject obj in objCol)  
				{ 
					if ((bool)obj["IPEnabled"]) 
					{
						if(index == 0)
							return obj["MacAddress"].ToString(); 
						index--;
					} 
					obj.Dispose();
				} 
			}  
			catch{} 
			return null; // no such index among Ethernet cards
		}

		/// <summary>
		/// The license key is joined by a comma to the current time to the minute, so the encrypted
		/// value changes each minute.
		/// </summary>
		public static string GetWebAccountKey()
		{
			ClientLicense lic = LoadFromRegistry();
			string sDecrypted = lic.LicenseKey	+ "," +
				DateTime.Now.ToString("yyyyMMddHHmm");	
			return Encrypt(sDecrypted);

		}

	}
}
