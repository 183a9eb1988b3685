/*
 * Gives typed access to one column of a GridRow by wrapping a GridCellPropertyDescriptor: reads
 * cast the cell to GridCell<T>, and writes pass the raw value through the descriptor into the
 * cell's converting Value setter.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public class GridRowPropertyAccessor<T>
    {
        private readonly GridCellPropertyDescriptor _propertyDescriptor;

        public GridRowPropertyAccessor(GridCellPropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor == null)
                throw new ArgumentNullException("propertyDescriptor");

            _propertyDescriptor = propertyDescriptor;
        }

        public T Get(GridRow row)
        {
            return GetCell(row).TypedValue;
        }

        public GridCell<T> GetCell(GridRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            // The cast throws InvalidCastException when the cells in this column are not
            // GridCell<T> for this T.
            return (GridCell<T>) _propertyDescriptor.GetValue(row);
        }

        public void Set(GridRow row, T value)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            _propertyDescriptor.SetValue(row, value);
        }
    }
}
