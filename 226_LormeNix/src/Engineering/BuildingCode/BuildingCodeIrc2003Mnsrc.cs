/*
 * Defines a serializable class that derives from BuildingCodeIBC2003 and overrides only its
 * BuildingCodeType, its Defaults.BuildingCode member and its description, which returns the
 * inherited Name. All other behaviour, including the loading standards, comes from that base.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIrc2003Mnsrc : BuildingCodeIBC2003
    {
        public BuildingCodeIrc2003Mnsrc() { }
        public BuildingCodeIrc2003Mnsrc(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so no subclass can build on this deserialization path; the base reads every
        /// field.
        /// </summary>
        private BuildingCodeIrc2003Mnsrc(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2003_MNSRC; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.MNSRC;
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
