/*
 * Holds a row of typed GridCell objects for one component type, identified by its full type name.
 * Create<T> builds one cell per property in the order of GridRow<T>.Properties and fills the cells
 * from an object. ToObject and Update write the cell values back onto an object. Both directions
 * look up a cell by calling a descriptor's GetValue with the row, so the cell order must match
 * those descriptors. CopyFrom and Clone move values between rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class GridRow : Observable, ICloneable
    {
        #region Constructor

        public GridRow(string componentName, IEnumerable<Type> cellTypes)
        {
            if (cellTypes == null)
            {
                throw new ArgumentNullException("cellTypes");
            }

            if (componentName == null)
            {
                throw new ArgumentNullException("componentName");
            }

            _componentName = componentName;

            // Each type t becomes a GridCell<t> created by reflection, and the order of cellTypes
            // fixes the cell positions.
            _cells = cellTypes
                .Select(t => (GridCell)Activator.CreateInstance(typeof(GridCell<>).MakeGenericType(t)))
                .ToArray();
        }

        /// <summary>
        /// Takes the given array as is, without checks; this constructor is used only by Clone.
        /// </summary>
        private GridRow(string componentName, GridCell[] cells)
        {
            _componentName = componentName;
            _cells = cells;
        }

        #endregion

        #region Properties

        public string ComponentName
        {
            get { return _componentName; }
        }

        public bool IsModified
        {
            get { return _cells.Any(c => c.IsModified); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value, "IsVisible"); }
        }

        public bool IsValid
        {
            // A row with no cells counts as valid.
            get { return !_cells.Any(c => !c.IsValid); }
        }

        public GridCell[] Cells
        {
            get { return _cells; }
        }
        #endregion

        #region ICopyFrom

        public void CopyFrom(GridRow copy)
        {
            // Visibility is copied in both branches. A null copy throws here, on copy.IsVisible.
            IsVisible = copy.IsVisible;
            // When the cells are compatible, values are copied into the existing cell objects.
            // Otherwise the array is replaced with clones of the copy's cells, and any outside
            // reference to the old cells stops reflecting this row.
            if (PropertyCollection.AreCompatible(_cells, copy.Cells))
            {
                for (var i = 0; i < _cells.Length; i++)
                {
                    _cells[i].CopyFrom(copy.Cells[i]);
                }
            }
            else
            {
                _cells = copy.Cells.Select(cell => cell.Clone(true)).ToArray();
            }
        }

        #endregion

        #region Conversions

        public static GridRow Create<T>()
        {
            // The cell types come from ActualPropertyType in Properties order, which is the same
            // order the descriptors' indexes follow.
            return new GridRow(typeof(T).FullName, GridRow<T>.Properties.Select(p => p.ActualPropertyType));
        }

        public static GridRow Create<T>(T component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            var gridRow = Create<T>();

            foreach (var propDesc in GridRow<T>.Properties)
            {
                // The descriptor's GetValue, called on the row, returns that property's GridCell,
                // whose Value is then set from the component.
                var cell = (GridCell)propDesc.GetValue(gridRow);
                cell.Value = propDesc.GetValueFromActualObject(component);
            }

            return gridRow;
        }

        public void Update<T>(T component) where T : new()
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }
            else if (_componentName != typeof(T).FullName)
            {
                throw new ArgumentException("The row contains information for a different type " +
                    "of object than that of the component.");
            }

            DoUpdate(component);
        }

        public T ToObject<T>() where T : new()
        {
            if (_componentName != typeof(T).FullName)
            {
                throw new ArgumentException("The row contains information for a different type " +
                    "of object than that of the component.");
            }

            // A new T is built with its parameterless constructor, and every described property is
            // then overwritten from the cells.
            var component = new T();
            DoUpdate(component);
            return component;
        }

        #endregion

        #region ICloneable

        public GridRow Clone(bool copy)
        {
            // The copy flag is passed on to each cell's Clone, and the clone's visibility is set
            // from this row.
            return new GridRow(_componentName, _cells.Select(c => c.Clone(copy)).ToArray())
                {
                    IsVisible = IsVisible
                };
        }

        object ICloneable.Clone()
        {
            // The non-generic interface always clones with copy set to true.
            return Clone(true);
        }

        #endregion

        #region Helpers

        private void DoUpdate<T>(T component) where T : new()
        {
            foreach (var propDesc in GridRow<T>.Properties)
            {
                var cell = (GridCell)propDesc.GetValue(this);
                // Each cell's Value is written to the matching property through
                // SetValueOnActualObject.
                propDesc.SetValueOnActualObject(component, cell.Value);
            }
        }

        protected override void Init()
        {
            base.Init();
            // Visibility defaults to true whenever the base class runs Init.
            IsVisible = true;
        }

        #endregion

        #region Fields

        private readonly string _componentName;

        private GridCell[] _cells;

        private bool _isVisible;

        #endregion
    }
}
