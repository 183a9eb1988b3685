using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Data;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// The ImportPatternUC displays a Project Tree with designs that have been imported.
    /// </summary>
    /// <remarks>
    /// The created DataContext for this object must be ImportPatternUCViewModel.
    /// </remarks>
    public partial class ImportPatternUC : UserControl
    {
        #region Class Member Data

        /// <summary>
        /// Set only for the duration of EndNodeEditing.
        /// </summary>
        bool _processingEndEditingCommand;   // flag used to prevent re-entering behavior from lost focus event.

        string _originalNodeText;

        #endregion Class Member Data

        #region Constructor

        public ImportPatternUC()
        {
            InitializeComponent();

            Loaded += OnLoaded;

            _processingEndEditingCommand = false;
        }

        #endregion Constructor

        #region Public Properties

        // The ViewModel is the view context in xaml
        public ImportPatternUCViewModel ViewModel { 
            get
            {
                // Throws InvalidCastException if the DataContext is set to anything other than an
                // ImportPatternUCViewModel.
                return (ImportPatternUCViewModel)DataContext;
            }
            set
            {
                // Skip the assignment when unchanged to avoid raising DataContextChanged
                // needlessly.
                if (value != DataContext)
                    DataContext = value;
            }
        }

        public bool ShowCommandToolbar
        {
            get { return (bool)GetValue(ShowCommandToolbarProperty); }
            set { SetValue(ShowCommandToolbarProperty, value); }
        }

        /// <summary>
        /// Dependency property - Allows the user to edit node names.
        /// </summary>
        public bool CanEditNodeNames
        {
            get { return (bool)GetValue(CanEditNodeNamesProperty); }
            set { SetValue(CanEditNodeNamesProperty, value); }
        }

        /// <summary>
        /// Dependency property - Allows the user to select a node.
        /// </summary>
        public bool CanChangeNodeSelection
        {
            get { return (bool)GetValue(CanChangeNodeSelectionProperty); }
            set { SetValue(CanChangeNodeSelectionProperty, value); }
        }

        public string GroupBoxStyle
        {
            get { return (string)GetValue(GroupBoxStyleProperty); }
            set { SetValue(GroupBoxStyleProperty, value); }
        }   

        public Thickness GroupBoxPadding
        {
            get { return (Thickness)GetValue(GroupBoxPaddingProperty); }
            set { SetValue(GroupBoxPaddingProperty, value); }
        }    

        public bool ShowManualComponentToolbar
        {
            get { return (bool)GetValue(ShowManualComponentToolbarProperty); }
            set { SetValue(ShowManualComponentToolbarProperty, value); }
        }

        public bool RemoveGroupBox
        {
            get { return (bool)GetValue(RemoveGroupBoxProperty); }
            set { SetValue(RemoveGroupBoxProperty, value); }
        }
        #endregion Public Properties

        #region Dependency Properties

        public static readonly DependencyProperty ShowCommandToolbarProperty =
            DependencyProperty.Register("ShowCommandToolbar",
                typeof(bool),
                typeof(ImportPatternUC));

        public static readonly DependencyProperty CanEditNodeNamesProperty =
            DependencyProperty.Register("CanEditNodeNames",
                typeof(bool),
                typeof(ImportPatternUC));

        public static readonly DependencyProperty CanChangeNodeSelectionProperty =
            DependencyProperty.Register("CanChangeNodeSelection",
                typeof(bool),
                typeof(ImportPatternUC));

        public static readonly DependencyProperty GroupBoxStyleProperty =
            DependencyProperty.Register("GroupBoxStyle",
                typeof(string),
                typeof(ImportPatternUC));

        /// <summary>
        /// No default is registered, so the padding is a zero Thickness unless set; OnLoaded
        /// applies it even then, replacing any padding from the style.
        /// </summary>
        public static readonly DependencyProperty GroupBoxPaddingProperty =
            DependencyProperty.Register("GroupBoxPadding",
                typeof(Thickness),
                typeof(ImportPatternUC));

        public static readonly DependencyProperty ShowManualComponentToolbarProperty =
            DependencyProperty.Register("ShowManualComponentToolbar",
                typeof(bool),
                typeof(ImportPatternUC));

        /// <summary>
        /// The changed callback runs on every change but acts only on true, so the GroupBox can be
        /// removed once and never restored.
        /// </summary>
        public static readonly DependencyProperty RemoveGroupBoxProperty =
            DependencyProperty.Register("RemoveGroupBox",
                 typeof(bool),
                 typeof(ImportPatternUC),
                 new PropertyMetadata(OnRemoveGroupBoxChanged));      
        #endregion

        #region Private Methods

        private static void OnRemoveGroupBoxChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var importPattern = (ImportPatternUC)obj;

            // Only a change to true restructures the tree. The handler may run before OnLoaded, so
            // OnLoaded checks RemoveGroupBox and skips styling a GroupBox that is no longer shown.
            if (object.Equals(e.NewValue, true))
            {
                var border = importPattern._projectTreeGroupBox.Content as Border;
                if (border != null)
                {
                    var grid = importPattern._projectTreeGroupBox.Parent as Grid;
                    if (grid != null)
                    {
                        // Detach the Border from the GroupBox first; WPF throws if an element that
                        // still has a logical parent is added to another panel.
                        importPattern._projectTreeGroupBox.Content = null;
                        // Index 0 is the GroupBox only while it is the outer Grid's sole child, as
                        // the xaml declares it. Setting RemoveGroupBox back to false does not put
                        // the GroupBox back.
                        grid.Children.RemoveAt(0); // Remove GroupBox
                        grid.Children.Add(border);
                    }
                }

            }
        }

        /// <summary>
        /// Set the group box style and padding after the xaml component has been loaded.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RemoveGroupBox == false)
            {
                if (GroupBoxStyle != null)
                {
                    // GroupBoxStyle is a resource key, not a Style. A key that is not found, or a
                    // Style whose TargetType is not exactly GroupBox, leaves the default style in
                    // place.
                    var resourceStyle = TryFindResource(GroupBoxStyle) as Style;
                    if (resourceStyle != null && resourceStyle.TargetType == typeof(GroupBox))
                    {
                        _projectTreeGroupBox.Style = resourceStyle;
                    }
                }
                _projectTreeGroupBox.Padding = GroupBoxPadding;
            }
            // Unsubscribe so that reloading the control (for example, moving it to another tab)
            // does not reapply the style and padding.
            Loaded -= OnLoaded;
        }

        #endregion Private Methods

        #region Event Handlers

        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region Event Rules

            // must be double click
            if (e.ClickCount < 2)
                return;

            // The source object
            DependencyObject source = e.OriginalSource as DependencyObject;

            // must tree view item
            var container = _treeView.ContainerFromElement(source);
            // ContainerFromElement returns null or UnsetValue when the click was not inside a
            // TreeViewItem, for example on empty tree space.
            if (container == null || container == DependencyProperty.UnsetValue)
                return;

            // we can only edit if editing is allowed, we're not editing another node and a node is selected
            if (CanEditNodeNames == false ||
                ViewModel.IsEditingNodeName() ||
                ViewModel.SelectedNode == null)
                return;

            #endregion Rules

            // capture the value in case the path needs to be restored
            _originalNodeText = ViewModel.SelectedNode.Name;

            // turn on the editeable state node
            ViewModel.TurnOnNodeNameEditing();

            // Mark the double-click handled so the TreeView does not also process it, for example
            // by expanding or collapsing the node.
            e.Handled = true;
        }

        private void ContainerNodeTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Escape only act while a node is being edited; otherwise the keys reach the
            // textbox normally.
            if (ViewModel.IsEditingNodeName())
            {
                if (e.Key == Key.Return || e.Key == Key.Escape)
                {
                    EndNodeEditing(sender, e.Key);

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the :textbox lost focus event by ending the editing of the container
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContainerNodeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Ignore focus loss caused by EndNodeEditing itself. Any other focus loss ends editing
            // without checking validation and without restoring the original name.
            if (_processingEndEditingCommand)
                return;

            if (ViewModel.IsEditingNodeName())
            {
                ViewModel.TurnOffNodeNameEditing();
                e.Handled = true;
            }
        }

        #endregion Event Handlers

        #region Utilities Methods

        private void EndNodeEditing(object sender, Key keyPressed)
        {
            #region Rule Checks

            if (_processingEndEditingCommand)
                return;

            // Is the sender the text box?
            AlmedexTextBox textbox = sender as AlmedexTextBox;
            if (textbox == null)
                return;

            #endregion

            // stop reentering this utility routine
            _processingEndEditingCommand = true;

            if (keyPressed == Key.Escape)
            {
                // restore the path name to it's original value - we are aborting the edit
                textbox.Text = _originalNodeText;
            }
            else if (keyPressed == Key.Return)
            {
                // changing the focus will cause a validation to occur
                textbox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            // Check the binding expression's validation rules
            BindingExpression be = textbox.GetBindingExpression(TextBox.TextProperty);
            // With an error on Return, editing stays on and focus returns so the user can correct
            // the name. With an error on Escape, editing also stays on, but focus is not restored.
            if (be != null && be.HasError)
            {
                // if return was the key then put focus back in textbox so user can correct
                if (keyPressed == Key.Return)
                    textbox.Focus();
            }
            else
            {
                ViewModel.TurnOffNodeNameEditing();
            }

            // Reset only after all focus changes above; otherwise the LostFocus they cause would
            // turn editing off.
            _processingEndEditingCommand = false;
        }

        #endregion
     }
}
