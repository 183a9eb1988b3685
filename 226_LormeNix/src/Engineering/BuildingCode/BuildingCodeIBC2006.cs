using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Building Code class for 2006 International Building Code.
	/// </summary>
	[Serializable]
    public class BuildingCodeIBC2006 : BuildingCodePropertiesIBC
    {        
        /// <summary>
        /// Gets a value indicating the building code type.
        /// </summary>
        public override BuildingCodeType Code
        {
            // Fixed identity of the 2006 edition, paired with the matching BuildingCodeEng value
            // below.
            get { return BuildingCodeType.IBC2006; }
        }

        /// <summary>
        /// Gets a value indicating the building code as a Building Code Enumeration.
        /// </summary>
        public override global::LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get { return global::LormeNix.Defaults.BuildingCode.IBC2006; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2006"/> class.
        /// </summary>
        public BuildingCodeIBC2006()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2006"/> class.
        /// </summary>
        /// <param name="source">The <c>BuildingCodeProperties</c> used to initialize this entitiy.</param>
        public BuildingCodeIBC2006(BuildingCodePropertiesIBC source)
            : base(source)
        {

        }

        /// <summary>
        /// The base defaults run first, then the loading standard is set from the allowed list so
        /// that it is always one this edition accepts.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            // ASCE is the only allowed standard here, so the default is always ASCE.
            LoadingStandardType = AllowedLoadingStandardTypes[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2006"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BuildingCodeIBC2006(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a description of the building code.
        /// </summary>
        public override string Description
        {
            get { return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2006); }
        }

        /// <summary>
        /// Gets the loading standards that are allowed with this building code.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            // Only ASCE is allowed from this edition on, whereas the older editions also allow C1.
            get { return new[] { LoadingStandardType.ASCE705 }; }
        }
    }
}
