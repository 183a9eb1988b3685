/*
 * Defines a serializable variant of BuildingCodeIRC2009 that returns its own code identifiers,
 * uses the inherited Name as its description and fixes ASCE710 as its only loading standard. Its
 * constructors only forward to the base.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIrc2009Frc2010 : BuildingCodeIRC2009
    {
        public BuildingCodeIrc2009Frc2010() { }
        public BuildingCodeIrc2009Frc2010(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so the deserialization chain ends here; the base reads all fields.
        /// </summary>
        private BuildingCodeIrc2009Frc2010(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2009_FRC2010; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FRC2010;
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
                // Listing text is the instance's Name as it stands.
                return Name;
            }
        }
        #endregion

        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // Allocated fresh on each call, so the array a caller receives is its own to
                // change.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }
    }
}
