using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The suite's plain property grid (the print session's sheet contents and the ribbon
    /// customisation dialog edit their objects in it): a Windows Forms property grid sorted by
    /// category, without the help pane's grey lines.
    /// </summary>
    public class DaldarenPropertyGrid : PropertyGrid
    {
        public DaldarenPropertyGrid()
        {
            PropertySort = PropertySort.CategorizedAlphabetical;
            ToolbarVisible = false;
            LineColor = SystemColors.ControlLight;
        }
    }
}
