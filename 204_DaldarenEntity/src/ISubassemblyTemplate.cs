/*
 * A drawable entity container for a subassembly template. It trims a member at a hit-test detail,
 * reports the lowest y, computes total width and start position, imports members from an untyped
 * ArrayList, and compares itself with another template. Equivalent returns an int.
 */
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ConstructionXML.WallData;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using System.Collections;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplate : ISubassemblyTemplateBase, IEntity, IDraw, IEntityContainer
    {
        bool TrimMemberToIntersection(HitTestDetail detail);
        float LowestY { get; }
        float CalculateTotalWidth();
        float CalculateStartPosition();
        void ImportTemplateMembers(ArrayList templateMembers, LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        bool SameContents(ISubassemblyTemplate templateToCompare);
        int Equivalent(object obj);
    }
}
