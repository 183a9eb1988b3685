/*
 * Base for every formula result. It holds the errors gathered while computing a value, while
 * subtypes hold the value, its data type and how it prints. Results are rebuilt, not changed:
 * SetErrors returns a new instance, and ToStringResult turns any result into text that carries the
 * same errors.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Result represents the return value of an Instruction.
    /// </summary>
    [Serializable]
	[PersistentlySerializable]
    public abstract class Result
        : ISerializable
    {
        private FormulaError[] _errors;

        #region Constructors

        protected Result(IEnumerable<FormulaError> errors)
        {
            if (errors != null)
            {
                // Null entries are dropped and an empty list is stored as null, so HasError is
                // true only when at least one real error exists.
                _errors = (from e in errors where e != null select e).ToArray<FormulaError>();
                if (_errors.Length == 0)
                {
                    _errors = null;
                }
            }
        }

        /// <summary>
        /// Used to construct an object for deserialization.
        /// </summary>
        protected Result(SerializationInfo info, StreamingContext context)
        {
            // Fields are restored by SerializationHelper rather than by subtype code; the
            // subtypes' deserialization constructors call this one.
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion Constructors

        #region Methods

        public abstract override string ToString();

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Forwards to the protected virtual method, so subtypes can change what is written
            // without reimplementing the interface.
            this.GetObjectData(info, context);
        }

        /// <summary>
        /// Simple serialization utility.
        /// </summary>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        public virtual StringResult ToStringResult()
        {
            return new StringResult(this.ToString(), this.Errors);
        }

        internal abstract Result SetErrors(IEnumerable<FormulaError> errors);

        #endregion Methods

        #region Properties

        public bool HasError
        {
            get { return this._errors != null; }
        }

        public IEnumerable<FormulaError> Errors
        {
            get
            {
                // A stored null means no errors, so callers get an empty sequence, never null.
                // Yielding items one at a time also keeps the array itself out of callers' hands.
                if (_errors == null)
                {
                    yield break;
                }
                else
                {
                    foreach (FormulaError error in _errors)
                    {
                        yield return error;
                    }
                }
            }
        }

        internal virtual string FormulaString
        {
            get
            {
                // Defaults to the printed value; StringResult overrides this to add quotes.
                return this.ToString();
            }
        }

        public abstract DataType DataType { get; }

        #endregion Properties

    }
}
