/*
 * A bindable list of GridRow objects for one component type, with column metadata keyed by cell
 * index. It implements ITypedList and registers a per-collection TypeDescriptionProvider on each
 * row, so data binding sees a GridRow's properties as this collection's column descriptors rather
 * than GridRow's own members. Rows arrive through Create<T>, Push, Clone or deserialization, and
 * each of those paths registers providers for the rows it adds. Pop removes rows from the end.
 * Change events are forwarded directly to the inner ObservableCollection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class GridRowCollection : IReadOnlyList<GridRow>, INotifyCollectionChanged, INotifyPropertyChanged,
        ITypedList, ICopyFrom<GridRowCollection>, ICloneable
    {
        #region GridRowCollection

        /// <summary>
        /// Answers with the collection's descriptor only for the GridRow type and falls back to the
        /// default for any other type.
        /// </summary>
        private class GridRowTypeDescriptionProvider : TypeDescriptionProvider
        {
            public GridRowTypeDescriptionProvider(GridRowCollection gridRowCollection)
            {
                if (gridRowCollection == null)
                {
                    throw new ArgumentNullException("gridRowCollection");
                }
                // One descriptor per provider, reused for every row registered with that provider.
                _customTypeDescriptor = new GridRowTypeDescriptor(gridRowCollection);
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                if (objectType == typeof(GridRow))
                {
                    return _customTypeDescriptor;
                }
                return base.GetTypeDescriptor(objectType, instance);
            }

            private readonly ICustomTypeDescriptor _customTypeDescriptor;
        }

        private class GridRowTypeDescriptor : ICustomTypeDescriptor
        {
            public GridRowTypeDescriptor(GridRowCollection collection)
            {
                // The owner is held only weakly, so this descriptor alone does not keep the
                // collection alive. Each member below returns an empty or null result once the
                // collection has been collected.
                _owner = new WeakReference<GridRowCollection>(collection);
            }

            public AttributeCollection GetAttributes()
            {
                return new AttributeCollection();
            }

            public string GetClassName()
            {
                GridRowCollection collection;
                return _owner.TryGetTarget(out collection) ? collection._componentName : string.Empty;
            }

            public string GetComponentName()
            {
                return null;
            }

            public TypeConverter GetConverter()
            {
                return null;
            }

            public EventDescriptor GetDefaultEvent()
            {
                return null;
            }

            public PropertyDescriptor GetDefaultProperty()
            {
                return null;
            }

            public object GetEditor(Type editorBaseType)
            {
                return null;
            }

            public EventDescriptorCollection GetEvents()
            {
                return GetEvents(null);
            }

            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                // No events are ever exposed for rows.
                return new EventDescriptorCollection(new EventDescriptor[]{});
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                GridRowCollection collection;
                // These are the same column descriptors GetItemProperties returns, including
                // hidden columns, or none once the owner is gone.
                return new PropertyDescriptorCollection(_owner.TryGetTarget(out collection) ?
                    collection.Columns.Select(c => c.PropertyDescriptor).ToArray() : new PropertyDescriptor[] {});
            }

            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                // Returns the collection, not the row, or null once the collection has been
                // collected.
                GridRowCollection collection;
                _owner.TryGetTarget(out collection);
                return collection;
            }

            private readonly WeakReference<GridRowCollection> _owner;
        }

        #endregion

        #region Constructor

        public GridRowCollection()
        {
            // Initialize creates empty fields. The private constructors chain here so that those
            // fields exist before they fill them.
            Initialize(new StreamingContext());
        }

        private GridRowCollection(Type componentType, IEnumerable<GridCellPropertyDescriptor> properties,
            IEnumerable<GridRow> rows, IEnumerable<string> hidePropertyNames) : this()
        {
            // This uses the full type name, as GridRow stores it. Rows added by
            // Push therefore carry the same component name as rows made by Create.
            _componentName = componentType.FullName;
            // Columns are keyed by descriptor Index, so a repeated index would overwrite the
            // earlier column.
            foreach (var pd in properties)
            {
                var column = new GridColumnInfo(pd);
                // Names are matched exactly against the property name, with a linear search per
                // column. A null list hides nothing.
                if (hidePropertyNames != null && hidePropertyNames.Contains(column.FieldName))
                {
                    column.HideColumn = true;
                }
                _columns[column.Index] = column;
            }

            // The row sequence from Create is lazy, so GridRow.Create runs for each item here,
            // when the list is filled.
            _innerList = new ObservableCollection<GridRow>(rows);
            RegisterGridRows();
        }

        /// <summary>
        /// Used by Clone. The columns dictionary is taken as given, so it is shared with the source
        /// collection.
        /// </summary>
        private GridRowCollection(string name, Dictionary<int, GridColumnInfo> columns, ObservableCollection<GridRow> rows) : this()
        {
            _componentName = name;
            _columns = columns;
            _innerList = rows;
            RegisterGridRows();
        }

        #endregion

        #region Events

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Handlers attach directly to the inner list, so the sender they receive is the
            // ObservableCollection, not this collection.
            add { _innerList.CollectionChanged += value; }
            remove { _innerList.CollectionChanged -= value; }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // ObservableCollection implements INotifyPropertyChanged explicitly, which is why the
            // cast is needed to reach its event.
            add { ((INotifyPropertyChanged)_innerList).PropertyChanged += value; }
            remove { ((INotifyPropertyChanged)_innerList).PropertyChanged -= value; }
        }

        #endregion

        #region Properties

        public IEnumerable<GridColumnInfo> Columns
        {
            // Values come in dictionary enumeration order. Push sorts by key where cell order
            // matters.
            get { return _columns.Values; }
        }


        public GridRow this[int index]
        {
            get { return _innerList[index]; }
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        #endregion

        #region ICopyFrom

        public bool CopyFrom(GridRowCollection copy)
        {
            // Values are copied row by row only when PropertyCollection.AreCompatible accepts both
            // lists. Otherwise nothing changes and the method returns false. Columns are never
            // copied.
            var compat = PropertyCollection.AreCompatible(_innerList, copy._innerList);
            if (compat)
            {
                for (var i = 0; i < _innerList.Count; i++)
                {
                    _innerList[i].CopyFrom(copy._innerList[i]);
                }
            }
            return compat;
        }

        #endregion

        #region Conversions

        public static GridRowCollection Create<T>(IEnumerable<T> data, IEnumerable<string> hidePropertyNames = null)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // The columns and the rows both use GridRow<T>.Properties, so cell positions line up
            // with the column indexes.
            return new GridRowCollection(typeof(T), GridRow<T>.Properties,
                data.Select(item => GridRow.Create(item)), hidePropertyNames);
        }

        public IReadOnlyList<GridRow> Push(int count = 1)
        {
            // A count of zero returns an empty array and leaves the list unchanged.
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count",
                    "Cannot add a negative number of items to a collection.");
            }

            var newRows = new GridRow[count];
            if (count > 0)
            {
                // Ordering by key puts cell types at the positions the column indexes name. For
                // example, keys 0, 1 and 2 give cells in that order.
                var cellTypes = _columns
                    .OrderBy(kvp => kvp.Key)
                    .Select(kvp => kvp.Value.FieldType);

                var newRow = new GridRow(_componentName, cellTypes);
                newRows[0] = newRow;
                for (var i = 1; i < count; i++)
                {
                    // The remaining rows are clones of the first, made with the copy flag set to
                    // false.
                    newRows[i] = newRow.Clone(false);
                }

                // A single provider serves the whole batch. Each row is registered before it is
                // added, so handlers of the add event already see the column properties.
                var typeDescriptionProvider = new GridRowTypeDescriptionProvider(this);
                foreach (var row in newRows)
                {
                    TypeDescriptor.AddProvider(typeDescriptionProvider, row);
                    _innerList.Add(row);
                }
            }

            return newRows;
        }

        public IReadOnlyList<GridRow> Pop(int count = 1)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count",
                    "Cannot remove a negative number of items from a collection.");
            }

            GridRow[] rows;
            // Asking for at least Count rows empties the list and returns every row in list order.
            if (count >= _innerList.Count)
            {
                rows = _innerList.ToArray();
                _innerList.Clear();
            }
            else
            {
                rows = new GridRow[ count ];
                // Filling the array from the back keeps list order. For example, popping 2 from A,
                // B, C, D takes D into slot 1 and then C into slot 0, returning C, D.
                for (var i = count-1; i >= 0; i--)
                {
                    var lastIndex = _innerList.Count - 1;
                    rows[i] = _innerList[lastIndex];
                    _innerList.RemoveAt( lastIndex );
                }
            }

            return rows;
        }
        #endregion

        #region ICloneable

        public GridRowCollection Clone()
        {
            // Rows are cloned with copy set to true, but the columns dictionary is shared, so a
            // HideColumn change shows in both collections.
            return new GridRowCollection(_componentName, _columns,
                new ObservableCollection<GridRow>(_innerList.Select(r => r.Clone(true))));
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region ITypedList

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Returns every column, including hidden ones; listAccessors is ignored.
            return new PropertyDescriptorCollection(_columns.Values.Select(c => c.PropertyDescriptor).ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            // The list name is the component's full type name, or empty for a collection built
            // with the public constructor.
            return _componentName;
        }

        #endregion

        #region IReadOnlyList

        public IEnumerator<GridRow> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        public int IndexOf(GridRow row)
        {
            // A null row throws. A row that is not in the list gives -1.
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }
            return _innerList.IndexOf(row);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public GridColumnInfo GetColumn(int cellIndex)
        {   
            // An index with no column throws KeyNotFoundException.
            return _columns[cellIndex];
        }

        public void Swap(int index1, int index2)
        {
            // Out-of-range or equal indexes are ignored without error. Otherwise the two
            // assignments raise two Replace notifications.
            if (index1 < _innerList.Count && index2 < _innerList.Count
                && index1 >= 0 && index2 >= 0 && index1 != index2)
            {
                var temp = _innerList[index1];
                _innerList[index1] = _innerList[index2];
                _innerList[index2] = temp;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// During deserialization this runs before the stored fields are filled, which then
        /// overwrite these defaults. The public constructor reuses it for the same setup.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable once UnusedMember.Local
        private void Initialize(StreamingContext ctx)
        {
            _componentName = string.Empty;
            _columns = new Dictionary<int, GridColumnInfo>();
            _innerList = new ObservableCollection<GridRow>();
        }

        [OnDeserialized]
        // ReSharper disable once UnusedMember.Local
        private void OnDeserialized(StreamingContext context)
        {
            // Provider registrations are made per process through TypeDescriptor and are not part
            // of a row's state, so they are made again after reading.
            RegisterGridRows();
        }

        #endregion

        #region Helpers

        private void RegisterGridRows()
        {
            // One provider, and with it one descriptor, is shared by every row registered in this
            // call.
            var typeDescriptionProvider = new GridRowTypeDescriptionProvider(this);
            foreach (var row in _innerList)
            {
                TypeDescriptor.AddProvider(typeDescriptionProvider, row);
            }
        }

        #endregion

        #region Fields

        private Dictionary<int, GridColumnInfo> _columns;

        private string _componentName;

        private ObservableCollection<GridRow> _innerList;

        #endregion
    }
}
