/*
 * Provides another serializable variant of BuildingCodeIBC2009 that differs from it only in its
 * code identifiers and in describing itself by the inherited Name; it stores no settings of its
 * own.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2009Obc2013 : BuildingCodeIBC2009
    {
        public BuildingCodeIbc2009Obc2013() { }
        public BuildingCodeIbc2009Obc2013(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private, so the deserialization chain ends here; the base does all the reading.
        /// </summary>
        private BuildingCodeIbc2009Obc2013(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2009_OBC2013; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.OHIOBC13;
            }
        }
        #endregion Properties
        #region Listing Data
        /// <summary>
        /// The description of this object. 
        /// </summary>
        public override string Description
        {
            // No resource lookup happens; the value is the Name property as it stands.
            get
            {
                return Name;
            }
        }
        #endregion
    }
}
