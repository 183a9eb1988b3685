/*
 * Extends BuildingCodeIbc2012Fbc2013 as a serializable class that replaces only the
 * BuildingCodeType and Defaults.BuildingCode members. Through that chain it inherits the false
 * structure-check flag and the ASCE710-only loading list of BuildingCodeIBC2012, and its
 * Description returns Name just as the base's does.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2012Fbc2017 : BuildingCodeIbc2012Fbc2013
    {
        public BuildingCodeIbc2012Fbc2017() { }
        public BuildingCodeIbc2012Fbc2017(BuildingCodePropertiesIBC source) : base(source) { }
        #region Deserialization/Serialisation Methods
        /// <summary>
        /// Public, unlike the protected base version, so any code can call it; it only forwards to
        /// the base.
        /// </summary>
        public BuildingCodeIbc2012Fbc2017(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2012_FBC2017; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FBC2017;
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
