/*
 * Code-behind for the design selection list: the wheel handler scrolls one line per wheel event
 * whatever the delta size, and marks the event handled so outer controls do not scroll.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace RallaVia.ReportEngine
{
    public partial class DesignSelectionView : UserControl
    {
        public DesignSelectionView()
        {
            InitializeComponent();
        }



        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scv = (ScrollViewer)sender;
            if (e.Delta > 0)
                scv.LineUp();
            else
                scv.LineDown();
            e.Handled = true;
        }
    }
}
