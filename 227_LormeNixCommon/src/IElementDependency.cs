/*
 * Contract for replacing an element id in a block with a new id, returning broken rules.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common
{
    public interface IElementDependency
    {
        IList<BrokenRule> UpdateElementDependency(IConfigurationBlock block, Type blockElementType, Guid oldId, Guid newId );
    }
}
