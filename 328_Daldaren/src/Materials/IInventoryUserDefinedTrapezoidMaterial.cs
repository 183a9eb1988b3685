namespace Daldaren.Materials  
{
	/// <summary>
	/// Public access to Inventory User Defined Material with the Following Shape:
	///	Trapezoid (like Prefabricated hip jack/super jack)
	/// </summary>
	public interface IInventoryUserDefinedTrapezoidMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// The length of the material (long edge)
		/// </summary>
		float LongEdge { get; set; }
		/// <summary>
		/// The depth of the material (short edge)
		/// </summary>
		float ShortEdge { get; set; }
		/// <summary>
		/// Is the material treated
		/// </summary>
		bool Treated { get; set; }
		/// <summary>
		/// Condition of trapezoid material
		/// </summary>
		UserDefinedMaterialTreatment Condition { get; set; }
}
}
