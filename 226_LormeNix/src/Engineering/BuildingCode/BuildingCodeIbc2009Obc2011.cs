/*
 * Declares a serializable variant of BuildingCodeIBC2009 that overrides only the BuildingCodeType,
 * the Defaults.BuildingCode member and the description, which simply echoes the inherited Name.
 * Loading standards and structure-check behaviour are whatever BuildingCodeIBC2009 provides.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2009Obc2011 : BuildingCodeIBC2009
    {
        public BuildingCodeIbc2009Obc2011() { }
        public BuildingCodeIbc2009Obc2011(BuildingCodePropertiesIBC source) : base(source) { }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Private and empty: the base deserializer restores every field, and subclasses cannot
        /// chain here.
        /// </summary>
        private BuildingCodeIbc2009Obc2011(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Serialize/Deserialize Methods
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2009_OBC2011; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.OHIOBC11;
            }
        }
        #endregion Properties
        #region Listing Data
        /// <summary>
        /// The description of this object. 
        /// </summary>
        public override string Description
        {
            // Returns Name unchanged, so the listing shows whatever name the instance holds.
            get
            {
                return Name;
            }
        }
        #endregion
    }
}
