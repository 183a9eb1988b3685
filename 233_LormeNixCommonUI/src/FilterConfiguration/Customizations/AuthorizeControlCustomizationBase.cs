using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Infrastructure.UI.Controller;
using System;
using System.Data;
using System.Linq;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    /// <summary>
    /// Authorizes grid editors for bulk editing of the selected rows.
    /// </summary>
    public abstract class AuthorizeControlCustomizationBase : IGridColumnDataCustomization
    {
        /// <summary>
        /// Never null, as the constructor enforces.
        /// </summary>
        private readonly IEditBusinessObjectPermission _permission;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizeControlCustomizationBase"/> class.
        /// </summary>
        /// <param name="permission">The permission that is being authorized.</param>
        public AuthorizeControlCustomizationBase(IEditBusinessObjectPermission permission)
        {
            _permission = (permission ?? throw new ArgumentNullException("permission"));
        }

        /// <summary>
        /// Gets the permission that is being authorized.
        /// </summary>
        protected IEditBusinessObjectPermission Permission
        {
            get { return _permission; }
        }

        /// <summary>
        /// Authorizes the editors based on the edit permission for the selected rows.
        /// </summary>
        /// <param name="filter">The row filter.</param>
        /// <param name="columnData">The column data.</param>
        protected virtual void AuthorizeSelectedRows(BulkGridUpdateRowFilter filter, IBusinessPropertyGridColumnData columnData)
        {
            BusinessPropertyGridColumnData columnDataImp = columnData as BusinessPropertyGridColumnData;
            if (columnDataImp != null)
            {
                // Bulk edits are assumed to come from DataView-backed grids. A selected item that
                // is not a DataRowView throws during enumeration.
                var selectedDataRows = filter.SelectedItems.Cast<DataRowView>();
                // The context is built from the first selected row's table and reused for every
                // row, so all selected rows are assumed to share one table.
                var editDataTableContext = selectedDataRows
                    .Select(r => new EditDataTableContext(r.DataView.Table))
                    .FirstOrDefault();

                // A null context means nothing is selected, so there is nothing to authorize.
                if (editDataTableContext != null)
                {
                    foreach (var dataRowView in selectedDataRows)
                    {
                        var editRequest = new EditBusinessObjectRequest(editDataTableContext, dataRowView.Row, columnDataImp.Column);
                        // Anything short of Full permission, including partial permission,
                        // excludes the row.
                        if (Permission.CanEdit(editRequest) != BusinessObjectPermission.Full)
                        {
                            // Removing the item will force the control to reject the update request for the row.
                            filter.Remove(dataRowView);
                        }
                    }
                }
            }
        }

        /// <inheritdoc cref="IGridColumnDataCustomization.Customize"/>
        public abstract void Customize(IBusinessPropertyGridColumnData columnData);
    }
}
