/*
 * Holds the settings of the low-end bottom-chord bearing detail, on top of
 * BottomChordBearingDetailProperties. An instance can be made with defaults, copied from another
 * instance, rebuilt by the serializer, or filled from an IRoofPosiStrutBottomChordBearingData with
 * a ribbon block material. Copy and SameProperties both keep results tied to this exact type.
 */
using System;
using System.Runtime.Serialization;

using Daldaren;
using Daldaren.SuiteHelpers;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.Interface;
using Daldaren.Serialization;
using Daldaren.Materials;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class LowEndBottomChordBearingDetailProperties : BottomChordBearingDetailProperties
    {
        #region Constructors
        /// <summary>
        /// InitializeDefaultValues is virtual, so this call reaches the override below, which
        /// applies the base defaults.
        /// </summary>
        public LowEndBottomChordBearingDetailProperties()
        {
            InitializeDefaultValues();
        }
        public LowEndBottomChordBearingDetailProperties(LowEndBottomChordBearingDetailProperties src)
            : base(src)
        {
        }

        #endregion  // Constructors

        #region Access

        /// <summary>
        /// Uses the copy constructor so the result keeps this concrete type rather than the base
        /// type.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new LowEndBottomChordBearingDetailProperties(this);
        }
        #endregion // Access

        #region Comparisons
		
        /// <summary>
        /// A null other, or one of a different type, is reported as different before any base field
        /// is compared.
        /// </summary>
        private protected override bool SameProperties(BottomChordBearingDetailProperties other)
		{
			var detailProps = other as LowEndBottomChordBearingDetailProperties;
			if (detailProps == null)
			{
				return false;
			}

            return base.SameProperties(detailProps);
        }
		
        #endregion // Comparisons

        #region Initialization

        /// <summary>
        /// Applies exactly the base defaults; this type adds no fields of its own.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }

        #endregion // Initialization

        #region Serialization
        /// <summary>
        /// The constructor the runtime calls when deserializing an ISerializable type; reading the
        /// fields is left to the base.
        /// </summary>
        protected LowEndBottomChordBearingDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion // Serialization

        #region Constructors


        /// <summary>
        /// End settings start from EndDetailProperties.New() and are then rebuilt from data. The
        /// explicit cast throws InvalidCastException when data does not also implement
        /// IDetailTrussBottomChordEndData.
        /// </summary>
        public LowEndBottomChordBearingDetailProperties(IRoofPosiStrutBottomChordBearingData data, NonDesignMaterialSelection ribbonBlockMaterial)
        {
            this.EndDetailProps = EndDetailProperties.New();
            this.EndDetailProps = EndDetailProperties.New_FromBottomChordEndInterface(this.EndDetailProps, (IDetailTrussBottomChordEndData)data, ribbonBlockMaterial);
        }

        #endregion // Constructors
    }
}
