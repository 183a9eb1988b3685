/*
 * Defines the serializable edition that follows BuildingCodeIBC2015. It changes the code
 * identifiers, the localized description and the loading standard, which becomes ASCE716 instead
 * of the ASCE710 that the two prior editions return. No fields are added, and construction,
 * default setup and deserialization all pass straight to the base classes.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIBC2018 : BuildingCodeIBC2015
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2018; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IBC2018;
            }
        }
        #endregion Properties

        #region BuildingCodeIBC2018 Methods

        public BuildingCodeIBC2018() { }
        public BuildingCodeIBC2018(BuildingCodePropertiesIBC source) : base(source) { }

        /// <summary>
        /// Applies only the defaults set up by the base chain.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        protected BuildingCodeIBC2018(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIBC2018 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                // Fixed at false no matter what settings are stored.
                return false;
            }
        }

        #endregion
        #region IBC2018 listing

        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2018);
            }
        }
        #endregion
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // One-element array of ASCE716, freshly allocated per call;
                // BuildingCodeIbc2018Fbc2020 does not override this, so it inherits the same list.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE716 };
            }
        }
    }
}
