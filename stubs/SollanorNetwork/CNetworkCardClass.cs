// Stand-in for SollanorNetwork.dll's COM class CNetworkCardClass: get_MacAddress(index) gives the address of this
// machine's index-th network card (loopback left out) as "00:11:22:33:44:55", or "" when there is no such card.
using System.Net.NetworkInformation;

namespace SollanorNetwork
{
	public class CNetworkCardClass
	{
		public string get_MacAddress(int index)
		{
			foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] address = card.GetPhysicalAddress().GetAddressBytes();
				if (card.NetworkInterfaceType == NetworkInterfaceType.Loopback || address.Length == 0)
					continue;
				if (index-- == 0)
					return System.BitConverter.ToString(address).Replace('-', ':');
			}
			return "";
		}
	}
}
