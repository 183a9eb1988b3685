using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// The result of a known dynamic property, from a <see cref="DynamicPropertyDescriptor"/>.
    /// Stores dynamic property from base, as well as a dynamic property ID
    /// </summary>
    [Serializable]
    public class DynamicPropertyResult
    {
        #region Fields

        /// <summary>
        /// The id of the dynamic property.
        /// </summary>
        private readonly Guid _id;

        /// <summary>
        /// The id of the object that owns the dynamic property.  For instance, if the id
        /// is for the dynamic property "Object.Length", then the OwnerId will point to a
        /// piece implementing IDynmicPropertyOwner with the id for the Length property.
        /// </summary>
        private Guid _ownerId;

        /// <summary>
        /// The id of the dynamic property.  Same as Id in all cases except for repeating
        /// properties.  For a repeating property, just the ID for the parent property will
        /// be here.
        /// </summary>
        private Guid _dynamicPropertyId;

        /// <summary>
        /// The actual value of the dynamic property.
        /// </summary>
        private Result _value;

        /// <summary>
        /// The list of the arguments for the dynamic property result.
        /// </summary>
        private readonly List<DynamicPropertyArgument> _arguments = new List<DynamicPropertyArgument>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the id for the dynamic property.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets or sets the id of the object that owns the dynamic property.
        /// </summary>
        public Guid OwnerId
        {
            get
            {
                return _ownerId;
            }

            set
            {
                _ownerId = value;
            }
        }

        /// <summary>
        /// Gets or sets the id for the dynamic property.
        /// </summary>
        public Guid DynamicPropertyId
        {
            get
            {
                return _dynamicPropertyId;
            }

            set
            {
                _dynamicPropertyId = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the dynamic property.
        /// </summary>
        public Result Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets the arguments for the dynamic property.
        /// </summary>
        public IList<DynamicPropertyArgument> Arguments
        {
            get
            {
                return _arguments;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyResult"/> class.
        /// </summary>
        public DynamicPropertyResult() : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyResult"/> class.
        /// </summary>
        /// <param name="resultId">The id of the result.</param>
        public DynamicPropertyResult(Guid resultId)
            : base()
        {
            // The parameterless constructor supplies a fresh Guid; this one accepts any id,
            // including Guid.Empty.
            _id = resultId;
        }

        #endregion

        /// <summary>
        /// <inheritedoc/>
        /// </summary>
        public override string ToString()
        {
            // A result with no value prints as an empty string rather than throwing.
            if (Value != null)
            {
                return Value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
