using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Building Code class for 2000 International Building Code.
	/// </summary>
	[Serializable]
    public class BuildingCodeIBC2000 : BuildingCodePropertiesIBC
    {
        /// <summary>
        /// Gets a value indicating the building code type.
        /// </summary>
        public override BuildingCodeType Code
        {
            // Fixed identity of this edition; each edition subclass returns its own type so
            // callers can tell editions apart without type checks.
            get { return BuildingCodeType.IBC2000; }
        }

        /// <summary>
        /// Gets a value indicating the building code as a Building Code Enumeration.
        /// </summary>
        public override global::LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get { return global::LormeNix.Defaults.BuildingCode.IBC2000; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2000"/> class.
        /// </summary>
        public BuildingCodeIBC2000()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2000"/> class.
        /// </summary>
        /// <param name="source">The <c>BuildingCodeProperties</c> used to initialize this entitiy.</param>
        public BuildingCodeIBC2000(BuildingCodePropertiesIBC source)
            : base(source)
        {

        }

        /// <summary>
        /// Runs the base defaults first, then picks the default loading standard, so the base
        /// cannot overwrite the choice made here.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            // The default is the first entry of AllowedLoadingStandardTypes, so the order of that
            // array decides the default (ASCE here). FirstOrDefault would yield the enum's default
            // value if the array were ever empty.
            LoadingStandardType = AllowedLoadingStandardTypes.FirstOrDefault();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2000"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BuildingCodeIBC2000(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a description of the building code.
        /// </summary>
        public override string Description
        {
            get { return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2000); }
        }

        /// <summary>
        /// Gets the loading standards that are allowed with this building code.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            // A new array is built on every read, so callers may modify the result without
            // affecting later reads. Put the intended default first.
            get { return new[] { LoadingStandardType.ASCE705, LoadingStandardType.C1 }; }
        }
    }
}
