using System.Reflection;
using System.Windows.Forms;
using StripchartOPC.clsForms;

namespace StripchartOPC.Tests
{
    /// <summary>
    /// The main window as Program.Main opens it, and its designer fields, for the UI tests.
    /// </summary>
    static class UI
    {
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static clsfrmMain Open()
        {
            clsfrmMain form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606));
            form.Show();
            Application.DoEvents();
            return form;
        }
    }
}
