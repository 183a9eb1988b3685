/*
 * Has Rectangular 0 as the default and IShape 1; only the supporting enum has Beam.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportedMemberShape
    {
        Rectangular = 0,
        IShape = 1,
    }
}
