using System.Web.Services;
using System.Web.Services.Protocols;

namespace Sollanor.Licensing.sollanor
{
	/// <summary>
	/// Web service proxy of the licence server's Activation.asmx (CheckLicense).
	/// </summary>
	[WebServiceBinding(Name = "ActivationSoap", Namespace = "http://tempuri.org/")]
	public class Activation : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/CheckLicense")]
		public bool CheckLicense(string data)
		{
			return (bool)Invoke("CheckLicense", new object[] { data })[0];
		}
	}
}

namespace Sollanor.Licensing.sollanor2
{
	/// <summary>
	/// Web service proxy of the licence server's Activation.asmx (UpdateLicense).
	/// </summary>
	[WebServiceBinding(Name = "ActivationSoap", Namespace = "http://tempuri.org/")]
	public class Activation : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/UpdateLicense")]
		public string UpdateLicense(string encryptedLicense)
		{
			return (string)Invoke("UpdateLicense", new object[] { encryptedLicense })[0];
		}
	}
}
