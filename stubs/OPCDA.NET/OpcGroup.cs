// Stand-in for the OPC DA client library OPCDA.NET (namespace OPCDA.NET): groups of items and the
// item types. Values come from the stand-in OPC server's file (see ServerFile.cs), read again on
// every read.
namespace OPCDA.NET {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using OPCDA;

    public class OPCItemDef {
        public string ItemID;
        public bool Active;
        public int HandleClient;
        public VarEnum RequestedDataType;

        public OPCItemDef(string itemID, bool active, int handleClient, VarEnum requestedDataType) {
            ItemID = itemID;
            Active = active;
            HandleClient = handleClient;
            RequestedDataType = requestedDataType;
        }
    }

    public class OPCItemResult {
        public int Error;
        public int HandleServer;
    }

    public class OPCItemState {
        public int Error;
        public int HandleClient;
        public object DataValue;
        public short Quality;
        public DateTime TimeStampNet;
    }

    public class OpcGroup {

        OpcServer server;
        Dictionary<int, OPCItemDef> items = new Dictionary<int, OPCItemDef>();    // by server handle
        int nextHandle = 1;

        public string Name { get; private set; }

        internal OpcGroup(OpcServer server, string name) {
            this.server = server;
            Name = name;
        }

        List<ServerItem> ServerItems() {
            if (server == null)
                throw new InvalidOperationException("The OPC group " + Name + " has been removed.");
            return server.Items();
        }

        // S_FALSE, with OPC_E_UNKNOWNITEMID in the results, when the server lacks some items.
        public int AddItems(OPCItemDef[] itemDefs, out OPCItemResult[] results) {
            List<ServerItem> known = ServerItems();
            int hr = 0;
            results = new OPCItemResult[itemDefs.Length];
            for (int i = 0; i < itemDefs.Length; i++) {
                results[i] = new OPCItemResult();
                if (ServerFile.Find(known, itemDefs[i].ItemID) == null) {
                    results[i].Error = ServerFile.OPC_E_UNKNOWNITEMID;
                    hr = ServerFile.S_FALSE;
                }
                else {
                    results[i].HandleServer = nextHandle;
                    items[nextHandle++] = itemDefs[i];
                }
            }
            return hr;
        }

        // The items' current values from the server's file, stamped with the time of the read;
        // S_FALSE, with an error per item, for a handle not in the group or an item the server
        // no longer has.
        public int Read(OPCDATASOURCE source, int[] serverHandles, out OPCItemState[] states) {
            List<ServerItem> known = ServerItems();
            DateTime now = DateTime.Now;
            int hr = 0;
            states = new OPCItemState[serverHandles.Length];
            for (int i = 0; i < serverHandles.Length; i++) {
                OPCItemState state = new OPCItemState();
                OPCItemDef def;
                if (!items.TryGetValue(serverHandles[i], out def))
                    state.Error = ServerFile.OPC_E_INVALIDHANDLE;
                else {
                    state.HandleClient = def.HandleClient;
                    ServerItem item = ServerFile.Find(known, def.ItemID);
                    if (item == null) {
                        state.Error = ServerFile.OPC_E_UNKNOWNITEMID;
                        state.Quality = ServerFile.QualityConfigError;
                    }
                    else {
                        state.DataValue = item.Value;
                        state.Quality = item.Quality;
                        state.TimeStampNet = now;
                    }
                }
                if (state.Error != 0)
                    hr = ServerFile.S_FALSE;
                states[i] = state;
            }
            return hr;
        }

        // Removing a group that is already removed does nothing.
        public void Remove(bool force) {
            server = null;
            items.Clear();
        }

        // The quality's main status: Good, Uncertain or Bad.
        public static string QualityToString(short quality) {
            switch (quality & 0xC0) {
                case 0xC0:
                    return "Good";
                case 0x40:
                    return "Uncertain";
                default:
                    return "Bad";
            }
        }
    }

    public class SyncIOGroup : IDisposable {

        OpcServer server;

        internal SyncIOGroup(OpcServer server) {
            this.server = server;
        }

        // 0 when the server has the item, OPC_E_UNKNOWNITEMID when it does not.
        public int Add(string itemID) {
            if (server == null)
                throw new ObjectDisposedException("SyncIOGroup");
            return ServerFile.Find(server.Items(), itemID) != null ? 0 : ServerFile.OPC_E_UNKNOWNITEMID;
        }

        public void Dispose() {
            server = null;
        }
    }
}
