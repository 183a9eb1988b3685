/*
 * Defines the IRC edition after BuildingCodeIRC2012 as a serializable subclass that changes only
 * its BuildingCodeType, its Defaults.BuildingCode member and its description resource. Like its
 * base, it returns false for structure-check settings and allows ASCE710 alone. Its constructors
 * and InitializeDefaultValues hand everything to the base classes.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIRC2015 : BuildingCodeIRC2012
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2015; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2015;
            }
        }
        #endregion Properties

        #region BuildingCodeIRC2015 Methods

        public BuildingCodeIRC2015() { }
        public BuildingCodeIRC2015(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Protected, letting BuildingCodeIRC2018 deserialize through this constructor; nothing is
        /// read here.
        /// </summary>
        protected BuildingCodeIRC2015(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIRC2015 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IRC2015 listing
        /// <summary>
        /// Looks up the localized text for this edition's resource key on each read rather than
        /// caching it.
        /// </summary>
        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IRC2015);
            }
        }
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                // Allocated anew on every access.
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }
        #endregion
    }
}
