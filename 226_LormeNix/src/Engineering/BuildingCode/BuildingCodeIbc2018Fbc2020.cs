/*
 * Represents a serializable variant of BuildingCodeIBC2018 that replaces only the code identifiers
 * and describes itself by the inherited Name. It therefore keeps ASCE716 as its sole loading
 * standard and false for structure-check validity.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2018Fbc2020 : BuildingCodeIBC2018
    {
        #region Constructors
        public BuildingCodeIbc2018Fbc2020() { }
        public BuildingCodeIbc2018Fbc2020(BuildingCodePropertiesIBC source) : base(source) { }
        #endregion Constructors
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Public and empty: all serialized values are restored by the base chain, and any caller
        /// can invoke it.
        /// </summary>
        public BuildingCodeIbc2018Fbc2020(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2018_FBC2020; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FBC2020;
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
                // Shows the instance's Name in listings.
                return Name;
            }
        }
        #endregion
    }
}
