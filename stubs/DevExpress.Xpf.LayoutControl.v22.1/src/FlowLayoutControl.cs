// Stand-in for DevExpress.Xpf.LayoutControl.FlowLayoutControl (DevExpress.Xpf.LayoutControl.v22.1): a
// panel that lays its children out in a flow, wrapping to the next line.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class FlowLayoutControl : WrapPanel
    {
    }
}
