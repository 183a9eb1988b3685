using System.Linq;

namespace Daldaren.Entity
{
    /// <summary>
    /// The header over a shear panel or a portal, as the reports (part 186) read it through the
    /// components' contracts (part EntityCommonWall can't name this part's IHeader): the header
    /// among the component's entities, as the wood shear components give it.
    /// </summary>
    public static class ShearComponentContractMembers
    {
        extension(IShearPanelComponent component)
        {
            /// <summary>The header the shear panel holds, or null.</summary>
            public IHeader Header
            {
                get { return component is ShearComponent shear ? shear.Header : null; }
            }
        }

        extension(IPortalComponent component)
        {
            /// <summary>The header the portal holds, or null.</summary>
            public IHeader Header
            {
                get { return component.InternalEntities == null ? null : component.InternalEntities.OfType<IHeader>().FirstOrDefault(); }
            }
        }
    }
}
