/*
 * Describes a gang box entity that has labels and children and supports option modification. It
 * exposes settable properties, a 3D placement location, a region polygon, a plan-view location as
 * an FPoint and its containing interactive wall. Snap state is three settable values: a flag, a
 * float location and an int sign.
 */
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public interface IGangBox : IEntity, IEntityLabel, IEntityParent, IElevationLabelEntity, IOptionModify, IContainCreationTagData
    {
        GangBoxProperties Properties { get; set; }

        Point3D PlacementLocation { get;}
        /// <summary>The box's label in the wall's elevation.</summary>
        ILabel ElevationLabel { get; }
        PolygonN RegionPolygon { get; }
        FPoint GetPlanviewGangBoxLocation();
        bool SnapToMember { get; set; }
        float SnapLocation { get; set; }
        int SnapSign { get; set; }
        IInteractiveWoodWall ContainingWall { get; }
        DisplayPropertiesBase GetDisplayProperties();
    }
}
