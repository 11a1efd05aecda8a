using System;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace StripchartOPC.Apps
{
    /// <summary>
    /// Static helpers for per-user preferences, all kept under one key in HKEY_CURRENT_USER.
    /// Setters report failures in a message box instead of throwing. Getters fall back to a default
    /// when the key or value is absent.
    /// </summary>
    public class clsStatic
    {
        public static void SetDarkBackground(bool Dark)
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;

            RegistrySecurity rs = new RegistrySecurity();
            // Grants the current user read, write, create and delete on the key itself;
            // InheritanceFlags.None keeps the rule off subkeys. Windows applies this security only
            // when the key is first created.
            // An account that cannot be mapped (Mono has no account database) leaves the key with
            // its default security.
            try
            {
            rs.AddAccessRule(new RegistryAccessRule(user,
                RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey |
                RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.Delete | RegistryRights.ReadPermissions,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }
            catch (System.Security.Principal.IdentityNotMappedException)
            { }

            RegistryKey rk = null;
            try
            {
                // CreateSubKey opens the key if it already exists, so repeated saves reuse it.
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC",
                    RegistryKeyPermissionCheck.Default, rs);
                rk.SetValue("DarkBackground", Dark);
            }
            catch (Exception e)
            {
                // Errors are shown, not rethrown, so the caller cannot tell whether the value was
                // stored.
                MessageBox.Show(e.Message);
            }
            // Close sits outside the try so a key opened before SetValue failed is still released.
            if (rk != null) rk.Close();
        }

        public static bool GetDarkBackground()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            // No key means nothing was ever saved; dark is the default.
            if (rk == null) return true;

            bool Dark = true;
            try
            {
                // A missing value gives null, which compares false, so a key without this value
                // returns false, not true. A non-string value makes the cast throw, and the catch
                // keeps the default true. The setter's bool is kept as the text True or False.
                Dark = (string)rk.GetValue("DarkBackground") == "True";
            }
            catch
            { }
            rk.Close();
            return Dark;
        }


        public static void SetNags(bool UseNags)
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;

            RegistrySecurity rs = new RegistrySecurity();
            // An account that cannot be mapped (Mono has no account database) leaves the key with
            // its default security.
            try
            {
            rs.AddAccessRule(new RegistryAccessRule(user,
                RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey |
                RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.Delete | RegistryRights.ReadPermissions,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }
            catch (System.Security.Principal.IdentityNotMappedException)
            { }

            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC",
                    RegistryKeyPermissionCheck.Default, rs);
                rk.SetValue("Nags", UseNags);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            if (rk != null) rk.Close();
        }

        public static bool GetNags()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            // Same defaults as GetDarkBackground: missing key true, missing value false.
            if (rk == null) return true;

            bool UseNags = true;
            try
            {
                UseNags = (string)rk.GetValue("Nags") == "True";
            }
            catch
            { }
            rk.Close();
            return UseNags;
        }

        public static void SetCursorMode(bool Pan)
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;

            RegistrySecurity rs = new RegistrySecurity();
            // An account that cannot be mapped (Mono has no account database) leaves the key with
            // its default security.
            try
            {
            rs.AddAccessRule(new RegistryAccessRule(user,
                RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey | 
                RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.Delete | RegistryRights.ReadPermissions,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }
            catch (System.Security.Principal.IdentityNotMappedException)
            { }

            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC", 
                    RegistryKeyPermissionCheck.Default, rs);
                rk.SetValue("52Mode", Pan);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            if (rk != null) rk.Close();

        }
        
        public static bool GetCursorMode()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            if (rk == null) return true;

            bool Mode = true;
            string v = (string)rk.GetValue("52Mode"); 
            rk.Close();
            // Unlike the dark and nag getters, a missing value here returns true, the same as a
            // missing key.
            if (v == null) return true;
            try
            {
                Mode = v == "True";
            }
            catch
            { }
            return Mode;
        }

        /// <summary>
        /// Set DT format used in data storage.
        /// </summary>
        /// <param name="DTFormat">If true, the DT format is used.</param>
        public static void SetDTFormat(bool DTFormat)
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;

            RegistrySecurity rs = new RegistrySecurity();
            // An account that cannot be mapped (Mono has no account database) leaves the key with
            // its default security.
            try
            {
            rs.AddAccessRule(new RegistryAccessRule(user,
                RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey |
                RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.Delete | RegistryRights.ReadPermissions,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }
            catch (System.Security.Principal.IdentityNotMappedException)
            { }

            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC",
                    RegistryKeyPermissionCheck.Default, rs);
                rk.SetValue("DTFormat", DTFormat);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            if (rk != null) rk.Close();

        }

        /// <summary>
        /// Returns true if the DT data format is to be used.
        /// </summary>
        public static bool GetDTFormat()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            // A missing key returns true, but a missing value returns false on the next check.
            if (rk == null) return true;

            bool Mode = true;
            string v = (string)rk.GetValue("DTFormat");
            rk.Close();
            if (v == null) return false;
            try
            {
                Mode = v == "True";
            }
            catch
            { }
            return Mode;
        }

        public static void SetFavServer(string OPCServer)
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;

            RegistrySecurity rs = new RegistrySecurity();
            // An account that cannot be mapped (Mono has no account database) leaves the key with
            // its default security.
            try
            {
            rs.AddAccessRule(new RegistryAccessRule(user,
                RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey |
                RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.Delete | RegistryRights.ReadPermissions,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }
            catch (System.Security.Principal.IdentityNotMappedException)
            { }

            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC",
                    RegistryKeyPermissionCheck.Default, rs);
                // A null server name makes SetValue throw, which lands in the message box.
                rk.SetValue("FavOPCServer", OPCServer);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            if (rk != null) rk.Close();

        }
        
        public static string GetFavServer()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            // Missing key, missing value and unreadable value all give an empty string, never
            // null.
            if (rk == null) return "";

            string Server = "";
            try
            {
                Server = (string)rk.GetValue("FavOPCServer");
                if (Server == null) return "";
                return Server;
            }
            catch
            {
                return "";
            }
            finally
            {
                rk.Close();
            }
        }

        /// <summary>
        /// Captions of the chart's image menu items, by id.
        /// </summary>
        public static string TeeCaption(int Id)
        {
            switch (Id)
            {
                case 21: return "Page Setup...";
                case 22: return "Print Preview...";
                case 23: return "Save Image As...";
                case 24: return "Copy Image";
                default: return "";
            }
        }

        /// <summary>
        /// Trigger kinds: none, rising or falling.
        /// </summary>
        public enum TriggerType {None, Rising, Falling }

    }
}
