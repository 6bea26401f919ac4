// Stand-in for the Unity engine (UnityEngine): SystemInfo (read from this machine) and the SocialPlatforms namespaces.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		public static string deviceModel { get { return RuntimeInformation.OSDescription + " (" + RuntimeInformation.OSArchitecture + ")"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>Stable for this machine: the SHA-1 of its name, in hex (Unity's desktop identifier is a 40-digit hex hash too).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Unity Technologies"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType
		{
			get
			{
				try
				{
					if (File.Exists("/proc/cpuinfo"))
						foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
							if (line.StartsWith("model name")) return line.Substring(line.IndexOf(':') + 1).Trim();
				}
				catch (IOException) { }
				return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? RuntimeInformation.ProcessArchitecture.ToString();
			}
		}
		/// <summary>Megabytes.</summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}

// Namespaces the game names only in `using` lines.
namespace UnityEngine.SocialPlatforms { internal sealed class Placeholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal sealed class Placeholder { } }
namespace UnityEngine.SocialPlatforms.Impl { internal sealed class Placeholder { } }
