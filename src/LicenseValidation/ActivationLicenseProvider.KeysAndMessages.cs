/*
 * Builds and reads machine-bound license key strings and supplies the helpers around them:
 * assembly attribute lookup, user messages and the path of the entry executable. BuildPrimaryKey
 * and BuildAlternateKey hash up to six source strings into six four-hex-digit groups. A group that
 * is switched off is instead derived from a hash of the text built so far, so later groups depend
 * on earlier ones. ExtractKeySegments applies the same masking to a key already stored in
 * ProductCode or LicenseEdition. ResolveLicenseKey chooses which builder runs, and both builders
 * share LockObject and their cached key fields.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		#region <1>

		/// Returns the value of the attribute
		string GetAssemblyAttribute(Assembly assembly, Type attributeType)
		{
			// Any failure, such as a missing attribute making the [0] index throw, ends in the
			// catch and yields an empty string instead of an exception.
			try
			{
				if ( attributeType == typeof( AssemblyCompanyAttribute ) )
				{
					AssemblyCompanyAttribute attrib = ( AssemblyCompanyAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Company.ToString();
				}

				if ( attributeType == typeof( AssemblyCopyrightAttribute ) )
				{
					AssemblyCopyrightAttribute attrib = ( AssemblyCopyrightAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Copyright.ToString();
				}

				if ( attributeType == typeof( AssemblyDescriptionAttribute ) )
				{
					AssemblyDescriptionAttribute attrib = ( AssemblyDescriptionAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Description.ToString();
				}

				if ( attributeType == typeof( AssemblyProductAttribute ) )
				{
					AssemblyProductAttribute attrib = ( AssemblyProductAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Product.ToString();
				}

				if ( attributeType == typeof( AssemblyTitleAttribute ) )
				{
					AssemblyTitleAttribute attrib = ( AssemblyTitleAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Title.ToString();
				}

				if ( attributeType == typeof( AssemblyTrademarkAttribute ) )
				{
					AssemblyTrademarkAttribute attrib = ( AssemblyTrademarkAttribute )assembly.GetCustomAttributes( attributeType, false )[0];
					return attrib.Trademark.ToString();
				}

				if ( attributeType == typeof( AssemblyVersionAttribute ) )
				{
					Version attrib = assembly.GetName().Version;
					return attrib.ToString().Replace( ".", "" ).Replace( "-", "" );
				}
				// For GuidAttribute the assembly's simple name is returned, not a GUID value.
				if ( attributeType == typeof( GuidAttribute ) )
				{
					return assembly.GetName().Name;
				}
			}
			catch
			{
				return "";
			}
			// Attribute types not matched above also give an empty string.
			return "";
		}

		/// <summary>
		/// Tries a custom message handler first and falls back to a message box; the outer catch
		/// keeps any exception from reaching the caller.
		/// </summary>
		internal static void ShowMessage(string message)
		{
			try
			{
			try
			{
				// Scans every type in this assembly for a custom attribute whose type has the
				// given full name; the first type found receives the message through the named
				// static method, and no box is shown.
				Type[] types = typeof ( ActivationLicenseProvider ).Assembly.GetTypes();
				for (int i = 0; i < types.Length; i++)
				{
					foreach (object attr in types[i].GetCustomAttributes(false))
					{
						if ( attr.GetType().FullName == "ATBsJ6qgkv8o6IaA6m.pLrr4wQOn5aWfElZU7")
						{
							types[i].InvokeMember( "zRNFgSxNnL" , BindingFlags.InvokeMethod , null, null, new object[] { message } );
							return;
						}
					}
				}
			}
			catch
			{
				
			}
			// Reached when no handler type was found or the reflection step threw.
			try
			{
				// From a worker thread the box is shown on the main window's thread.
				Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
				// BeginInvoke queues the box on the owner's thread and returns at once, so the
				// caller is not blocked until the user closes it.
				if ( owner != null && owner.InvokeRequired )
					owner.BeginInvoke( new Action( () => MessageBox.Show( owner, message ) ) );
				else
					MessageBox.Show( message );
			}
			catch
			{
				// The text passed on has a fixed prefix before the original message.
				ReportFailure( "Error: @@@" + message );
			}
			}
			catch
			{
			}
		}

		internal static void ReportFailure( string message )
		{
		}
		/// <summary>
		/// Returns the path of the entry executable, working it out only once and then serving
		/// cachedEntryPath.
		/// </summary>
		private static string GetEntryPath()
		{
			try
			{
				// The cache is filled only on success; if an exception leads to the empty-string
				// return, the field stays null and the next call tries again.
				if ( ActivationLicenseProvider.cachedEntryPath == null )
				{
					// GetEntryAssembly is null when no managed entry assembly started the process,
					// for example when managed code is hosted by a native program.
					Assembly theEntryAssembly = Assembly.GetEntryAssembly();
					if ( theEntryAssembly == null )
					{
						try
						{
							// 260 characters matches the classic Windows MAX_PATH limit.
							StringBuilder stringBuilder = new StringBuilder( 260 );
							// With a null module handle, GetModuleFileName writes the path of the
							// current process's executable file.
							ActivationLicenseProvider.GetModuleFileName( IntPtr.Zero, stringBuilder, stringBuilder.Capacity );
							ActivationLicenseProvider.cachedEntryPath = Path.GetFullPath( stringBuilder.ToString() );
						}
						catch
						{
							string escapedCodeBase = theEntryAssembly.EscapedCodeBase;
							Uri uri = new Uri( escapedCodeBase );
							// Code bases that use the file scheme are turned into ordinary local
							// paths; other schemes keep their URI text.
							if ( uri.Scheme == "file" )
							{
								ActivationLicenseProvider.cachedEntryPath = ActivationLicenseProvider.ToLocalPath( escapedCodeBase );
							}
							else
							{
								ActivationLicenseProvider.cachedEntryPath = uri.ToString();
							}
						}
					}
					else
					{
						string escapedCodeBase = theEntryAssembly.EscapedCodeBase;
						Uri uri = new Uri( escapedCodeBase );
						if ( uri.Scheme == "file" )
						{
							ActivationLicenseProvider.cachedEntryPath = ActivationLicenseProvider.ToLocalPath( escapedCodeBase );
						}
						else
						{
							ActivationLicenseProvider.cachedEntryPath = uri.ToString();
						}
					}
				}
			}
			catch
			{
				return "";
			}
			return ActivationLicenseProvider.cachedEntryPath;
		}
		internal static string ToLocalPath( string e )
		{
			Uri uri = new Uri( e );
			return uri.LocalPath + uri.Fragment;
		}
		/// <summary>
		/// Note the parameter order: useSegment1 is the fifth argument, not the first.
		/// </summary>
		internal static string BuildPrimaryKey(bool useSegment2, bool useSegment3, bool useSegment4, bool useSegment5, bool useSegment1, bool useSegment6, Boolean useCache)
		{
			// LockObject makes sure only one thread builds or reads a cached key at a time.
			lock (LockObject)
			{
				if (useCache)
				{
					// A full key is six four-character groups joined by five dashes, 29 characters
					// in all, so shorter cached text is ignored and the key is built anew.
					if (ProductCode != null && ProductCode.Length >= 29)
					{
						return ExtractKeySegments(ProductCode, useSegment2, useSegment3, useSegment4, useSegment5, useSegment1, useSegment6);
					}
				}
				// B4R76OkQIr's result is indexed up to position 15, so it must hold at least 16
				// bytes.
				byte[] hashBytes;
				string result = "";
				if (useSegment1 == true)
				{
					// "X02" formats each byte as two uppercase hex digits, so bytes 0x0A and 0xF3
					// give the group "0AF3".
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(JvjWumUK9c()));
					result = hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					// A disabled first group becomes four dashes with no separator after them, so
					// the next group follows directly: "----" then "1A2B-" gives "----1A2B-", and
					// the whole key is 28 characters.
					result = "----";
				}

				if (useSegment2 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(IDsWWQpkn7()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					// A disabled group hashes the text built so far, so its value depends on the
					// earlier groups and on whether they were enabled.
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[6].ToString("X02");
					result += hashBytes[7].ToString("X02");
					result += "-";
				}

				if (useSegment3 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(yGNW106JlG()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[15].ToString("X02");
					result += hashBytes[7].ToString("X02");
					result += "-";
				}

				if (useSegment4 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(EaKWIQjo1O()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[2].ToString("X02");
					result += hashBytes[14].ToString("X02");
					result += "-";
				}

				if (useSegment5 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(HpGWE3HScE()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[1].ToString("X02");
					result += hashBytes[9].ToString("X02");
					result += "-";
				}

				// The last group adds no trailing dash.
				if (useSegment6 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(aR7WCOJvHT()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[6].ToString("X02");
					result += hashBytes[8].ToString("X02");
				}
				return result;
			}
		}

		internal static string GetProductTag()
		{
			return "OPCControlCL";
		}
		/// <summary>
		/// Its result picks the builder in ResolveLicenseKey.
		/// </summary>
		internal static string GetLicenseMode()
		{
			return "";
		}
		/// <summary>
		/// Both builders are called with useCache true, so a stored key of at least 29 characters
		/// is reused; since GetLicenseMode returns an empty string here, the primary builder runs.
		/// </summary>
		internal static string ResolveLicenseKey(bool useSegment2, bool useSegment3, bool useSegment4, bool useSegment5, bool useSegment1, bool useSegment6)
		{
			if ( GetLicenseMode() == "NO" )
			{
				return BuildAlternateKey( useSegment2, useSegment3, useSegment4, useSegment5, useSegment1, useSegment6, true );
			}
			else
			{
				return BuildPrimaryKey( useSegment2, useSegment3, useSegment4, useSegment5, useSegment1, useSegment6, true);
			}
		}
		/// <summary>
		/// Follows the same steps as BuildPrimaryKey, but its cache is LicenseEdition and the fifth
		/// group hashes gkSWS6thJq() instead of HpGWE3HScE().
		/// </summary>
		internal static string BuildAlternateKey(bool useSegment2, bool useSegment3, bool useSegment4, bool useSegment5, bool useSegment1, bool useSegment6, Boolean useCache)
		{
			lock (LockObject)
			{
				if (useCache)
				{
					if (LicenseEdition != null && LicenseEdition.Length >= 29)
					{
						return ExtractKeySegments(LicenseEdition, useSegment2, useSegment3, useSegment4, useSegment5, useSegment1, useSegment6);
					}
				}
				byte[] hashBytes;
				string result = "";
				if (useSegment1 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(JvjWumUK9c()));
					result = hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					result = "----";
				}

				if (useSegment2 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(IDsWWQpkn7()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[6].ToString("X02");
					result += hashBytes[7].ToString("X02");
					result += "-";
				}

				if (useSegment3 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(yGNW106JlG()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[15].ToString("X02");
					result += hashBytes[7].ToString("X02");
					result += "-";
				}

				if (useSegment4 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(EaKWIQjo1O()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[2].ToString("X02");
					result += hashBytes[14].ToString("X02");
					result += "-";
				}

				if (useSegment5 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(gkSWS6thJq()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
					result += "-";
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[1].ToString("X02");
					result += hashBytes[9].ToString("X02");
					result += "-";
				}

				if (useSegment6 == true)
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(aR7WCOJvHT()));
					result += hashBytes[3].ToString("X02");
					result += hashBytes[11].ToString("X02");
				}
				else
				{
					hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
					result += hashBytes[6].ToString("X02");
					result += hashBytes[8].ToString("X02");
				}
				return result;
			}
		}
		/// <summary>
		/// Reads the groups of a stored key by fixed offsets 0, 5, 10, 15, 20 and 25, and hashes
		/// the text built so far in place of each disabled group, matching the builders.
		/// </summary>
		internal static string ExtractKeySegments( string input, bool useSegment2, bool useSegment3, bool useSegment4, bool useSegment5, bool useSegment1, bool useSegment6)
		{
			string result = "";
			if (useSegment1 == true)
			{
				// The input must hold at least 29 characters when useSegment6 is true, otherwise a
				// Substring call throws; both builders check this before calling.
				result = input.Substring(0, 4) + "-";
			}
			else
			{
				result = "----";
			}

			if (useSegment2 == true)
			{
				result += input.Substring(5, 4) + "-";
			}
			else
			{
				// Uses the same byte positions as the builders (6 and 7 here), so a disabled group
				// comes out the same whether the key was built or extracted.
				byte[] hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr( System.Text.Encoding.Unicode.GetBytes( result ) );
				result += hashBytes[6].ToString( "X02" );
				result += hashBytes[7].ToString( "X02" ) + "-";
			}

			if (useSegment3 == true)
			{
				result += input.Substring(10, 4) + "-";
			}
			else
			{
				byte[] hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
				result += hashBytes[15].ToString("X02");
				result += hashBytes[7].ToString("X02") + "-";
			}

			if (useSegment4 == true)
			{
				result += input.Substring(15, 4) + "-";
			}
			else
			{
				byte[] hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
				result += hashBytes[2].ToString("X02");
				result += hashBytes[14].ToString("X02") + "-";
			}

			if (useSegment5 == true)
			{
				result += input.Substring(20, 4) + "-";
			}
			else
			{
				byte[] hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
				result += hashBytes[1].ToString("X02");
				result += hashBytes[9].ToString("X02") + "-";
			}

			if (useSegment6 == true)
			{
				result += input.Substring(25, 4);
			}
			else
			{
				byte[] hashBytes = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(System.Text.Encoding.Unicode.GetBytes(result));
				result += hashBytes[6].ToString("X02");
				result += hashBytes[8].ToString("X02");
			}
			return result;
		}
		#endregion <1>
	}
}
