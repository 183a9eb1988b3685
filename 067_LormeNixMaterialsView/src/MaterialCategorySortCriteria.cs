/*
 * Two comparers that order materials by a value tied to the material's category. Each has a Custom
 * mode driven by order indicators, plus ascending and descending modes that compare strings.
 * EnumSortCriteria keeps, per category, the enum accessor that reads a property's text from a
 * material, and gets its indicators from an OrderIndicatorCollection built with the saved
 * MaterialSortLookup. MaterialCategorySortCriteria maps each category ID to its name and builds
 * one indicator per category. In both, Compare first sends materials of unknown categories after
 * known ones, then compares the two strings by the current SortDirection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using System.ComponentModel;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    public class EnumSortCriteria : PropertySortCriteria
    {
        /// <summary>
        /// Holds only the EnumAccessor entries of the accessor map given to the constructor. A
        /// category whose accessor is of another type is absent here, so its materials sort as if
        /// they had no accessor.
        /// </summary>
        private Dictionary<Guid, EnumAccessor> _propertyAccessors;
        private readonly OrderIndicatorCollection _orderIndicators;

        public override IEnumerable<OrderIndicator> OrderIndicators
        {
            get
            {
                // ToArray copies the current indicators, so callers get a snapshot rather than the
                // live collection.
                return _orderIndicators.ToArray();
            }
        }

        /// <summary>
        /// The short form starts checked and in Custom order; both forms offer every direction in
        /// SortDirection.AllList.
        /// </summary>
        internal EnumSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, EnumPropertyType materialPropertyType) 
            : this(appCatId, materialSortLookup, uniqueValues, propertyAccessors, true, materialPropertyType, SortDirection.Custom) 
        { 
        }

        internal EnumSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, bool isChecked, EnumPropertyType materialPropertyType, SortDirection sortDirection) 
            : base(isChecked, materialPropertyType, sortDirection, SortDirection.AllList)
        {
            _propertyAccessors = new Dictionary<Guid, EnumAccessor>();
            foreach (KeyValuePair<Guid, PropertyAccessor> pa in propertyAccessors)
            {
                var value = pa.Value as EnumAccessor;
                if (value != null)
                {
                    _propertyAccessors.Add(pa.Key, value);
                }
            }

            // The collection is given this criteria, the application category and the saved
            // lookup, so indicator priorities can come from stored settings. Its change events are
            // re-raised as an OrderIndicators change on this criteria.
            _orderIndicators = new OrderIndicatorCollection(this, appCatId, materialSortLookup, uniqueValues);
            _orderIndicators.PropertyChanged += OnOrderIndicatorsChanged;
        }

        private void OnOrderIndicatorsChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("OrderIndicators");
        }

        /// <summary>
        /// Passes new distinct values to the existing collection instead of replacing it, so the
        /// PropertyChanged subscription made in the constructor stays attached.
        /// </summary>
        internal void UpdateUniqueValues(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues)
        {
            _orderIndicators.UpdateUniqueValues(this, appCatId, materialSortLookup, uniqueValues);
        }

        /// <summary>
        /// Linear scan for the first indicator with exactly this value; a value with no indicator
        /// gets priority 0.
        /// </summary>
        private int FindOrder(string value)
        {
            foreach (var oi in _orderIndicators)
            {
                if (oi.Value == value)
                {
                    return oi.OrderPriority;
                }
            }
            return 0;
        }

        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            EnumAccessor pax;
            if (!_propertyAccessors.TryGetValue(x.MaterialCategoryID, out pax))
            { 
                // When neither category has an accessor the two materials rank equal.
                return _propertyAccessors.ContainsKey(y.MaterialCategoryID) ? 1 : 0; 
            }
            EnumAccessor pay;
            if (!_propertyAccessors.TryGetValue(y.MaterialCategoryID, out pay))
            { 
                return -1; 
            }
            string vx = pax.GetValue(x);
            string vy = pay.GetValue(y);

            // In Custom mode the lower priority sorts first: priorities 1 and 4 give Math.Sign(1 -
            // 4) = -1, so x precedes y, and equal or missing priorities give 0. Ascend uses
            // String.Compare, and any other direction swaps its arguments to reverse the order.
            if(this.SortDirection == SortDirection.Custom)
            {
                var px = FindOrder(vx);
                var py = FindOrder(vy);
                var rvlu = Math.Sign(px - py);
                return rvlu;
            }
            else if (this.SortDirection == SortDirection.Ascend)
            {
                return String.Compare(vx, vy);
            }
            else
            {
                return String.Compare(vy, vx);
            }
        }
    }

    /// <summary>
    /// Material Category sorting criteria
    /// </summary>
    public class MaterialCategorySortCriteria : MaterialSortCriteria
    {
        /// <summary>
        /// One indicator per category, sorted by name, each starting at priority 0; Compare reads
        /// whatever priorities they hold when it runs.
        /// </summary>
        private readonly OrderIndicator[] _orderIndicators;
        private Dictionary<Guid, string> _matCatLookup;

        public override IEnumerable<OrderIndicator> OrderIndicators { get { return _orderIndicators;} }

        public MaterialCategorySortCriteria(IEnumerable<MaterialCategoryHandle> matCats) : this(true, matCats, SortDirection.Custom) { }

        public MaterialCategorySortCriteria(bool isChecked, IEnumerable<MaterialCategoryHandle> matCats, SortDirection sortDirection)
            : base(isChecked, "MaterialCategory", Resource.CommonSortProperty_MaterialCategory, sortDirection, SortDirection.AllList)
        {
            _matCatLookup = new Dictionary<Guid, string>();

            // matCats is enumerated twice, here and in the loop below, so a lazily built sequence
            // has to yield the same items both times. Dictionary.Add in that loop throws if the
            // same category ID appears twice.
            _orderIndicators = matCats.OrderBy(m => m.Name).Select(m => new OrderIndicator(m.Name, 0)).ToArray();

            foreach (var matCat in matCats)
            {
                _matCatLookup.Add(matCat.Id, matCat.Name);
            }
        }

        private int FindOrder(string value)
        {
            foreach(var oi in _orderIndicators)
            {
                if(oi.Value == value)
                {
                    return oi.OrderPriority;
                }
            }
            return 0;
        }

        /// <summary>
        /// Evaluate the materials.
        /// </summary>
        /// <param name="x">A material.</param>
        /// <param name="y">Another material.</param>
        /// <returns>-1 if x preceeds y, 0 if equal, 1 if x succeeds y</returns>
        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            string xval;
            if(!_matCatLookup.TryGetValue(x.MaterialCategoryID, out xval))
            {
                // A material whose category is unknown sorts after the known ones.
                return _matCatLookup.ContainsKey(y.MaterialCategoryID) ? 1 : 0;
            }

            string yval;
            if (!_matCatLookup.TryGetValue(y.MaterialCategoryID, out yval))
            {
                return -1;
            }

            // Custom order uses the priority found by category name, lower first. Ascend compares
            // names with String.Compare, so "Beams" sorts before "Columns"; any other direction
            // reverses the arguments.
            if (this.SortDirection == SortDirection.Custom)
            {
                var px = FindOrder(xval);
                var py = FindOrder(yval);
                var rvlu = Math.Sign(px - py);
                return rvlu;
            }
            else if(this.SortDirection == SortDirection.Ascend)
            {
                return String.Compare(xval, yval);
            }
            else
            {
                return String.Compare(yval, xval);
            }
        }
    }
}
