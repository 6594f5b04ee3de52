// Stand-in for the outside web servers, on 127.0.0.1: the licence server (Activation.asmx CheckLicense/UpdateLicense,
// SOAP and plain GET; it always refuses), the newsletter emailer (Services.asmx ForwardDrameMex/ForwardDrameMexletter;
// writes each newsletter as a mail file) and the mobile service (Services.asmx UploadPackage; stores each package).
// Run: mono Servers.exe PORT [FOLDER [TLSPORT]]: http on PORT and, given TLSPORT, https on that port too (the push
// service), with the certificate Mono's HttpListener takes for it, ~/.config/.mono/httplistener/TLSPORT.cer and .pvk.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace Servers
{
	public class Server
	{
		private HttpListener listener = new HttpListener();
		private string folder;
		private int count;

		public Server(int port, string folder, int tlsPort)
		{
			this.folder = folder;
			Directory.CreateDirectory(folder);
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			if (tlsPort != 0)
				listener.Prefixes.Add("https://127.0.0.1:" + tlsPort + "/");
			listener.Start();
			listener.BeginGetContext(new AsyncCallback(Received), null);
		}

		public static void Main(string[] args)
		{
			new Server(int.Parse(args[0]), args.Length > 1 ? args[1] : ".", args.Length > 2 ? int.Parse(args[2]) : 0);
			Console.WriteLine("Stand-in servers on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Received(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
				listener.BeginGetContext(new AsyncCallback(Received), null);
			}
			catch (Exception)
			{
				return;
			}
			string path = context.Request.Url.AbsolutePath;
			string answer;
			int status = 200;
			try
			{
				if (path.EndsWith("/Activation.asmx/CheckLicense"))
					answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><boolean xmlns=\"http://tempuri.org/\">false</boolean>";
				else if (path.EndsWith("/Activation.asmx/UpdateLicense"))
					answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><string xmlns=\"http://tempuri.org/\" />";
				else
					answer = Soap(path, context.Request);
			}
			catch (Exception e)
			{
				status = 500;
				answer = Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>");
			}
			Console.WriteLine(context.Request.HttpMethod + " " + path + " -> " + status);
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		private string Soap(string path, HttpListenerRequest request)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(request.InputStream);
			XmlElement call = (XmlElement)doc.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].SelectSingleNode("*");
			XmlNodeList f = call.SelectNodes("*");
			string name = call.LocalName;
			string result = "";
			if (path.EndsWith("/Activation.asmx") && name == "CheckLicense")
				result = "<CheckLicenseResult>false</CheckLicenseResult>";
			else if (path.EndsWith("/Activation.asmx") && name == "UpdateLicense")
				result = "<UpdateLicenseResult />";
			else if (path.EndsWith("/Services.asmx") && name == "ForwardDrameMexletter")
				Mail(f[0].InnerText, f[1].InnerText, f[2].InnerText, f[3], f[1].InnerText, f[4].InnerText);
			else if (path.EndsWith("/Services.asmx") && name == "ForwardDrameMex")
				Mail(f[0].InnerText, f[1].InnerText + "\r\n" + f[2].InnerText + "\r\n" + f[3].InnerText, f[4].InnerText, f[5], f[0].InnerText, f[6].InnerText);
			else if (path.EndsWith("/Services.asmx") && name == "UploadPackage" && f[1].InnerText != "")
				Write("package", ".xml", "Account: " + f[1].InnerText + "\r\nPassword: " + f[2].InnerText + "\r\n\r\n" + f[0].InnerText);
			else
				throw new Exception("Refused: " + path + " " + name);
			return Envelope("<" + name + "Response xmlns=\"" + call.NamespaceURI + "\">" + result + "</" + name + "Response>");
		}

		private void Mail(string subject, string text, string sender, XmlNode recipients, string signed, string mac)
		{
			string to = "";
			if (recipients != null)
				foreach (XmlNode recipient in recipients.ChildNodes)
					if (recipient.InnerText != "")
						to += (to == "" ? "" : ", ") + recipient.InnerText;
			if (to == "")
				throw new Exception("No recipients.");
			HMACSHA1 hmac = new HMACSHA1(new byte[7]);
			if (Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signed))) != mac)
				throw new Exception("Wrong MAC.");
			Write("mail", ".eml", "From: " + sender + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\n\r\n" + text);
		}

		private void Write(string prefix, string extension, string text)
		{
			lock (this)
			{
				count++;
				File.WriteAllText(Path.Combine(folder, prefix + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + count + extension), text);
			}
		}

		private static string Envelope(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
		}
	}
}
