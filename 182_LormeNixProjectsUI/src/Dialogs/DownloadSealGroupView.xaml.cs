/*
 * Dialog window that gets its view model from Unity property injection and uses it as its data
 * context. When any of the three combo boxes changes, one selection collection on the view model
 * is replaced and the view model reapplies its seal group filter. The OK button sets a true dialog
 * result and then closes.
 */
namespace LormeNix.Projects.UI.Dialogs
{
    using System.Collections.Generic;
    using System.Windows;
    using DevExpress.Xpf.Editors;
    using Unity;

    public partial class DownloadSealGroupView : Window
    {
        public DownloadSealGroupView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction, so the getter's cast of DataContext gives null
        /// before injection and throws if DataContext holds another type.
        /// </summary>
        [Dependency]
        public DownloadSealGroupViewModel ViewModel
        {
            get
            {
                return (DownloadSealGroupViewModel)this.DataContext;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this._downloadSealGroupView.DialogResult = true;
            this._downloadSealGroupView.Close();
        }

        private void _trackingNumberComboBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.ViewModel.SelectedTrackingNumbers.Clear();
            // Any EditValue that is not a List<object>, such as null, falls back to an empty list,
            // so the selection is left cleared before filtering.
            foreach (object value in this._trackingNumberComboBox.EditValue as List<object> ?? new List<object>())
                this.ViewModel.SelectedTrackingNumbers.Add(value.ToString());

            this.ViewModel.ApplyFilterToSealGroupItems();
        }

        private void _dateComboBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.ViewModel.SelectedDates.Clear();
            // Each item is cast straight to DateTime, so the date combo box must supply only
            // DateTime values.
            foreach (object value in this._dateComboBox.EditValue as List<object> ?? new List<object>())
                this.ViewModel.SelectedDates.Add((System.DateTime)value);

            this.ViewModel.ApplyFilterToSealGroupItems();
        }

        private void _referenceNumberComboBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.ViewModel.SelectedReferenceNumbers.Clear();
            foreach (object value in this._referenceNumberComboBox.EditValue as List<object> ?? new List<object>())
                this.ViewModel.SelectedReferenceNumbers.Add(value.ToString());

            this.ViewModel.ApplyFilterToSealGroupItems();
        }
    }
}
