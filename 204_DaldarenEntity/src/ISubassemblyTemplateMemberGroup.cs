/*
 * A template entity whose only added member is a read-only polygon.
 */
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateMemberGroup : ISubassemblyTemplateEntity
    {
        PolygonN Poly { get; }
    }
}
