using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Building Code class for International Building Code 2003.
	/// </summary>
	[Serializable]
    public class BuildingCodeIBC2003 : BuildingCodePropertiesIBC
    {
        /// <summary>
        /// Gets a value indicating the building code type.
        /// </summary>
        public override BuildingCodeType Code
        {
            // Fixed identity of this edition, used to tell the 2003 edition apart from the others.
            get { return BuildingCodeType.IBC2003; }
        }

        /// <summary>
        /// Gets a value indicating the building code as a Building Code Enumeration.
        /// </summary>
        public override global::LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get { return global::LormeNix.Defaults.BuildingCode.IBC2003; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2003"/> class.
        /// </summary>
        public BuildingCodeIBC2003()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2003"/> class.
        /// </summary>
        /// <param name="source">The <c>BuildingCodeProperties</c> used to initialize this entitiy.</param>
        public BuildingCodeIBC2003(BuildingCodePropertiesIBC source)
            : base(source)
        {

        }

        /// <summary>
        /// The base defaults run first so that the loading standard chosen here is the final value.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            // Indexing element zero makes the first allowed standard (ASCE) the default. This
            // throws if AllowedLoadingStandardTypes is ever made empty.
            LoadingStandardType = AllowedLoadingStandardTypes[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2003"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BuildingCodeIBC2003(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a description of the building code.
        /// </summary>
        public override string Description
        {
            get { return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2003); }
        }

        /// <summary>
        /// Gets the loading standards that are allowed with this building code.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            // The order matters, because InitializeDefaultValues takes element zero as the
            // default. A fresh array is returned on each read.
            get { return new[] { LoadingStandardType.ASCE705, LoadingStandardType.C1 }; }
        }
    }
}
