/*
 * Holds the settings of the low-end top-chord bearing detail on TopChordBearingDetailProperties.
 * It can be built from an IRoofPosiStrutTopChordBearingData with a block material, copied, or
 * deserialized. Copy and SameProperties stay on this exact type.
 */
using System;
using System.Runtime.Serialization;

using Daldaren;
using Daldaren.SuiteHelpers;
using LormeNix.ModeledTruss.Details;
using Daldaren.Serialization;
using Daldaren.Materials;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class LowEndTopChordBearingDetailProperties : TopChordBearingDetailProperties
    {
        #region Constructors
        /// <summary>
        /// The base parameterless constructor has already run InitializeDefaultValues. This second
        /// call resets the same fields to the same defaults.
        /// </summary>
        public LowEndTopChordBearingDetailProperties()
        {
            InitializeDefaultValues();
        }
        /// <summary>
        /// The implicit base constructor applies every default first. Only EndDetailProps is then
        /// replaced from data, so the other fields keep their defaults. The cast throws
        /// InvalidCastException if data does not implement IDetailTrussTopChordEndData.
        /// </summary>
        public LowEndTopChordBearingDetailProperties(IRoofPosiStrutTopChordBearingData data, NonDesignMaterialSelection blockMaterial)
        {
            this.EndDetailProps = TopChordEndDetailProperties.New_FromTopChordEndInterface((IDetailTrussTopChordEndData)data, blockMaterial);
        }

        /// <summary>
        /// The base copy constructor copies every field, including new ledger material and end
        /// detail objects.
        /// </summary>
        public LowEndTopChordBearingDetailProperties(LowEndTopChordBearingDetailProperties src)
            : base(src)
        {
        }

        
        #endregion  // Constructors

        #region Access

        /// <summary>
        /// Returns a new instance of this type through the copy constructor.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new LowEndTopChordBearingDetailProperties(this);
        }
        #endregion // Access

        #region Comparisons
		
        /// <summary>
        /// Rejects a null or differently typed other before the base field-by-field comparison.
        /// </summary>
        private protected override bool SameProperties(TopChordBearingDetailProperties other)
		{
			var detailProps = other as LowEndTopChordBearingDetailProperties;
			if (detailProps == null)
			{
				return false;
			}

            return base.SameProperties(detailProps);
        }
		
        #endregion // Comparisons

        #region Initialization

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }

        #endregion // Initialization

        #region Serialization
        /// <summary>
        /// Deserialization is handled by the base constructor, and the base's OnDeserialization
        /// then fixes up the result.
        /// </summary>
        protected LowEndTopChordBearingDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion // Serialization
    }
}
