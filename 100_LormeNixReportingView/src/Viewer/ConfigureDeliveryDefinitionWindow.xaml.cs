using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Constants;
using FileType = LormeNix.Reporting.ReportEngine.Constants.FileType;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ConfigureDeliveryDefinitionWindow.xaml
    /// </summary>
    public partial class ConfigureDeliveryDefinitionWindow : BaseWindow
    {
        #region Members

        /// <summary>
        /// The content scroll viewer is matched by this name, so renaming it in the template stops
        /// outer tab changes from scrolling to the top.
        /// </summary>
        private const string _tabControlScrollViewerName = "_tabControlContentScrollViewer";
        /// <summary>
        /// Set when the File outer tab is entered; makes the next inner tab change be treated as
        /// the first pass of the spurious selection.
        /// </summary>
        private bool _firstFileSelection;
        /// <summary>
        /// Inner file type captured on the first pass, restored on the second pass, then cleared.
        /// </summary>
        private FileType? _savedSelection;

        #endregion

        #region Constructor

        public ConfigureDeliveryDefinitionWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);

            _firstFileSelection = false;
            _savedSelection = null;
            // Subscribed here and removed in OnClosed so the closed window is not kept alive by
            // the tab control.
            _deliveryTargetTabControl.SelectionChanged += HandleTabSelectionChanged;
        }

        #endregion

        #region Public Overrides

        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribe from event.
            _deliveryTargetTabControl.SelectionChanged -= HandleTabSelectionChanged;

            base.OnClosed(e);
        }

        #endregion

        #region Event Handlers

        private void HandleTabSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            var tabControl = e.OriginalSource as TaskTabControl;

            if (tabControl != null)
            {
                // Correct the "selection" since WPF text formatting issue can mistakenly change it.
                Object newSelection = e.AddedItems[0];

                TargetType targetType;
                // Items that parse as a TargetType are outer tabs; others are tried as FileType
                // for the inner tabs.
                if (Enum.TryParse(newSelection.ToString(), out targetType))
                {
                    // Each time a outer tab item is selected start with the first inner tab item.
                    if (e.RemovedItems.Count != 0)
                    {
                        HandleOuterTabSelectionChanged(tabControl, targetType);
                    }
                }
                else
                {
                    // If an inner tab item is selected, then correct the bug
                    // where a hover default 'selection change' incorrectly and unrecoverably gets selected instead
                    FileType fileType;
                    if (Enum.TryParse(newSelection.ToString(), out fileType))
                    {
                        HandleInnerTabSelectionChanged(tabControl, fileType);
                    }
                }
            }
        }

        #endregion

        #region Private Helper Methods

        private void HandleOuterTabSelectionChanged(TaskTabControl tabControl, TargetType newSelection)
        {
            ScrollViewer contentScrollViewer;
            if (TryGetContentScrollViewer(tabControl, out contentScrollViewer))
            {
                contentScrollViewer.ScrollToTop();
            }

            // Only the File target has inner file-type tabs, so only it arms the first-pass
            // correction.
            if (newSelection == TargetType.File)
            {
                _firstFileSelection = true;
            }
        }

        private void HandleInnerTabSelectionChanged(TaskTabControl tabControl, FileType newSelection)
        {
            // Note:
            // Although I can't explain it, what seems to be happening is that
            // WPF 'lazy initializes' the tabs from left to right, eg. RTF, PDF, XPS, Text,
            // but the formatting appears to be completed before the final tab is initialized. 
            // As a result, when the final 'lost focus event' is fired,
            //  'oldValue' will equal the final desired tab to select.
            //
            // However, once we 'verify' that this is a valid condition
            // by validating that oldValue is not an item container (on the second pass),
            // then we simply 'correct it' by reselecting and refocusing to the first pass' selection.
            if (_firstFileSelection)
            {
                // A focused element that is not a tab item, with a real file type, marks the
                // hover-driven selection to remember.
                bool isMouseOverFocusEvent =
                    Keyboard.FocusedElement != null &&
                    !(Keyboard.FocusedElement is TaskTabItem) &&
                    newSelection != FileType.None;

                if (isMouseOverFocusEvent)
                {
                    _savedSelection = newSelection;
                }

                // The flag is cleared on every first pass so only the pass right after entering
                // File can capture a selection.
                _firstFileSelection = false;

                return;
            }

            // The second pass restores the saved type once and clears it, so later user choices
            // are left alone.
            if (_savedSelection != null)
            {
                CorrectSelectionAndFocus(tabControl, (FileType)_savedSelection);

                _savedSelection = null;
            }
        }

        private void CorrectSelectionAndFocus(TaskTabControl tabControl, FileType savedSelection)
        {
            // Create a temporary event handler to correct the selection 'immediately after' the last default selection.
            RoutedEventHandler eh = null;
            // The handler removes itself only after the File outer tab gains focus; until then
            // each GotFocus of another inner tab reselects the saved type.
            eh = (sender, e) =>
            {
                var container = e.OriginalSource as TaskTabItem;

                if (container != null)
                {
                    FileType fileType;

                    // When the inner 'tabItem' is selected, we want to remove the incorrectly selected value.
                    if (Enum.TryParse(container.Content.ToString(), out fileType) &&
                        fileType != savedSelection)
                    {
                        // Returning here leaves the handler attached, so it runs again for the
                        // outer tab's focus event.
                        tabControl.SelectedItem = savedSelection;
                        
                        return;
                    }

                    TargetType targetType;

                    // When the outer 'tabItem' is selected, we want to also simulate a focus event.
                    if (Enum.TryParse(container.Content.ToString(), out targetType) &&
                        targetType == TargetType.File)
                    {
                        // This assures focus to initial inner tabItem only happens once.
                        _deliveryTargetTabControl.GotFocus -= eh;

                        // Explicitly 'focus' to the saved selection (again, for wpf bug).
                        TaskTabItem item;
                        if (TryGetContainerFromItem(tabControl, savedSelection, out item))
                        {
                            Keyboard.Focus(item);
                        }
                    }
                }
            };

            _deliveryTargetTabControl.GotFocus += eh;
        }

        // Source: http://stackoverflow.com/questions/821807/
        private bool TryGetContentScrollViewer(TaskTabControl parent, out ScrollViewer scrollViewer)
        {
            // Only the first ScrollViewer found below the tab control is checked, and it counts
            // only if it carries the expected name.
            scrollViewer = VisualTreeHelperExtended.GetDescendant(parent, typeof(ScrollViewer), 1) as ScrollViewer;

            return scrollViewer != null && scrollViewer.Name == _tabControlScrollViewerName;
        }

        // Source: http://stackoverflow.com/questions/3053876/how-to-get-a-control-instance-from-the-name-of-its-itemcontainergenerator-item
        private bool TryGetContainerFromItem(TaskTabControl tabControl, object item, out TaskTabItem container)
        {
            // A null container, for example when the item is not yet generated, makes this return
            // false and the focus step is skipped.
            container = tabControl.ItemContainerGenerator.ContainerFromItem(item) as TaskTabItem;

            return container != null;
        }

        #endregion

    }
}
