/*
 * Counts use on each timer tick and ends the licensed session once the count reaches the
 * configured maximum. Each tick takes the shared SyncRoot lock, raises and saves the count, and on
 * expiry reports the expiry kind to the host. It then notifies the floating or node-locked path,
 * stops the timer, and may show a message with used, total and remaining counts filled in before
 * ending the process. LicenseValidator routes LicenseManager.Validate through this provider, and
 * ProviderLicense carries the resulting key. SignatureRsa loads RSA keys from XML or RSAParameters
 * and checks PKCS#1 type-1 padded signatures with BigNumber arithmetic, whose operators delegate
 * to BigNumberMath.
 */
namespace LicenseValidation
{
    internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
    {
        internal partial class TimerLicenseChecker
        {
            /// <summary>
            /// Has the TimerCallback shape so it can be handed to a System.Threading.Timer; the
            /// state argument is not read.
            /// </summary>
            internal void OnTimerElapsed(object e)
            {
                int num;
                string text;
                object obj;
                // The lock on SyncRoot, released in the finally block, keeps the increment, the
                // save and the expiry test together, so two overlapping ticks cannot both read the
                // same count.
                System.Threading.Monitor.Enter(obj = ActivationLicenseProvider.SyncRoot);
                try
                {
                    // The count rises before it is saved, so the stored value includes this tick:
                    // a count of 9 becomes 10 and 10 is written.
                    Usage.UsageCount++;
                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().t3CumGGwei(Usage.UsageCount);
                    ActivationLicenseProvider.SaveLicense(ref Usage, ProtectedType, true);
                    // The test is >= rather than ==, so a count already past the limit still
                    // expires: with a maximum of 10, a stored count of 12 takes this branch on the
                    // next tick.
                    if (Usage.UsageCount >= Config.MaxUsageCount)
                    {
                        // Only the kind of expiry reported differs between full and evaluation
                        // licenses; the steps that follow are the same for both.
                        if (Config != null && Config.IsFullVersion)
                        {
                            LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.FullVersionExpired);
                        }
                        else
                        {
                            LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.EvaluationExpired);
                        }
                        // Only the FloatingLicense and NodeLockedLicense actions make an extra
                        // call, and each passes the result of UsfXT3nxKk to its own method; any
                        // other action makes neither call.
                        if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                        {
                            LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                        }
                        if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                        {
                            LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                        }
                        // Disposing the timer stops further ticks, so an expired session is not
                        // counted again.
                        CheckTimer.Dispose();
                        if (Config.ShowExpiryMessage)
                        {
                            // Remaining uses are clamped to zero so the message never shows a
                            // negative number: used 12 with a maximum of 10 gives -2, which
                            // becomes 0.
                            num = Config.MaxUsageCount - Usage.UsageCount;
                            if (num < 0)
                            {
                                num = 0;
                            }
                            text = Config.ExpiryMessage;
                            // Each Replace returns a new string, so the result is reassigned every
                            // time; a placeholder that is absent from the message leaves the text
                            // unchanged.
                            text = text.Replace(ActivationLicenseProvider.StoragePaths.UsedPlaceholder, Usage.UsageCount.ToString());
                            text = text.Replace(ActivationLicenseProvider.StoragePaths.TotalPlaceholder, Config.MaxUsageCount.ToString());
                            text = text.Replace(ActivationLicenseProvider.StoragePaths.RemainingPlaceholder, num.ToString());
                            // When the session is to close, a close timer is first scheduled, only
                            // if timerEnabled is set, to call CloseApplication after timerDelay
                            // and then every 30000 ms. The main window is then disabled so it
                            // takes no input while the message is up.
                            if (Config.CloseOnExpiry)
                            {
                                if (ActivationLicenseProvider.timerEnabled)
                                {
                                    ActivationLicenseProvider.ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ActivationLicenseProvider.ApplicationRestarter().CloseApplication), null, ActivationLicenseProvider.timerDelay, 30000);
                                }
                                try
                                {
                                    // Any exception from disabling the window is ignored, so the
                                    // message is still shown even when the process has no usable
                                    // main window.
                                    ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                                }
                                catch
                                {
                                }
                            }
                            ActivationLicenseProvider.ShowMessage(text);
                        }
                        // Termination with exit code 1 comes only after ShowMessage returns, and
                        // any exception it raises is ignored so the finally block still releases
                        // the lock.
                        if (Config.CloseOnExpiry)
                        {
                            try
                            {
                                ActivationLicenseProvider.TerminateProcess(ActivationLicenseProvider.GetCurrentProcess(), 1);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(obj);
                }
            }
        }
        /// <summary>
        /// The attribute makes LicenseManager.Validate ask ActivationLicenseProvider for a license
        /// for this type; Validate throws LicenseException when no valid license is granted.
        /// </summary>
        [System.ComponentModel.LicenseProviderAttribute(typeof(ActivationLicenseProvider))]
        internal class LicenseValidator
        {
            internal void ValidateLicense()
            {
                System.ComponentModel.LicenseManager.Validate(typeof(LicenseValidator));
            }
            public LicenseValidator()
            {
                InitHelper.InitGuard.Initialize();
            }
        }
        /// <summary>
        /// License handed out by the provider, holding the owner object and the key string that
        /// LicenseKey returns. Dispose is empty because the object holds only these two references.
        /// </summary>
        private class ProviderLicense : System.ComponentModel.License
        {
            private object Owner;
            private string Key;
            public override string LicenseKey
            {
                get
                {
                    return Key;
                }
            }
            public ProviderLicense(object e, string i)
            {
                InitHelper.InitGuard.Initialize();
                Owner = e;
                Key = i;
            }
            public override sealed void Dispose()
            {
            }
        }
        /// <summary>
        /// RSA built on BigNumber. Input blocks and results are KeySizeBytes long and read
        /// big-endian, because BigNumber(byte[]) treats the last byte as least significant. Private
        /// operations use plain exponentiation with PrivateExponent; the CRT components are only
        /// stored, imported and exported.
        /// </summary>
        internal class SignatureRsa : System.Security.Cryptography.RSA
        {
            private const int PrivateBlockType = 1;
            private const int PublicBlockType = 2;
            /// <summary>
            /// Fixed 18-byte prefix that VerifyPkcs1Signature requires right after the padding's
            /// zero separator, followed by a 16-byte digest, for a 34-byte tail in all.
            /// </summary>
            internal static byte[] DigestInfoPrefix;
            /// <summary>
            /// Every block passed to ApplyPublicKey or ApplyPrivateKey, and every result they
            /// return, has exactly this many bytes.
            /// </summary>
            internal int KeySizeBytes;
            internal ActivationLicenseProvider.BigNumber Modulus;
            internal ActivationLicenseProvider.BigNumber Exponent;
            internal ActivationLicenseProvider.BigNumber PrimeP;
            internal ActivationLicenseProvider.BigNumber PrimeQ;
            internal ActivationLicenseProvider.BigNumber ExponentP;
            internal ActivationLicenseProvider.BigNumber ExponentQ;
            internal ActivationLicenseProvider.BigNumber Coefficient;
            internal ActivationLicenseProvider.BigNumber PrivateExponent;
            static SignatureRsa()
            {
                InitHelper.InitGuard.Initialize();
                DigestInfoPrefix = new byte[18]
                {
                    48,
                    32,
                    48,
                    12,
                    6,
                    8,
                    42,
                    134,
                    72,
                    134,
                    247,
                    13,
                    2,
                    5,
                    5,
                    0,
                    4,
                    16
                };
            }
            public SignatureRsa()
            {
                InitHelper.InitGuard.Initialize();
                // 256 bytes is a 2048-bit key.
                KeySizeBytes = 256;
            }
            public SignatureRsa(int e)
            {
                InitHelper.InitGuard.Initialize();
                // The bit count is divided with integer division: 1024 gives 128 bytes, while 1020
                // gives 127 because the remainder is dropped.
                KeySizeBytes = e / 8;
            }
            /// <summary>
            /// Clears every key component, then walks the XML. Each element's name is matched
            /// case-insensitively against eight component names, and a match has its base64 text
            /// decoded into that component. Unmatched elements have their text read and dropped.
            /// Parsing stops when MoveToContent reports no more nodes, and any other stopping node
            /// type, such as loose text, throws ArgumentException. DTDs are prohibited, so a
            /// document containing one throws.
            /// </summary>
            public override void FromXmlString(string e)
            {
                System.IO.StringReader reader = new System.IO.StringReader(e);
                System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(reader);
                xmlTextReader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                ActivationLicenseProvider.BigNumber empty = null;
                PrivateExponent = null;
                // Chained assignment sets all seven public and CRT components to null, so a
                // component missing from the XML stays null rather than keeping a value from an
                // earlier key.
                Modulus = Exponent = PrimeP = PrimeQ = ExponentP = ExponentQ = Coefficient = empty;
                while (true)
                {
                    System.Xml.XmlNodeType xmlNodeType = xmlTextReader.MoveToContent();
                    switch (xmlNodeType)
                    {
                        case System.Xml.XmlNodeType.None:
                            return;
                        case System.Xml.XmlNodeType.Element:
                            {
                                string text = xmlTextReader.Name;
                                // The && chain stops at the first name that matches, so each
                                // element fills at most one component.
                                if (!ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29934), ref Modulus) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29952), ref Exponent) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29972), ref PrimeP) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29978), ref PrimeQ) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29984), ref ExponentP) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(29992), ref ExponentQ) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30000), ref Coefficient) && !ReadBase64Element(xmlTextReader, text, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(24860), ref PrivateExponent))
                                {
                                    xmlTextReader.ReadString();
                                }
                                break;
                            }
                        case System.Xml.XmlNodeType.EndElement:
                            // ReadEndElement consumes the closing tag so the next MoveToContent
                            // moves on to the following sibling.
                            xmlTextReader.ReadEndElement();
                            break;
                        default:
                            throw new System.ArgumentException();
                    }
                }
            }
            /// <summary>
            /// Modulus and Exponent are always converted, so both must be present; a null array
            /// there throws from the BigNumber constructor when it reads Length. The private parts
            /// are optional and become null when absent.
            /// </summary>
            public override void ImportParameters(System.Security.Cryptography.RSAParameters e)
            {
                Modulus = new ActivationLicenseProvider.BigNumber(e.Modulus);
                Exponent = new ActivationLicenseProvider.BigNumber(e.Exponent);
                PrimeP = ((!object.ReferenceEquals(e.P, null)) ? new ActivationLicenseProvider.BigNumber(e.P) : null);
                PrimeQ = ((!object.ReferenceEquals(e.Q, null)) ? new ActivationLicenseProvider.BigNumber(e.Q) : null);
                ExponentP = ((!object.ReferenceEquals(e.DP, null)) ? new ActivationLicenseProvider.BigNumber(e.DP) : null);
                ExponentQ = ((!object.ReferenceEquals(e.DQ, null)) ? new ActivationLicenseProvider.BigNumber(e.DQ) : null);
                Coefficient = ((!object.ReferenceEquals(e.InverseQ, null)) ? new ActivationLicenseProvider.BigNumber(e.InverseQ) : null);
                PrivateExponent = ((!object.ReferenceEquals(e.D, null)) ? new ActivationLicenseProvider.BigNumber(e.D) : null);
            }
            /// <summary>
            /// With e true, every private component must already be loaded; if any is null, its
            /// GetBytes call throws NullReferenceException.
            /// </summary>
            public override System.Security.Cryptography.RSAParameters ExportParameters(bool e)
            {
                System.Security.Cryptography.RSAParameters result = default(System.Security.Cryptography.RSAParameters);
                result.Modulus = Modulus.GetBytes();
                result.Exponent = Exponent.GetBytes();
                if (e)
                {
                    result.P = PrimeP.GetBytes();
                    result.Q = PrimeQ.GetBytes();
                    result.DP = ExponentP.GetBytes();
                    result.DQ = ExponentQ.GetBytes();
                    result.InverseQ = Coefficient.GetBytes();
                    result.D = PrivateExponent.GetBytes();
                }
                return result;
            }
            /// <summary>
            /// Computes input^Exponent mod Modulus. The input must be exactly KeySizeBytes long
            /// and, read big-endian, smaller than Modulus, or ArgumentException is thrown. The
            /// result is left-padded with zeros: a 255-byte result from a 256-byte key gets one
            /// leading zero byte.
            /// </summary>
            public byte[] ApplyPublicKey(byte[] e)
            {
                if (e.Length != KeySizeBytes)
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30020));
                }
                if (object.ReferenceEquals(Modulus, null))
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30092));
                }
                ActivationLicenseProvider.BigNumber left = new ActivationLicenseProvider.BigNumber(e);
                if (left >= Modulus)
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30118));
                }
                left = left.ModPow(Exponent, Modulus);
                byte[] e2 = left.GetBytes();
                return PadToLength(e2, KeySizeBytes);
            }
            /// <summary>
            /// Same checks and padding as ApplyPublicKey, but raises to PrivateExponent, so it
            /// needs a key that carried the private exponent.
            /// </summary>
            public byte[] ApplyPrivateKey(byte[] e)
            {
                if (e.Length != KeySizeBytes)
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30020));
                }
                if (object.ReferenceEquals(PrivateExponent, null))
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30164));
                }
                ActivationLicenseProvider.BigNumber left = new ActivationLicenseProvider.BigNumber(e);
                if (left >= Modulus)
                {
                    throw new System.ArgumentException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30118));
                }
                left = left.ModPow(PrivateExponent, Modulus);
                byte[] e2 = left.GetBytes();
                return PadToLength(e2, KeySizeBytes);
            }
            /// <summary>
            /// Checks signature i against expected digest e. After the public-key step, the block
            /// must be 00 01, then a run of FF bytes, then 00, then exactly 34 bytes: the prefix
            /// followed by the first 16 bytes of e. The fixed tail fixes the FF count at
            /// KeySizeBytes minus 37, for example 219 for a 256-byte key. A wrong length returns
            /// false, but a signature at or above Modulus throws from ApplyPublicKey.
            /// </summary>
            public bool VerifyPkcs1Signature(byte[] e, byte[] i)
            {
                int num = i.Length;
                if (num != KeySizeBytes)
                {
                    return false;
                }
                byte[] array = ApplyPublicKey(i);
                if (array[0] != 0 || array[1] != 1)
                {
                    return false;
                }
                int num2 = array.Length;
                // Any byte other than FF before the separator reaches the break below and ends in
                // false, as does a block with no 00 separator at all.
                for (int j = 2; j < num2 - 1; j++)
                {
                    switch (array[j])
                    {
                        case 0:
                        {
                            // j now points at the first byte after the separator. For a 256-byte
                            // block with the separator at index 221, j is 222 and 256 minus 222
                            // leaves the required 34.
                            j++;
                            int num3 = num2 - j;
                            if (num3 == 34)
                            {
                                // Tests the byte at offset 13 of the tail before the full prefix
                                // comparison.
                                if (array[j + 13] != 5)
                                {
                                    return false;
                                }
                                if (!BytesEqual(array, j, DigestInfoPrefix, 0, 18))
                                {
                                    return false;
                                }
                                // The first 16 bytes of e are compared, so e must have at least 16
                                // bytes or BytesEqual indexes past its end; any bytes after the
                                // sixteenth are ignored.
                                return BytesEqual(array, j + 18, e, 0, 16);
                            }
                            return false;
                        }
                        case byte.MaxValue:
                            continue;
                    }
                    break;
                }
                return false;
            }
            /// <summary>
            /// Passes the result of B4R76OkQIr on the data as the expected digest, so only that
            /// result's first 16 bytes take part in the check.
            /// </summary>
            public bool VerifyDataSignature(byte[] e, byte[] i)
            {
                byte[] array = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.B4R76OkQIr(e);
                return VerifyPkcs1Signature(array, i);
            }
            /// <summary>
            /// Raw modular exponentiation with no padding added or removed, and the same length and
            /// range checks as ApplyPublicKey.
            /// </summary>
            public override byte[] EncryptValue(byte[] e)
            {
                return ApplyPublicKey(e);
            }
            public override byte[] DecryptValue(byte[] e)
            {
                return ApplyPrivateKey(e);
            }
            public override string KeyExchangeAlgorithm
            {
                get
                {
                    return JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30206);
                }
            }
            public override string SignatureAlgorithm
            {
                get
                {
                    return JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30240);
                }
            }
            /// <summary>
            /// The size is derived from KeySizeBytes, and the setter always throws, so the key size
            /// is fixed when the object is constructed.
            /// </summary>
            public override int KeySize
            {
                get
                {
                    return KeySizeBytes * 8;
                }
                set
                {
                    throw new System.ArgumentException();
                }
            }
            /// <summary>
            /// Drops every key component. Afterwards ApplyPublicKey throws at its null Modulus
            /// check, and ApplyPrivateKey throws at its null PrivateExponent check.
            /// </summary>
            protected override void Dispose(bool e)
            {
                ActivationLicenseProvider.BigNumber empty = null;
                PrivateExponent = null;
                this.Modulus = empty;
                Exponent = empty;
                this.PrimeP = empty;
                this.PrimeQ = empty;
                this.ExponentP = empty;
                this.ExponentQ = empty;
                Coefficient = empty;
            }
            /// <summary>
            /// Compares am bytes of e starting at offset i with m starting at offset x. Callers
            /// must keep both ranges inside their arrays, because no bounds check is made here.
            /// </summary>
            private bool BytesEqual(byte[] e, int i, byte[] m, int x, int am)
            {
                for (int j = 0; j < am; j++)
                {
                    if (e[j + i] != m[j + x])
                    {
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// Left-pads e with zero bytes to length i: a 3-byte array padded to 5 becomes 00 00
            /// followed by the 3 bytes. An array already i bytes or longer is returned as the same
            /// instance and is never truncated.
            /// </summary>
            internal byte[] PadToLength(byte[] e, int i)
            {
                int num = e.Length;
                if (num >= i)
                {
                    return e;
                }
                byte[] array = new byte[i];
                int num2 = i - num;
                for (int j = 0; j < num2; j++)
                {
                    array[j] = 0;
                }
                System.Array.Copy((System.Array)e, 0, (System.Array)array, num2, num);
                return array;
            }
            /// <summary>
            /// Returns false without reading anything when the element name i differs from m,
            /// ignoring case, so the caller can try the next name. On a match it consumes the
            /// element text; invalid base64 throws FormatException.
            /// </summary>
            private bool ReadBase64Element(System.Xml.XmlReader e, string i, string m, ref ActivationLicenseProvider.BigNumber x)
            {
                if (string.Compare(i, m, true) != 0)
                {
                    return false;
                }
                string s = e.ReadString();
                byte[] bytes = System.Convert.FromBase64String(s);
                ActivationLicenseProvider.BigNumber value = new ActivationLicenseProvider.BigNumber(bytes);
                x = value;
                return true;
            }
        }
        internal partial class BigNumber
        {
            /// <summary>
            /// Number of words in use; Words may be longer than this, as in the buffer
            /// constructors. Words[0] holds the least significant 32 bits.
            /// </summary>
            private uint WordCount;
            private uint[] Words;
            /// <summary>
            /// Allocates i zeroed words and sets WordCount to i, giving a buffer to be filled, as
            /// operator * does; the SignValue argument is not stored.
            /// </summary>
            public BigNumber(SignValue e, uint i)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                Words = new uint[i];
                WordCount = i;
            }
            public BigNumber(BigNumber e)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                // Clone gives the copy its own array of words, so later changes to either number
                // do not affect the other.
                Words = (uint[])e.Words.Clone();
                WordCount = e.WordCount;
            }
            /// <summary>
            /// Copies e into a buffer of capacity i, which must be at least e.WordCount or the copy
            /// loop runs past the end of the new array.
            /// </summary>
            public BigNumber(BigNumber e, uint i)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                Words = new uint[i];
                for (uint num = 0u; num < e.WordCount; num++)
                {
                    Words[num] = e.Words[num];
                }
                WordCount = e.WordCount;
            }
            /// <summary>
            /// Converts big-endian bytes into little-endian words, four bytes at a time from the
            /// end, with the leftover high bytes forming the top word. For example, 01 02 03 04 05
            /// 06 gives a WordCount of 2, Words[0] = 0x03040506 and Words[1] = 0x0102. Normalize
            /// runs last.
            /// </summary>
            public BigNumber(byte[] e)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                WordCount = (uint)(e.Length >> 2);
                int num = e.Length & 3;
                if (num != 0)
                {
                    WordCount++;
                }
                Words = new uint[WordCount];
                int num2 = e.Length - 1;
                int num3 = 0;
                while (num2 >= 3)
                {
                    Words[num3] = ((uint)e[num2 - 3] << 24) | ((uint)e[num2 - 2] << 16) | ((uint)e[num2 - 1] << 8) | e[num2];
                    num2 -= 4;
                    num3++;
                }
                switch (num)
                {
                    case 1:
                        Words[WordCount - 1] = e[0];
                        break;
                    case 2:
                        Words[WordCount - 1] = ((uint)e[0] << 8) | e[1];
                        break;
                    case 3:
                        Words[WordCount - 1] = ((uint)e[0] << 16) | ((uint)e[1] << 8) | e[2];
                        break;
                }
                Normalize();
            }
            /// <summary>
            /// WordCount stays 1 even when e is zero, so zero is held as one zero word.
            /// </summary>
            public BigNumber(uint e)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                uint[] array = new uint[1];
                array[0] = e;
                Words = array;
            }
            /// <summary>
            /// The low 32 bits go into word 0 and the high 32 bits into word 1, and Normalize then
            /// runs on the two-word value.
            /// </summary>
            public BigNumber(ulong e)
            {
                InitHelper.InitGuard.Initialize();
                WordCount = 1u;
                uint[] array = new uint[2];
                array[0] = (uint)e;
                array[1] = (uint)(e >> 32);
                Words = array;
                WordCount = 2u;
                Normalize();
            }
            public static implicit operator BigNumber(uint e)
            {
                return new BigNumber(e);
            }
            /// <summary>
            /// Negative values throw because BigNumber holds only unsigned values.
            /// </summary>
            public static implicit operator BigNumber(int e)
            {
                if (e < 0)
                {
                    throw new System.ArgumentOutOfRangeException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30328));
                }
                return new BigNumber((uint)e);
            }
            public static implicit operator BigNumber(ulong e)
            {
                return new BigNumber(e);
            }
            /// <summary>
            /// Returns copies when either operand is zero, so the result never shares its word
            /// array with an input.
            /// </summary>
            public static BigNumber operator +(BigNumber e, BigNumber i)
            {
                if (e == 0u)
                {
                    return new BigNumber(i);
                }
                if (i == 0u)
                {
                    return new BigNumber(e);
                }
                return BigNumberMath.Add(e, i);
            }
            /// <summary>
            /// Unsigned subtraction. Equal operands give 0, while a larger subtrahend or a zero
            /// minuend with a nonzero subtrahend throws ArithmeticException: 5 - 7 throws.
            /// </summary>
            public static BigNumber operator -(BigNumber e, BigNumber i)
            {
                if (i == 0u)
                {
                    return new BigNumber(e);
                }
                if (e == 0u)
                {
                    throw new System.ArithmeticException();
                }
                switch (BigNumberMath.Compare(e, i))
                {
                    case SignValue.Zero:
                        return 0u;
                    case SignValue.Positive:
                        return BigNumberMath.Subtract(e, i);
                    case SignValue.Negative:
                        throw new System.ArithmeticException();
                    default:
                        throw new System.Exception();
                }
            }
            /// <summary>
            /// A negative divisor uses its magnitude and negates the result: a value leaving 3 when
            /// divided by 7 gives -3 for % -7.
            /// </summary>
            public static int operator %(BigNumber e, int i)
            {
                if (i > 0)
                {
                    return (int)BigNumberMath.ModWord(e, (uint)i);
                }
                return -(int)BigNumberMath.ModWord(e, (uint)(-i));
            }
            public static uint operator %(BigNumber e, uint i)
            {
                return BigNumberMath.ModWord(e, i);
            }
            /// <summary>
            /// DivMod returns the quotient at index 0 and the remainder at index 1, which / and %
            /// pick from.
            /// </summary>
            public static BigNumber operator %(BigNumber e, BigNumber i)
            {
                return BigNumberMath.DivMod(e, i)[1];
            }
            /// <summary>
            /// Only positive divisors are accepted; zero or a negative divisor throws
            /// ArithmeticException.
            /// </summary>
            public static BigNumber operator /(BigNumber e, int i)
            {
                if (i > 0)
                {
                    return BigNumberMath.DivideWord(e, (uint)i);
                }
                throw new System.ArithmeticException();
            }
            public static BigNumber operator /(BigNumber e, BigNumber i)
            {
                return BigNumberMath.DivMod(e, i)[0];
            }
            /// <summary>
            /// Short-cuts zero operands, and checks that each word array is large enough for its
            /// WordCount. The product buffer has e.WordCount + i.WordCount words, enough for the
            /// product of two such numbers. Multiply writes into it from offset 0, and Normalize
            /// runs on the result.
            /// </summary>
            public static BigNumber operator *(BigNumber e, BigNumber i)
            {
                if (e == 0u || i == 0u)
                {
                    return 0u;
                }
                if (e.Words.Length < e.WordCount)
                {
                    throw new System.IndexOutOfRangeException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30342));
                }
                if (i.Words.Length < i.WordCount)
                {
                    throw new System.IndexOutOfRangeException(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(30378));
                }
                BigNumber product = new BigNumber(SignValue.Positive, e.WordCount + i.WordCount);
                BigNumberMath.Multiply(e.Words, 0u, e.WordCount, i.Words, 0u, i.WordCount, product.Words, 0u);
                product.Normalize();
                return product;
            }
        }
    }
}
