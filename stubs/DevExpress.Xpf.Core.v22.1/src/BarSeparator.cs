// Stand-in for DevExpress.Xpf.Bars.BarItemLinkSeparator (DevExpress.Xpf.Core.v22.1): the line between
// the items of a bar or menu, as the materials screens' column menus (part 067) place it.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarItemLinkSeparator : FrameworkContentElement
    {
    }
}
