using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		// Start values of the random generator (Seed, Next*).
		private const uint SeedA = 842502087;
		private const uint SeedB = 3579807591;
		private const uint SeedC = 273326509;
		private uint stateA;
		private uint stateB;
		private uint stateC;
		private uint stateD;
		private uint bitBuffer;
		private uint bitMask = 1;

		private static readonly object LockObject = new object();
		internal static readonly object SyncRoot = new object();
		private static readonly object ar9WY5G4r0 = new object();

		// The three machine keys as last built or read from the stores, and the licence user.
		internal static string ProductCode;
		internal static string LicenseEdition;
		internal static string SerialNumber;
		internal static string REPI0h36aI = "";
		internal static string SLMWV4All6 = "";
		internal static string q5LIIj47QE = "";
		internal static string LicenseUserOverride = LicenseParameters.Setting("LicenseUser");
		internal static string LicenseUserDefault = Environment.UserName;
		internal static string FallbackUser = Environment.MachineName;

		private static bool initialized;
		private static bool exitHookRegistered;
		private static DateTime lastCheckTime = DateTime.Now;
		private static string cachedEntryPath;

		// The close timer of the failure handling: whether it is used, and its first delay in ms.
		internal static bool timerEnabled = true;
		internal static int timerDelay = 30000;

		// Key and IV of the licence stores' cipher.
		internal static readonly byte[] SecretKey = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(GetProductTag()));
		internal static readonly byte[] InitializationVector = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(SecretKey);
		internal static readonly string LicenseFileName = GetProductTag() + ".lic";
		internal static readonly string AlternateLicenseFileName = GetProductTag() + ".bak";

		// The marker setting with this value makes CheckLicense rebuild the stored keys.
		private const int ValidMarkerValue = 1;

		public ActivationLicenseProvider()
		{
			Seed(Environment.TickCount);
		}

		/// <summary>
		/// Loads the stored licence and checks it: with a licence server set, the floating licence
		/// it grants; with a licence service set, the service's; otherwise the licence key against
		/// this machine. On success the usage and date checkers start and a licence is returned; on
		/// failure the failure handling runs (message, window, close and terminate, as the
		/// parameters say) and null is returned.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			CheckLicense(false);
			LicenseParameters parameters = new LicenseParameters();
			LicenseMessages.ExpiryKind expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
			bool valid = false;
			if (parameters.ServerUrl.Length > 0)
			{
				valid = ValidateFloatingLicense(SecretKey, InitializationVector, Encoding.Unicode.GetBytes(parameters.LicenseKey), parameters, parameters, ref expiryKind);
			}
			else if (parameters.ServiceUrl.Length > 0)
			{
				valid = ValidateServiceLicense(SecretKey, InitializationVector, parameters, parameters, ref expiryKind);
			}
			else
			{
				try
				{
					valid = MatchesLicenseKey(parameters.AllowedMismatches, parameters);
				}
				catch
				{
					// A key shorter than 29 characters makes the group comparison throw.
					valid = false;
				}
				if (valid == false)
				{
					HandleInvalidKey(parameters);
					return null;
				}
			}
			if (valid == false)
			{
				LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(expiryKind);
				return null;
			}
			StartCheckers(parameters, type);
			return new ProviderLicense(instance, parameters.LicenseKey);
		}

		/// <summary>
		/// Starts the usage count, expiry date and trial day checkers that the parameters ask for,
		/// on the usage data read from the stores.
		/// </summary>
		private static void StartCheckers(LicenseParameters parameters, Type type)
		{
			LicenseData usage = null;
			LoadLicenseData(ref usage, null, true);
			LoadFromAssemblyDirectory(ref usage, type);
			LoadFromCommonFiles(ref usage, null, true);
			if (usage == null)
			{
				usage = new LicenseData();
			}
			if (parameters.MaxUsageCount > 0)
			{
				// One use is counted per start.
				TimerLicenseChecker.Instance = new TimerLicenseChecker(parameters, usage, type, new byte[0], new byte[0]);
				TimerLicenseChecker.Instance.CheckTimer = new System.Threading.Timer(new TimerCallback(TimerLicenseChecker.Instance.OnTimerElapsed), null, Timeout.Infinite, Timeout.Infinite);
				TimerLicenseChecker.Instance.CheckTimer.Change(0, Timeout.Infinite);
			}
			int expectedCount = 0;
			if (parameters.VQBLWlhEBB < DateTime.MaxValue)
			{
				expectedCount++;
			}
			if (parameters.qXsL7iUp33 > 0)
			{
				expectedCount++;
			}
			if (parameters.VQBLWlhEBB < DateTime.MaxValue)
			{
				UsageCountChecker.Instance = new UsageCountChecker(parameters, usage, type, new byte[0], new byte[0]);
				UsageCountChecker.Instance.ExpectedCount = expectedCount;
				UsageCountChecker.Instance.CheckTimer = new System.Threading.Timer(new TimerCallback(UsageCountChecker.Instance.CheckUsageLimit), null, Timeout.Infinite, Timeout.Infinite);
				UsageCountChecker.Instance.CheckTimer.Change(0, 60000);
			}
			if (parameters.qXsL7iUp33 > 0)
			{
				DateExpiryChecker.Instance = new DateExpiryChecker(parameters, usage, type, new byte[0], new byte[0]);
				DateExpiryChecker.Instance.ExpectedCount = expectedCount;
				DateExpiryChecker.Instance.CheckTimer = new System.Threading.Timer(new TimerCallback(DateExpiryChecker.Instance.CheckDateLimit), null, Timeout.Infinite, Timeout.Infinite);
				DateExpiryChecker.Instance.CheckTimer.Change(0, 60000);
			}
		}

		private static void HandleInvalidKey(LicenseParameters parameters)
		{
			if(parameters.ShowInvalidKeyMessage)
			{
				if(parameters.TerminateOnFailure)
				{
					if(timerEnabled)
					{
						ApplicationRestarter.CloseTimer = new System.Threading.Timer(new TimerCallback(new ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
					}
					try
					{
						EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}
				ShowMessage(parameters.InvalidKeyMessage);
			}
			if(parameters.TerminateOnFailure)
			{
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		private static int GetMarkerValue()
		{
			int marker;
			int.TryParse(LicenseParameters.Setting("LicenseRebuildMarker"), out marker);
			return marker;
		}

		#region Machine values

		// The machine values the keys are hashed from, taken from what the framework offers (WMI
		// does not run everywhere). A value that cannot be read counts as "".

		// Processor
		private static string JvjWumUK9c()
		{
			return Environment.ProcessorCount.ToString() + Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
		}

		// Computer name
		private static string IDsWWQpkn7()
		{
			return Environment.MachineName;
		}

		// Size of the system drive
		private static string WDeWL6rB1V()
		{
			try
			{
				return new DriveInfo(Path.GetPathRoot(typeof(object).Assembly.Location)).TotalSize.ToString();
			}
			catch
			{
				return "";
			}
		}

		// File system of the system drive
		private static string yGNW106JlG()
		{
			try
			{
				return new DriveInfo(Path.GetPathRoot(typeof(object).Assembly.Location)).DriveFormat;
			}
			catch
			{
				return "";
			}
		}

		// Hardware address of the first network adapter that has one
		private static string EaKWIQjo1O()
		{
			try
			{
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces().OrderBy(n => n.Id, StringComparer.Ordinal))
				{
					string address = adapter.GetPhysicalAddress().ToString();
					if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Length > 0)
					{
						return address;
					}
				}
			}
			catch
			{
			}
			return "";
		}

		// Operating system version
		private static string zjmW6jJLrI()
		{
			return Environment.OSVersion.VersionString;
		}

		// User domain
		private static string HpGWE3HScE()
		{
			return Environment.UserDomainName;
		}

		// User name
		private static string gkSWS6thJq()
		{
			return Environment.UserName;
		}

		// Processor architecture
		private static string aR7WCOJvHT()
		{
			return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") + Environment.Is64BitOperatingSystem.ToString();
		}

		#endregion

		#region Stores

		/// <summary>
		/// Creates the common data folder and the registry key (with includeAlternate, the
		/// alternate key as well) that SaveLicense writes to.
		/// </summary>
		internal static void InitializeStorage(bool includeAlternate)
		{
			try
			{
				Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + StoragePaths.CommonDataFolder);
			}
			catch
			{
			}
			try
			{
				Registry.CurrentUser.CreateSubKey(StoragePaths.RegistryPath + LicenseFileName + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230)).Close();
				if (includeAlternate)
				{
					Registry.CurrentUser.CreateSubKey(StoragePaths.RegistryPath + AlternateLicenseFileName + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230)).Close();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The licence file's text (UTF-16), or null when there is no such file.
		/// </summary>
		internal static string ReadLicenseFile(string folder, string fileName)
		{
			string path = Path.Combine(folder, fileName);
			if (!File.Exists(path))
			{
				return null;
			}
			return Encoding.Unicode.GetString(ReadFileBytes(path));
		}

		internal static void WriteLicenseFile(string folder, string fileName, string content)
		{
			File.WriteAllBytes(Path.Combine(folder, fileName), Encoding.Unicode.GetBytes(content));
		}

		internal static byte[] ReadFileBytes(string path)
		{
			return File.ReadAllBytes(path);
		}

		#endregion

		#region Process and window

		[DllImport("user32.dll")]
		private static extern bool EnableWindow(IntPtr hWnd, bool enable);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern int GetModuleFileName(IntPtr hModule, StringBuilder fileName, int size);

		private static IntPtr GetCurrentProcess()
		{
			return Process.GetCurrentProcess().Handle;
		}

		/// <summary>
		/// Ends this process at once with the exit code (the managed form of the Win32 call, so that
		/// it works on every platform the program runs on).
		/// </summary>
		private static bool TerminateProcess(IntPtr process, uint exitCode)
		{
			Environment.Exit((int)exitCode);
			return true;
		}

		#endregion
	}
}
