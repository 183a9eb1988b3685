/*
 * Defines a serializable variant of BuildingCodeIBC2009 that returns its own code identifiers,
 * uses the inherited Name as its description and allows ASCE710 as the only loading standard.
 * Constructors only forward to the base, so no settings are stored here.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2009Fbc2010 : BuildingCodeIBC2009
    {
        public BuildingCodeIbc2009Fbc2010() { }
        public BuildingCodeIbc2009Fbc2010(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so a subclass cannot extend this variant's deserialization; the base reads all
        /// fields.
        /// </summary>
        private BuildingCodeIbc2009Fbc2010(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2009_FBC2010; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FBC2010;
            }
        }
        #endregion Properties
        #region Listing Data
        /// <summary>
        /// The description of this object. 
        /// </summary>
        public override string Description
        {
            get
            {
                // The listing text is whatever Name the instance holds, not a localized resource.
                return Name;
            }
        }
        #endregion
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // Allocated anew per read, so a caller can change the returned array without side
                // effects on others.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }
    }
}
