/*
 * Lets a composite material expose the Guids of its composite members.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ILormeNixComposite
    {
        IEnumerable<Guid> CompositeMemberIds { get; }
    }
}
