/*
 * Defines a serializable variant of BuildingCodeIBC2009 with its own BuildingCodeType and
 * Defaults.BuildingCode members and Name as its description. All other settings and behaviour,
 * including the allowed loading standards, are inherited unchanged.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2009Wisc : BuildingCodeIBC2009
    {
        public BuildingCodeIbc2009Wisc() { }
        public BuildingCodeIbc2009Wisc(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, which blocks subclasses from chaining to it; it passes the serialized data to
        /// the base unchanged.
        /// </summary>
        private BuildingCodeIbc2009Wisc(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2009_WISC; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.WISC_IBC2009;
            }
        }
        #endregion Properties
        #region Listing Data
        /// <summary>
        /// The description of this object. 
        /// </summary>
        public override string Description
        {
            // Returns Name directly instead of a localized resource text.
            get
            {
                return Name;
            }
        }
        #endregion
    }
}
