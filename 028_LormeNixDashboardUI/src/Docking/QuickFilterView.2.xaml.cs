/*
 * Code-behind for a quick-filter panel that adjusts DevExpress date editors and filter values. Two
 * dependency properties let a host bind the filter items and the apply command. A menu pick writes
 * a token's resource text into a QueryFilter, and the text box then sees that text as a known map
 * key and moves its caret to the end. Menu picks and binding updates both flag the IChangeable
 * DataContext as changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Xpf.Editors.DateNavigator.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.UI;
using UserControl = System.Windows.Controls.UserControl;

namespace LormeNix.Dashboard.UI.Docking
{
    /// <summary>
    /// Interaction logic for QuickFilterView.xaml
    /// </summary>
    public partial class QuickFilterView
    {
        #region Dependency Properties

        /// <summary>
        /// Both properties default to null, so the view has no items and no command until the host
        /// binds them.
        /// </summary>
        public static readonly DependencyProperty QuickFilterItemsSourceProperty =
            DependencyProperty.Register("QuickFilterItemsSource", typeof(IEnumerable), typeof(QuickFilterView), new PropertyMetadata(null));

        public static readonly DependencyProperty ApplyFilterCommandProperty =
            DependencyProperty.Register("ApplyFilterCommand", typeof(ICommand), typeof(QuickFilterView), new PropertyMetadata(null));

        #endregion

        #region Contructors

        public QuickFilterView()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public IEnumerable QuickFilterItemsSource
        {
            get { return (IEnumerable)GetValue(QuickFilterItemsSourceProperty); }
            set { SetValue(QuickFilterItemsSourceProperty, value); }
        }

        public ICommand ApplyFilterCommand
        {
            get { return (ICommand)GetValue(ApplyFilterCommandProperty); }
            set { SetValue(ApplyFilterCommandProperty, value); }
        }

        #endregion

        #region Event Handlers

        private void DateNavigator_MouseClick(object sender, MouseButtonEventArgs e)
        {
            DateNavigator dateNavigator = sender as DateNavigator;
            // Hit-tests at the click point and walks up the visual tree, because the element hit
            // may be a child inside the calendar cell rather than the cell button itself.
            DateNavigatorCalendarCellButton calendarCellButton = UIHelper.FindVisualParent(dateNavigator.InputHitTest(e.GetPosition(dateNavigator)) as DependencyObject, typeof(DateNavigatorCalendarCellButton)) as DateNavigatorCalendarCellButton;

            // Only a click on the cell of the already focused date closes the owning popup editor.
            // A click outside any cell, or on another date, leaves the popup open.
            if (calendarCellButton != null && dateNavigator.FocusedDate == DateNavigatorCalendar.GetDateTime(calendarCellButton))
            {
                PopupBaseEdit parentEdit = BaseEdit.GetOwnerEdit(dateNavigator) as PopupBaseEdit;

                if (parentEdit != null)
                {
                    parentEdit.ClosePopup();
                }
            }
        }

        private void DateTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox != null && MetadataParser.QueryResourceToTokenMap.ContainsKey(textBox.Text))
            {
                // Text that matches a map key, such as text written by MenuItemClick, gets its
                // caret placed after the last character.
                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem != null && menuItem.CommandParameter is QueryFilterToken && menuItem.DataContext is FrameworkElement)
            {
                // The menu item's DataContext is the element whose own DataContext holds the
                // filter, hence the two-step lookup.
                QueryFilter queryFilter = ((FrameworkElement)menuItem.DataContext).DataContext as QueryFilter;

                if (queryFilter != null)
                {
                    // Reverse lookup from the token to its resource key. SingleOrDefault throws if
                    // two keys share the token and yields the default key if none does.
                    queryFilter.Value = MetadataParser.QueryResourceToTokenMap
                        .SingleOrDefault(v => v.Value == (QueryFilterToken)menuItem.CommandParameter).Key;

                    if (DataContext is IChangeable)
                    {
                        ((IChangeable)DataContext).HasChanges = true;
                    }
                }
            }
        }

        private void BindingSourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Any value pushed from a binding into its source counts as a change, including an
            // edit that restores the old value.
            if (DataContext is IChangeable)
            {
                ((IChangeable)DataContext).HasChanges = true;
            }
        }

        #endregion
    }
}
