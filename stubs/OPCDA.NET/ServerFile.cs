// Stand-in for the OPC DA client library OPCDA.NET: the stand-in OPC server it talks to. A server is
// a plain text file in the folder named by the environment variable OPC_STANDIN_DIR (default: the
// folder "servers" beside this assembly); the file's name is the server's name. Each line declares
// one item as three fields separated by '|':
//     browse path | item ID | value
// The browse path is the item's branches separated by '/' (empty: the root). The value is a number,
// true/false or text; a value starting with '?' has bad quality (what follows is the value sent with
// it). Blank lines and lines starting with '#' are skipped. The file is read again on every read.
namespace OPCDA.NET {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    internal class ServerItem {
        public string[] Path;
        public string ItemID;
        public object Value;
        public short Quality;
    }

    internal static class ServerFile {

        public const string FolderVariable = "OPC_STANDIN_DIR";

        public const int S_FALSE = 1;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int OPC_E_INVALIDHANDLE = unchecked((int)0xC0040001);
        public const int OPC_E_UNKNOWNITEMID = unchecked((int)0xC0040007);
        const int CO_E_CLASSSTRING = unchecked((int)0x800401F3);
        const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        public const short QualityGood = 192;
        public const short QualityBad = 0;
        public const short QualityConfigError = 4;

        public static string Folder {
            get {
                string dir = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(dir))
                    dir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ServerFile).Assembly.Location), "servers");
                return dir;
            }
        }

        // Server names: the files in the folder (hidden files, such as an editor's, left out).
        public static string[] Names() {
            List<string> names = new List<string>();
            if (Directory.Exists(Folder))
                foreach (string file in Directory.GetFiles(Folder)) {
                    string name = System.IO.Path.GetFileName(file);
                    if (!name.StartsWith("."))
                        names.Add(name);
                }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }

        // The file of a server; an unknown server fails as an unregistered one does.
        public static string FileOf(string serverName) {
            string file = null;
            if (!string.IsNullOrEmpty(serverName) && System.IO.Path.GetFileName(serverName) == serverName && !serverName.StartsWith("."))
                file = System.IO.Path.Combine(Folder, serverName);
            if (file == null || !File.Exists(file))
                throw new COMException("Invalid class string: there is no OPC server '" + serverName + "' on this machine.", CO_E_CLASSSTRING);
            return file;
        }

        // Only this machine serves; any other host is unreachable.
        public static void CheckHost(OPC.Common.Host host) {
            string name = host == null || host.HostName == null ? "" : host.HostName.Trim();
            foreach (string local in new string[] { "", ".", "localhost", "127.0.0.1", "::1", Environment.MachineName, Dns.GetHostName() })
                if (string.Equals(name, local, StringComparison.OrdinalIgnoreCase))
                    return;
            throw Unavailable();
        }

        public static COMException Unavailable() {
            return new COMException("The RPC server is unavailable.", RPC_S_SERVER_UNAVAILABLE);
        }

        public static List<ServerItem> Read(string file) {
            string[] lines;
            try {
                lines = File.ReadAllLines(file);
            }
            catch (FileNotFoundException) {
                throw Unavailable();
            }
            catch (DirectoryNotFoundException) {
                throw Unavailable();
            }
            List<ServerItem> items = new List<ServerItem>();
            for (int n = 0; n < lines.Length; n++) {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] fields = line.Split(new char[] { '|' }, 3);
                if (fields.Length < 3 || fields[1].Trim().Length == 0)
                    throw new FormatException("OPC server file " + file + ", line " + (n + 1) + ": expected 'browse path | item ID | value'.");
                ServerItem item = new ServerItem();
                item.Path = SplitPath(fields[0]);
                item.ItemID = fields[1].Trim();
                string value = fields[2].Trim();
                item.Quality = QualityGood;
                if (value.StartsWith("?")) {
                    item.Quality = QualityBad;
                    value = value.Substring(1).Trim();
                }
                bool flag;
                double number;
                if (bool.TryParse(value, out flag))
                    item.Value = flag;
                else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    item.Value = number;
                else
                    item.Value = value;
                items.Add(item);
            }
            return items;
        }

        public static string[] SplitPath(string path) {
            List<string> branches = new List<string>();
            foreach (string branch in path.Split('/'))
                if (branch.Trim().Length > 0)
                    branches.Add(branch.Trim());
            return branches.ToArray();
        }

        public static ServerItem Find(List<ServerItem> items, string itemID) {
            foreach (ServerItem item in items)
                if (item.ItemID == itemID)
                    return item;
            return null;
        }

        // Whether an item lies at or below a branch.
        public static bool Under(ServerItem item, IList<string> branch) {
            if (item.Path.Length < branch.Count)
                return false;
            for (int i = 0; i < branch.Count; i++)
                if (item.Path[i] != branch[i])
                    return false;
            return true;
        }

        // A browse filter: '*' any run of characters, '?' one character; empty matches all.
        public static Regex Filter(string filter) {
            if (string.IsNullOrEmpty(filter))
                filter = "*";
            return new Regex("^" + Regex.Escape(filter).Replace("\\*", ".*").Replace("\\?", ".") + "$");
        }
    }
}
