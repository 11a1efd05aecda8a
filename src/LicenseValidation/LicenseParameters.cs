/*
 * Checks a license blob against a key kept in the static wugLi7ypqs, which the first call builds
 * from an embedded resource. The resource is decrypted in CBC mode, and successive mtn1GNj5WC
 * calls parse it into a SignatureRsa modulus and exponent, plus the private fields when bytes
 * remain. The blob is split into a length-prefixed license key and a trailing signature, and
 * dcHFzanY3a's result on these decides the answer; any exception yields false.
 */
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;

namespace LicenseValidation
{
    internal partial class ActivationLicenseProvider : LicenseProvider {
        internal partial class LicenseParameters {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool
            sRM1MXRf1H(byte[] e)
            {
                try {
                    // Load errors are swallowed here, so validation still runs with whatever
                    // wugLi7ypqs holds.
                    try {
                        // Loading happens only while the field is null; later calls reuse the
                        // cached key.
                        if (wugLi7ypqs == null) {
                            using (var reader = new BinaryReader(typeof(ActivationLicenseProvider).Assembly
                                    .GetManifestResourceStream(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(27452)))) {
                                reader.BaseStream.Position = 0;
                                var license = reader.ReadBytes((int) reader.BaseStream.Length);

                                var key = new byte[32];
                                var iv = new byte[16];
                                var algorithm = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
                                algorithm.Mode = CipherMode.CBC;
                                var decryptor = algorithm.CreateDecryptor(key, iv);
                                var memoryStream = new MemoryStream();
                                var cryptoStream =
                                    new CryptoStream(memoryStream, decryptor,
                                        CryptoStreamMode.Write);
                                cryptoStream.Write(license, 0, license.Length);
                                // FlushFinalBlock processes the last block and its padding;
                                // without it, ToArray would miss the final bytes.
                                cryptoStream.FlushFinalBlock();
                                var decLicense = memoryStream.ToArray();

                                memoryStream.Close();
                                cryptoStream.Close();
                                reader.Close();

                                wugLi7ypqs = new
                                    SignatureRsa(1024);
                                // Each mtn1GNj5WC call advances offset by ref, so the read order
                                // must match the resource layout.
                                int offset = 0;
                                wugLi7ypqs.Modulus = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                wugLi7ypqs.Exponent = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                // Private fields are read only if more than one byte remains after
                                // the exponent.
                                if (offset < decLicense.Length - 1) {
                                    wugLi7ypqs.PrimeP = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                    wugLi7ypqs.PrimeQ = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                    wugLi7ypqs.ExponentP = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                    wugLi7ypqs.ExponentQ = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                    wugLi7ypqs.Coefficient = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                    wugLi7ypqs.PrivateExponent = new BigNumber(mtn1GNj5WC(ref offset, decLicense));
                                }
                            }
                        }
                    }
                    catch {
                    }

                    if (e == null)
                        return false;
                    var ms = new MemoryStream(e);
                    var r = new BinaryReader(ms);
                    ms.Position = 0;
                    // Layout is a little-endian Int32 length N, then N key bytes, then the
                    // signature. For a 200-byte blob with N = 72, the signature is 200 - 4 - 72 =
                    // 124 bytes.
                    var licenseKey = r.ReadBytes(r.ReadInt32());
                    var signature = r.ReadBytes((int) (ms.Length - 4 - licenseKey.Length));
                    r.Close();
                    // True is returned only when dcHFzanY3a returns true.
                    if (dcHFzanY3a(
                                    wugLi7ypqs,
                                    signature, licenseKey))
                        return true;
                    return false;
                }
                catch {
                    // A malformed blob, such as a negative or oversized length, ends up here as
                    // false.
                    return false;
                }
            }
        }
    }
}
