/*
 * Wraps a bool as a formula result together with any errors collected while computing it. The
 * value is fixed at construction, and SetErrors yields a new instance instead of changing this
 * one.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// BooleanResult is the Result for Instructions which return a Boolean value.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class BooleanResult : Result, IComparable<BooleanResult>
    {
        private bool _value;

        #region Constructors

        /// <summary>
        /// Defaults to false with no errors.
        /// </summary>
        public BooleanResult()
            : this(false)
        {
            // Do nothing.
        }

        public BooleanResult(bool value)
            : this(value, null)
        {
        }

        public BooleanResult(bool value, IEnumerable<FormulaError> errors)
            : base(errors)
        {
            this._value = value;
        }

        /// <summary>
        /// Used to construct an object for deserialization.
        /// </summary>
        private BooleanResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Do nothing.
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A null other sorts first (returns 1) and the same instance is equal. Otherwise bool
        /// ordering applies, where false comes before true.
        /// </summary>
        public int CompareTo(BooleanResult other)
        {
            if (other == null)
            {
                return 1;
            }
            if (object.ReferenceEquals(other, this))
            {
                return 0;
            }
            return this.Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            // Gives bool.TrueString or bool.FalseString, "True" or "False", which ToStringResult
            // in Result then wraps.
            return this._value ? bool.TrueString : bool.FalseString;
        }

        internal override Result SetErrors(IEnumerable<FormulaError> errors)
        {
            // Keeps the value and replaces the error list with the given one; the base constructor
            // drops null entries.
            return new BooleanResult(this.Value, errors);
        }

        #endregion Methods

        #region Properties

        public override DataType DataType
        {
            get { return BusinessEntities.DataType.Boolean; }
        }

        public bool Value
        {
            get { return this._value; }
        }

        #endregion Properties
    }
}
