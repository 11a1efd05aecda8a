/*
 * Derives a machine key from up to six machine values and turns a license string into a formatted,
 * encrypted key code. BuildMachineKey either reuses segments of a stored serial number or builds
 * six two-byte segments from the bytes that B4R76OkQIr returns. FormatKey combines a constant with
 * SLMWV4All6, passes it through Encrypt, and lays out the first bytes of the result as
 * separator-grouped text. All text becomes Encoding.Unicode (UTF-16LE) bytes before any byte work,
 * and every format string comes from AMk7OuQ3ex.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;



namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
        #region Methods

		/// <summary>
		/// Segments are always appended in first-to-sixth order, whatever order the flags are
		/// passed in; useFirstId is the fifth parameter. An enabled segment formats bytes 3 and 11
		/// of B4R76OkQIr applied to its own source value. A disabled one formats other bytes of
		/// B4R76OkQIr applied to the key text built so far, so each fallback depends on every
		/// earlier segment and moving the blocks changes the key.
		/// </summary>
		internal static string BuildMachineKey(bool useSecondId, bool useThirdId, bool useFourthId, bool useFifthId, bool useFirstId, bool useSixthId, bool checkStored)
		{
			lock (LockObject)
			{
				if (checkStored)
				{
					// A stored serial that is null or shorter than 29 characters is ignored, and
					// the key is computed afresh below.
					if (SerialNumber != null && SerialNumber.Length >= 29)
					{
						return ExtractKeySegments(SerialNumber, useSecondId, useThirdId, useFourthId, useFifthId, useFirstId, useSixthId);
					}
				}
				string text = "";
				if (useFirstId)
				{
					byte[] array = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(JvjWumUK9c()));
					text = array[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				else
				{
					// Without the first value the key starts from a constant, and the second
					// segment's fallback then works from that constant.
					text = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22654);
				}
				if (useSecondId)
				{
					byte[] array2 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(IDsWWQpkn7()));
					text += array2[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array2[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				else
				{
					byte[] array3 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(text));
					text += array3[6].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array3[7].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				if (useThirdId)
				{
					byte[] array4 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(WDeWL6rB1V()));
					text += array4[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array4[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				else
				{
					// This fallback reads byte 15, so B4R76OkQIr must return at least 16 bytes
					// here; the enabled branches read at most byte 11.
					byte[] array5 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(text));
					text += array5[15].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array5[7].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				if (useFourthId)
				{
					byte[] array6 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(EaKWIQjo1O()));
					text += array6[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array6[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				else
				{
					byte[] array7 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(text));
					text += array7[2].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array7[14].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				if (useFifthId)
				{
					byte[] array8 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(zjmW6jJLrI()));
					text += array8[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array8[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				else
				{
					byte[] array9 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(text));
					text += array9[1].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array9[9].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646)) + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286);
				}
				if (useSixthId)
				{
					// The sixth segment gets no trailing separator, so the key ends with its two
					// formatted bytes.
					byte[] array10 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(aR7WCOJvHT()));
					text += array10[3].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array10[11].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
				}
				else
				{
					byte[] array11 = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(Encoding.Unicode.GetBytes(text));
					text += array11[6].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
					text += array11[8].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
				}
				return text;
			}
		}

		/// <summary>
		/// Encrypts in CBC mode with a fixed key and IV, using the algorithm that TS97SCGBPg
		/// returns, so the same plain text always gives the same Base64 output.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string Encrypt(string plainText)
		{
			byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");
			byte[] iV = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_0");
			SymmetricAlgorithm algorithm = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
			algorithm.Mode = CipherMode.CBC;
			ICryptoTransform transform = algorithm.CreateEncryptor(key, iV);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			byte[] bytes = Encoding.Unicode.GetBytes(plainText);
			cryptoStream.Write(bytes, 0, bytes.Length);
			// FlushFinalBlock writes the last padded block into memoryStream; calling ToArray
			// before it would miss that block.
			cryptoStream.FlushFinalBlock();
			byte[] result = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			return Convert.ToBase64String(result);
		}

		/// <summary>
		/// With reload true, CheckLicense(true) runs before SLMWV4All6 is read. The result is kept
		/// in the shared field q5LIIj47QE, which each call overwrites.
		/// </summary>
		internal static string FormatKey(bool reload)
		{
			if (reload)
			{
				CheckLicense(true);
			}
			q5LIIj47QE = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22684);
			if (SLMWV4All6.Length > 0)
			{
				q5LIIj47QE = SLMWV4All6 + q5LIIj47QE;
			}
			q5LIIj47QE = Encrypt(q5LIIj47QE);
			// Base64 text is ASCII, so its UTF-16LE bytes alternate character code and zero: for
			// Base64 "QUJD" bytes 0 to 3 are 81, 0, 85, 0. The loop below therefore covers only
			// the first 8 Base64 characters, every odd byte is zero, and the text must have at
			// least 8 characters.
			byte[] bytes = Encoding.Unicode.GetBytes(q5LIIj47QE);
			q5LIIj47QE = "";
			for (int i = 0; i < 16; i++)
			{
				q5LIIj47QE += bytes[i].ToString(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22646));
			}
			q5LIIj47QE = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22768) + q5LIIj47QE + JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(22774);
			// Each Insert counts positions in the string as it stands after the previous inserts,
			// so these four lines must keep their order.
			q5LIIj47QE = q5LIIj47QE.Insert(9, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286));
			q5LIIj47QE = q5LIIj47QE.Insert(14, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286));
			q5LIIj47QE = q5LIIj47QE.Insert(19, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286));
			q5LIIj47QE = q5LIIj47QE.Insert(24, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(19286));
			return q5LIIj47QE;
		}

		#endregion
	}
}
