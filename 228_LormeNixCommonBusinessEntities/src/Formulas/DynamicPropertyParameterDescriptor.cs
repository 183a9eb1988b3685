using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Describes a parameter that is to be used by a dynamic property.
    /// </summary>
    [Serializable]
    public sealed class DynamicPropertyParameterDescriptor : IEquatable<DynamicPropertyParameterDescriptor>
    {
        #region Static Members

        /// <summary>
        /// Always holds distinct values in enum order, so equality and hashing ignore the caller's
        /// order and duplicates.
        /// </summary>
        private DataType[] _dataTypes;
        private bool _isRequired;
        private bool _isRepeating;

        /// <summary>
        /// Static initializers run the public constructor, so each shared instance is required and
        /// non-repeating.
        /// </summary>
        private static DynamicPropertyParameterDescriptor _booleanDescriptor = new DynamicPropertyParameterDescriptor(DataType.Boolean);
        private static DynamicPropertyParameterDescriptor _textDescriptor = new DynamicPropertyParameterDescriptor(DataType.Text);
        private static DynamicPropertyParameterDescriptor _numericDescriptor = new DynamicPropertyParameterDescriptor(DataType.Numeric);

        /// <summary>
        /// Gets a boolean parameter descriptor.
        /// </summary>
        public static DynamicPropertyParameterDescriptor Boolean
        {
            get { return _booleanDescriptor; }
        }

        /// <summary>
        /// Gets a text parameter descriptor.
        /// </summary>
        public static DynamicPropertyParameterDescriptor Text
        {
            get { return _textDescriptor; }
        }

        /// <summary>
        /// Gets a numeric parameter descriptor.
        /// </summary>
        public static DynamicPropertyParameterDescriptor Numeric
        {
            get { return _numericDescriptor; }
        }

        #endregion Static Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyParameterDescriptor"/> class.
        /// </summary>
        /// <param name="dataType">The data type of the parameter.</param>
        public DynamicPropertyParameterDescriptor(DataType dataType)
            : this(dataType.ToEnumerable(), true, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyParameterDescriptor"/> class.
        /// </summary>
        /// <param name="dataTypes">A sequence of data types that each describe an allowable type of the parameter.</param>
        /// <param name="isRequired">True if the parameter is required, false if the parameter is optional.</param>
        /// <param name="isRepeating">True if the parameter may repeat.</param>
        public DynamicPropertyParameterDescriptor(IEnumerable<DataType> dataTypes, bool isRequired, bool isRepeating)
        {
            // An empty sequence is rejected; the constructor enumerates dataTypes several times,
            // so a lazy sequence must yield the same items each time.
            if (dataTypes == null || !dataTypes.Any())
                throw new ArgumentNullOrEmptyException("dataTypes");
            foreach (DataType dataType in dataTypes)
            {
                if (!DynamicPropertyDescriptor.IsDataTypeSupported(dataType))
                    throw new ArgumentException(string.Format("Data type '{0}' is not supported for use within formulas.", dataType));
            }

            _isRequired = isRequired;
            _isRepeating = isRepeating;
            _dataTypes = dataTypes.Distinct().OrderBy(element => element).ToArray();
        }

        #endregion Constructors

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DynamicPropertyParameterDescriptor);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            int result = 0;

            result ^= _isRequired.GetHashCode();
            // Shifting the repeating flag keeps it from cancelling the required flag under XOR.
            result ^= _isRepeating.GetHashCode() << 1;
            foreach (DataType dataType in _dataTypes)
                result ^= dataType.ToString().GetHashCode();

            return result;
        }

        /// <inheritdoc/>
        public bool Equals(DynamicPropertyParameterDescriptor other)
        {
            if (other == null)
                return false;

            if ((object)other == (object)this)
                return true;

            if (_isRequired != other._isRequired)
                return false;
            if (_isRepeating != other._isRepeating)
                return false;
            if (!Enumerable.SequenceEqual(_dataTypes, other._dataTypes))
                return false;

            return true;
        }

        #region Public Properties

        /// <summary>
        /// Gets a sequence of data types that each describe an allowable type of the parameter.
        /// </summary>
        public IEnumerable<DataType> DataTypes
        {
            get { return _dataTypes; }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is required.
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is repeating.
        /// </summary>
        public bool IsRepeating
        {
            get { return _isRepeating; }
        }

        #endregion
    }
}
