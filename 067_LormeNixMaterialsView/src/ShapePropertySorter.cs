namespace LormeNix.Materials.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using LormeNix.Materials.Common;

    /// <summary>
    /// This class is responsible to sort a list of container (category and material) by shape driven ordering
    /// or by alpha ordering
    /// </summary>
    internal class ShapePropertySorter<T> : IComparer<T>, IComparer where T : class
    {
        #region Data

        // Backing Field
        private Func<T, Guid> _selectorForId;
        private Func<T, String> _selectorForString;
        private readonly Dictionary<Guid, int> _shapePropertiesIdx = new Dictionary<Guid, int>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePropertySorter{T}"/> class.
        /// </summary>
        /// <param name="selectorForId">The selector for id.</param>
        /// <param name="selectorForString">The selector for string.</param>
        /// <param name="shape">The shape.</param>
        public ShapePropertySorter(Func<T, Guid> selectorForId, Func<T, String> selectorForString, ShapeType shape)
        {
            // to keep the default java view order 
            switch (shape)
            {
                // Joist and truss leave both selectors null, so every compare returns 0 and a
                // stable sort keeps the incoming order.
                case ShapeType.Joist:
                case ShapeType.Truss:
                    break;
                default:
                    /// Select the id to use to order the property in a given shape 
                    _selectorForId = selectorForId;

                    /// in case the id is not found in the given shapePropertyOrder we will select the given string property for A to Z 
                    _selectorForString = selectorForString;
                    break;
            }
        }
        #endregion

        #region Public Methods

        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// <returns>
        /// Value Condition Less than zero<paramref name="x" /> is less than<paramref name="y" />.Zero<paramref name="x" /> equals<paramref name="y" />.Greater than zero<paramref name="x" /> is greater than<paramref name="y" />.
        /// </returns>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <exception cref="T:System.ArgumentException">Neither<paramref name="x" /> nor<paramref name="y" /> implements the<see cref="T:System.IComparable" /> interface.-or-<paramref name="x" /> and<paramref name="y" /> are of different types and neither one can handle comparisons with the other.</exception>
        public int Compare(T x, T y)
        {
            // 99 ranks ids that have no index after any indexed one.
            int xIdx = 99;
            int yIdx = 99;
            Guid xId = Guid.Empty;
            Guid yId = Guid.Empty;
            if (_selectorForId != null)
            {
                xId = _selectorForId(x);
                yId = _selectorForId(y);
            }
            // The index map is never filled in the code shown, so every id falls back to 99 and
            // the name order alone decides.
            if (_shapePropertiesIdx.ContainsKey(xId))
            {
                xIdx = _shapePropertiesIdx[xId];
            }
            if (_shapePropertiesIdx.ContainsKey(yId))
            {
                yIdx = _shapePropertiesIdx[yId];
            }
            if (xIdx == yIdx && _selectorForString != null)
            {
                // Ties in rank fall back to culture-sensitive text compare; a null text from x
                // throws here.
                return _selectorForString(x).CompareTo(_selectorForString(y));
            }
            // Plain subtraction is sound while indexes stay small, e.g. 2 - 99 = -97 puts x first.
            return xIdx - yIdx;
        }

        int IComparer.Compare(object x, object y)
        {
            // Objects of other types compare as equal rather than throwing.
            if (x is T && y is T)
            {
                return Compare((T)x, (T)y);
            }
            return 0;
        }
        #endregion
    }
}
