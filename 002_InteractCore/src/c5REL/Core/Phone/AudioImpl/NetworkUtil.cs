using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// Addresses of this PC
	/// </summary>
	public static class NetworkUtil
	{
		/// <summary>
		/// The IPv4 address of the first working network interface (loopback when there is none)
		/// </summary>
		public static IPAddress LocalIPAddress()
		{
			IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.SelectMany(n => n.GetIPProperties().UnicastAddresses)
				.Select(u => u.Address)
				.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
			return address ?? IPAddress.Loopback;
		}
	}
}
