/*
 * A linear template member with a single material list entry, member properties and a reference
 * segment.
 */
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateMember:ISubassemblyTemplateEntity,ISubassemblyTemplateLinear
    {
        MaterialListItem MaterialListEntry { get; }
        SubassemblyTemplateMemberProperties Properties { get; }
        LineSeg RefSegment { get; }
    }
}
