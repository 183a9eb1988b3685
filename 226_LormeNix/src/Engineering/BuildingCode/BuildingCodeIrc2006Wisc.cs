/*
 * Declares a serializable class derived from BuildingCodeIBC2006, the same base as
 * BuildingCodeIrc2006, that differs from it only in the BuildingCodeType and Defaults.BuildingCode
 * values it returns. Its description is the inherited Name, and it adds no stored state.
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
    public class BuildingCodeIrc2006Wisc : BuildingCodeIBC2006
    {
        public BuildingCodeIrc2006Wisc() { }
        public BuildingCodeIrc2006Wisc(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so a subclass cannot extend deserialization; the data goes straight to the
        /// base.
        /// </summary>
        private BuildingCodeIrc2006Wisc(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2006_WISC; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.WISC_IRC2006;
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
