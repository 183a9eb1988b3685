/*
 * Represents a serializable class derived from BuildingCodeIBC2006 that supplies its own
 * BuildingCodeType and Defaults.BuildingCode members and reports its inherited Name as the
 * description. No settings are stored here, and the base handles all construction and
 * deserialization.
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
    public class BuildingCodeIrc2006 : BuildingCodeIBC2006
    {
        public BuildingCodeIrc2006() { }
        public BuildingCodeIrc2006(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private and empty; subclasses cannot chain through it.
        /// </summary>
        private BuildingCodeIrc2006(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2006; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2006;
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
                // Returns Name, not a localized resource text.
                return Name;
            }
        }
        #endregion
    }
}
