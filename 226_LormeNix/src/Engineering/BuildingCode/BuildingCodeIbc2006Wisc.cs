/*
 * Adds a serializable variant of BuildingCodeIBC2006 that changes only its BuildingCodeType, its
 * Defaults.BuildingCode member and its description. The description is the inherited Name rather
 * than a resource string, and everything else, including the loading standards, comes from the
 * base.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2006Wisc : BuildingCodeIBC2006
    {
        public BuildingCodeIbc2006Wisc() { }
        public BuildingCodeIbc2006Wisc(BuildingCodePropertiesIBC source) : base(source) {}
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so no subclass can chain its deserialization through this constructor; it adds
        /// no fields to read.
        /// </summary>
        private BuildingCodeIbc2006Wisc(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2006_WISC; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.WISC_IBC2006;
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
                return Name;
            }
        }
        #endregion
    }
}
