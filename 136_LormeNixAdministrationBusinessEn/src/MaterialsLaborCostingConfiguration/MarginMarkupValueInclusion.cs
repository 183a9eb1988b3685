namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// The different types of calculated markup values.
	/// </summary>
	public enum MarginMarkupValueInclusion
	{
		/// <summary>
		/// The calculated lumber and steel markup values.
		/// </summary>
		LumberOrSteel,
		/// <summary>
		/// The calculated posi strut markup values.
		/// </summary>
		PosiStrut,
		/// <summary>
		/// The calculated plate markup values.
		/// </summary>
		Plate,
		/// <summary>
		/// The calculated eliminator markup values.
		/// </summary>
		Eliminator,
		/// <summary>
		/// The calculated ScrewsOrNails markup values.
		/// </summary>
		ScrewsOrNails,
		/// <summary>
		/// The calculated MaterialAdder markup values.
		/// </summary>
		MaterialAdder,
		/// <summary>
		/// The calculated Delivery markup values.
		/// </summary>
		Delivery
	}
}
