/*
 * Declares two integer-backed enums for material substitution schemes and substitution scheme
 * categories; each enum ends with None and All.
 */
namespace LormeNix.Materials.Model
{
	public enum SubstitutionScheme:int
	{
		ManualPromptForSubstitutionsAsNeeded = 0,
		PermanentlyAddMaterialToSameConsiderList=1,
		SameGradeSizeAndConsiderList = 2,
		SameGradeSizeAnyConsiderList = 3,
		SameMaterialAnyConsiderList=4,
		SameSizeAndConsiderList = 5,
		SameSizeAnyConsiderList=6,
		SameSpeciesSizeAndAnyConsiderList=7,
		SameSpeciesSizeAndConsiderList = 8,
		TemporarilyAddMaterialToSameConsiderList = 9,
		TopOfStackAnyConsiderList = 10,
		TopOfStackSameConsiderList = 11,
		None = 12,
		All = 13,
	}
	/// <summary>
	/// These members have no explicit values, so they count up from 0: BeamPost is 0 and All is 7.
	/// </summary>
	public enum SubstitutionSchemeCategory:int
	{
		BeamPost,
		TrussSystems,
		Sheathing,
		JoistSystems,
		WallSystems,
		UserdefinedApplicationCategory,
		None,
		All,
	}
}
