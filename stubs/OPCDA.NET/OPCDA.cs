// Stand-in for the OPC DA client library OPCDA.NET (namespace OPCDA): the OPC DA enums and the
// server status, with only the members the program calls. The stand-in talks to OPC servers that
// are plain text files (see ServerFile.cs).
namespace OPCDA {

    public enum OPCDATASOURCE {
        OPC_DS_CACHE = 1
    }

    public enum OPCBROWSEDIRECTION {
        OPC_BROWSE_UP = 1,
        OPC_BROWSE_DOWN = 2,
        OPC_BROWSE_TO = 3
    }

    public enum OPCBROWSETYPE {
        OPC_BRANCH = 1,
        OPC_LEAF = 2
    }

    public enum OPCACCESSRIGHTS {
        OPC_UNKNOWN = 0
    }

    public enum OPCSERVERSTATE {
        RUNNING = 1
    }

    public class SERVERSTATUS {
        public OPCSERVERSTATE eServerState;
    }
}
