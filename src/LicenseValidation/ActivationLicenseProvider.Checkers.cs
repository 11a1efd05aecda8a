/*
 * Timer callbacks that enforce a license while the application runs. The floating-license classes
 * send a heartbeat holding a fresh 8-byte random nonce and refresh LastCheckTime only when the
 * reply carries that nonce back. When no reply has been accepted for longer than
 * CheckIntervalSeconds, they report a server timeout to LicenseHost, stop, and release the license
 * session. AssemblyLicenseWatcher, UsageCountChecker and DateExpiryChecker react to an expired
 * limit by reporting it, optionally showing a message and disabling the main window, and ending
 * the process with TerminateProcess, either at once or through ApplicationRestarter's timer. The
 * usage and date checkers share the lock ar9WY5G4r0 and raise each other's CurrentCount, so with
 * yKKL62rDLp set the action depends on both.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Management;

using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LicenseValidation
{
    #region Public

    internal partial class ActivationLicenseProvider : LicenseProvider
    {
        #region Private
        private partial class FloatingLicenseSession
        {
            /// <summary>
            /// Heartbeat callback for the session; state is not read. Each call either ends the
            /// session on timeout or sends one request and, on a valid reply, moves LastCheckTime
            /// forward.
            /// </summary>
            internal void CheckServer(object state)
            {
                // Times out only when elapsed seconds strictly exceed the interval. For example,
                // with an interval of 60 and the last accepted reply 61 seconds ago, 61 > 60 and
                // the session ends; at exactly 60 seconds it does not.
                if ((DateTime.Now - LastCheckTime).TotalSeconds > CheckIntervalSeconds)
                {
                    // The report call depends on what ARTudnvfQL returns: floating reports through
                    // S5HusG5TaI, node-locked through uyrXVLyEEb, and any other value reports
                    // nothing.
                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseMessages.ExpiryKind.FloatingLicenseServerTimeout);
                    }
                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseMessages.ExpiryKind.FloatingLicenseServerTimeout);
                    }
                    // Stops first, then notifies the host, then releases the session with
                    // PietCTDOFS.
                    Stop();
                    LicenseHost.eGxUKObnhH3C1p0crT.VEnSytIxiU();
                    txPt0o7Niq(PietCTDOFS);
                }
                else
                {
                    try
                    {
                        byte[] machineBytes = BitConverter.GetBytes(MachineId);
                        RandomNumberGenerator random = RandomNumberGenerator.Create();
                        byte[] nonce = new byte[8];
                        random.GetBytes(nonce);
                        // Request layout: byte 0 is the request type (1 here), bytes 1–8 the
                        // machine id in BitConverter byte order, bytes 9–16 the nonce, bytes 17–32
                        // the license GUID, then the shared key. With a 16-byte key the request is
                        // 33 + 16 = 49 bytes.
                        byte[] request = new byte[33 + SharedKey.Length];
                        request[0] = 1;
                        Array.Copy(machineBytes, 0, request, 1, 8);
                        Array.Copy(nonce, 0, request, 9, 8);
                        Array.Copy(LicenseId.ToByteArray(), 0, request, 17, 16);
                        Array.Copy(SharedKey, 0, request, 33, SharedKey.Length);
                        LicenseRequestClient client = new LicenseRequestClient(yEattBemH1);
                        byte[] response = client.SendRequest(request);

                        // A null reply or one shorter than 8 bytes is ignored, so LastCheckTime
                        // stays put and the timeout comes closer.
                        if (response != null && response.Length >= 8)
                        {
                            byte[] decrypted = new byte[0];
                            SymmetricAlgorithm algorithm = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
                            algorithm.Mode = CipherMode.CBC;
                            // Decrypts the reply in CBC mode with SecretKey and
                            // InitializationVector. Data that cannot be decrypted throws from
                            // FlushFinalBlock, and the empty catch below turns that into a missed
                            // heartbeat.
                            ICryptoTransform decryptor = algorithm.CreateDecryptor(SecretKey, InitializationVector);
                            MemoryStream output = new MemoryStream();
                            CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                            cryptoStream.Write(response, 0, response.Length);
                            cryptoStream.FlushFinalBlock();
                            decrypted = output.ToArray();
                            output.Close();
                            cryptoStream.Close();

                            // The reply counts only if it decrypts to exactly 8 bytes equal to
                            // this request's nonce, so a reply captured for an earlier nonce does
                            // not refresh the check time.
                            if (decrypted != null && decrypted.Length == 8 && BytesEqualAt(decrypted, nonce, 0, 0, 8))
                            {
                                LastCheckTime = DateTime.Now;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// WCF variant of the heartbeat. It holds an ILicenseService proxy built from Factory and
        /// recreates that proxy after a close or a failure.
        /// </summary>
        private class FloatingLicenseClient
        {
            /// <summary>
            /// Set from outside; StopHeartbeat clears it, so a null Instance means no heartbeat is
            /// running.
            /// </summary>
            internal static FloatingLicenseClient Instance;
            internal System.Threading.Timer HeartbeatTimer;
            private ulong ClientId;
            byte[] SharedKey;
            private int CheckIntervalSeconds;
            private string ServerAddress;
            DateTime LastCheckTime;
            Guid LicenseId;
            private int ConnectionOption;
            private ILicenseService Channel;
            private LicenseParameters License;
            private ChannelFactory<ILicenseService> Factory;
            /// <summary>
            /// Makes a callback skip its round while another callback is inside CreateChannel.
            /// </summary>
            private bool IsCreatingChannel;
            /// <summary>
            /// Hands the license to the session class's static release routine; CheckServer calls
            /// it as the last step on timeout.
            /// </summary>
            private static void ReleaseLicenseSession(LicenseParameters license)
            {
                FloatingLicenseSession.txPt0o7Niq(license);
            }

            public FloatingLicenseClient(ulong clientId, byte[] sharedKey, Guid licenseId, int checkIntervalSeconds, string serverAddress, int connectionOption, LicenseParameters license,
                ILicenseService channel, ChannelFactory<ILicenseService> _factory)
            {
                this.ClientId = clientId;
                this.SharedKey = sharedKey;
                LicenseId = licenseId;
                CheckIntervalSeconds = checkIntervalSeconds;
                ServerAddress = serverAddress;
                ConnectionOption = connectionOption;
                License = license;
                Channel = channel;
                LastCheckTime = DateTime.Now;
                Factory = _factory;
            }

            /// <summary>
            /// Disposes the timer if there is one and clears Instance even when there is no timer.
            /// </summary>
            public void StopHeartbeat()
            {
                if (HeartbeatTimer != null)
                {
                    HeartbeatTimer.Dispose();
                }

                Instance = null;
            }

            /// <summary>
            /// A faulted WCF channel cannot be closed cleanly, so it is aborted; if Close itself
            /// throws, the channel is aborted too. Channel is always set to null at the end, so the
            /// next CheckServer call builds a fresh proxy.
            /// </summary>
            internal void CloseChannel()
            {
                IChannel channel = null;
                try
                {
                    if (Channel != null)
                    {
                        channel = (IChannel)Channel;
                        if (channel.State != CommunicationState.Faulted)
                        {
                            channel.Close();
                        }
                        else
                        {
                            channel.Abort();
                        }
                    }
                }
                catch (CommunicationException)
                {
                    if (channel != null) channel.Abort();
                }
                catch (TimeoutException)
                {
                    if (channel != null) channel.Abort();
                }
                catch (Exception)
                {
                    if (channel != null) channel.Abort();
                }
                finally
                {
                    Channel = null;
                }

            }

            /// <summary>
            /// Any exception from CreateChannel is swallowed and leaves Channel as it was, usually
            /// null after CloseChannel. The flag is cleared after the try, so it is reset whether
            /// or not creation succeeded.
            /// </summary>
            internal void CreateChannel()
            {
                IsCreatingChannel = true;
                try
                {
                    Channel = Factory.CreateChannel();
                }
                catch
                {
                }
                IsCreatingChannel = false;
            }

            /// <summary>
            /// Timer callback. A boxed true in state marks the request as type 2; anything else,
            /// including null, gives type 1.
            /// </summary>
            internal void CheckServer(object state)
            {
                if ((DateTime.Now - LastCheckTime).TotalSeconds > CheckIntervalSeconds)
                {
                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseMessages.ExpiryKind.FloatingLicenseServerTimeout);
                    }
                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseMessages.ExpiryKind.FloatingLicenseServerTimeout);
                    }
                    StopHeartbeat();
                    LicenseHost.eGxUKObnhH3C1p0crT.VEnSytIxiU();
                    ReleaseLicenseSession(License);
                    return;
                }

                // Skips this round while a channel is being built; the timeout check above still
                // runs first.
                if (IsCreatingChannel)
                {
                    return;
                }

                if (Channel == null)
                {
                    CreateChannel();
                }

                // Channel creation can fail silently, so the request is skipped until a later tick
                // manages to build one.
                if (Channel == null)
                {
                    return;
                }
                try
                {
                    byte[] clientBytes = BitConverter.GetBytes(ClientId);
                    RandomNumberGenerator random = RandomNumberGenerator.Create();
                    byte[] nonce = new byte[8];
                    random.GetBytes(nonce);

                    // Same layout as the session request: type, client id (8), nonce (8), license
                    // GUID (16), shared key.
                    byte[] request = new byte[33 + SharedKey.Length];
                    if (state is bool && ((bool)state) == true)
                    {
                        request[0] = 2;
                    }
                    else
                    {
                        request[0] = 1;
                    }
                    Array.Copy(clientBytes, 0, request, 1, 8);
                    Array.Copy(nonce, 0, request, 9, 8);
                    Array.Copy(LicenseId.ToByteArray(), 0, request, 17, 16);
                    Array.Copy(SharedKey, 0, request, 33, SharedKey.Length);

                    byte[] response = Channel.EIGwTGOrLkVIf0FnPhJw9iR(request);

                    if (response != null && response.Length >= 8)
                    {
                        byte[] responseData = null;
                        responseData = response;
                        // The reply is parsed only when LicenseParameters.sRM1MXRf1H accepts it;
                        // otherwise the tick changes nothing.
                        if (LicenseParameters.sRM1MXRf1H(responseData))
                        {
                            MemoryStream stream = new MemoryStream(responseData);
                            BinaryReader reader = new BinaryReader(stream);
                            stream.Position = 0;
                            // Reply layout read by BinaryReader: an Int32 length, that many
                            // payload bytes, then everything left as signedData. For example, a
                            // 100-byte reply with length 40 gives a 40-byte payload and 100 − 4 −
                            // 40 = 56 bytes of signedData.
                            int length = reader.ReadInt32();
                            byte[] payload = reader.ReadBytes(length);
                            byte[] signedData = reader.ReadBytes((int)stream.Length - 4 - payload.Length);
                            reader.Close();
                            // signedData must start with this request's nonce and carry the
                            // license GUID's 16 bytes from offset 8 on; only then does the
                            // heartbeat count.
                            if (BytesEqualAt(nonce, signedData, 0, 0, 8) &&
                                BytesEqualAt(LicenseId.ToByteArray(), signedData, 0, 8, 16))
                            {
                                LastCheckTime = DateTime.Now;
                            }
                        }
                    }

                }
                catch
                {
                    // Any failure in the exchange rebuilds the proxy for the next tick and leaves
                    // LastCheckTime unchanged, so repeated failures end in the timeout branch.
                    try
                    {
                        CloseChannel();
                        CreateChannel();
                    }
                    catch
                    {
                    }
                }


            }


        }

        /// <summary>
        /// One-shot handler for an assembly license; its timer is expected to fire once when the
        /// license expires.
        /// </summary>
        private class AssemblyLicenseWatcher
        {
            internal static AssemblyLicenseWatcher Instance;
            internal System.Threading.Timer ExpiryTimer;
            private LicenseParameters License;
            private Assembly ProtectedAssembly;
            public AssemblyLicenseWatcher(LicenseParameters license, Assembly protectedAssembly)
            {
                this.ProtectedAssembly = protectedAssembly;
                License = license;
            }

            public void StopTimer()
            {
                if (ExpiryTimer != null)
                {
                    ExpiryTimer.Dispose();
                }

                Instance = null;
            }

            /// <summary>
            /// Disposes its own timer first so the expiry runs once. It reports a full-version or
            /// evaluation expiry depending on DhT15bPySa, forwards UsfXT3nxKk's result by license
            /// kind, then shows the message and terminates as the license flags ask.
            /// </summary>
            internal void HandleExpiry(object state)
            {
                try
                {
                    ExpiryTimer.Dispose();
                }
                catch
                {
                }
                try
                {
                    if (License != null && License.DhT15bPySa)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.FullVersionExpired);
                    }
                    else
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.EvaluationExpired);
                    }
                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                    }

                    if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                    {
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                    }

                    // With yqxLwWxiSR set, the close timer is scheduled before the message is
                    // shown, so the timer's termination does not wait for ShowMessage to return.
                    if (License.yqxLwWxiSR == true)
                    {
                        if (timerEnabled)
                        {
                            ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
                        }
                        if (License.U71Lm7C4JZ == true)
                        {
                            try
                            {
                                // The Win32 EnableWindow call with false blocks mouse and keyboard
                                // input to the main window while the message is up.
                                EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                            }
                            catch { }
                        }
                        string message = License.jWsLrJx4ve;
                        ShowMessage(message);
                    }
                    if (License.U71Lm7C4JZ == true)
                    {
                        try
                        {
                            // TerminateProcess ends the process at once with exit code 1, without
                            // running finally blocks or finalizers.
                            TerminateProcess(GetCurrentProcess(), 1);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds the static CloseTimer that the expiry handlers set up with timerDelay as the first
        /// delay and a 30-second period.
        /// </summary>
        private class ApplicationRestarter
        {
            internal static System.Threading.Timer CloseTimer;
            public ApplicationRestarter() { }

            /// <summary>
            /// Disposes the shared timer on its first call, so the 30-second period never produces
            /// a second call, then ends the process with exit code 1.
            /// </summary>
            internal void CloseApplication(object state)
            {
                CloseTimer.Dispose();

                try
                {
                    TerminateProcess(GetCurrentProcess(), 1);
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Compares the stored timestamp waU1uYWTvA against the limit VQBLWlhEBB on every tick and
        /// runs the expiry action once the limit is reached.
        /// </summary>
        internal class UsageCountChecker
        {
            internal static UsageCountChecker Instance;
            internal System.Threading.Timer CheckTimer;
            private LicenseParameters License;
            private LicenseData UsageTracker;
            private Type ProtectedType;
            byte[] Payload;
            byte[] Signature;
            internal int ExpectedCount;
            internal int CurrentCount;

            public UsageCountChecker(LicenseParameters license, LicenseData usageTracker, Type protectedType, byte[] payload, byte[] signature)
            {
                Payload = new byte[0];
                Signature = new byte[0];
                License = license;
                UsageTracker = usageTracker;
                ProtectedType = protectedType;
                Payload = payload;
                Signature = signature;
            }

            public void StopCheck()
            {
                if (CheckTimer != null)
                {
                    CheckTimer.Dispose();
                }

                Instance = null;
            }

            internal void CheckUsageLimit(object state)
            {
                // Uses the same lock as DateExpiryChecker, so both checkers update the shared
                // counters and save usage data one at a time.
                Monitor.Enter(ar9WY5G4r0);
                try
                {
                    // The stored time only moves forward: it is replaced and saved only when the
                    // clock is at or past it. If the stored value is day 10 and the clock is set
                    // back to day 7, it stays day 10, so turning the clock back does not undo
                    // elapsed time.
                    if (DateTime.Compare(DateTime.Now, UsageTracker.waU1uYWTvA) >= 0) //check if the datetime is tampered
                    {
                        UsageTracker.waU1uYWTvA = DateTime.Now;
                        SaveLicense(ref UsageTracker, ProtectedType, true);
                    }

                    // The limit counts as reached on the tick where the stored time equals or
                    // passes VQBLWlhEBB.
                    if (UsageTracker.waU1uYWTvA >= License.VQBLWlhEBB)
                    {
                        // Raises the date checker's count as well, so with yKKL62rDLp set the
                        // trigger depends on both checkers having seen expiry.
                        if (DateExpiryChecker.Instance != null)
                        {
                            DateExpiryChecker.Instance.CurrentCount++;
                        }

                        CurrentCount++;
                        // With yKKL62rDLp false, the first expired tick fires, because the count
                        // is then at least 1. With it true and ExpectedCount 2, the action fires
                        // only on the tick that makes this checker's count exactly 2; counts of 1
                        // or 3 do not fire it.
                        if (License.yKKL62rDLp && ExpectedCount == CurrentCount || License.yKKL62rDLp == false && CurrentCount > 0)
                        {
                            try
                            {
                                if (License != null && License.DhT15bPySa)
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.FullVersionExpired);
                                }
                                else
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.EvaluationExpired);
                                }
                                if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                                }

                                if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                                }
                                // The timer is disposed after the report, so this checker runs the
                                // expiry action once.
                                CheckTimer.Dispose();

                                if (License.WpKL3AdOlW == true)
                                {
                                    string message = License.gOwLkijFjZ;
                                    // Fills the two placeholders in the message with the limit
                                    // value and the current time.
                                    message = message.Replace(StoragePaths.qQ7I9Idd2D, License.VQBLWlhEBB.ToString());
                                    message = message.Replace(StoragePaths.MfqIclFiPN, DateTime.Now.ToString());
                                    // With U71Lm7C4JZ set, the close timer is scheduled and the
                                    // window disabled before the message; the process is then also
                                    // terminated directly below.
                                    if (License.U71Lm7C4JZ == true)
                                    {
                                        if (timerEnabled)
                                        {
                                            ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
                                        }
                                        try
                                        {
                                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    ShowMessage(message);
                                }
                                if (License.U71Lm7C4JZ == true)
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
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    // Released in finally, so an exception thrown before the inner try still frees
                    // the lock for the date checker.
                    Monitor.Exit(ar9WY5G4r0);
                }
            }

        }

        /// <summary>
        /// Keeps a used-days count fUB1OMeEsA and a last-seen midnight F7L1CdcGtT, and runs the
        /// expiry action once the count exceeds qXsL7iUp33.
        /// </summary>
        internal class DateExpiryChecker
        {
            internal static DateExpiryChecker Instance;
            internal System.Threading.Timer CheckTimer;
            private LicenseParameters License;
            private LicenseData UsageTracker;
            internal int ExpectedCount;
            internal int CurrentCount;
            private Type ProtectedType;
            byte[] Payload;
            byte[] Signature;

            public DateExpiryChecker(LicenseParameters license, LicenseData usageTracker, Type protectedType, byte[] payload, byte[] signature)
            {
                Payload = new byte[0];
                Signature = new byte[0];
                License = license;
                UsageTracker = usageTracker;
                ProtectedType = protectedType;
                Payload = payload;
                Signature = signature;
            }

            public void StopCheck()
            {
                if (CheckTimer != null)
                {
                    CheckTimer.Dispose();
                }
                Instance = null;
            }

            internal void CheckDateLimit(object state)
            {
                Monitor.Enter(ar9WY5G4r0);
                try
                {
                    // We Run this only when the date is changing if the user is tampering with the date
                    var usedDays = UsageTracker.fUB1OMeEsA;
                    // The test is true whenever the whole-day difference from the last-seen date
                    // is not zero, in either direction. With last-seen day 10 at midnight and the
                    // clock at day 12 in the afternoon, Days is 2, so the data is updated; on the
                    // same day it is 0 and nothing is saved.
                    if (usedDays != UsageTracker.fUB1OMeEsA + Math.Abs((DateTime.Now.Subtract(UsageTracker.F7L1CdcGtT).Days)))
                    {
                        // Only forward moves add days. Used 5 with last-seen day 10 and clock at
                        // day 12 gives used 7; moving the clock back to day 8 adds nothing but
                        // resets last-seen to day 8, so a later move to day 12 adds 4 more.
                        if (DateTime.Now.CompareTo(UsageTracker.F7L1CdcGtT) > 0)
                        {
                            UsageTracker.fUB1OMeEsA += Math.Abs((DateTime.Now.Subtract(UsageTracker.F7L1CdcGtT).Days));
                        }

                        DateTime now = DateTime.Now;
                        // Storing midnight makes later Days differences count calendar days, not
                        // 24-hour spans from the time of the check.
                        DateTime today = new DateTime(now.Year, now.Month, now.Day);
                        UsageTracker.F7L1CdcGtT = today;
                        // Passes the new used-days count to the host through t3CumGGwei before
                        // saving.
                        LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().t3CumGGwei(UsageTracker.fUB1OMeEsA);
                        SaveLicense(ref UsageTracker, ProtectedType, true);
                    }

                    // Expiry is strictly greater: with a limit of 30 days, day 30 still runs and
                    // day 31 triggers.
                    if (UsageTracker.fUB1OMeEsA > License.qXsL7iUp33)
                    {
                        // Mirrors UsageCountChecker: both checkers' counts rise together, with the
                        // same ExpectedCount rule deciding whether this tick fires.
                        if (UsageCountChecker.Instance != null)
                        {
                            UsageCountChecker.Instance.CurrentCount++;
                        }

                        CurrentCount++;
                        if (License.yKKL62rDLp && ExpectedCount == CurrentCount || License.yKKL62rDLp == false && CurrentCount > 0)
                        {
                            try
                            {

                                if (License != null && License.DhT15bPySa)//Full Version Expired
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.FullVersionExpired);
                                }
                                else
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().hBYXK1RGTH(LicenseMessages.ExpiryKind.EvaluationExpired);//Evaluation Expired
                                }

                                if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense)
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().S5HusG5TaI(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                                }

                                if (LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().ARTudnvfQL() == ExpiryAction.wbLYhJisCVQ3YxcVhv.NodeLockedLicense)
                                {
                                    LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().uyrXVLyEEb(LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk());
                                }
                                CheckTimer.Dispose();

                                if (License.enDLv5CgTs == true)
                                {
                                    // Inside this branch used days already exceed the limit, so
                                    // the difference is negative and is clamped to 0. For example,
                                    // 30 − 31 = −1 becomes 0.
                                    int remaining = License.qXsL7iUp33 - UsageTracker.fUB1OMeEsA;
                                    if (remaining < 0)
                                    {
                                        remaining = 0;
                                    }
                                    string message = License.BLFLNfrtQK;
                                    // Fills the placeholders with used days, the day limit and the
                                    // remaining days.
                                    message = message.Replace(StoragePaths.CHxIAbFilG, UsageTracker.fUB1OMeEsA.ToString());
                                    message = message.Replace(StoragePaths.A2uIhSLPol, License.qXsL7iUp33.ToString());
                                    message = message.Replace(StoragePaths.trcIQcK9hM, remaining.ToString());
                                    if (License.U71Lm7C4JZ == true)
                                    {
                                        if (timerEnabled)
                                        {
                                            ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
                                        }
                                        try
                                        {
                                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    ShowMessage(message);
                                }
                                if (License.U71Lm7C4JZ == true)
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
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    // Released in finally so UsageCountChecker is never left blocked on the shared
                    // lock.
                    Monitor.Exit(ar9WY5G4r0);
                }

            }

        }

        internal partial class TimerLicenseChecker
        {
            /// <summary>
            /// Cleared by StopCheck, so a null Instance means the checker's timer has been stopped.
            /// </summary>
            internal static TimerLicenseChecker Instance;
            internal System.Threading.Timer CheckTimer;
            private LicenseParameters Config;
            private LicenseData Usage;
            private Type ProtectedType;
            byte[] Payload;
            byte[] Signature;

            /// <summary>
            /// Disposes the timer if one was set and always clears Instance.
            /// </summary>
            public void StopCheck()
            {
                if (CheckTimer != null)
                {
                    CheckTimer.Dispose();
                }

                Instance = null;
            }

            /// <summary>
            /// The empty default arrays are overwritten by the arguments at once, so a null payload
            /// or signature passed in stays null.
            /// </summary>
            public TimerLicenseChecker(LicenseParameters config, LicenseData usage, Type protectedType, byte[] payload, byte[] signature)
            {
                Payload = new byte[0];
                Signature = new byte[0];
                Config = config;
                Usage = usage;
                ProtectedType = protectedType;
                Payload = payload;
                Signature = signature;
            }
        }
        #endregion
    }

    #endregion
}
