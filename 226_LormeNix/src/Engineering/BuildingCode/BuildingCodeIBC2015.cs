/*
 * Represents the edition after BuildingCodeIBC2012 as a serializable subclass that replaces the
 * code identifiers, the description resource and the structure-check flag with its own fixed
 * values. The loading standard list is still ASCE710 alone. Constructors and
 * InitializeDefaultValues defer wholly to the base chain, so no state is added here.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIBC2015 : BuildingCodeIBC2012
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2015; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IBC2015;
            }
        }
        #endregion Properties

        #region BuildingCodeIBC2015 Methods

        public BuildingCodeIBC2015() { }
        public BuildingCodeIBC2015(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Forwards the serialized data to BuildingCodeIBC2012; being protected lets
        /// BuildingCodeIBC2018 and BuildingCodeIbc2015Wisc build on it.
        /// </summary>
        protected BuildingCodeIBC2015(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIBC2015 Structure Check Properties
        /// <summary>
        /// Always false here, whatever the stored settings hold.
        /// </summary>
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IBC2015 listing

        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2015);
            }
        }

        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // Rebuilt on each access; the single ASCE710 entry matches the base edition.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }

        #endregion
    }
}
