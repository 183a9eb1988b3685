/*
 * Represents the IRC edition after BuildingCodeIRC2018 as a serializable subclass with its own
 * BuildingCodeType, Defaults.BuildingCode member and localized description. It keeps ASCE716 as
 * the one allowed loading standard and false for structure-check validity. It carries no fields,
 * so all construction, defaults and deserialization happen in the base chain.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIRC2021 : BuildingCodeIRC2018
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2021; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2021;
            }
        }
        #endregion Properties

        #region BuildingCodeIRC2021 Methods

        public BuildingCodeIRC2021() { }
        public BuildingCodeIRC2021(BuildingCodePropertiesIBC source) : base(source) { }

        /// <summary>
        /// Runs only the base defaults; this edition adds none.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Protected so BuildingCodeIRC2024 can chain its deserialization through this constructor.
        /// </summary>
        protected BuildingCodeIRC2021(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIRC2021 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IRC2021 listing
        public override string Description
        {
            get
            {
                // Fetched from the string resources on every read, not cached.
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IRC2021);
            }
        }
        #endregion
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // Each read returns a newly allocated array.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE716 };
            }
        }
    }
}
