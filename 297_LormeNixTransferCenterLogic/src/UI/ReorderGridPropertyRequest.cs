/*
 * Holds the arguments for a grid property reorder: the property to move, the selected rows and,
 * optionally, the grid control. Only the control can be changed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// This class represents the arguments to a grid property reorder command.
    /// </summary>
    internal sealed class ReorderGridPropertyRequest
    {
        #region Instance Constructors

        /// <summary>
        /// gridProperty is required. selectedRows is copied into a new array at construction, and
        /// null becomes an empty array.
        /// </summary>
        public ReorderGridPropertyRequest(GridProperty gridProperty, IEnumerable<GridRow> selectedRows = null)
        {
            if (gridProperty == null)
            {
                throw new ArgumentNullException(nameof(gridProperty));
            }

            _gridProperty = gridProperty;
            _selectedRows = selectedRows != null ? selectedRows.ToArray() : new GridRow[0];
        }

        public GridProperty GridProperty
        {
            get { return _gridProperty; }
        }

        /// <summary>
        /// Never null; it is empty when no rows were supplied.
        /// </summary>
        public GridRow[] SelectedRows
        {
            get { return _selectedRows; }
        }

        /// <summary>
        /// May stay null when no grid control was found or assigned.
        /// </summary>
        public GridControl GridControl
        {
            get { return _gridControl; }
            set { _gridControl = value; }
        }

        #endregion

        #region Instance Data

        private readonly GridProperty _gridProperty;
        private readonly GridRow[] _selectedRows;
        private GridControl _gridControl;

        #endregion
    }
}
