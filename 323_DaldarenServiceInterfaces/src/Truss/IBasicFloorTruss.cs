/*
 * Extends the basic truss contract with floor-truss queries: material loading at a point, member
 * materials, the owning cassette, adjacent parallel trusses, chord holdbacks and adjusted chord
 * profiles. UpdateTrussDetails is the only member here that takes the job's connections,
 * changed-entity list and portal together.
 */
namespace Daldaren.ServiceInterfaces.Truss
{
    using LormeNix.Engineering.Loading;
    using ServiceInterfaces;
    using System.Collections.Generic;

    using LormeNix.EntityTypes;
    using LormeNix.Geometry.Polygon;
    using Daldaren.Geometry;
    using Daldaren.Shared;
    using Daldaren.Shared.BOM;
    using Daldaren.Shared.DrawingPrimitives;
    using Daldaren.Shared.Entities;
    using Daldaren.Shared.DisplayProperties.Trusses;
    using Daldaren.Shared.Entities.Trusses;
    using Daldaren.Shared.Entities.Floorwall;
    using Daldaren.Materials;
    using Daldaren.Shared.Entities.Trusses.FloorTrussesLogic;
  

    public interface IBasicFloorTruss : IBasicTruss
    {
        MaterialLoadingProperties GetMaterialLoadingPropsAtLocation(FPoint pt);

        /// <summary>
        /// Gives the material through the out parameter, and the bool return reports the outcome,
        /// so check it before using the material.
        /// </summary>
        bool GetMemberMaterial(EntityTypeMember type, out MaterialSelectionBase material);

        ICassette ParentCassette
        {
            get;
        }

        bool UpdateParallelTrussData(IEnumerable<IBasicFloorTruss> trusses);

        IEnumerable<IBasicFloorTruss> GetParallelAdjacentFloorTrusses();

        bool HasParallelAdjacentFloorTrusses
        {
            get;
        }

        bool HasGableVerticalWebbingZone
        {
            get;
        }

        bool HasTrussChrodHoldback
        {
            get;
        }

        /// <summary>
        /// leftEnd picks which end of the truss the holdback is read for.
        /// </summary>
        float GetTrussChordHoldback(bool leftEnd);

        LineSegArray AdjustedTopChordProfileSegments
        {
            get;
        }

        LineSegArray AdjustedBottomChordProfileSegments
        {
            get;
        }

        float GetTotalChordDepth(bool topChord);

        bool HasWebbingSegmentContinuallySupported();

        /// <summary>
        /// associatedBearings defaults to null, so callers may leave out the bearings.
        /// </summary>
        void UpdateTrussDetails(IConnectionList connections, IChangedEntitiesArray changedEntities, IJobPortalEx jobPortal, IEnumerable<IBearing> associatedBearings = null);
    }
}
