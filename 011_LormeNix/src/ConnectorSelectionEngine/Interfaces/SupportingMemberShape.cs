namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportingMemberShape
    {
		Rectangular		=	0,
        IShape			= 1,
        Rounded = IShape,
        Beam = 2
    }
}
