/*
 * The contract for a stud tie member in a wall. It exposes elevation and local plan polygons, a
 * bottom plate view centre location, type, thickness, material, properties, editable display
 * properties and regions. UpdateElevationPolygon takes a flag that decides whether the base
 * polygon is also recalculated.
 */
using Daldaren.Boxing.Interfaces;
using Daldaren.Geometry;
using Daldaren.Material;
using Daldaren.Member;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    public interface IStudTieMember : IEntity, IDisplayInWallCutList,ILooseMemberReporting,IManagementAttachable
    {
        PolygonN ElevationViewPolygon { get; }
        PolygonN LocalPlanPolygon { get; }
        float MemberBottomPlateViewCenterLoc { get; }
        MemberType MemberType { get; }
        float Thickness { get; }
        IMaterial StudTieMaterial { get; }
        StudTieProperties Properties { get; }
        DisplayPropertiesBase MemberDisplayProperties { get; set; }
        void UpdateElevationPolygon(bool recalculateBasePolygon);
        void CleanUpAfterJobLoad();
        Region2DCollection Regions { get; }
        bool IsManuallyAdded { get; }
        float GetLongestLength();
        
    }
}
