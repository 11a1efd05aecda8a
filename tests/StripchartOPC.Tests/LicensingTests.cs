/*
 * Exercises the licence provider P through its public parts: the machine key builders, the
 * validator, the licence stores, the timer-driven checkers, the RSA signature check, and the
 * startup check against a local licence server. The constructor reads the licence data currently
 * stored and Dispose writes it back, so tests that save data or count uses change the stores only
 * for their own run. Checkers report expiry through the Expired event of the host object, and
 * Expires listens to that event around a single tick. The last test starts a licence server
 * thread, points the program at it with an environment variable, and pumps the form's message loop
 * until the refusal shows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.clsForms;
using Xunit;
using P = LicenseValidation.ActivationLicenseProvider;

namespace StripchartOPC.Tests
{
    // The licence check. No key is made or set here: every check refuses. The stores the checks
    // write to are put back as they were after each test.
    [Collection("UI")]
    public class LicensingTests : IDisposable
    {
        /// <summary>
        /// Passed as the owning type wherever the provider saves, loads or checks licence data.
        /// </summary>
        static readonly Type Protected = typeof(P.LicenseValidator);
        /// <summary>
        /// Null when no licence was stored. Dispose then writes nothing back.
        /// </summary>
        readonly P.LicenseData stored;

        public LicensingTests()
        {
            // No modal message box from a failed check.
            Environment.SetEnvironmentVariable("LicenseShowMessages", "false");
            P.LicenseData data = null;
            P.LoadLicenseData(ref data, null, false);
            stored = data;
        }

        public void Dispose()
        {
            P.LicenseData data = stored;
            if (data != null) P.SaveLicense(ref data, Protected, true);
        }

        /// <summary>
        /// Polls up to 400 times with 50 ms between, about 20 seconds in all. It pumps Windows
        /// messages so form events and timers can run. The condition is read once more at the end,
        /// so success on the last wait still counts.
        /// </summary>
        static bool WaitFor(Func<bool> done)
        {
            for (int n = 0; n < 400 && !done(); n++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        // True when the tick reports an expiry to the host program.
        static bool Expires(Action tick)
        {
            bool expired = false;
            Action<P.LicenseMessages.ExpiryKind> onExpired = kind => expired = true;
            P.LicenseHost.eGxUKObnhH3C1p0crT.VEnSytIxiU();
            P.LicenseHost.eGxUKObnhH3C1p0crT.Expired += onExpired;
            // The handler is removed in finally, so a tick that throws does not leave it attached
            // to the shared host object.
            try { tick(); }
            finally { P.LicenseHost.eGxUKObnhH3C1p0crT.Expired -= onExpired; }
            return expired;
        }

        static string Describe(P.LicenseData d)
        {
            // Joins every field into one string so a round trip compares them all in a single
            // assert. The dates go through ToBinary, so their DateTimeKind is compared too.
            return string.Join("|", d.ProductInfo, d.EncodedUser, d.Revision, d.UsageCount, d.fUB1OMeEsA, d.F7L1CdcGtT.ToBinary(), d.waU1uYWTvA.ToBinary());
        }

        [Fact]
        public void MachineCodeHasItsShapeAndIsTheSameTwice()
        {
            // The primary and alternate keys that CheckLicense stores and MatchesLicenseKey compares.
            foreach (Func<string> build in new Func<string>[] {
                () => P.BuildPrimaryKey(true, true, true, true, true, true, false),
                () => P.BuildAlternateKey(true, true, true, true, true, true, false) })
            {
                string code = build();
                // The code must be six groups of four upper-case hex digits joined by dashes. A
                // second build must give the same code.
                Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){5}$", code);
                Assert.Equal(code, build());
            }
        }

        [Fact]
        public void WrongKeyIsRefused()
        {
            // Sets a licence key through the environment, which the validator must refuse with
            // LicenseException. The variable is cleared in finally, so later tests run with no key
            // set.
            Environment.SetEnvironmentVariable("LicenseKey", "0000-0000-0000-0000-0000-0000");
            try
            {
                Assert.Throws<LicenseException>(() => new P.LicenseValidator().ValidateLicense());
            }
            finally
            {
                Environment.SetEnvironmentVariable("LicenseKey", null);
            }
        }

        [Fact]
        public void LicenceStoresRoundTrip()
        {
            P.LicenseData data = new P.LicenseData { ProductInfo = "A\\B\\C", EncodedUser = "dXNlcg==", Revision = 7, UsageCount = 5,
                fUB1OMeEsA = 3, F7L1CdcGtT = new DateTime(2024, 1, 2), waU1uYWTvA = new DateTime(2024, 1, 3, 4, 5, 6) };
            // Saves to every store, then reads back from each one: registry, the program's
            // directory and common files. Each read must equal what was written.
            P.InitializeStorage(false);
            P.SaveLicense(ref data, Protected, false);

            P.LicenseData registry = null, besideProgram = null, commonData = null;
            P.LoadLicenseData(ref registry, null, false);
            P.LoadFromAssemblyDirectory(ref besideProgram, Protected);
            P.LoadFromCommonFiles(ref commonData, null, false);
            foreach (P.LicenseData read in new[] { registry, besideProgram, commonData })
            {
                Assert.NotNull(read);
                Assert.Equal(Describe(data), Describe(read));
            }
        }

        [Fact]
        public void UsageAndDateCheckersExpireAtTheirLimits()
        {
            // Usage count: expires on the use that reaches MaxUsageCount.
            P.LicenseData usage = new P.LicenseData();
            // With a limit of two uses, the first tick counts to 1 and runs on, and the second
            // counts to 2 and expires. The timer is created with Timeout.Infinite and never fires
            // on its own, so ticks come only from the direct calls.
            P.TimerLicenseChecker uses = new P.TimerLicenseChecker(new P.LicenseParameters { MaxUsageCount = 2 }, usage, Protected, new byte[0], new byte[0]);
            uses.CheckTimer = new System.Threading.Timer(uses.OnTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            Assert.False(Expires(() => uses.OnTimerElapsed(null)));
            Assert.True(Expires(() => uses.OnTimerElapsed(null)));
            Assert.Equal(2, usage.UsageCount);

            // Expiry date: expires once the time seen reaches it.
            P.LicenseParameters dated = new P.LicenseParameters { VQBLWlhEBB = DateTime.Now.AddHours(1) };
            P.UsageCountChecker date = new P.UsageCountChecker(dated, new P.LicenseData(), Protected, new byte[0], new byte[0]);
            date.CheckTimer = new System.Threading.Timer(date.CheckUsageLimit, null, Timeout.Infinite, Timeout.Infinite);
            Assert.False(Expires(() => date.CheckUsageLimit(null)));
            // Moving the limit to the present makes the next check expire.
            dated.VQBLWlhEBB = DateTime.Now;
            Assert.True(Expires(() => date.CheckUsageLimit(null)));

            // Trial days: 2 used of 2 allowed still runs; a day later it expires.
            P.LicenseData days = new P.LicenseData { fUB1OMeEsA = 2, F7L1CdcGtT = DateTime.Today };
            P.DateExpiryChecker trial = new P.DateExpiryChecker(new P.LicenseParameters { qXsL7iUp33 = 2 }, days, Protected, new byte[0], new byte[0]);
            trial.CheckTimer = new System.Threading.Timer(trial.CheckDateLimit, null, Timeout.Infinite, Timeout.Infinite);
            Assert.False(Expires(() => trial.CheckDateLimit(null)));
            days.F7L1CdcGtT = DateTime.Today.AddDays(-1);
            Assert.True(Expires(() => trial.CheckDateLimit(null)));
            Assert.Equal(3, days.fUB1OMeEsA);
        }

        [Fact]
        public void SignatureThatDoesNotVerifyIsRefused()
        {
            byte[] body = Encoding.ASCII.GetBytes("licence reply");
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
            {
                // Signs with a key made by the test. The checker receives only the public
                // parameters exported from it.
                byte[] signature = rsa.SignData(body, "MD5");
                // The check itself, with a key of the test's own: its signature verifies, an
                // altered one does not.
                P.SignatureRsa check = new P.SignatureRsa(1024);
                check.ImportParameters(rsa.ExportParameters(false));
                Assert.True(check.VerifyDataSignature(body, signature));
                byte[] altered = (byte[])signature.Clone();
                // Flips one bit of the signature, so the same body must no longer verify.
                altered[20] ^= 1;
                Assert.False(check.VerifyDataSignature(body, altered));

                // A reply signed with any key but the licence's own is refused.
                byte[] reply = BitConverter.GetBytes(signature.Length).Concat(signature).Concat(body).ToArray();
                Assert.False(P.LicenseParameters.sRM1MXRf1H(reply));
            }
        }

        [Fact]
        public void StartAsksTheLicenceServerStandInIsRefusedAndLeavesOpcLocked()
        {
            // The stand-in (stubs/LicenseServer) listening on a free port of this machine.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The thread is a background one, so a server that never returns does not keep the
            // test process alive.
            new Thread(() => LicenseServer.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
            // The server counts as ready once its port is listed among the machine's active TCP
            // listeners.
            Assert.True(WaitFor(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port)));

            Environment.SetEnvironmentVariable("LicenseServerUrl", "tcp://127.0.0.1:" + port);
            P.LicenseHost.eGxUKObnhH3C1p0crT.VEnSytIxiU();
            clsfrmMain form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606));
            try
            {
                form.Show();
                // The hook's check asks the server, which has no free licence.
                Assert.True(WaitFor(() => P.LicenseHost.eGxUKObnhH3C1p0crT.WrhStrPjI5().UsfXT3nxKk() == P.LicenseMessages.ExpiryKind.FloatingLicenseUserExceeded));
                Application.DoEvents();
                // After the refusal, the browse and sample buttons stay disabled and no OPC reader
                // is created.
                Assert.False(form.Controls.Find("btnBrowse", true)[0].Enabled);
                Assert.False(form.Controls.Find("btnSample", true)[0].Enabled);
                Assert.Null(form.OPCRead);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LicenseServerUrl", null);
                // The dirty flag is static, so it is cleared before the form closes and later
                // tests start from the same state.
                clsData1405.isDirty = false;
                form.Close();
                form.Dispose();
            }
        }
    }
}
