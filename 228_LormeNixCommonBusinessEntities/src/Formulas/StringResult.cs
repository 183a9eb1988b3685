/*
 * Wraps text as a formula result together with any errors from computing it. The public
 * constructors store null text as an empty string, so Value and ToString do not return null for
 * those instances.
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
    /// StringResult is the Result for Instructions which return a String value.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class StringResult : Result, IComparable<StringResult>
    {
        private string _value;

        #region Constructors

        /// <summary>
        /// Passes null, which the constructor below turns into an empty string.
        /// </summary>
        public StringResult()
            : this(null)
        {
            // Do nothing.
        }

        public StringResult(string value)
            : this(value, null)
        {
        }

        public StringResult(string value, IEnumerable<FormulaError> errors)
            : base(errors)
        {
            this._value = value ?? string.Empty;
        }

        /// <summary>
        /// Used to construct an object for deserialization.
        /// </summary>
        private StringResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Do nothing.
        }

        #endregion Constructors

        #region Methods

        public int CompareTo(StringResult other)
        {
            if (other == null)
            {
                return 1;
            }
            if (object.ReferenceEquals(other, this))
            {
                return 0;
            }
            // A null other sorts first (returns 1) and the same instance gives 0. Otherwise
            // string.CompareTo applies, which compares by the current culture rather than
            // ordinally.
            return this.Value.CompareTo(other.Value);
        }

        public override StringResult ToStringResult()
        {
            // The value is already text, so the same instance comes back, errors included, with no
            // copy.
            return this;
        }

        public override string ToString()
        {
            return this._value;
        }

        internal override Result SetErrors(IEnumerable<FormulaError> errors)
        {
            // Keeps the text and replaces the errors with the given list.
            return new StringResult(this.Value, errors);
        }

        #endregion Methods

        #region Properties

        public override DataType DataType
        {
            get { return BusinessEntities.DataType.Text; }
        }

        public string Value
        {
            get { return this._value; }
        }

        internal override string FormulaString
        {
            get
            {
                // Wraps the text in double quotes so literals stand out in a formula; for example,
                // abc becomes "abc".
                return "\"" + this.ToString() + "\"";
            }
        }

        #endregion Properties
    }
}
