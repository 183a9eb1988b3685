/*
 * Adds the serializable IRC edition that follows BuildingCodeIRC2015, with its own code
 * identifiers and description, and moves the allowed loading standard from ASCE710 to ASCE716. No
 * state is added: constructors, default setup and deserialization all forward to the base classes,
 * and structure-check validity stays fixed at false.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIRC2018 : BuildingCodeIRC2015
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2018; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2018;
            }
        }
        #endregion Properties

        #region BuildingCodeIRC2018 Methods

        public BuildingCodeIRC2018() { }
        /// <summary>
        /// Relies wholly on the base chain to copy values out of source.
        /// </summary>
        public BuildingCodeIRC2018(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Protected so BuildingCodeIRC2021 can pass its serialized data through here.
        /// </summary>
        protected BuildingCodeIRC2018(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIRC2018 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IRC2018 listing
        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IRC2018);
            }
        }
        #endregion
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // New single-element ASCE716 array per call, so a caller's edits never reach other
                // callers.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE716 };
            }
        }
    }
}
