/*
 * Defines two building-code selections that pair a 2024 base code with its 2026 counterpart. One
 * derives from BuildingCodeIBC2024 and the other from BuildingCodeIRC2024. Each overrides only the
 * identifiers the base class exposes: the code type, the engineering-defaults code value and the
 * list of permitted loading standards. No state is added, and every constructor forwards straight
 * to the base class, so stored properties and serialization come from the parent types.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Defaults;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
using LormeNix.Foundation.IO;
using LormeNix.Foundation.Specifications;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.SchemaVersioning;
using LormeNix.Infrastructure;
using System.Xml.Serialization;

namespace LormeNix.BuildingCode.NorthAmerica.USBuildingCodes
{
    /// <summary>
    /// FBC 2026, IBC2024/ASCE 7-22
    /// </summary>
    [Serializable]
    public class BuildingCodeIbc2024Fbc2026 : BuildingCodeIBC2024
    {
        #region Properties

        /// <summary>
        /// Reports FBC_2026 instead of the parent's code type, so anything that selects behaviour
        /// by Code treats this object as the 2026 variant.
        /// </summary>
        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.FBC_2026;
            }
        }

        public override LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return LormeNix.Defaults.BuildingCode.Building_Code_FBC_2026;
            }
        }
        /// <summary>
        /// A new single-element array is built on every read, so a caller that changes the returned
        /// array cannot affect later reads; FBC2026Properties is the only loading standard offered.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[1]
                {
                    LoadingStandardType.FBC2026Properties
                };
            }
        }
        #endregion Properties

        public BuildingCodeIbc2024Fbc2026()
            : base()
        {
        }
        /// <summary>
        /// Builds from existing IBC code properties; all copying is done by the base constructor.
        /// </summary>
        public BuildingCodeIbc2024Fbc2026(BuildingCodePropertiesIBC source)
            : base(source)
        {
        }
        /// <summary>
        /// Deserialization constructor; it restores nothing of its own because the class declares
        /// no fields.
        /// </summary>
        public BuildingCodeIbc2024Fbc2026(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    internal class BuildingCodeIrc2024Frc2026 : BuildingCodeIRC2024
    {

        #region Properties

        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.FRC_2026;
            }
        }

        public override LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return LormeNix.Defaults.BuildingCode.Building_Code_FRC_2026;
            }
        }
        /// <summary>
        /// Returns the same single FBC2026Properties entry as the IBC variant above, so both 2026
        /// selections offer one and the same loading standard.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[1]
                {
                    LoadingStandardType.FBC2026Properties
                };
            }
        }
        #endregion Properties


        public BuildingCodeIrc2024Frc2026()
            : base()
        {
        }
        /// <summary>
        /// Takes BuildingCodePropertiesIBC, the same source type the IBC variant accepts, and hands
        /// it to the base constructor unchanged.
        /// </summary>
        public BuildingCodeIrc2024Frc2026(BuildingCodePropertiesIBC source)
            : base(source)
        {
        }
        /// <summary>
        /// Private deserialization constructor, so ordinary callers cannot use it; it only forwards
        /// to the base.
        /// </summary>
        private BuildingCodeIrc2024Frc2026(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
