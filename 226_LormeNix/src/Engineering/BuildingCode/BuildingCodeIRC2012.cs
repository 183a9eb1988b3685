/*
 * Represents an IRC edition as a serializable subclass of BuildingCodeIRC2009 that returns fixed
 * identifiers, a localized description, false for structure-check validity and ASCE710 as the sole
 * loading standard. Its copy constructor takes the same BuildingCodePropertiesIBC type the IBC
 * classes use. Neither the constructors nor InitializeDefaultValues add state or defaults of their
 * own, so all storage stays in the base chain.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Defaults.Interfaces;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.Templates.Roof;
using LormeNix.Engineering.BuildingCode.Templates.Floor;
using LormeNix.Engineering.BuildingCode.Templates.Cantilever;
using LormeNix.Engineering.BuildingCode.Templates.Girder;
using LormeNix.Engineering.BuildingCode.Templates.Header;
using LormeNix.Engineering.BuildingCode.Templates.Gable;
using LormeNix.Engineering.BuildingCode.Templates.Wall;
using LormeNix.Engineering.EngineeringInterfaces;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIRC2012 : BuildingCodeIRC2009
    {
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2012; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2012;
            }
        }
        #endregion Properties

        #region BuildingCodeIRC2012 Methods

        public BuildingCodeIRC2012() { }
        public BuildingCodeIRC2012(BuildingCodePropertiesIBC source) : base(source) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Protected so BuildingCodeIRC2015 can chain its deserialization through it; no fields are
        /// read here.
        /// </summary>
        protected BuildingCodeIRC2012(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion
        #region BuildingCodeIRC2012 Structure Check Properties
        /// <summary>
        /// Fixed at false regardless of the stored settings, and each IRC edition shown deriving
        /// from this one also returns false.
        /// </summary>
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IRC2012 listing
        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.Description_Building_Code_IRC2012);
            }
        }
        /// <summary>
        /// A fresh one-element ASCE710 array per read, so callers may change it without affecting
        /// each other.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE710 };
            }
        }
        #endregion
    }
}
