// Stand-in for the OPC DA client library OPCDA.NET (namespaces OPC.Common and OPC): the host to
// connect to and the server browser. The servers it lists are the stand-in OPC servers, plain text
// files in the server folder (see ServerFile.cs); only this machine serves them.
namespace OPC.Common {

    public class Host {
        public string Domain { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}

namespace OPC {
    using OPC.Common;
    using OPCDA.NET;

    public class OpcServerBrowser {

        Host host;

        public OpcServerBrowser(Host host) {
            this.host = host;
        }

        // The server names on the host: the file names in the server folder. A host naming
        // another machine fails as an unreachable host does.
        public void GetServerList(bool da20, bool da30, out string[] servers) {
            ServerFile.CheckHost(host);
            servers = (da20 || da30) ? ServerFile.Names() : new string[0];
        }
    }
}
