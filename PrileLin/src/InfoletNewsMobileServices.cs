using System.Web.Services;
using System.Web.Services.Protocols;

namespace PrileLin.InfoletNewsMobileServices
{
	/// <summary>
	/// Web service proxy of the mobile service's Services.asmx (UploadPackage).
	/// </summary>
	[WebServiceBinding(Name = "ServicesSoap", Namespace = "http://tempuri.org/")]
	public class Services : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/UploadPackage")]
		public void UploadPackage(string xml, string account, string password)
		{
			Invoke("UploadPackage", new object[] { xml, account, password });
		}
	}
}
