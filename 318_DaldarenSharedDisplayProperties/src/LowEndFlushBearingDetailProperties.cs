/*
 * Holds the settings of the low-end flush bearing detail on top of FlushBearingDetailProperties.
 * When built from an IRoofPosiStrutFlushDetailData, the end detail settings are derived through
 * the bottom-chord end interface. Copy, comparison and deserialization keep this concrete type and
 * pass the field work to the base.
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
    public class LowEndFlushBearingDetailProperties : FlushBearingDetailProperties
    {
        #region Constructors
        public LowEndFlushBearingDetailProperties()
        {
            InitializeDefaultValues();
        }
        /// <summary>
        /// EndDetailProps is first set to EndDetailProperties.New() and then passed in to be
        /// rebuilt from data. The cast throws InvalidCastException if data does not also implement
        /// IDetailTrussBottomChordEndData.
        /// </summary>
        public LowEndFlushBearingDetailProperties(IRoofPosiStrutFlushDetailData data, NonDesignMaterialSelection ribbonBlockMaterial)
        {
            this.EndDetailProps = EndDetailProperties.New();
            this.EndDetailProps = EndDetailProperties.New_FromBottomChordEndInterface(this.EndDetailProps, (IDetailTrussBottomChordEndData)data, ribbonBlockMaterial);
        }

        /// <summary>
        /// All copying is done by the base copy constructor.
        /// </summary>
        public LowEndFlushBearingDetailProperties(LowEndFlushBearingDetailProperties src)
            : base(src)
        {
        }


        #endregion  // Constructors

        #region Access

        /// <summary>
        /// The copy constructor keeps the result's concrete type.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new LowEndFlushBearingDetailProperties(this);
        }
        #endregion // Access

        #region Comparisons
        /// <summary>
        /// Only another LowEndFlushBearingDetailProperties can compare equal; a null or a different
        /// subclass returns false.
        /// </summary>
        private protected override bool SameProperties(FlushBearingDetailProperties other)
        {
            var detailProps = other as LowEndFlushBearingDetailProperties;
            if (detailProps == null)
            {
                return false;
            }

            return base.SameProperties(detailProps);
        }
        #endregion // Comparisons

        #region Initialization

        /// <summary>
        /// Adds nothing beyond the base defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }

        #endregion // Initialization

        #region Serialization
        /// <summary>
        /// Used by the runtime during ISerializable deserialization; the base restores the fields.
        /// </summary>
        protected LowEndFlushBearingDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion // Serialization

    }
}
