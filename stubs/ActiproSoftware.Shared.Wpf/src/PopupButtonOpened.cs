// Stand-in for more of ActiproSoftware.Windows.Controls.PopupButton (ActiproSoftware.Shared.Wpf), as the
// projects shell's update group (part 182) uses it: PopupOpened, raised when the popup has opened.
using System.Windows;

namespace ActiproSoftware.Windows.Controls
{
    public partial class PopupButton
    {
        public event RoutedEventHandler PopupOpened;

        private void RaisePopupOpened()
        {
            PopupOpened?.Invoke(this, new RoutedEventArgs());
        }
    }
}
