#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// NumberResult is the Result for Instructions which return a Numeric value.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class NumberResult : Result, IComparable<NumberResult>
    {
        private decimal _decimalValue;

        #region Constructors

        public NumberResult()
            : this(0m)
        {
            // Do nothing.
        }

        public NumberResult(decimal value)
            : this(value, null)
        {
        }

        public NumberResult(decimal value, IEnumerable<FormulaError> errors)
            : base(errors)
        {
            _decimalValue = value;
        }

        /// <summary>
        /// Used to construct an object for deserialization.
        /// </summary>
        private NumberResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ConvertValueField(info);
        }

        private void ConvertValueField(SerializationInfo info)
        {
            //this method is used to help with deserialization from previous version of NumericResult that consist of value as double
            //to the newly added value of paramenter type decimal which is better representation of user input
            //Auto deserialization did not seemed to work for this specific type (System.Runtime.Serialization is part of the System.dll)
            //so this is done to manually push values in place
            if (info.ContainsName("_value"))
            {
                object obj = info.GetValue("_value", typeof(object));
                if (obj is double)
                {
                    // The double is converted to decimal. Values with more than about 15
                    // significant digits are not carried over exactly.
                    _decimalValue = (decimal)(double)obj;
                }
                else if (obj is Int32)
                {
                    _decimalValue = (decimal)(int)obj;
                }
                else
                {
                    _decimalValue = (decimal)obj;
                }
            }
        }

        #endregion Constructors

        #region Methods

        public int CompareTo(NumberResult other)
        {
            if (other == null)
            {
                // Null sorts before any value.
                return 1;
            }
            if (object.ReferenceEquals(other, this))
            {
                return 0;
            }

            // Because prior algorithm used floating point calculation, values having difference of less than 0.0001" are now considered equal, in an effort to minimize rounding errors that may occur
            if (System.Math.Abs(this.Value - other.Value) <= 0.0001m)
            {
                return 0;
            }
            return this.Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            //converting to string forces rounding based on less qualifier
            //this is a bit of kluge but was needed to better emulate how formula were booleans result were previously processed during floating point calculation
            //this also helps visualizing value on formula builder UI
            //29 decimal represents the available precision for decimal result
            return _decimalValue.ToString("G29");
        }

        internal override Result SetErrors(IEnumerable<FormulaError> errors)
        {
            // This returns a new result with the same value. The current instance keeps its own
            // errors.
            return new NumberResult(this.Value, errors);
        }

        public NumberResult Round(LormeNix.Foundation.Utilities.Numeric.NumericalPrecision precision)
        {
            if(precision == null)
            {
                throw new ArgumentNullException("precision");
            }
            // The rounded result carries no errors from this result.
            return new NumberResult(precision.Round(this._decimalValue));
        }

        #endregion Methods

        #region Properties

        public override DataType DataType
        {
            get { return BusinessEntities.DataType.Numeric; }
        }

        public decimal Value
        {
            get { return this._decimalValue; }
        }



        #endregion Properties
    }
}
