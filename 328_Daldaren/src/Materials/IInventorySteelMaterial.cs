namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Steel Materials
	/// </summary>
	public interface IInventorySteelMaterial : IInventoryMaterial
	{
		/// <summary>
		/// Provides the convenient identifying shape based off the material's dimensions
		/// </summary>
		float FlangeDepth { get;}
		/// <summary>
		/// Provides the convenient identifying shape based off the material's dimensions
		/// </summary>
		float WebThickness { get;}
		/// <summary>
		/// Provides the convenient identifying shape based off the material's dimensions
		/// If it has an inside diameter the Outside property will hold it... 
		/// </summary>
		float OutsideDiameter { get; }
		/// <summary>
		/// Provides the convenient identifying shape based off the material's dimensions
		/// </summary>
		float InsideDiameter { get;}
		/// <summary>
		/// Defines how thick the material is
		/// Designers use this to define what it is - Plate for Thickness &gt; 1/4in...this is very old terminology...
		/// </summary>
		float Thickness { get; }
		/// <summary>
		/// The type of shape this material defines - C, I, R or T
		/// </summary>
		SteelMaterialShape Shape { get;}
		/// <summary>
		/// Is the weight of the material to be applied to the total consumables weight in SolidFraming
		/// </summary>
		float ProductWeight{ get; }
	}
}
