using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// Finds the address this machine is reached at, for the analytics events.
/// </summary>
public static class IPDetector
{
	public static string CurrentIP { get; private set; }

	static IPDetector()
	{
		CurrentIP = "unknown";
	}

	/// <summary>
	/// Takes the first IPv4 address of an interface that is up and not the loopback.
	/// </summary>
	public static void CheckIP()
	{
		foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
		{
			if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
			{
				continue;
			}
			foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
			{
				if (address.Address.AddressFamily == AddressFamily.InterNetwork)
				{
					CurrentIP = address.Address.ToString();
					return;
				}
			}
		}
	}
}
