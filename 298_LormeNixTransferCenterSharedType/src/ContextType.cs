/*
 * Context kinds stored as ushort; Unspecified is 0 and PlacementPlan is 6.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public enum ContextType : ushort
	{
		Unspecified,
		UnitedStates,
		Canada,
		Repairs,
		NoMail,
		AutoReSeal,
		PlacementPlan
	}
}
