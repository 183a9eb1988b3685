/*
 * Describes a custom component template member that is also shown in the simulator.
 * FabricateSimulatorMember takes an in-wall flag and a facility accessor and returns a bool, while
 * the fabricated simulator polygons, component properties and color line ID, a BuilderLineID, are
 * read-only.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Member;
using Daldaren.Geometry;
using Daldaren.Materials;

namespace Daldaren.Entity
{
    public interface ICustomComponentTemplateMember : IEntity, IDisplayInSimulatorMember, IBaseLinkInSimulator
    {
        bool FabricateSimulatorMember(bool inWall, LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        bool EquivalentMember(IDisplayInSimulatorMember memToCompare);
        ICustomComponentMemberProperties ComponentProperties { get; }
        List<Polygon4> FabricatedSimulatorPolys { get; }
        BuilderLineID ColorLineID { get; }

    }
}
