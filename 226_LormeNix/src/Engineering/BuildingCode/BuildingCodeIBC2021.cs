/*
 * Adds the edition following BuildingCodeIBC2018 as a serializable subclass with its own
 * BuildingCodeType, Defaults.BuildingCode member and description resource. It keeps ASCE716 as the
 * single allowed loading standard and false for structure-check validity. It stores nothing extra,
 * so every constructor and InitializeDefaultValues just reaches the base classes.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIBC2021 : BuildingCodeIBC2018
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2021; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IBC2021;
            }
        }
        #endregion Properties

        #region BuildingCodeIBC2021 Methods

        public BuildingCodeIBC2021() { }
        /// <summary>
        /// Copy constructor: the base chain copies whatever the source carries, and nothing is
        /// added at this level.
        /// </summary>
        public BuildingCodeIBC2021(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Protected so BuildingCodeIBC2024 and BuildingCodeIbc2021Fbc2023 can deserialize through
        /// it.
        /// </summary>
        protected BuildingCodeIBC2021(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIBC2021 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IBC2021 listing

        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2021);
            }
        }
        #endregion
        /// <summary>
        /// Same single ASCE716 entry as the base, returned as a new array per call;
        /// BuildingCodeIBC2024 and BuildingCodeIbc2021Fbc2023 replace it with ASCE722.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE716 };
            }
        }

    }
}
