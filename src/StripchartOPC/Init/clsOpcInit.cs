/*
 * Constructs an OPC server object local to the constructor and sets the main form's status to
 * Disconnected.
 */
namespace StripchartOPC.Init {
    internal class clsOpcInit {
        
        public clsOpcInit(
                StripchartOPC.clsForms.clsfrmMain frmApp) {
            OPCDA.NET.OpcServer server =
                new OPCDA.NET.OpcServer();
            frmApp.WriteStatus("Disconnected");
        }
    }
}
