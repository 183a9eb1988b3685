using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.Calculations;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// View model for row item values.
    /// </summary>
    [Serializable]
    public class RowContainer : BaseEntity, IOrderable
    {
        #region Fields
        private AxisValue _rowValue;
        private Dictionary<Guid, CellValue> _cellValues;
        private int _itemOrder;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RowContainer" /> class.
        /// </summary>
        public RowContainer()
        {
            // The parameterless constructor leaves RowValue null and ItemOrder at zero, with an
            // empty cell dictionary.
            this._cellValues = new Dictionary<Guid, CellValue>();            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RowContainer" /> class.
        /// </summary>
        /// <param name="rowValue">The row's value.</param>
        /// <param name="cellValues">The cell's values for the given row.</param>
        /// <param name="itemOrder">The row's order.</param>
        public RowContainer(AxisValue rowValue, Dictionary<Guid, CellValue> cellValues, int itemOrder)
        {            
            this._rowValue = rowValue;
            // The dictionary is held by reference, so cell edits made through this row write into
            // the matrix's own cell store.
            this._cellValues = cellValues;
            this._itemOrder = itemOrder;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the row's value.
        /// </summary>
        public AxisValue RowValue
        {
            get
            {
                return _rowValue;
            }

            set
            {
                _rowValue = value;
            }
        }

        /// <summary>
        /// Gets the cell values.
        /// </summary>
        public Dictionary<Guid, CellValue> CellValues
        {
            get
            {
                return _cellValues;
            }
        }

        /// <summary>
        /// Gets or sets the item's order.
        /// </summary>
        public int ItemOrder
        {
            get
            {
                return _itemOrder;
            }
            set
            {
                // Only the order raises change notices; RowValue is assigned without notice.
                Set(ref _itemOrder, value, "ItemOrder");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the specified cell's value.
        /// </summary>
        /// <param name="rowContainer">Container for rows.</param>
        /// <param name="columnValue">The column's value.</param>
        /// <returns>Cell's value.</returns>
        public static CellValue GetCellValue(RowContainer rowContainer, AxisValue columnValue)
        {
            CellValue cellValue = null;
            // A null row gives null, while a null columnValue throws on its Id; a column with no
            // stored cell also gives null.
            if (rowContainer != null && rowContainer.CellValues.ContainsKey(columnValue.Id))
            {
                cellValue = rowContainer.CellValues[columnValue.Id];
            }

            return cellValue;
        }
        #endregion
    }    
}
