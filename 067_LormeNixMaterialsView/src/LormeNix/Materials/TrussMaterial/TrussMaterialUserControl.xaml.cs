/*
 * Code-behind for a WPF user control whose typed ViewModel property simply wraps DataContext.
 * Member-tree check changes reload the view model's members, but only after
 * ListenForMemberSelectionChange subscribes to them. Preview mouse and key events are passed with
 * the view model to shared helpers.
 */
using LormeNix.Materials.Common.BusinessModel;
using LormeNix.Materials.Common.BusinessModel.BundleControl;
using LormeNix.Materials.Common.BusinessModel.ExportImport;
using LormeNix.MaterialManagement.BusinessModel;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Materials.View;

namespace LormeNix.Materials.TrussMaterial
{
    /// <summary>
    /// Interaction logic for TrussMaterialUserControl.xaml
    /// </summary>
    public partial class TrussMaterialUserControl : UserControl
    {
        public TrussMaterialViewModel ViewModel
        {
            // A DataContext of another type makes this cast throw InvalidCastException, while a
            // null DataContext returns null.
            get { return (TrussMaterialViewModel)DataContext; }
            set
            {
                if (value == DataContext)
                    return;
                DataContext = value;
            }
        }

        public TrussMaterialUserControl()
        {
            InitializeComponent();
        }

        public void ListenForMemberSelectionChange()
        {
            // Each call adds another subscription, so calling it twice makes every check change
            // run LoadMembers twice.
            _memberTypeTreeView.CheckStateChanged += OnMemberTreeCheckStateChanged;
        }

        private void OnMemberTreeCheckStateChanged(object sender, System.EventArgs e)
        {
            // This assumes DataContext holds a view model; while it is null, this line throws
            // NullReferenceException.
            ViewModel.LoadMembers();
        }

        private void OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, ViewModel);
        }

        private void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, ViewModel);
        }

        public void HighlightNameText()
        {
            // With all text selected before focus arrives, typing replaces the whole scheme name.
            _schemeNameTextBox.SelectAll();
            _schemeNameTextBox.Focus();
        }
    }
}
