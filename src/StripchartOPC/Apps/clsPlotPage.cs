/*
 * Holds one plot page's settings: its selected group and whether all pens show.
 */
namespace StripchartOPC.Apps
{
    public class clsPlotPage
    {
        public string SelectedGroup;
        public bool ShowAllPens;

        public clsPlotPage()
        {
            SelectedGroup = "Group1";
            ShowAllPens = true;
        }
    }
}
