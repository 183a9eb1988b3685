/*
 * A linear header-assembly template entity with a list of material entries, unlike a template
 * member's single entry, plus properties and a reference segment.
 */
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using System.Collections.Generic;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateHeaderAssembly:ISubassemblyTemplateEntity, ISubassemblyTemplateLinear
    {
        IList<MaterialListItem> MaterialListEntries { get; }
        SubassemblyTemplateHeaderAssemblyProperties Properties { get; }
        LineSeg RefSegment { get; }
    }
}
