/*
 * A material made of members, exposed as a sequence of composite member items.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IComposite : IMaterial, ISimpleProduct, IMaterialProduct 
    {
        IEnumerable<ICompositeMemberItem> CompositeMembers { get; }
    }
}
