/*
 * Connector usage values: None 0, Hanger 1, Holddown 2 and Both 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ExternalConnectorUsage
    {
        None,
        Hanger,
        Holddown,
        Both,
    }
}
