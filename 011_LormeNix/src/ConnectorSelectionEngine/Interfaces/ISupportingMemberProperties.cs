/*
 * A memberless marker type for supporting-member property objects.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportingMemberProperties
    {
    }
}
