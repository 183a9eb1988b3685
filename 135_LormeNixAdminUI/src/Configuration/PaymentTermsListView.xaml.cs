/*
 * A WPF tab that hosts the payment terms grid (lvwPaymentTerms) and gets its
 * PaymentTermsListViewModel through Unity property injection, which stores it as the DataContext.
 * Its main job is moving keyboard focus to the description cell of a given row.
 * SetFocusOnNameField asks GetCell for that cell, and GetCell asks GetRow for the row container.
 * Because the grid can virtualize rows and cells, both lookups scroll the target into view and
 * retry when no container exists yet. The view model calls SetFocusOnNameField after appending a
 * new term.
 */
using Microsoft.Win32;

using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.UI.Helpers;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Unity;
using Unity;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.ConfigurationBlocks;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.Events;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Common;
using LormeNix.Admin.UI.Shared;
using Prism.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Resources;
using LormeNix.Administration.BusinessLogic.Invoices;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.UI.Helpers;
using LormeNix.Admin.UI.Services;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Interaction logic for PaymentTermsListView.xaml
    /// </summary>
    [FusionInjection("PaymentTerms")]
    public partial class PaymentTermsListView : TabItem, IPaymentTermsListView
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the Payment Terms List View class.
        /// </summary>
        public PaymentTermsListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when the row or cell cannot be produced, or when no TextBox is found in the
        /// cell's visual tree, so a call never fails just because the cell is not in edit form.
        /// </summary>
        public void SetFocusOnNameField(int rowIdx)
        {
            // Uses the column's index in the Columns collection instead of a fixed position, so the
            // lookup still finds the column after the user reorders columns.
            int colIndex = lvwPaymentTerms.Columns.IndexOf(DescriptionColumn);
            DataGridCell nameCell = GetCell(rowIdx, colIndex);
            if (nameCell != null)
            {
                // Searches the cell's visual descendants for the first TextBox, since the cell
                // itself cannot take text input focus.
                var textBox = GetVisualChildAndObjectByTypeHelper.GetObjectByType(nameCell, typeof(TextBox)) as TextBox;
                if (textBox != null)
                {
                    textBox.Focus();
                }
            }
        }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Returns the cell at the given row and column (its index in Columns), or null when the
        /// row cannot be generated.
        /// </summary>
        public DataGridCell GetCell(int rowIdx, int colIdx)
        {
            var row = GetRow(rowIdx);

            if (row != null)
            {
            
                // The cells of a row are generated by this presenter, not by the grid, so the
                // column index is resolved against the presenter's generator.
                DataGridCellsPresenter presenter = GetVisualChildAndObjectByTypeHelper.GetVisualChild<DataGridCellsPresenter>(row);
                // Returns null when horizontal virtualization has not realized the column; the
                // scroll below brings both the row item and the column on screen before retrying
                // once.
                DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(colIdx) as DataGridCell;
                if (cell == null)
                {
                    lvwPaymentTerms.ScrollIntoView(row.Item, lvwPaymentTerms.Columns[colIdx]);
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(colIdx) as DataGridCell;
                }
                return cell;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the row container at rowIdx, scrolling it into view when needed. rowIdx must be
        /// a valid index into Items, or the indexer throws.
        /// </summary>
        public DataGridRow GetRow(int rowIdx)
        {
            // With row virtualization, rows that are off screen have no container, so this first
            // attempt returns null for them.
            DataGridRow row = lvwPaymentTerms.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
            if (row == null)
            {
                lvwPaymentTerms.ScrollIntoView(lvwPaymentTerms.Items[rowIdx]);
                // UpdateLayout forces the scroll to generate the container right away, so the
                // retry on the next line can find it without waiting for a later layout pass.
                lvwPaymentTerms.UpdateLayout();
                row = lvwPaymentTerms.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
            }
            return row;
        }
        #endregion

        #region "Public Properties"

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        public PaymentTermsListViewModel ViewModel
        {
            // Yields null when the DataContext is unset or holds some other type.
            get { return DataContext as PaymentTermsListViewModel; }
            set
            {
                // Skips assigning the same instance again, so bindings are not re-evaluated for no
                // reason.
                if (value != DataContext)
                    DataContext = value;
            }
        }

        #endregion
    }
}
