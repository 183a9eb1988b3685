/*
 * Presents one cell of a GridRow as a component-model property: GetValue and SetValue read and
 * write row.Cells at a fixed index, while the declared component and property types are GridRow
 * and GridCell. Name, display text, order, editability and default come from a
 * GridCellPropertyDescriptorInfo, which is either built from an original descriptor or supplied
 * directly. Only the first constructor keeps the original descriptor, so only descriptors built
 * that way can read or write the underlying object through the ActualObject methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public sealed class GridCellPropertyDescriptor : PropertyDescriptor
    {
        private readonly GridCellPropertyDescriptorInfo _info;
        private readonly PropertyDescriptor _originalDescriptor;

        public GridCellPropertyDescriptor(int index, PropertyDescriptor originalDescriptor)
            : base(originalDescriptor)
        {
            if (originalDescriptor == null)
                throw new ArgumentNullException("originalDescriptor");

            _originalDescriptor = originalDescriptor;
            // The info snapshots the original descriptor's metadata together with the cell index;
            // ToInfo hands it back, so the second constructor can rebuild a descriptor without the
            // original.
            _info = new GridCellPropertyDescriptorInfo(index, originalDescriptor);
        }

        public GridCellPropertyDescriptor(GridCellPropertyDescriptorInfo info)
            : base(info.PropertyName, new Attribute[0])
        {
            if (info == null)
                throw new ArgumentNullException("info");

            _info = info;
        }

        /// <summary>
        /// The column's real value type, as opposed to PropertyType, which is always GridCell.
        /// </summary>
        public Type ActualPropertyType
        {
            get { return _info.PropertyType; }
        }

        public string ActualComponentName
        {
            get { return _info.ComponentName; }
        }

        public int Index
        {
            get { return _info.Index; }
        }

        public override Type ComponentType
        {
            get { return typeof(GridRow); }
        }

        public override string Description
        {
            get { return _info.Description; }
        }

        public override string DisplayName
        {
            get { return _info.DisplayName; }
        }

        public override bool IsBrowsable
        {
            get { return _info.IsBrowsable; }
        }

        public bool IsEditable
        {
            get { return _info.IsEditable; }
        }

        public override bool IsReadOnly
        {
            get { return _info.IsReadOnly; }
        }

        public int Order
        {
            get { return _info.Order; }
        }

        public override Type PropertyType
        {
            get { return typeof(GridCell); }
        }

        public override bool CanResetValue(object component)
        {
            // This compares the default with the Value of the cell returned by GetValue.
            var cell = GetValue(component) as GridCell;
            // Example: a default of 0 with a cell holding 5 gives true, and a default of 0 with a
            // cell holding 0 gives false; when there is no cell, the default is compared with
            // null.
            return _info.HasDefaultValue && !Equals(_info.DefaultValue, cell != null ? cell.Value : null);
        }

        public object GetValueFromActualObject(object component)
        {
            if (_originalDescriptor == null)
                return null;

            return _originalDescriptor.GetValue(component);
        }

        public override object GetValue(object component)
        {
            var row = component as GridRow;
            if (row != null)
                return row.Cells[_info.Index];

            return null;
        }

        public override void ResetValue(object component)
        {
            if (_info.HasDefaultValue)
            {
                var row = component as GridRow;
                if (row != null)
                    row.Cells[_info.Index].Value = _info.DefaultValue;
            }
        }

        public void SetValueOnActualObject(object component, object value)
        {
            if (_originalDescriptor != null)
            {
                // A null for a value-type target is replaced by that type's default instance, for
                // example 0 for int or false for bool.
                if (value == null && _originalDescriptor.PropertyType.IsValueType)
                    value = Activator.CreateInstance(_originalDescriptor.PropertyType);

                _originalDescriptor.SetValue(component, value);
            }
        }

        public override void SetValue(object component, object value)
        {
            var row = component as GridRow;
            if (row != null)
            {
                var cell = value as GridCell;

                // A GridCell value replaces the cell object itself; any other value is written
                // into the existing cell's Value, which for GridCell<T> converts it to T.
                if (cell != null)
                    row.Cells[_info.Index] = cell;
                else
                    row.Cells[_info.Index].Value = value;
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public GridCellPropertyDescriptorInfo ToInfo()
        {
            return _info;
        }
    }
}
