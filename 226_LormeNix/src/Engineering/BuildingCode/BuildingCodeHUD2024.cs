/*
 * Describes the HUD 2024 edition by inheriting all HUD behaviour and overriding only the code
 * identifiers and the description. The allowed loading standards repeat HUD's single ASCE722
 * entry.
 */
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeHUD2024 : BuildingCodeHUD
    {
        #region Fields

        public override BuildingCodeType Code { get { return BuildingCodeType.HUD2024; } }
        public override Defaults.BuildingCode BuildingCodeEng { get { return Defaults.BuildingCode.HUD_2024_IRC; } }

        #endregion Fields

        #region Constructors

        public BuildingCodeHUD2024()
            : base()
        { }

        public BuildingCodeHUD2024(BuildingCodePropertiesIBC source)
            : base(source)
        { }

        #endregion

        public override void InitializeDefaultValues()
        {
            // The HUD base call already assigns LoadingStandardType from
            // AllowedLoadingStandardTypes. Through virtual dispatch that reads this class's list,
            // so the next line sets the same ASCE722 value again.
            base.InitializeDefaultValues();
            LoadingStandardType = AllowedLoadingStandardTypes.FirstOrDefault();
        }

        #region Serialization

        /// <summary>
        /// Forwards to the HUD serialization constructor, since this class adds no serialized state
        /// of its own.
        /// </summary>
        protected BuildingCodeHUD2024(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public override string Description { get { return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.BuildingCodeHUD2024Description); } }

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
