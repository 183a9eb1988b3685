/*
 * Classifies an IBuildingCode through a set of independent extension methods that share no state.
 * ConnectorDesignMethod switches on CodeFamily. Every other method tests the exact Code value
 * against a fixed list, and IsNBCC2020orLater compares against one value. Any Code value missing
 * from a list gives false, so a newly added BuildingCodeType must be added by hand to each list it
 * belongs in.
 */
namespace LormeNix.Engineering.BuildingCode
{
	public static class BuildingCodeStructureExtensions
	{
		/// <summary>
		/// Returns LSD only for the Nbcc and HyBrid families; every other family falls through to
		/// ASD, including any family value added later.
		/// </summary>
		public static Daldaren.ServiceInterfaces.ConnectorDesignMethod ConnectorDesignMethod(this IBuildingCode buildingCode)
		{
			switch (buildingCode.CodeFamily)
			{
				case BuildingCodeFamily.Nbcc:
				case BuildingCodeFamily.HyBrid:
					return Daldaren.ServiceInterfaces.ConnectorDesignMethod.LSD;
			}
			return Daldaren.ServiceInterfaces.ConnectorDesignMethod.ASD;
		}

		/// <summary>
		/// Matching is by exact enum value, with no comparison of editions, so a new IRC-based code
		/// type returns false until it is listed here. The plain IBC_* values, such as IBC_2012,
		/// are not in this list.
		/// </summary>
		public static bool IsIrc2009OrLater(this IBuildingCode buildingCode)
		{
			switch (buildingCode.Code)
			{
				case BuildingCodeType.IBC_IRC_2009:
				case BuildingCodeType.IBC_IRC_2012:
				case BuildingCodeType.SBCC2006_FBC2007_IRC2009:
				case BuildingCodeType.SBCC2008_FBC2010_IRC2009:
				case BuildingCodeType.IRC_2009:
				case BuildingCodeType.CBC_2010_IRC_2009:
				case BuildingCodeType.IBC_IRC_2015:
				case BuildingCodeType.CBC_2016_IRC_2015:
				case BuildingCodeType.CBC_2019_IRC_2018:
				case BuildingCodeType.SBCC_2020_IRC_2018:
				case BuildingCodeType.CBC_2022_IRC_2021:
				case BuildingCodeType.SBCC_2023_IRC_2021:
				case BuildingCodeType.SBCC2008_FBC2010_IRC2012:
				case BuildingCodeType.SBCC2008_FBC2010_IRC2015:
					return true;
			}
			return false;
		}

		/// <summary>
		/// This set contains every value of IsIbc2009OrLater plus older ones such as UBC_1997 and
		/// IBC_2006. The combined IBC_IRC_* values are not included, so IBC_IRC_2012 gives false
		/// here.
		/// </summary>
		public static bool IsIbc(this IBuildingCode buildingCode)
		{
			switch (buildingCode.Code)
			{
				case BuildingCodeType.SBCC1999_BOCA_REFERENCE:
				case BuildingCodeType.SBCC2006_STRICT_2007:
				case BuildingCodeType.UBC_1997:
				case BuildingCodeType.IBC_2009:
				case BuildingCodeType.IBC_2012:
				case BuildingCodeType.BOCA_1996:
				case BuildingCodeType.IBC_2000:
				case BuildingCodeType.IBC_2003:
				case BuildingCodeType.IBC_2006:
				case BuildingCodeType.SBCC2004_UBC_1997:
				case BuildingCodeType.IBC_1999:
				case BuildingCodeType.CBC_2008_CBC:
				case BuildingCodeType.CBC_2010_CBC:
				case BuildingCodeType.FBC_2010:
				case BuildingCodeType.SBCC2008supplemental:
				case BuildingCodeType.IBC_2015:
				case BuildingCodeType.CBC_2016_IBC_2015:
				case BuildingCodeType.CBC_2019_IBC_2018:
				case BuildingCodeType.SBCC_2020_IBC_2018:
				case BuildingCodeType.SBCC2008_STRICT_2010:
				case BuildingCodeType.CBC_2022_IBC_2021:
				case BuildingCodeType.SBCC_2023_IBC_2021:
				case BuildingCodeType.IBC_2018:
				case BuildingCodeType.IBC_2021:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Strict subset of the IsIbc list; keep the two lists in step when adding IBC types.
		/// </summary>
		public static bool IsIbc2009OrLater(this IBuildingCode buildingCode)
		{
			switch (buildingCode.Code)
			{
				case BuildingCodeType.IBC_2009:
				case BuildingCodeType.IBC_2012:
				case BuildingCodeType.CBC_2008_CBC:
				case BuildingCodeType.CBC_2010_CBC:
				case BuildingCodeType.FBC_2010:
				case BuildingCodeType.SBCC2008supplemental:
				case BuildingCodeType.IBC_2015:
				case BuildingCodeType.CBC_2016_IBC_2015:
				case BuildingCodeType.CBC_2019_IBC_2018:
				case BuildingCodeType.SBCC_2020_IBC_2018:
				case BuildingCodeType.SBCC2008_STRICT_2010:
				case BuildingCodeType.CBC_2022_IBC_2021:
				case BuildingCodeType.SBCC_2023_IBC_2021:
				case BuildingCodeType.IBC_2018:
				case BuildingCodeType.IBC_2021:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Combines IBC and IRC values in one list; IBC_2009 and IBC_IRC_2009 both give false,
		/// while IBC_2012 and IBC_IRC_2012 both give true.
		/// </summary>
		public static bool IsIBCorIRCcode2012orLater(this IBuildingCode buildingCode)
		{
			switch (buildingCode.Code)
			{
				case BuildingCodeType.IBC_2012:
				case BuildingCodeType.IBC_IRC_2012:
				case BuildingCodeType.IBC_2015:
				case BuildingCodeType.IBC_IRC_2015:
				case BuildingCodeType.CBC_2016_IBC_2015:
				case BuildingCodeType.CBC_2016_IRC_2015:
				case BuildingCodeType.CBC_2019_IBC_2018:
				case BuildingCodeType.CBC_2019_IRC_2018:
				case BuildingCodeType.SBCC_2020_IBC_2018:
				case BuildingCodeType.SBCC_2020_IRC_2018:
				case BuildingCodeType.CBC_2022_IBC_2021:
				case BuildingCodeType.CBC_2022_IRC_2021:
				case BuildingCodeType.SBCC_2023_IBC_2021:
				case BuildingCodeType.SBCC_2023_IRC_2021:
				case BuildingCodeType.IBC_2018:
				case BuildingCodeType.SBCC2008_FBC2010_IRC2012:
				case BuildingCodeType.IBC_2021:
				case BuildingCodeType.SBCC2008_FBC2010_IRC2015:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only the exact value NBCC_2020 returns true; no other code type is treated as later.
		/// </summary>
		public static bool IsNBCC2020orLater(this IBuildingCode buildingCode)
		{
			if (buildingCode.Code == BuildingCodeType.NBCC_2020)
			{
				return true;
			}
			return false;
		}

	}
}
