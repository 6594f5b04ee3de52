/*
 * Calls the emailer's two SOAP operations: each method packs its arguments into an object array,
 * and Invoke sends them as a document-style request under the SOAP action named in its attribute,
 * with no value coming back.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace BribeNia.DrameMexEmailer
{
	/// <summary>
	/// Web service proxy of the newsletter emailer's Services.asmx (ForwardDrameMex,
	/// ForwardDrameMexletter).
	/// </summary>
	[WebServiceBinding(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
	public class Service1 : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/ForwardDrameMex")]
		public void ForwardDrameMex(string title, string shortText, string url, string source, string senderEmail, string[] recipients, byte[] mac)
		{
			// The array follows this method's parameter order, which is how Invoke pairs the
			// values with the parameters.
			Invoke("ForwardDrameMex", new object[] { title, shortText, url, source, senderEmail, recipients, mac });
		}

		[SoapDocumentMethod("http://tempuri.org/ForwardDrameMexletter")]
		public void ForwardDrameMexletter(string subject, string message, string senderEmail, string[] recipients, byte[] mac)
		{
			Invoke("ForwardDrameMexletter", new object[] { subject, message, senderEmail, recipients, mac });
		}
	}
}
