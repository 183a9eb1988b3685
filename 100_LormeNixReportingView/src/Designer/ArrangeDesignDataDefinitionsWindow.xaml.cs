using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ComposerModel;

namespace LormeNix.Reporting.View.Designer
    {
    /// <summary>
    /// Interaction logic for ArrangeDesignDataDefinitionsWindow.xaml
    /// </summary>
    public partial class ArrangeDesignDataDefinitionsWindow : BaseWindow, System.Windows.Markup.IComponentConnector
        {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ArrangeDesignDataDefinitionsWindow()
            {
            // Builds the element tree from the XAML before the window is set up as a dialog.
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            }

        #endregion

        #region Event Handlers

        /// <summary>
        /// As the selection changes in the data definitions tree we need to bring that item into view
        /// </summary>
        /// <param name="sender">the source of the event</param>
        /// <param name="e">additional information about the event</param>
        void DataDefinitionsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
            {
            // NewValue is null when the selection is cleared, and there is then nothing to scroll
            // to.
            if (e.NewValue != null)
                {
                // Scrolls the tree so the newly selected definition stays visible, for example
                // after it has been moved up or down.
                LormeNix.Reporting.Controls.TreeViewHelper.BringIntoView(this._dataDefinitionsTreeView, e.NewValue);
                }
            }

        #endregion
        }
    }
