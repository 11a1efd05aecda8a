/*
 * Loads and saves the encrypted license record across several stores: current-user registry keys,
 * a file beside the assembly that holds a given type, and files under the common application data
 * folder. Each Load method takes the caller's license by ref and replaces it only when it is null
 * or the stored copy has a higher Revision, so calling several loaders in a row leaves the newest
 * copy. Each read and write sits in a try with an empty catch, so a store that is missing or fails
 * is skipped. All stores share SecretKey and InitializationVector.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		internal static void LoadFromRegistry(ref LicenseData license, string registryPath, string keyName)
		{
			try {
				string registryBase = ActivationLicenseProvider.StoragePaths.RegistryPath;
				string alternateBase = ActivationLicenseProvider.StoragePaths.AlternateRegistryPath;
				string keySuffix = keyName + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230);
				RegistryKey root = null;
				root = Registry.CurrentUser;
				RegistryKey licenseKey = null;
				// With no explicit path, the alternate base is tried only when the primary key is
				// absent; the two are not compared by Revision.
				if (registryPath == null) {
					licenseKey = root.OpenSubKey(registryBase + keySuffix, false);
					if (licenseKey == null)
						licenseKey = root.OpenSubKey(alternateBase + keySuffix, false);
				} else {
					licenseKey = root.OpenSubKey(registryPath + keySuffix, false);
				}
				if (licenseKey != null) {
					LicenseData loaded = new LicenseData();
					loaded.LoadEncrypted(((string)(licenseKey.GetValue(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21274)))), SecretKey, InitializationVector);
					if (license == null)
						license = loaded;
					// The test is strictly greater, so a tie keeps the copy already held: held
					// Revision 4 with loaded 4 stays, loaded 5 replaces it. When license was null
					// it was just set to loaded, so this test is false.
					if (loaded.Revision > license.Revision)
						license = loaded;
				}
			} catch {
			}
		}
		internal static void LoadFromAssemblyDirectory(ref LicenseData license, Type type)
		{
			try {
				// The assembly location must be non-empty and name an existing file before its
				// directory is searched.
				if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString().Length > 0 && System.IO.File.Exists(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString())) {
					LicenseData loaded = new LicenseData();
					string content = ReadLicenseFile(System.IO.Path.GetDirectoryName(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString()), LicenseFileName);
					if (content != null && content.Length > 0) {
						loaded.LoadEncrypted(content, SecretKey, InitializationVector);
						if (license == null)
							license = loaded;
						if (loaded.Revision > license.Revision)
							license = loaded;
					}
				}
			} catch {
			}
		}
		/// <summary>
		/// The primary file is read first, so on equal Revision it wins over the alternate file.
		/// </summary>
		internal static void LoadFromCommonFiles(ref LicenseData license, string folder, bool includeAlternate)
		{
			LoadFromCommonFile(ref license, folder, ActivationLicenseProvider.LicenseFileName);
			if (includeAlternate)
				LoadFromCommonFile(ref license, folder, ActivationLicenseProvider.AlternateLicenseFileName);
		}
		internal static void LoadFromCommonFile(ref LicenseData license, string folder, string fileName)
		{
			try {
				string dataFolder = ActivationLicenseProvider.StoragePaths.CommonDataFolder;
				if (folder != null)
					dataFolder = folder;
				// The three parts are joined with no separator inserted, so any separators must
				// already be part of CommonDataFolder and the file name.
				if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + dataFolder + fileName)) {
					LicenseData loaded = new LicenseData();
					// The bytes are decoded as UTF-16, matching how SaveLicense encodes the common
					// file.
					loaded.LoadEncrypted(System.Text.Encoding.Unicode.GetString(ReadFileBytes(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + dataFolder + fileName)), SecretKey, InitializationVector);
					if (license == null)
						license = loaded;
					if (loaded.Revision > license.Revision)
						license = loaded;
				}
			} catch {
			}
		}
		/// <summary>
		/// Writes the same encrypted string to each store in turn; each write has its own try, so a
		/// failure in one does not stop the later ones.
		/// </summary>
		internal static void SaveLicense(ref LicenseData license, Type type, bool saveAlternate)
		{
			if (saveAlternate) {
				try {
					string registryBase = ActivationLicenseProvider.StoragePaths.RegistryPath;
					string keySuffix = ActivationLicenseProvider.AlternateLicenseFileName + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230);
					RegistryKey root = Registry.CurrentUser;
					// A missing key is created first, then reopened with write access below,
					// because the read-only handle from OpenSubKey cannot take SetValue.
					RegistryKey licenseKey = root.OpenSubKey(registryBase + keySuffix, false);
					if (licenseKey == null) {
						root = Registry.CurrentUser;
						licenseKey = root.CreateSubKey(registryBase + keySuffix);
					}
					root = Registry.CurrentUser;
					licenseKey = root.OpenSubKey(registryBase + keySuffix, true);
					if (licenseKey != null) {
						string encrypted = license.ToEncryptedString(SecretKey, InitializationVector);
						licenseKey.SetValue(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21274), encrypted);
						licenseKey.Close();
					}
				} catch {
				}
			}
			// The primary registry key is written whether or not saveAlternate is set.
			try {
				string registryBase = ActivationLicenseProvider.StoragePaths.RegistryPath;
				string keySuffix = ActivationLicenseProvider.LicenseFileName + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230);
				RegistryKey root = Registry.CurrentUser;
				RegistryKey licenseKey = root.OpenSubKey(registryBase + keySuffix, false);
				if (licenseKey == null) {
					root = Registry.CurrentUser;
					licenseKey = root.CreateSubKey(registryBase + keySuffix);
				}
				root = Registry.CurrentUser;
				licenseKey = root.OpenSubKey(registryBase + keySuffix, true);
				if (licenseKey != null) {
					string encrypted = license.ToEncryptedString(SecretKey, InitializationVector);
					licenseKey.SetValue(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21274), encrypted);
					licenseKey.Close();
				}
			} catch {
			}
			// Uses the same existence check as LoadFromAssemblyDirectory, so the file is only
			// written beside an assembly whose location names an existing file.
			try {
				if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString().Length > 0 && System.IO.File.Exists(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString()))
					WriteLicenseFile(System.IO.Path.GetDirectoryName(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.GetAssemblyLocation(type.Assembly).ToString()), ActivationLicenseProvider.LicenseFileName, license.ToEncryptedString(SecretKey, InitializationVector));
			} catch {
			}
			try {
				// FileMode.Create replaces any existing file, so a shorter encrypted string leaves
				// no old bytes behind.
				System.IO.FileStream stream = new System.IO.FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ActivationLicenseProvider.StoragePaths.CommonDataFolder + ActivationLicenseProvider.LicenseFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes((license.ToEncryptedString(SecretKey, InitializationVector)));
				stream.Write(bytes, 0, bytes.Length);
				stream.Close();
			} catch {
			}
		}
	}
}
