/*
 * Works out a structural member's cross-section width and height for connector design, and looks
 * up a connector's cost and install prices from the job's coster. Members with an IMaterial take
 * their size from that material. Members without one use a wall's top-plate material when asked
 * to, or else the member's plan polygon and elevations. Both price methods go through one private
 * lookup that needs a selected consider list, and they return zero when no cost record comes back.
 */
using System;
using System.Linq;
using Daldaren.ServiceInterfaces.Costing;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.Utilities;

namespace LormeNix.ConnectionDesign
{
    internal static class ConnectorDesignEngineUtilties
    {
        /// <summary>
        /// Width is scaled by the ply count. With 2 plies and an ActualWidth of 1.5, w comes out as
        /// 3. A vertical reference edge takes its height from the TopHeight minus BottomHeight span
        /// instead of the material depth. In the top-plate branch the axes swap: w is the plate's
        /// ActualDepth, and h is its ActualWidth times plies.
        /// </summary>
        internal static void GetStructrualGeometry(IStructural structural, float plies, bool topPlateGeometryForWalls, out float w, out float h)
        {
            IMaterial material = structural.GetMaterial() as IMaterial;

            if (material != null)
            {
                if (structural.ReferenceEdge.IsVertical())
                {
                    w = material.ActualWidth * plies; // normaliized member width
                    h = structural.TopHeight - structural.BottomHeight;
                }
                else
                {
                    w = material.ActualWidth * plies; // normaliized member width
                    h = material.ActualDepth;
                }
            }
            else if (topPlateGeometryForWalls && StructuralUtilities.IsWall(structural))
            {
                // This cast relies on IsWall having confirmed that the structural is a wall
                // implementation.
                ICommonWallStructural wall = (ICommonWallStructural)structural;
                if ((wall.VeryTopPlateMaterial != null) || (wall.TopPlateMaterial != null))
                {
                    // The very-top plate wins over the top plate when both are set.
                    IInventoryMaterial m = wall.VeryTopPlateMaterial ?? wall.TopPlateMaterial;
                    w = m.ActualDepth;
                    h = m.ActualWidth * plies;
                }
                else
                {
                    // The shorter of the first two plan-polygon edges is taken as the thickness,
                    // so the polygon needs at least three points. For example, edges of 3.5 and
                    // 120 with 1 ply give w = 3.5.
                    var d1 = structural.PlanPolygon[0].Distance(structural.PlanPolygon[1]);
                    var d2 = structural.PlanPolygon[1].Distance(structural.PlanPolygon[2]);
                    w = Math.Min(d1, d2) * plies;
                    h = structural.TopHeight - structural.BottomHeight;
                }
            }
            else
            {
                // This is the same polygon fallback, used for non-wall members or when top-plate
                // geometry is not requested.
                var d1 = structural.PlanPolygon[0].Distance(structural.PlanPolygon[1]);
                var d2 = structural.PlanPolygon[1].Distance(structural.PlanPolygon[2]);
                w = Math.Min(d1, d2) * plies;
                h = structural.TopHeight - structural.BottomHeight;
            }
        }

        /// <summary>
        /// The result is true only when the member's material is an IShapeMaterial. A null material
        /// gives false.
        /// </summary>
        internal static bool IsIShape(IStructural structural)
        {
            var material = structural.GetMaterial();

            return material is IShapeMaterial;
        }

        internal static decimal GetInstallPrice(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, Guid materialId)
        {
            decimal installPrice = default(decimal);

            // Each price call runs its own cost lookup. Asking for both prices queries the coster
            // twice.
            ConnectorJobCost connJobCost = ConnectorJobCoster(jobPortal, connectorGeom, materialId);
            
            if (connJobCost != null)            
                installPrice = (decimal)(connJobCost.InstallPrice);

            return installPrice;
        }

        internal static decimal GetCostPrice(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, Guid materialId)
        {
            decimal costPrice = default(decimal);

            ConnectorJobCost connJobCost = ConnectorJobCoster(jobPortal, connectorGeom, materialId);

            if (connJobCost != null)
                costPrice = (decimal)(connJobCost.CostPrice);

            return costPrice;
        }

        private static ConnectorJobCost ConnectorJobCoster(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, Guid materialId)
        {
            // With no selected consider list there is no hanger list ID to cost against. The null
            // returned here becomes a zero price in the callers.
            if (connectorGeom.Properties.ConsiderList.Selected != null)
            {
                Guid hangerListId = connectorGeom.Properties.ConsiderList.Selected.ID;
                MaterialApplicationCategory appCat = connectorGeom.Properties.GetApplicationCategory();

                return jobPortal.Job.JobCoster.GetConnectorCost(materialId, hangerListId, appCat, connectorGeom.ProductType);
            }

            return null;
        }


    }
}
