// Stand-in for the floating licence server, which is outside code that cannot be had. It listens
// on this machine only (the loopback address) and ALWAYS refuses: every licence request gets the
// reply "no free licence", every other request an empty reply.
//   Floating licence server (the program's LicenseRequestClient): TCP on <port>; a request and
//   its reply each go as an Int32 length followed by the bytes.
//   Program setting: LicenseServerUrl=tcp://localhost:<port>
//   Licence service (the program's ILicenseService, WCF NetTcpBinding) on <port + 1>.
//   Program setting: LicenseServiceUrl=net.tcp://localhost:<port + 1>/LicenseService
// Build: dotnet build stubs/LicenseServer/LicenseServer.csproj
// Start: mono LicenseServer.exe [port]   (port 47800 if none is given); it runs until it is
// ended (Ctrl+C, or kill with its process id).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace LicenseServer
{
    // Same contract name and operations as the program's ILicenseService.
    [ServiceContract(Name = "ILicenseService")]
    public interface ILicenseService
    {
        [OperationContract]
        byte[] RequestLicense(byte[] request);

        [OperationContract]
        byte[] EIGwTGOrLkVIf0FnPhJw9iR(byte[] request);
    }

    // Any address filter: requests sent to "localhost" are taken by the loopback endpoint.
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any)]
    public class RefusingLicenseService : ILicenseService
    {
        public byte[] RequestLicense(byte[] request)
        {
            Console.WriteLine("service: licence request refused");
            return new byte[] { Program.NoFreeLicence };
        }

        public byte[] EIGwTGOrLkVIf0FnPhJw9iR(byte[] request)
        {
            Console.WriteLine("service: heartbeat refused");
            return new byte[0];
        }
    }

    public static class Program
    {
        // Status byte of a refusal: no licence is free.
        public const byte NoFreeLicence = 1;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 47800;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(() => Serve(listener));
            thread.IsBackground = true;
            thread.Start();
            Console.WriteLine("floating licence server stand-in: tcp://localhost:" + port);

            try
            {
                ServiceHost host = new ServiceHost(typeof(RefusingLicenseService));
                NetTcpBinding binding = new NetTcpBinding();
                // Exact, with the loopback address in the endpoint: listen on that address only.
                binding.HostNameComparisonMode = HostNameComparisonMode.Exact;
                host.AddServiceEndpoint(typeof(ILicenseService), binding, "net.tcp://" + IPAddress.Loopback + ":" + (port + 1) + "/LicenseService");
                host.Open();
                Console.WriteLine("licence service stand-in: net.tcp://localhost:" + (port + 1) + "/LicenseService");
            }
            catch (Exception e)
            {
                Console.WriteLine("licence service stand-in not started: " + e.Message);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                try
                {
                    using (client)
                    {
                        NetworkStream stream = client.GetStream();
                        BinaryReader reader = new BinaryReader(stream);
                        byte[] request = reader.ReadBytes(reader.ReadInt32());
                        // A licence request (kind 0) is refused; a heartbeat gets an empty reply.
                        byte[] reply = request.Length > 0 && request[0] == 0 ? new byte[] { NoFreeLicence } : new byte[0];
                        BinaryWriter writer = new BinaryWriter(stream);
                        writer.Write(reply.Length);
                        writer.Write(reply);
                        writer.Flush();
                        Console.WriteLine("floating: request kind " + (request.Length > 0 ? request[0] : -1) + " refused");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("floating: bad request: " + e.Message);
                }
            }
        }
    }
}
