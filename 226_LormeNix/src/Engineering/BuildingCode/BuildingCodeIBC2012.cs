/*
 * Represents one building-code edition as a serializable subclass of BuildingCodeIBC2009 whose
 * overrides return fixed values: its BuildingCodeType and Defaults.BuildingCode members, a
 * localized description, false for structure-check settings, and ASCE710 as the only loading
 * standard. Every stored setting lives in the base chain, and each constructor and
 * InitializeDefaultValues simply forwards to it.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIBC2012 : BuildingCodeIBC2009
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2012; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IBC2012;
            }
        }
        #endregion Properties

        #region BuildingCodeIBC2012 Methods

        public BuildingCodeIBC2012() { }
        public BuildingCodeIBC2012(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Reads no fields itself; it is protected so that BuildingCodeIBC2015 and
        /// BuildingCodeIbc2012Fbc2013 can chain their own deserialization through it.
        /// </summary>
        protected BuildingCodeIBC2012(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIBC2012 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IBC2012 listing
        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2012);
            }
        }
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // A new one-element array is built on every read, so a caller that changes it does
                // not affect later callers.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }
        #endregion
    }
}
