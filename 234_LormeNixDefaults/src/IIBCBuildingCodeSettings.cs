namespace LormeNix.Defaults
{
	/// <summary>
	/// The building code settings of the United States codes (IBC and kin), as part 276's
	/// IBCBuildingCodeSettings gives them.
	/// </summary>
	public interface IIBCBuildingCodeSettings : INABuildingCodeSettings
	{
	}
}
