using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IDimensionLumber.
	/// </summary>
	public interface IDimensionLumber : IMaterial, IMaterialDensity
	{
        /// <summary>
        /// Nominal rather than actual dimensions; actual dimensions come from IMaterial.
        /// </summary>
        float NominalWidth { get; }
        float NominalDepth { get;  }

        string SpeciesLong { get; }
        string SpeciesShort { get; }

        string Grade { get; }
        string Size { get; }

        string Condition { get; }
        string Treatment { get; }

        /// <summary>
        /// Design values used in structural analysis.
        /// </summary>
        float Bending { get; }
        float Tension { get; }
        float Shear { get; }

        float E50 { get; }
        float G05 { get; }

		/// <summary>
		/// Wood group is specifically used in membrane and associated
		/// components to assist in determining behavior when fasteners
		/// are of different sizes.
		/// </summary>
		int WoodGroup{ get; }

        /// <summary>
        /// Hangers are not rit, do they rely on another classification system
        /// for indicating the wood group.
        /// </summary>
        int HangerWoodGroup { get; }

        /// <summary>
        /// Allows the TJPro tools to reference a product by an additional ID.
        /// </summary>
        string TJProductID { get; }

        //Floor Specific
        float Fc { get; }
        /// <summary>
        /// Floor-specific design values, as marked by the comment above.
        /// </summary>
        float Fcp { get;}
        float Emin { get; }

    }

}
