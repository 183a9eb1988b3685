namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Value 4 is not defined, so values are not contiguous.
	/// </summary>
	public enum RegionType : int
	{
		NorthAmerica = 0,
		Australia = 1,
		NewZealand = 2,
		BRAVERIA = 3,
		Europe = 4,
		EuroAfrica = 5,
		PacificRim = 6,
		// Regions and data sets the material categories (part 162) decide their columns by.
		None,
		Unknown,
		US,
		United_States,
		Canada,
		Quebec,
		Global,
		Metric,
		International,
		StockAndScrap,
		UsageHistory,
		W_VIT_Clipnail_PKG,
		U_GBR_GBR,
		P_CA_BC,
		UnitedKingdom,
		Engineering,
		BuildingDesigner,
		QuickDesigner,
		Condition,
		Source,
		Geographic,
		Region,
		RegionElement,
		Normal,
		UseConstant,
		// The unit regions of the system record that the materials API (part 159) enables special sorting for.
		US_Imperial,
		SI_Metric,
		// The 2020 region, in which the inventory screen (part 067) locks the symbols of proprietary materials.
		Is2020,
		// The region of a company's own data, which part 328 maps as North America.
		Company,
	}
}
