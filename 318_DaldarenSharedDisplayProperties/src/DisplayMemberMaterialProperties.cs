using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The member materials of an end detail (its verticals, blocks, ribbons), shown as a group of
    /// the detail's grid; the detail hands it its facility.
    /// </summary>
    public class DisplayMemberMaterialProperties : CompositeDisplayProperties
    {
    }
}
