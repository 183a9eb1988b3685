/*
 * Declares a serializable variant of BuildingCodeIBC2021 with its own code identifiers and Name as
 * its description. It overrides the loading list so that it allows ASCE722 rather than the
 * inherited ASCE716.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIbc2021Fbc2023 : BuildingCodeIBC2021
    {
        #region Constructors
        public BuildingCodeIbc2021Fbc2023() { }
        public BuildingCodeIbc2021Fbc2023(BuildingCodePropertiesIBC source) : base(source) { }
        #endregion Constructors
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Public and adds no fields; the base constructors read everything.
        /// </summary>
        public BuildingCodeIbc2021Fbc2023(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2021_FBC2023; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.FBC2023;
            }
        }

        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // A new one-element array on every read; ASCE722 here matches BuildingCodeIBC2024,
                // not the direct base BuildingCodeIBC2021.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE722 };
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
                // Description comes from Name, not from a resource key.
                return Name;
            }
        }
        #endregion
    }
}
