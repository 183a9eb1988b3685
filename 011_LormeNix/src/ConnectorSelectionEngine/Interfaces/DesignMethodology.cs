/*
 * Lists two design methodologies, ASD 0 and LSD 1; ASD is the default value.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum DesignMethodology
	{
    ASD = 0,
    LSD = 1,
    }
}
