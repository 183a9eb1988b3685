/*
 * Defines a serializable variant of BuildingCodeIBC2015 that returns its own BuildingCodeType and
 * Defaults.BuildingCode members and uses Name instead of a resource string for its description. It
 * inherits the base's false structure-check flag and ASCE710-only loading list, and its
 * constructors add no state.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.EngineeringInterfaces;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2015Wisc : BuildingCodeIBC2015
    {
        #region Constructors
        public BuildingCodeIbc2015Wisc() { }
        public BuildingCodeIbc2015Wisc(BuildingCodePropertiesIBC source) : base(source) { }
        #endregion Constructors
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so it closes the deserialization chain; all reading happens in the base
        /// constructors.
        /// </summary>
        private BuildingCodeIbc2015Wisc(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2015_WISC; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.WISC_IBC2015;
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
                // Name is returned as is.
                return Name;
            }
        }
        #endregion
    }
}
