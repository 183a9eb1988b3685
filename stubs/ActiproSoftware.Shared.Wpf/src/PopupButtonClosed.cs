// Stand-in for more of ActiproSoftware.Windows.Controls.PopupButton (ActiproSoftware.Shared.Wpf), as the
// materials inventory screen (part 067) uses it: PopupClosed, raised when the popup shuts.
using System;
using System.Windows;

namespace ActiproSoftware.Windows.Controls
{
    public partial class PopupButton
    {
        public event EventHandler PopupClosed;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsPopupOpenProperty && !(bool)e.NewValue)
            {
                PopupClosed?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Property == IsPopupOpenProperty && (bool)e.NewValue)
            {
                RaisePopupOpened();
            }
        }
    }
}
