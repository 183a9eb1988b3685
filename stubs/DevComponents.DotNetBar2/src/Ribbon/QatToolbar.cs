// Stand-in for DevComponents.DotNetBar.Ribbon.QatToolbar (DevComponents.DotNetBar2): the quick access toolbar that a
// RibbonControl hosts.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Ribbon
{
    public class QatToolbar : Control
    {
        public QatToolbar() { }
    }
}
