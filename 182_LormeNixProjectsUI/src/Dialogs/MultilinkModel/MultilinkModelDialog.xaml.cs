/*
 * Code-behind for a dialog window that forwards clicks from a DevExpress tree grid and colour
 * picker to commands on the view model held as DataContext. Cell handlers take the grid row from
 * the element's EditGridCellData context and pass it to the matching command. Both save buttons
 * set DialogResult to true and close; the sync variant first sets ProcessSync on the view model.
 * Closing asks the view model to close its image window before base handling.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Projects.UI.Dialogs.MultilinkModel
{
    public partial class MultilinkModelDialog
    {
        public MultilinkModelDialogViewModel ViewModel
        { 
            // A hard cast, so a DataContext of another type throws, while a null DataContext
            // yields null.
            get => (MultilinkModelDialogViewModel) DataContext;
            set
            {
                // Skips reassignment when the same instance is passed, so bindings are not
                // refreshed needlessly.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            } 
        }

        public MultilinkModelDialog()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            ViewModel.CloseImageWindow();
            base.OnClosed(e);
        }

        private void ExpandAllButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Acts only on the focused node's subtree; with no focused node the null check makes
            // it a no-op.
            var rowHandle = LinksTreeView.FocusedNode;
            rowHandle?.ExpandAll();
        }

        private void CollapseAllButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            var rowHandle = LinksTreeView.FocusedNode;
            rowHandle?.CollapseAll();
        }

        private void ColorPicker_OnSelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            var colorBrush = e.NewValue as SolidColorBrush;
            var colorPickerGallery = (SimpleColorPickerGallery) sender;
            ((Border)colorPickerGallery.ParentPopupButton.FindName("_chosenColorBorder")).Background = colorBrush;
            colorPickerGallery.ParentPopupButton.IsPopupOpen= false;
            var row = ((colorPickerGallery.DataContext as EditGridCellData).Row);
            this.ViewModel.LinkParentColorChangedCommand.Execute(row);
        }

        private void linkChildBorder_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = ((sender as FrameworkElement).DataContext as EditGridCellData).Row;
            this.ViewModel.LinkChildSelectedCommand.Execute(row);
        }

        private void copyChildBorder_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = ((sender as FrameworkElement).DataContext as EditGridCellData).Row;
            this.ViewModel.CopyChildSelectedCommand.Execute(row);
        }

        private void _saveButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void _saveAndSyncButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing so the flag is already in place once the dialog returns.
            ViewModel.ProcessSync = true;
            DialogResult = true;
            Close();
        }

        void LinksTreeView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Only the Name column gets a custom list; other columns keep the default popup.
            if (e.Column.FieldName != "Name")
                return;

            var items = new List<object>();

            foreach (var linkTreeObject in this.ViewModel.StructureLinkTreeObjects)
            {
                items.Add(new CustomComboBoxItem
                {
                    DisplayValue = linkTreeObject.Name,
                    EditValue = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Name] = ?", linkTreeObject.Name)
                });
            }
            // Duplicate names give duplicate entries, since nothing removes repeats.
            e.ComboBoxEdit.ItemsSource = items;

        }
    }
}
