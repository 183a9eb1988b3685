/*
 * A composite that also reports whether consumers may modify it, and carries its own composite
 * property values.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ICompositePackage : IComposite, IMaterial, ISimpleProduct, IMaterialProduct
    {
        bool IsConsumerModifiable { get; }

        IEnumerable<ICompositePropertyValue> CompositeMaterialPropertyValues { get; }
    }
}
