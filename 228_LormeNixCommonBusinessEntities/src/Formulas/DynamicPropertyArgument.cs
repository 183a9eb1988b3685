namespace LormeNix.Common.BusinessEntities.Formulas
{
    using System;

    /// <summary>
    /// Describes an argument to a <seealso cref="DynamicPropertyResult"/>.  Will
    /// store a <seealso cref="Guid"/> of the corresponding dynamic property result,
    /// as well as the value of that result.
    /// </summary>
    [Serializable]
    public class DynamicPropertyArgument
    {
        /// <summary>
        /// Set once in the constructor; the private setter keeps it fixed afterwards.
        /// </summary>
        private Guid _dynamicPropertyResultId;
        private Result _value;

        /// <summary>
        /// Gets the <seealso cref="Guid"/> that corresponds to the <seealso cref="DynamicPropertyResult"/>.
        /// </summary>
        public Guid DynamicPropertyResultId
        {
            get 
            {
                return this._dynamicPropertyResultId;
            }

            private set
            {
                this._dynamicPropertyResultId = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the corresponding <seealso cref="DynamicPropertyResult"/>.
        /// </summary>
        public Result Value 
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyArgument"/> class.
        /// </summary>
        /// <param name="dynamicPropertyResultId">The <seealso cref="Guid"/> that corresponds to the result.</param>
        public DynamicPropertyArgument(Guid dynamicPropertyResultId)
        {
            // Value stays null until the caller assigns it.
            this.DynamicPropertyResultId = dynamicPropertyResultId;
        }
    }
}
