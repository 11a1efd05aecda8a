using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider
	{
		/// <summary>
		/// What the licence stores keep: the machine keys and user, and the usage counted so far.
		/// Each store holds it encrypted, as Base64 text.
		/// </summary>
		internal class LicenseData
		{
			internal string ProductInfo = "";
			internal string EncodedUser = "";
			internal int Revision;
			internal int UsageCount;
			// Days of use counted so far, the day last counted, and the latest time seen.
			internal int fUB1OMeEsA;
			internal DateTime F7L1CdcGtT = DateTime.Today;
			internal DateTime waU1uYWTvA = DateTime.Now;

			internal void LoadEncrypted(string text, byte[] key, byte[] iv)
			{
				SymmetricAlgorithm cipher = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
				cipher.Mode = CipherMode.CBC;
				byte[] encrypted = Convert.FromBase64String(text);
				byte[] data = cipher.CreateDecryptor(key, iv).TransformFinalBlock(encrypted, 0, encrypted.Length);
				BinaryReader reader = new BinaryReader(new MemoryStream(data));
				ProductInfo = reader.ReadString();
				EncodedUser = reader.ReadString();
				Revision = reader.ReadInt32();
				UsageCount = reader.ReadInt32();
				fUB1OMeEsA = reader.ReadInt32();
				F7L1CdcGtT = DateTime.FromBinary(reader.ReadInt64());
				waU1uYWTvA = DateTime.FromBinary(reader.ReadInt64());
				reader.Close();
			}

			internal string ToEncryptedString(byte[] key, byte[] iv)
			{
				MemoryStream stream = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(ProductInfo ?? "");
				writer.Write(EncodedUser ?? "");
				writer.Write(Revision);
				writer.Write(UsageCount);
				writer.Write(fUB1OMeEsA);
				writer.Write(F7L1CdcGtT.ToBinary());
				writer.Write(waU1uYWTvA.ToBinary());
				writer.Flush();
				byte[] data = stream.ToArray();
				writer.Close();
				SymmetricAlgorithm cipher = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
				cipher.Mode = CipherMode.CBC;
				return Convert.ToBase64String(cipher.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length));
			}
		}

		/// <summary>
		/// The licence's parameters: settings with defaults. There is no licence key and no server
		/// unless a setting gives one (application setting or environment variable, see Setting);
		/// messages are shown unless the setting LicenseShowMessages is false; nothing ends the
		/// program (the terminate and close flags are off).
		/// </summary>
		internal partial class LicenseParameters
		{
			// The public key for signed replies, read on the first check (none when the key
			// material is missing).
			internal static SignatureRsa wugLi7ypqs;

			internal string LicenseKey = Setting("LicenseKey");
			// Which of the six key groups are compared, and how many of them may differ.
			internal bool CheckKeyPart1 = true;
			internal bool CheckKeyPart2 = true;
			internal bool CheckKeyPart3 = true;
			internal bool CheckKeyPart4 = true;
			internal bool CheckKeyPart5 = true;
			internal bool CheckKeyPart6 = true;
			internal int AllowedMismatches = 0;

			// Floating licence server ("tcp://host:port") and licence service ("net.tcp://host:port/path").
			internal string ServerUrl = Setting("LicenseServerUrl");
			internal string ServiceUrl = Setting("LicenseServiceUrl");

			internal bool TerminateOnFailure = false;
			internal bool ShowInvalidKeyMessage = ShowMessages();
			internal string InvalidKeyMessage = "There is no valid licence for this computer.";
			internal bool ShowServerErrorMessage = ShowMessages();
			internal string ServerErrorMessage = "The licence server could not be reached or gave no valid reply.";
			internal bool ShowUserExceededMessage = ShowMessages();
			internal string UserExceededMessage = "The licence server has no free licence.";

			// Usage count limit (TimerLicenseChecker); 0 sets no limit.
			internal int MaxUsageCount = 0;
			internal bool IsFullVersion = false;
			internal bool ShowExpiryMessage = ShowMessages();
			internal string ExpiryMessage = "The licence has expired: " + StoragePaths.UsedPlaceholder + " of " + StoragePaths.TotalPlaceholder + " uses made.";
			internal bool CloseOnExpiry = false;

			// Expiry date (UsageCountChecker); DateTime.MaxValue sets none.
			internal DateTime VQBLWlhEBB = DateTime.MaxValue;
			internal bool WpKL3AdOlW = ShowMessages();
			internal string gOwLkijFjZ = "The licence expired on " + StoragePaths.qQ7I9Idd2D + " (now " + StoragePaths.MfqIclFiPN + ").";

			// Trial days (DateExpiryChecker); 0 sets no limit.
			internal int qXsL7iUp33 = 0;
			internal bool enDLv5CgTs = ShowMessages();
			internal string BLFLNfrtQK = "The trial has expired: " + StoragePaths.CHxIAbFilG + " of " + StoragePaths.A2uIhSLPol + " days used.";

			// With both date checkers running: act only once both have expired.
			internal bool yKKL62rDLp = false;

			// Message when the protected assembly's licence period ends (AssemblyLicenseWatcher).
			internal bool yqxLwWxiSR = ShowMessages();
			internal string jWsLrJx4ve = "The licence period has ended.";

			// The date checkers' names for IsFullVersion and CloseOnExpiry.
			internal bool DhT15bPySa
			{
				get { return IsFullVersion; }
			}

			internal bool U71Lm7C4JZ
			{
				get { return CloseOnExpiry; }
			}

			/// <summary>
			/// Checks a signed reply of the floating licence server, as sRM1MXRf1H does.
			/// </summary>
			internal bool VerifySignature(byte[] data)
			{
				return sRM1MXRf1H(data);
			}

			/// <summary>
			/// A licence setting: the application setting of that name, else the environment
			/// variable of that name, else "".
			/// </summary>
			internal static string Setting(string name)
			{
				string value = null;
				try
				{
					value = ConfigurationManager.AppSettings[name];
				}
				catch
				{
				}
				if (value == null)
				{
					value = Environment.GetEnvironmentVariable(name);
				}
				return value ?? "";
			}

			private static bool ShowMessages()
			{
				bool show;
				if (!bool.TryParse(Setting("LicenseShowMessages"), out show))
				{
					show = true;
				}
				return show;
			}

			/// <summary>
			/// Reads one value of the key material: an Int32 length, then that many bytes.
			/// </summary>
			private static byte[] mtn1GNj5WC(ref int offset, byte[] data)
			{
				int length = BitConverter.ToInt32(data, offset);
				offset += 4;
				byte[] value = new byte[length];
				Array.Copy(data, offset, value, 0, length);
				offset += length;
				return value;
			}

			/// <summary>
			/// True when signature is the key's PKCS#1 signature of data; false without a key.
			/// </summary>
			private static bool dcHFzanY3a(SignatureRsa key, byte[] data, byte[] signature)
			{
				if (key == null)
				{
					return false;
				}
				return key.VerifyDataSignature(data, signature);
			}
		}

		/// <summary>
		/// Where the stores are, and the placeholders that the expiry messages fill in.
		/// </summary>
		internal static class StoragePaths
		{
			internal static readonly string RegistryPath = @"Software\" + GetProductTag() + @"\";
			// Read only when the key under RegistryPath does not exist.
			internal static readonly string AlternateRegistryPath = @"Software\Classes\" + GetProductTag() + @"\";
			// Under the common application data folder; it carries its own separators.
			internal static readonly string CommonDataFolder = Path.DirectorySeparatorChar + GetProductTag() + Path.DirectorySeparatorChar;

			internal const string UsedPlaceholder = "%used%";
			internal const string TotalPlaceholder = "%total%";
			internal const string RemainingPlaceholder = "%remaining%";
			// Expiry date and current time.
			internal const string qQ7I9Idd2D = "%date%";
			internal const string MfqIclFiPN = "%now%";
			// Used, total and remaining days.
			internal const string CHxIAbFilG = UsedPlaceholder;
			internal const string A2uIhSLPol = TotalPlaceholder;
			internal const string trcIQcK9hM = RemainingPlaceholder;
		}

		internal static class LicenseMessages
		{
			internal enum ExpiryKind
			{
				FloatingLicenseServerError,
				FloatingLicenseUserExceeded,
				FloatingLicenseServerTimeout,
				EvaluationExpired,
				FullVersionExpired
			}
		}
	}
}
