/*
 * A memberless marker type for supported-member property objects.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportedMemberProperties
    {
    }
}
