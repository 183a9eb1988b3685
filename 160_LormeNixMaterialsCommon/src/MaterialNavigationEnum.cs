namespace LormeNix.Materials.Common
{
	/// <summary>
	/// Enumeration describing which Navigation a TreeViewItem is pointed at.
	/// </summary>
	/// <remarks>Note, don't use zero since it causes problems with the bindable grid"</remarks>
	public enum MaterialNavigationEnum
	{
		/// <summary>Materials created and managed by the usee</summary>
		UserDefined = 1,
		/// <summary>Materials created and managed by 3rd party</summary>
		Inventory,
		/// <summary>Materials created and managed by 3rd party</summary>
		ApplicationCtegories,
		/// <summary>Views that show consider/connectors list</summary>
		ConsiderList,
		/// <summary>Views that show material costing information</summary>
		MaterialCosting,
		/// <summary>Views that show material substitutions</summary>
		Substitutions,
		/// <summary>Material defaults</summary>
		MaterialDefaults,
		/// <summary>Consumption rules for material categories</summary>
		ConsumptionRules,
		/// <summary>Partcodes used in generating the shopdetail file</summary>
		PartCodes
	}
}
