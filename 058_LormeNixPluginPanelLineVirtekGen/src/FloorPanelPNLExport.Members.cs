using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.PlugIn.PanelObjects;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    public partial class FloorPanelPNLExport
    {
        /// <summary>
        /// The rows of the panel's joists, trusses, accessories (each member of an accessory
        /// container) and beams, as part 171's export gathers them (FloorFastenerHelper's rows):
        /// each clipped to the panel's gap outline, in the panel's frame and the unit given,
        /// carrying the panel's spacing and offsets (set before this is called). An entity that
        /// fails is left out and the others are written; a truss that is also among the
        /// accessories is written once, as an accessory.
        /// </summary>
        private void GetFloorPanelMembersData(ref FloorPanelObj floorPanelObj, PolygonN gapPolygon, FloorPanelEntity floorPanel,
            PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            float bottomHeight = floorPanel.ParentFloor.BottomHeight;
            foreach (IEntity entity in EntityEnumerableUtilities.GetAllEntitiesOfType(floorPanel.AssociatedEntities, typeof(IEntity), false))
            {
                try
                {
                    if (entity is IFloorJoist)
                    {
                        floorPanelObj.Joists.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, gapPolygon, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                    else if (entity is IFloorTruss)
                    {
                        floorPanelObj.Trusses.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, gapPolygon, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                    else if (entity is IAddinCommonAccessoryContainer accessoryContainer)
                    {
                        foreach (IEntity component in accessoryContainer.Entities)
                        {
                            floorPanelObj.Accessories.AddRange(FloorFastenerHelper.GetFloorMembersData(component, bottomHeight, transformer, gapPolygon, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                        }
                    }
                    else if (entity is IBeam)
                    {
                        floorPanelObj.Beams.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, gapPolygon, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                }
                catch (Exception ex)
                {
                    AddException(ex, "GetFloorPanelMembersData", entity.EntityTypeName, "", entity.EntityName);
                }
            }

            List<FloorMemberObj> accessories = floorPanelObj.Accessories;
            floorPanelObj.Trusses = floorPanelObj.Trusses.Where(truss => !accessories.Any(accessory => accessory.MemberID == truss.MemberID)).ToList();
        }
    }
}
