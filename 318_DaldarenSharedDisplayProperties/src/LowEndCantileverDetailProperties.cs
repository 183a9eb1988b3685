/*
 * Holds the settings of the low-end cantilever detail as a concrete CantileverDetailProperties.
 * Building from data, copying and deserializing are all passed to the base constructors. Copy
 * returns a new instance of this exact type, and SameProperties counts only objects of this type
 * as equal.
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
    public class LowEndCantileverDetailProperties : CantileverDetailProperties
    {
        #region Constructors
        public LowEndCantileverDetailProperties()
        {
            InitializeDefaultValues();
        }
        /// <summary>
        /// The base constructor does all the work of reading data and the ribbon block material.
        /// </summary>
        public LowEndCantileverDetailProperties(IRoofPosiStrutCantileverDetailData data, NonDesignMaterialSelection ribbonBlockMaterial)
            : base(data, ribbonBlockMaterial)
        {
        }


        /// <summary>
        /// The base copy constructor copies all state; this type has no fields of its own.
        /// </summary>
        public LowEndCantileverDetailProperties(LowEndCantileverDetailProperties src)
            : base(src)
        {
        }




        #endregion  // Constructors

        #region Access

        /// <summary>
        /// Goes through the copy constructor, so the result has this type and not the base type.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new LowEndCantileverDetailProperties(this);
        }
        #endregion // Access

        #region Comparisons
        /// <summary>
        /// The as-test gives null for a null other or any other subclass, and that makes the result
        /// false.
        /// </summary>
        private protected override bool SameProperties(CantileverDetailProperties other)
        {
            var detailProps = other as LowEndCantileverDetailProperties;
            if (detailProps == null)
            {
                return false;
            }

            return base.SameProperties(detailProps);
        }
        #endregion // Comparisons

        #region Initialization

        /// <summary>
        /// Pass-through to the base defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }

        #endregion // Initialization

        #region Serialization
        /// <summary>
        /// Deserialization constructor the runtime requires for ISerializable types; the base reads
        /// the data.
        /// </summary>
        protected LowEndCantileverDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion // Serialization
    }
}
