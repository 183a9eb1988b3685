/*
 * Holds the four numbers of a range rule, with a change notification on each setter.
 * ValidateValues checks that the values are in ascending order, and Clone copies them into a new
 * instance.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class RangeProperties : ObservableObject, IAccumulationRuleProperties, ICloneable
    {
        #region Fields

        private double _from;
        private double _to;
        private double _resultingLength;
        private double _wastageValue;

        #endregion

        #region Properties

        public double From
        {
            get { return _from; }
            set { Set(ref _from, value, () => From); }
        }


        public double To
        {
            get { return _to; }
            set { Set(ref _to, value, () => To); }
        }


        public double ResultingLength
        {
            get { return _resultingLength; }
            set { Set(ref _resultingLength, value, () => ResultingLength); }
        }


        public double WastageValue
        {
            get { return _wastageValue; }
            set { Set(ref _wastageValue, value, () => WastageValue); }
        }

        #endregion

        #region Methods

        public Boolean ValidateValues()
        {
           // Requires From <= To <= ResultingLength: 2, 4, 6 passes, 2, 4, 3 fails, and equal
           // values pass. Any NaN fails because comparisons with NaN are false. WastageValue is
           // not checked.
           return _from <= _to && _to <= _resultingLength;
        }

        public object Clone()
        {
            // A new instance takes the values and starts with no change subscribers.
            return new RangeProperties { _from = _from, _to = _to, _resultingLength = _resultingLength, _wastageValue = _wastageValue };
        }

        #endregion
    }
}
