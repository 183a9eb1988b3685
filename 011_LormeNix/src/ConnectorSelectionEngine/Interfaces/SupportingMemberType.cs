/*
 * Numbers supporting roles 0 to 11, out of line with SupportedMemberType: StackingTrussWithUplift
 * is 8 here but 5 there.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportingMemberType
    {
		Beam				= 0,
		Wall				= 1,
		Nailer				= 2,
		TrussBottomChord	= 3,
		TrussTopChord		= 4,
		Post				= 5,
		GirderOrBeam		= 6,
		CantileverTruss		= 7,
		StackingTrussWithUplift	= 8,
		CompressionStud = 9,
		TensionStud = 10,
		Truss = 11
    }
}
