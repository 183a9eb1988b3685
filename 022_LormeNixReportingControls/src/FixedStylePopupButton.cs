/*
 * A PopupButton that applies a theme fixup through WindowHelper once, on its first Loaded event.
 */
using ActiproSoftware.Windows.Controls;
using LormeNix.Reporting.Helper;
using System.Windows;

namespace LormeNix.Reporting.Controls
{
    public class FixedStylePopupButton : PopupButton
    {
        #region Constructors

        public FixedStylePopupButton()
            : base()
        {
            this.Loaded += (OnLoaded);
        }

        #endregion

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.FixupActiproPopupButtonTheme(this);
            // Unsubscribing means the fixup is not repeated when the control is reloaded.
            this.Loaded -= OnLoaded;
        }
        #endregion
    }
}
