/*
 * Adds Beam 2, which has no match in SupportedMemberShape.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportingMemberShape
    {
		Rectangular		=	0,
        IShape			= 1,
        Beam = 2
    }
}
