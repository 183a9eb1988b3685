/*
 * Names three panel object member type codes, numbered from zero.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    public enum PanelObjectMemberType
    {
        /// <summary>
        /// Value zero, the default for an unassigned member type.
        /// </summary>
        NA,
        TP,
        S,
    }
}
