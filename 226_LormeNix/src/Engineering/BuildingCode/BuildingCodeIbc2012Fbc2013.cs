/*
 * Represents a serializable variant of BuildingCodeIBC2012 that changes only its code identifiers
 * and uses the inherited Name as its description. It therefore keeps that base's false
 * structure-check flag and ASCE710-only loading list.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2012Fbc2013 : BuildingCodeIBC2012
    {
        public BuildingCodeIbc2012Fbc2013() { }
        public BuildingCodeIbc2012Fbc2013(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Protected so BuildingCodeIbc2012Fbc2017 can deserialize through it; it reads no fields
        /// itself.
        /// </summary>
        protected BuildingCodeIbc2012Fbc2013(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion       

        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2012_FBC2013; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FBC2013;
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
                // The listing text is the instance's Name.
                return Name;
            }
        }
        #endregion
    }
}
