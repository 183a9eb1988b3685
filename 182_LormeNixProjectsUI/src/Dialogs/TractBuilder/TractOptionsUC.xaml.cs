/*
 * Code-behind for a DevExpress tree list that edits tract options. Its dependency properties let a
 * view model bind the option list, the selected option, and the add and remove commands. When the
 * bound selection changes, any open cell edit is committed. When the grid's selection lands on a
 * blank option, focus moves to the name column and its editor opens. A one-shot action armed when
 * the editor opens in the active column toggles that check box on the following mouse-up.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Projects.UI.Dialogs.TractBuilder.Resources;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    /// <summary>
    /// Interaction logic for TractOptionsUC.xaml
    /// </summary>
    public partial class TractOptionsUC : UserControl
    {
        public TractOptionsUC()
        {
            InitializeComponent();
            // Wires the grid's own selection event to the instance handler below; the static
            // overload is the property-changed callback instead.
            _tractOptionsUCTreeListControl.SelectedItemChanged += SelectedItemChanged;
        }

        public static readonly DependencyProperty TractOptionModelsProperty
            = DependencyProperty.Register(nameof(TractOptionModels),
            typeof(IEnumerable<TractOptionResource>),
            typeof(TractOptionsUC), new PropertyMetadata(null));

        public IEnumerable<TractOptionResource> TractOptionModels
        {
            get { return (IEnumerable<TractOptionResource>)GetValue(TractOptionModelsProperty); }
            set { SetValue(TractOptionModelsProperty, value); }
        }

        /// <summary>
        /// Registers the static SelectedItemChanged overload as the callback, so every change of
        /// the bound selection commits the current edit.
        /// </summary>
        public static readonly DependencyProperty SelectedTractOptionModelProperty = DependencyProperty.Register(
            "SelectedTractOptionModel", typeof(TractOptionResource), typeof(TractOptionsUC), new PropertyMetadata(default(TractOptionResource), SelectedItemChanged));

        public TractOptionResource SelectedTractOptionModel
        {
            get { return (TractOptionResource)GetValue(SelectedTractOptionModelProperty); }
            set { SetValue(SelectedTractOptionModelProperty, value); }
        }

        public static readonly DependencyProperty AddOptionCommandProperty = DependencyProperty.Register(
           nameof(AddOptionCommand), typeof(ICommand), typeof(TractOptionsUC), new PropertyMetadata(default(ICommand)));

        public ICommand AddOptionCommand
        {
            get { return (ICommand)GetValue(AddOptionCommandProperty); }
            set { SetValue(AddOptionCommandProperty, value); }
        }

        public static readonly DependencyProperty RemoveOptionCommandProperty = DependencyProperty.Register(
           nameof(RemoveOptionCommand), typeof(ICommand), typeof(TractOptionsUC), new PropertyMetadata(default(ICommand)));

        public ICommand RemoveOptionCommand
        {
            get { return (ICommand)GetValue(RemoveOptionCommandProperty); }
            set { SetValue(RemoveOptionCommandProperty, value); }
        }

        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TractOptionsUC opts = (TractOptionsUC)d;
            // Commits whatever cell is being edited before the bound selection moves elsewhere.
            opts._treeListView.CommitEditing();
        }

        /// <summary>
        /// Tests the bound SelectedTractOptionModel rather than the event arguments. It acts only
        /// when DatabaseId is 0 and Name is null or empty.
        /// </summary>
        private void SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (SelectedTractOptionModel != null)
                if (SelectedTractOptionModel.DatabaseId == 0 && string.IsNullOrEmpty(SelectedTractOptionModel.Name))
                {
                    // Queued at Background priority so focusing and opening the editor run after
                    // the grid finishes handling the selection change.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        _treeListView.Focus();
                        _tractOptionsUCTreeListControl.CurrentColumn = _nameColumn;
                        _treeListView.ShowEditor();
                    }), DispatcherPriority.Background, null);
                }
        }

        /// <summary>
        /// Null until ShowingEditor arms it for the active column; it clears itself after a single
        /// run.
        /// </summary>
        private Action<object> _processCommand;

        private void CheckEditPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Fires only when an action is armed, so ordinary mouse-ups on check boxes do nothing
            // here.
            _processCommand?.Invoke(sender);
        }

        private void ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            // Arms the toggle only when the editor opens in the active column; other columns leave
            // any earlier action in place.
            if (e.Column == _activeColumn)
                _processCommand = o =>
                {
                    // GetValueOrDefault treats an indeterminate null as false, so a null state
                    // becomes checked.
                    if (o is CheckEdit check)
                        check.IsChecked = !check.IsChecked.GetValueOrDefault();

                    _processCommand = null;
                };
        }
    }
}
