namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryDimensionLumber.
	/// </summary>
	public interface 
		IInventoryDimensionLumber : IInventoryMaterial, IMaterialDensity
	{
        /// <summary>
        /// Mirrors IDimensionLumber for the inventory side; the members are the same.
        /// </summary>
        float NominalWidth{ get; }
        float NominalDepth{ get;}

        string SpeciesLong{ get; }
        string SpeciesShort{ get; }

        string Grade{ get; }
        string Size{ get; }

        string Condition{ get; }
        string Treatment{ get; }

        float Bending{ get; }
        float Tension{ get; }
        float Shear{ get; }

        float E50{ get; }
        float G05{ get; }

        /// <summary>
        /// Used in the membrane loads to deterine behavior of adjacent items.
        /// </summary>
        int WoodGroup{ get; }

        /// <summary>
        /// Used in the header hanger load in order to determine nail spacing etc.
        /// </summary>
        int HangerWoodGroup{ get; }

        /// <summary>
        /// Floor design values, matching those in IDimensionLumber.
        /// </summary>
        float Fc    { get; }
        float Fcp   { get; }
        float Emin  { get; }
	}
}
