using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Helper functions of the connector.
	/// </summary>
	public class Util
	{
		#region public static string getLocalIP()
		/// <summary>
		/// Returns this machine's IPv4 address as text: the first one that is not a loopback address,
		/// or 127.0.0.1 when the machine has no other.
		/// </summary>
		public static string getLocalIP()
		{
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
				{
					if (address.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address.Address))
						return address.Address.ToString();
				}
			}
			return IPAddress.Loopback.ToString();
		}
		#endregion
	}
}
