using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// The suite's tree. A tree hosted in a Windows Forms window asks its host for a cursor
    /// through ChangeWinFormCursorEvent, raised with the Windows Forms cursor as its source.
    /// </summary>
    public class Tree : TreeView
    {
        public static readonly RoutedEvent ChangeWinFormCursorEvent =
            EventManager.RegisterRoutedEvent("ChangeWinFormCursor", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Tree));
    }
}
