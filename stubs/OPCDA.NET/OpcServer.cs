// Stand-in for the OPC DA client library OPCDA.NET (namespace OPCDA.NET): the connection to an OPC
// server. The server is a stand-in, a plain text file in the server folder (see ServerFile.cs); the
// connection lasts while the file exists, and its removal is the server shutting down.
namespace OPCDA.NET {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using OPCDA;

    public delegate void ShutdownRequestEventHandler(object sender, ShutdownRequestEventArgs e);

    public class ShutdownRequestEventArgs : EventArgs {
        public string shutdownReason;

        public ShutdownRequestEventArgs(string reason) {
            shutdownReason = reason;
        }
    }

    public class OpcServer {

        string file;                                    // the server's file while connected
        bool shutDown;                                  // the file went away while connected
        Timer watch;                                    // looks for the file going away
        List<string> position = new List<string>();     // browse position: branches from the root
        readonly object sync = new object();

        // Raised on a thread-pool (background) thread when the server's file disappears.
        public event ShutdownRequestEventHandler ShutdownRequested;

        public string ServerName { get; private set; }

        public void Connect(OPC.Common.Host host, string serverName) {
            ServerFile.CheckHost(host);
            string path = ServerFile.FileOf(serverName);
            lock (sync) {
                if (watch != null)
                    watch.Dispose();
                file = path;
                shutDown = false;
                ServerName = serverName;
                position.Clear();
                watch = new Timer(Watch, null, 250, 250);
            }
        }

        void Watch(object state) {
            ShutdownRequestEventHandler handler;
            lock (sync) {
                if (file == null || shutDown || File.Exists(file))
                    return;
                shutDown = true;
                watch.Dispose();
                watch = null;
                handler = ShutdownRequested;
            }
            if (handler != null)
                handler(this, new ShutdownRequestEventArgs("The server file " + file + " was removed."));
        }

        public void Disconnect() {
            lock (sync) {
                if (watch != null)
                    watch.Dispose();
                watch = null;
                file = null;
                ServerName = null;
            }
        }

        // The server's items, read from its file now; fails once the server has gone.
        internal List<ServerItem> Items() {
            string path;
            lock (sync) {
                if (file == null)
                    throw new InvalidOperationException("Not connected to an OPC server.");
                if (shutDown)
                    throw ServerFile.Unavailable();
                path = file;
            }
            return ServerFile.Read(path);
        }

        public int GetStatus(out SERVERSTATUS status) {
            Items();
            status = new SERVERSTATUS();
            status.eServerState = OPCSERVERSTATE.RUNNING;
            return 0;
        }

        public OpcGroup AddGroup(string groupName, bool setActive, int requestedUpdateRate, float percentDeadband) {
            Items();
            return new OpcGroup(this, groupName);
        }

        public SyncIOGroup AddSyncIOGroup() {
            Items();
            return new SyncIOGroup(this);
        }

        // To the root (OPC_BROWSE_TO with "") or a branch path, up one branch, or down into a
        // branch; E_INVALIDARG for a branch that is not there, E_FAIL going up from the root.
        public int ChangeBrowsePosition(OPCBROWSEDIRECTION direction, string name) {
            List<ServerItem> items = Items();
            List<string> to;
            if (direction == OPCBROWSEDIRECTION.OPC_BROWSE_UP) {
                if (position.Count == 0)
                    return ServerFile.E_FAIL;
                position.RemoveAt(position.Count - 1);
                return 0;
            }
            if (direction == OPCBROWSEDIRECTION.OPC_BROWSE_DOWN)
                to = new List<string>(position) { name };
            else
                to = new List<string>(ServerFile.SplitPath(name ?? ""));
            if (to.Count > 0 && !items.Exists(item => item.Path.Length >= to.Count && ServerFile.Under(item, to)))
                return ServerFile.E_INVALIDARG;
            position = to;
            return 0;
        }

        // The branches below the browse position, or the item IDs of its leaves (those of the
        // given data type when one is given), matching the filter; S_FALSE when there are none.
        public int BrowseOPCItemIDs(OPCBROWSETYPE browseType, string filterCriteria, Type dataTypeFilter,
                OPCACCESSRIGHTS accessRightsFilter, out string[] names) {
            System.Text.RegularExpressions.Regex filter = ServerFile.Filter(filterCriteria);
            List<string> found = new List<string>();
            foreach (ServerItem item in Items()) {
                if (!ServerFile.Under(item, position))
                    continue;
                string name;
                if (browseType == OPCBROWSETYPE.OPC_BRANCH) {
                    if (item.Path.Length == position.Count)
                        continue;
                    name = item.Path[position.Count];
                }
                else {
                    if (item.Path.Length != position.Count || (dataTypeFilter != null && item.Value.GetType() != dataTypeFilter))
                        continue;
                    name = item.ItemID;
                }
                if (!found.Contains(name) && filter.IsMatch(name))
                    found.Add(name);
            }
            names = found.ToArray();
            return names.Length == 0 ? ServerFile.S_FALSE : 0;
        }
    }
}
