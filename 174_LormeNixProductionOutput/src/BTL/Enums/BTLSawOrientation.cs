/*
 * Chooses between two saw orientation conventions; the zero member is the default.
 */
namespace LormeNix.Production.Output.BTL.Enums
{
	public enum BTLSawOrientation
	{
		BeamTEQ = 0,
		Hundegger
	}
}
