using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Provides a dialog where the user can select from one of the LormeNix supplied translations, or from an existing report, in order to modify the contents of a reference translation.
    /// 
    /// <para>
    /// <b>Class Path:</b> LormeNix.Reporting.View.Designer.EntityTranslationsWindow.
    /// </para>
    /// </summary>
    public partial class EntityTranslationsWindow : BaseWindow
    {
        #region Constructors

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTranslationsWindow"/> class.
        /// </summary>
        // --------------------------------------------------------------------------------------------------------------
        public EntityTranslationsWindow()
        {
            // Builds the element tree from the XAML; this must run before the window is made a
            // dialog so that the helper sees the loaded content.
            this.InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Constructors

        #region Methods

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Handles the GotKeyboardFocus event of the ListBoxItem control.
        /// Selects the focused list box item if the keyboard was used to give focus to it (rather than the mouse).
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        // --------------------------------------------------------------------------------------------------------------
        private void OnListBoxItemGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The handler may be attached to other sender types, so a failed cast is skipped
            // rather than thrown.
            ListBoxItem selectedListBoxItem = sender as ListBoxItem;

            if (selectedListBoxItem != null)
            {
                // Selecting on keyboard focus means tabbing or arrowing through the list changes
                // the selection the same way a click does.
                selectedListBoxItem.IsSelected = true;
            }
        }

        #endregion
    }
}
