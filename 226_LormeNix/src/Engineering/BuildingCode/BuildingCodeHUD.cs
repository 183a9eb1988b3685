/*
 * Describes the HUD building code on top of the IBC-style properties base. It fixes the code
 * identifiers and display text, and limits the loading standard to one choice, which default
 * initialization then selects.
 */
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeHUD : BuildingCodePropertiesIBC
    {
        #region Fields

        /// <summary>
        /// Both identifiers are fixed for each class, so a subclass must override them to be told
        /// apart from HUD.
        /// </summary>
        public override BuildingCodeType Code { get { return BuildingCodeType.HUD; } }
        public override Defaults.BuildingCode BuildingCodeEng { get { return Defaults.BuildingCode.HUD; } }

        #endregion Fields

        #region Constructors

        public BuildingCodeHUD()
            : base()
        { }

        public BuildingCodeHUD(BuildingCodePropertiesIBC source)
            : base(source)
        { }

        #endregion

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            // This runs after the base defaults, so any LoadingStandardType the base may set is
            // replaced here. With the one-element list below, the value is always ASCE722.
            LoadingStandardType = AllowedLoadingStandardTypes.FirstOrDefault();
        }

        #region Serialization

        protected BuildingCodeHUD(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public override string Description { get { return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Description_Building_Code_HUD); } }

        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[] { LoadingStandardType.ASCE722 };
            }
        }

        #endregion
    }
}
