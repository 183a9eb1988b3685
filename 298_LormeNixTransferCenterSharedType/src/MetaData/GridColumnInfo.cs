/*
 * Describes one grid column by wrapping a GridCellPropertyDescriptor, passing most of its values
 * straight through and adding a settable HideColumn flag. The descriptor field is not serialized.
 * Instead, the serialization callbacks store a GridCellPropertyDescriptorInfo snapshot in
 * _propertyInfo just before writing, clear it afterwards, and rebuild the descriptor from it after
 * reading.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class GridColumnInfo
    {
        public GridColumnInfo(GridCellPropertyDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor");
            }

            _propertyDescriptor = descriptor;
        }

        #region Properties

        public string Name
        {
            get { return _propertyDescriptor.DisplayName; }
        }

        public string Description
        {
            get { return _propertyDescriptor.Description; }
        }

        public string FieldName
        {
            get { return _propertyDescriptor.Name; }
        }

        public Type FieldType
        {
            get { return _propertyDescriptor.ActualPropertyType; }
        }

        public int Order
        {
            get { return _propertyDescriptor.Order; }
        }

        /// <summary>
        /// This is the inverse of IsEditable, so a writable property marked Editable(false) still
        /// reports ReadOnly as true.
        /// </summary>
        public bool ReadOnly
        {
            get { return !_propertyDescriptor.IsEditable; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }

        /// <summary>
        /// A column is sortable only when its actual property type implements IComparable. For
        /// example, int and string qualify, while a type without IComparable does not.
        /// </summary>
        public bool IsSortable
        {
            get { return typeof(IComparable).IsAssignableFrom(FieldType); }
        }

        public bool HideColumn
        {
            get { return _hideColumn; }
            set { _hideColumn = value; }
        }

        public bool IsBrowsable
        {
            // A column is hidden either by HideColumn or by its descriptor not being browsable.
            get { return !_hideColumn && _propertyDescriptor.IsBrowsable; }
        }

        public string SortByPropertyName
        {
            // Each read builds a fresh info snapshot through ToInfo; the same holds for
            // SortIsAlphaNumeric.
            get { return _propertyDescriptor.ToInfo().SortByPropertyName; }
        }

        public bool SortIsAlphaNumeric
        {
            get { return _propertyDescriptor.ToInfo().SortIsAlphaNumeric; }
        }

        public int Index
        {
            get { return _propertyDescriptor.Index; }
        }

        #endregion

        #region Serialization

        [OnSerializing]
        // ReSharper disable once UnusedMember.Local
        private void OnSerializing(StreamingContext context)
        {
            // The snapshot is taken here because _propertyDescriptor is NonSerialized and would
            // otherwise be lost.
            _propertyInfo = _propertyDescriptor.ToInfo();
        }

        [OnSerialized]
        // ReSharper disable once UnusedMember.Local
        private void OnSerialized(StreamingContext context)
        {
            // Clearing the snapshot after writing means a live instance holds no copy that could
            // go stale.
            _propertyInfo = null;
        }

        [OnDeserialized]
        // ReSharper disable once UnusedMember.Local
        private void OnDeserialized(StreamingContext context)
        {
            // This relies on _propertyInfo having been written during serialization; the
            // descriptor is rebuilt as a new object.
            _propertyDescriptor = _propertyInfo.ToPropertyDescriptor();
        }

        #endregion

        #region Fields

        [NonSerialized]
        private GridCellPropertyDescriptor _propertyDescriptor;
        /// <summary>
        /// The HideColumn state is serialized as it stands, alongside the snapshot.
        /// </summary>
        private bool _hideColumn;

        private GridCellPropertyDescriptorInfo _propertyInfo;

        #endregion
    }
}
