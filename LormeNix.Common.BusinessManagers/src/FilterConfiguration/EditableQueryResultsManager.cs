using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    public partial interface IEditableQueryResultsManager
    {
        /// <summary>Whether the user may edit the cell of the row in that column.</summary>
        bool CanEdit(EditDataTableContext context, DataRow row, DataColumn column);

        /// <summary>The handlers of changed result columns that the program registered.</summary>
        IEnumerable<IColumnChangeHandler> GetColumnChangeHandlers();
    }

    /// <summary>
    /// The editing of a result grid's rows: a cell may be edited where the registered permission
    /// allows its business object to be edited at all (partly or fully).
    /// </summary>
    public sealed partial class EditableQueryResultsManager
    {
        private readonly IEditBusinessObjectPermission _permission;
        private readonly IEnumerable<IColumnChangeHandler> _columnChangeHandlers;

        public EditableQueryResultsManager(IEditBusinessObjectPermission permission, IEnumerable<IColumnChangeHandler> columnChangeHandlers)
        {
            _permission = permission ?? throw new ArgumentNullException(nameof(permission));
            _columnChangeHandlers = (columnChangeHandlers ?? Enumerable.Empty<IColumnChangeHandler>()).ToList();
        }

        public bool CanEdit(EditDataTableContext context, DataRow row, DataColumn column)
        {
            if (context == null || row == null || column == null)
            {
                return false;
            }

            return _permission.CanEdit(new EditBusinessObjectRequest(context, row, column)) != BusinessObjectPermission.None;
        }

        public IEnumerable<IColumnChangeHandler> GetColumnChangeHandlers()
        {
            return _columnChangeHandlers;
        }
    }
}
