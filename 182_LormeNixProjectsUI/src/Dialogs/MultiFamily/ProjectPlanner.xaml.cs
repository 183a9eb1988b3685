/*
 * Code-behind for a planner window that shows a view model's nodes in a tree list and closes when
 * the view model raises RequestClose. The constructor attaches the view model, and the Closing
 * handler detaches it again. The handlers expand or collapse parts of the tree, move to the next
 * row on Return and select a text box's text when it gets focus. Editing the reference of a
 * release node is checked for uniqueness against the view model's reference set before the node's
 * OTReference is changed.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Foundation.UI.Events;
using System.ComponentModel;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Data.TreeList;
using DevExpress;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Xpf.Bars;


namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    public partial class ProjectPlanner : Window
    {
        /// <summary>
        /// DataContext is assigned before InitializeComponent so the bindings created from the
        /// markup resolve against this view model from the start.
        /// </summary>
        public ProjectPlanner(ProjectPlannerViewModel viewModel)
        {
            DataContext = viewModel;

            viewModel.RequestClose += ViewModel_RequestClose;

            this.InitializeComponent();
        }

        public ProjectPlannerViewModel ViewModel => DataContext as ProjectPlannerViewModel;

        #region Events

        /// <summary>
        /// Expands only the subtree under the focused node; with no focused node the click does
        /// nothing.
        /// </summary>
        private void ExpandAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var focusedNode = LinksTreeView.FocusedNode;
            if (focusedNode != null)
            {
                focusedNode.ExpandAll();
            }
        }

        private void CollapseAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var focusedNode = LinksTreeView.FocusedNode;
            if (focusedNode != null)
            {
                focusedNode.CollapseAll();
            }
        }

        /// <summary>
        /// Runs only for a non-empty value typed while the editor holds keyboard focus, on a
        /// release node whose pending reference differs. Example: pending "A", typed "B": "A"
        /// leaves the set, "B" is checked, and whichever ends up pending is added back, so the set
        /// keeps exactly one entry for the node.
        /// </summary>
        private void OTReferenceTextBox_Validate(object sender, ValidationEventArgs e)
        {
            var focusedNode = LinksTreeView.FocusedNode;

            if (!e.Value.Equals(string.Empty))
            {
                if ((sender as DevExpress.Xpf.Editors.TextEdit).IsKeyboardFocusWithin)
                {

                    ProjectPlannerNode projectPlannerNode = focusedNode.Content as ProjectPlannerNode;

                    if (projectPlannerNode != null && projectPlannerNode.NodeType == NodeType.ReleaseNode && !e.Value.ToString().Equals(projectPlannerNode.PotentialReference))
                    {
                        // The old reference is removed before the uniqueness check so that it
                        // cannot count against itself; the new one is kept only when valid, else the
                        // old one is restored, and the kept reference is added back.
                        var previousReference = projectPlannerNode.PotentialReference;
                        ViewModel.RemoveReference(projectPlannerNode.PotentialReference);
                        projectPlannerNode.PotentialReference = e.Value.ToString();

                        if (ViewModel.CheckReferenceUniqueness(e.Value.ToString()))
                        {
                            // The old OTReference is removed from the view model before the node
                            // takes the new value.
                            ViewModel.RemoveOTReference(projectPlannerNode);
                            projectPlannerNode.OTReference = projectPlannerNode.PotentialReference;
                            e.IsValid = true;
                        }
                        else
                        {
                            e.IsValid = false;
                            e.ErrorType = ErrorType.Critical;
                            e.ErrorContent = "Reference must be Unique.";
                            projectPlannerNode.PotentialReference = previousReference;
                        }

                        ViewModel.AddReference(projectPlannerNode.PotentialReference);
                    }
                }
            }

            // The event is marked handled on every path, including the ones that leave IsValid
            // untouched.
            e.Handled = true;
        }

        /// <summary>
        /// Return moves the focus down one row of the tree instead of leaving the key to the
        /// editor.
        /// </summary>
        private void LinksTree_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (sender as TreeListView).MoveNextRow();
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Every root node is fully expanded once the tree is loaded, so the whole hierarchy is
        /// shown at first.
        /// </summary>
        private void LinksTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (TreeListNode node in this.LinksTreeView.Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>
        /// When a node is added, its parent's subtree is expanded so the new node is visible.
        /// </summary>
        private void LinksTreeView_NodeChanged(object sender, TreeListNodeChangedEventArgs e)
        {
            if (e.ChangeType == NodeChangeType.Add)
            {
                e.Node?.ParentNode?.ExpandAll();
            }
        }

        #endregion Events

        #region Event Handlers

        private void ViewModel_RequestClose(object sender, RequestCloseEventArgs e)
        {
            DialogResult = e.DialogResult;
            Close();
        }

        /// <summary>
        /// Unsubscribing here stops the view model from keeping a reference to this closed window
        /// through RequestClose.
        /// </summary>
        private void ProjectPlannerDialog_Closing(object sender, CancelEventArgs e)
        {
            var viewModel = ViewModel;
            if (viewModel != null)
            {
                viewModel.RequestClose -= ViewModel_RequestClose;
            }
        }

        #endregion Event Handlers
    }
}
