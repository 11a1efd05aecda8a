using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider
	{
		/// <summary>
		/// The licence service's WCF contract (reached over NetTcpBinding at ServiceUrl).
		/// </summary>
		[ServiceContract]
		internal interface ILicenseService
		{
			// The first request: returns the signed grant, or a refusal.
			[OperationContract]
			byte[] RequestLicense(byte[] request);

			// The heartbeat of a granted licence.
			[OperationContract]
			byte[] EIGwTGOrLkVIf0FnPhJw9iR(byte[] request);
		}

		/// <summary>
		/// Talks to the floating licence server at ServerUrl ("tcp://host:port"): one TCP
		/// connection per request; the request and the reply each go as an Int32 length followed
		/// by the bytes.
		/// </summary>
		internal class LicenseRequestClient
		{
			private const int TimeoutMilliseconds = 10000;
			private string ServerUrl;

			internal LicenseRequestClient(string serverUrl)
			{
				ServerUrl = serverUrl;
			}

			internal byte[] SendRequest(byte[] request)
			{
				Uri server = new Uri(ServerUrl);
				using (TcpClient client = new TcpClient())
				{
					client.SendTimeout = TimeoutMilliseconds;
					client.ReceiveTimeout = TimeoutMilliseconds;
					client.Connect(server.Host, server.Port);
					NetworkStream stream = client.GetStream();
					BinaryWriter writer = new BinaryWriter(stream);
					writer.Write(request.Length);
					writer.Write(request);
					writer.Flush();
					BinaryReader reader = new BinaryReader(stream);
					return reader.ReadBytes(reader.ReadInt32());
				}
			}
		}

		private partial class FloatingLicenseSession
		{
			internal static FloatingLicenseSession Current;
			internal System.Threading.Timer HeartbeatTimer;
			private ulong MachineId;
			private byte[] SharedKey;
			private Guid LicenseId;
			private int CheckIntervalSeconds;
			private string yEattBemH1;
			private LicenseParameters PietCTDOFS;
			private DateTime LastCheckTime;

			/// <summary>
			/// A granted floating licence; heartbeatSeconds is the period of the HeartbeatTimer that
			/// the caller sets on CheckServer.
			/// </summary>
			internal FloatingLicenseSession(ulong machineId, byte[] sharedKey, Guid licenseId, int checkIntervalSeconds, string serverUrl, int heartbeatSeconds, LicenseParameters parameters)
			{
				MachineId = machineId;
				SharedKey = sharedKey;
				LicenseId = licenseId;
				CheckIntervalSeconds = checkIntervalSeconds;
				yEattBemH1 = serverUrl;
				PietCTDOFS = parameters;
				LastCheckTime = DateTime.Now;
			}

			internal void Stop()
			{
				if (HeartbeatTimer != null)
				{
					HeartbeatTimer.Dispose();
				}
				Current = null;
			}

			/// <summary>
			/// The floating licence is lost: the server-error failure handling runs.
			/// </summary>
			internal static void txPt0o7Niq(LicenseParameters parameters)
			{
				HandleServerError(parameters);
			}
		}
	}
}
