/*
 * Builds the IFC export description of a wood wall. The wall's outline polygons become a solid
 * mesh, and the wall's sub-components, panel obstructions and lifting points are added to it. The
 * result is then reduced according to the requested level of detail and given a material-layer
 * stack. Junction labels are looked up once per export and passed by reference, so wall-end
 * components use up the start label and then the end label in turn. A sub-component, obstruction
 * or lifting point that fails to export is recorded as an error or warning on the wall's args, and
 * the export continues. Refreshing the elevation view regenerates the elevation identifiers before
 * the base refresh runs.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.DisplayProperties;
using Daldaren.Entity.Antirack;
using Daldaren.Entity.EngineeredConstruct;
using Daldaren.Entity.Framemate;
using Daldaren.Entity.panelLifting;
using Daldaren.Entity.SheetZones;
using Daldaren.EntityMember.MemberProblems;
using Daldaren.EntityType;
using Daldaren.EntityType.BusinessInterfaces;
using Daldaren.EntityType.Features;
using Daldaren.Geometry;
using Daldaren.Geometry.Utilities;
using Daldaren.Materials.API;
using Daldaren.ModeledTruss.Interface;
using Daldaren.ModeledWall.Interface;
using Daldaren.Optimizer.Service.DoorHeaders;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BeamRelated;
using Daldaren.ServiceInterfaces.EngineeringUtility;
using Daldaren.ServiceInterfaces.Framemate;
using Daldaren.ServiceInterfaces.Framemate.Mirroring;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Objects;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Importing.Supported;
using Daldaren.ServiceInterfaces.MaterialTakeoff;
using Daldaren.ServiceInterfaces.MissingMember;
using Daldaren.ServiceInterfaces.ParameterExport;
using Daldaren.ServiceInterfaces.PlanChecker;
using Daldaren.ServiceInterfaces.PostCutting;
using Daldaren.ServiceInterfaces.Reports;
using Daldaren.ServiceInterfaces.Reports.ComponentName;
using Daldaren.ServiceInterfaces.Reports.HingeName;
using Daldaren.ServiceInterfaces.Reports.StudName;
using Daldaren.ServiceInterfaces.Research;
using Daldaren.ServiceInterfaces.TimberSizes;
using Daldaren.ServiceManager.PanelDetails.Connection;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Options;
using Daldaren.Shared.Traces;
using Daldaren.Structural.MemberProperties;
using Daldaren.Wall;
using Daldaren.WallConnectors;
using Daldaren.WallInterfaces;
using Daldaren.WallInterfaces.WallDrawing;
using Daldaren.Woodwall;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utility;
using Application = System.Windows.Forms.Application;

#endregion //Namepaces

namespace Daldaren.Entity
{
    /// <summary>
    /// Wood wall entity.
    /// </summary>
    internal partial class WoodWall : CommonWall, IWoodWall, Daldaren.Interfaces.IInteractiveWoodWall, IElevationViewDisplayer
    {
        /// <summary>
        /// Explicit interface implementation, so it is reached only through
        /// IElevationViewDisplayer; identifiers are regenerated before the base refresh is called.
        /// </summary>
        void IElevationViewDisplayer.RefreshElevationView()
        {
            GenerateElevationViewIdentifiers(true);

            base.RefreshElevationView();
        }

        #region IFC Exporting

        /// <summary>
        /// Order matters here: the sub-components, obstructions and lifting points are all added
        /// before the level-of-detail conversion, so the conversion sees the full set; names and
        /// material layers are set after it, on whichever args object the conversion returned.
        /// </summary>
        public override IFCExportArgs GetIFCExportArgs(IFCExportCreationArgs creationArgs)
        {
            // Same step as RefreshElevationView, done before any export args are built.
            GenerateElevationViewIdentifiers(true);
            // The cast assumes the base export returns a WallCollectionIFCExportArgs; any other
            // type throws InvalidCastException here.
            WallCollectionIFCExportArgs wallExportArgs = (WallCollectionIFCExportArgs)base.GetIFCExportArgs(creationArgs);

            Solid3D solid3D = Create3DSolidIFCMesh();

            // The solid is processed with the inverse of the wall's export transform, so the mesh
            // is expressed relative to that transform rather than in the frame it was drawn in.
            wallExportArgs.Mesh = IFCExportArgsUtilities.ProcessPrimitive(solid3D, wallExportArgs.Transform.Inverse());
            wallExportArgs.Color = RuntimeDrawingDataManager.GetColorLineStyle(this.ColorMask).FillColor.Color;

            //Create Junction labels for Ends
            List<IJunctionLabel> junctionLabels = JunctionLabelUtilities.GetJunctionLabels(this.ContainingJob, this, ViewType.WallPlanView);
            // Start and end labels are picked from the same list; GetJunctionLabelIFC clears them
            // one at a time as wall-end assemblies consume them.
            IJunctionLabel endAtWallStart, endAtWallEnd;
            JunctionLabelUtilities.GetEnds(this, junctionLabels, out endAtWallStart, out endAtWallEnd);
            // At LOD3, sheet zones are left out of the sub-components; every other level includes
            // them.
            if (creationArgs.WallLOD == IFCLOD.LOD3)
            {
                CreateAndAddSubComponentIFCArgs(EntityEnumerableUtilities.Filter<IExportSubComponentIFC>(this.Components, false).Cast<IExportSubComponentIFC>().Where(s=>!(s is ISheetZone)), wallExportArgs, creationArgs.WallLOD, junctionLabels, ref endAtWallStart, ref endAtWallEnd);
            }
            else
            {
                CreateAndAddSubComponentIFCArgs(EntityEnumerableUtilities.Filter<IExportSubComponentIFC>(this.Components, false).Cast<IExportSubComponentIFC>(), wallExportArgs, creationArgs.WallLOD, junctionLabels, ref endAtWallStart, ref endAtWallEnd);
            }
                
            // All obstructions are gathered into one combined component rather than one component
            // each.
            CreateAndAddPanelObstructionIFCArgs(EntityEnumerableUtilities.Filter<IPanelObstruction>(this.Entities).Cast<IPanelObstruction>(), wallExportArgs);
            CreateAndAddLiftingPointIFCArgs(EntityEnumerableUtilities.Filter<ILiftingPoint>(this.Entities), wallExportArgs, creationArgs.WallLOD);
            
            // LOD2 and LOD3 replace the args with a converted copy; LOD100 only changes the wall
            // type; any other level keeps the full args unchanged.
            if (creationArgs.WallLOD == IFCLOD.LOD2)
            {
                wallExportArgs = IFCExportArgsUtilities.FullWallToLod200(wallExportArgs);
            }
            else if (creationArgs.WallLOD == IFCLOD.LOD3)
            {
                wallExportArgs = IFCExportArgsUtilities.FullWallToLod350(wallExportArgs);
            }
            else if (creationArgs.WallLOD == IFCLOD.LOD100)
            {
                wallExportArgs.Type = WallTypeEnum.STUDWALL;
            }

            wallExportArgs.TypeName = Properties.Name;
            wallExportArgs.ElementTypeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_IFC_ELEMENT_TYPE_NAME_WALL_VALUE);
            // Only LOD4 produces separate layers; every other level, including LOD3, gets a single
            // layer of the total thickness.
            wallExportArgs.MaterialLayerCollection = CreateIFCMaterialLayerExport(creationArgs.WallLOD, Properties);
            
            return wallExportArgs;
        }

        /// <summary>
        /// Creates a solid mesh for the wall to be exported to IFC
        /// </summary>
        /// <returns></returns>
        private Solid3D Create3DSolidIFCMesh()
        {
            // Visibility checking is turned off so the outline faces are collected regardless of
            // display state.
            GroupPrimitive drawPrimitive = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
            Mask mask = DrawingMaskCache.WoodWallOutline;
            // AddOutlinePrimitives fills the group by reference, using the same mask for both mask
            // arguments.
            AddOutlinePrimitives(ref drawPrimitive, mask, mask);
            Solid3D solid = new Solid3D(mask);
            // Each primitive is cast to Polygon3D, so a primitive of any other type in the group
            // throws InvalidCastException.
            foreach (Polygon3D face in drawPrimitive.Primitives)
            {
                solid.AddFace(face.GetPoints3D());
            }
                
            return solid;
        }

        /// <summary>
        /// For each IExportSubComponentIFC object passed in, the IFCExportArgs is generated and product name is appended with junction label and added to collection
        /// </summary>
        /// <param name="subComponents">IEnumerable&lt;IExportSubComponentIFC&gt; - subcomponents to generate exports args</param>
        /// <param name="wallExportArgs">WallCollectionIFCExportArgs - collection to be updated</param>
        /// <param name="lod">IFCLOD - level of detail to export</param>
        /// <param name="junctionLabels">IEnumerable&lt;IJunctionLabel&gt; - junction labels on the wall</param>
        /// <param name="endAtWallStart">IJunctionLabel - junction label for the wall's start</param>
        /// <param name="endAtWallEnd">IJunctionLabel - Junction label for the wall's end</param>
        private void CreateAndAddSubComponentIFCArgs(IEnumerable<IExportSubComponentIFC> subComponents, WallCollectionIFCExportArgs wallExportArgs, IFCLOD lod, List<IJunctionLabel> junctionLabels, ref IJunctionLabel endAtWallStart, ref IJunctionLabel endAtWallEnd)
        {
            // Each component is handled in its own try block, so one failure records an error and
            // the loop goes on to the next component.
            foreach (IExportSubComponentIFC component in subComponents)
            {
                try
                {
                    WallComponentIFCExportArgs componentArgs = component.GetIFCExportArgs(wallExportArgs.Transform, lod);
                    
                    //if an end cap / junction append junction labels
                    if (component is Junction || component is OuterStudAssembly)
                    {
                        string label = GetJunctionLabelIFC(component, junctionLabels, ref endAtWallStart, ref endAtWallEnd);
                        componentArgs.Name = String.Format("{0} {1}", componentArgs.Name, label);
                    }
                    wallExportArgs.Add(componentArgs);
                }
                catch (IFCExportException ex)
                {
                    wallExportArgs.AddError((IEntity)component, ex);
                }
                catch
                {
                    wallExportArgs.AddError(EntityTypeName, EntityName, ((IEntity)component).EntityTypeName, ((IEntity)component).EntityName, IFCExceptionTypeEnum.WARNING);
                }
            }
        }

        /// <summary>
        /// For each passed in IPanelObstruction - the IFCExportArgs are created and added to a wall component
        /// </summary>
        /// <param name="panelObstructions">IEnumerable&lt;IPanelObstruction&gt; - obstruction to create export args</param>
        /// <param name="wallExportArgs">WallCollectionIFCExportArgs - collection to be updated</param>
        private void CreateAndAddPanelObstructionIFCArgs(IEnumerable<IPanelObstruction> panelObstructions, WallCollectionIFCExportArgs wallExportArgs)
        {
            // With no obstructions, no obstruction component is added at all.
            if (panelObstructions.Any())
            {
                Mask mask = this.SwitchMask;
                // A new Guid is made on each call, so the obstruction component gets a different
                // identifier on every export.
                WallComponentIFCExportArgs componentArgs = new WallComponentIFCExportArgs(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_IFC_ELEMENT_DESCRIPTION_OBSTRUCTION_VALUE), mask, Guid.NewGuid(), null, null);
                componentArgs.TypeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_IFC_ELEMENT_DESCRIPTION_OBSTRUCTION_VALUE);
                componentArgs.ElementTypeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_IFC_ELEMENT_DESCRIPTION_OBSTRUCTION_VALUE);

                // An obstruction that fails is skipped with a warning, and the combined component
                // is still added even if every obstruction failed.
                foreach (IPanelObstruction panelObstruction in panelObstructions)
                {
                    try
                    {
                        componentArgs.Add(panelObstruction.PanelObstructionIFC(wallExportArgs.Transform));
                    }
                    catch
                    {
                        wallExportArgs.AddError(EntityTypeName, EntityName, ((IEntity)panelObstruction).EntityTypeName, String.Empty, IFCExceptionTypeEnum.WARNING);
                    }
                }
                wallExportArgs.Add(componentArgs);
            }
        }

        /// <summary>
        /// Adds each lifting point's export args to the wall. The cast to IExportSubComponentIFC
        /// happens inside the try block, so a lifting point that lacks that interface is recorded
        /// as a warning rather than stopping the export.
        /// </summary>
        private void CreateAndAddLiftingPointIFCArgs(IEnumerable<ILiftingPoint> liftingPoints, WallCollectionIFCExportArgs wallExportArgs, IFCLOD lod)
        {
            foreach (ILiftingPoint liftingPoint in liftingPoints)
            {
                try
                {
                    wallExportArgs.Add(((IExportSubComponentIFC)liftingPoint).GetIFCExportArgs(wallExportArgs.Transform, lod));
                }
                catch
                {
                    wallExportArgs.AddError(EntityTypeName, EntityName, ((IEntity)liftingPoint).EntityTypeName, String.Empty, IFCExceptionTypeEnum.WARNING);
                }
            }
        }

        /// <summary>
        /// Gets junction lable for a junction or end cap
        /// </summary>
        /// <param name="component">IExportSubComponentIFC - component to find infor on</param>
        /// <param name="junctionLabels">IEnumerable&lt;IJunctionLabel&gt; - all junction labels on a wall</param>
        /// <param name="endAtWallStart">IJunctionLabel - label at end of wall's start</param>
        /// <param name="endAtWallEnd">IJunctionLabel - label at end of wall's end</param>
        /// <returns>String text of junction label if exists; String.Empty if otherwise</returns>
        private string GetJunctionLabelIFC(IExportSubComponentIFC component, List<IJunctionLabel> junctionLabels, ref IJunctionLabel endAtWallStart, ref IJunctionLabel endAtWallEnd)
        {
            // Stays empty when no label applies; callers still append it to the name.
            string label = String.Empty;
            // Wall-end assemblies take the start label first, then the end label, and each one is
            // nulled once used. Example: the first assembly gets the start label, the second gets
            // the end label, and a third gets an empty string.
            if (component is OuterStudAssembly)
            {
                if (endAtWallStart != null)
                {
                    label = endAtWallStart.Label.Text;
                    endAtWallStart = null;
                }
                else if (endAtWallEnd != null)
                {
                    label = endAtWallEnd.Label.Text;
                    endAtWallEnd = null;
                }
            }
            else if (component is Entity.Junction)
            {
                // Only the first connection object is used, and its supporter and supported must
                // both be present; both are then cast to IWall.
                ConnectionObject connectionObject = ((Daldaren.Entity.Junction)component).ConnectionObjects.FirstOrDefault();
                if (connectionObject != null && connectionObject.Supporter != null && connectionObject.Supported != null)
                {
                    PointF junctionPoint = JunctionLabelUtilities.DefiningPoint((IWall)connectionObject.Supporter, (IWall)connectionObject.Supported);
                    // The match is by exact PointF equality, and the first matching label wins.
                    foreach (IJunctionLabel junctionLabel in junctionLabels)
                    {
                        if (junctionLabel.DefiningPoint == junctionPoint)
                        {
                            label = junctionLabel.Label.Text;
                            break;
                        }
                    }
                }
            }
            return label;
        }

        /// <summary>
        /// Creates material layer info for a wood wall - at LOD 350 each layer is added separately,
        ///  - at other levels of detail a single layer of the total thickness is added
        /// </summary>
        /// <param name="levelOfDetal">IFCLOD - the LOD to export information for</param>
        /// <param name="wallProps">WoodWallProperties - the wall's properties for generating material layer</param>
        /// <returns></returns>
        private MaterialLayerIFCExportArgsCollection CreateIFCMaterialLayerExport(IFCLOD levelOfDetal, WoodWallProperties wallProps)
        {
            var matLayers = new MaterialLayerIFCExportArgsCollection();
            
            // When sheathing sits inside the cladding gap, the gap is reduced by the sheathing
            // thickness and clamped at zero. Example: a gap of 25 and sheathing of 12 give 13; a
            // gap of 10 and sheathing of 12 give 0.
            float cladGapWithSheath = wallProps.CladdingGap;
            
            if (wallProps.SheathingInsideCladdingGap)
            {
                cladGapWithSheath = Math.Max(0f, cladGapWithSheath - wallProps.SheathingThickness);
            }

            // Layers are added from the outer face inward: cladding, gap, sheathing, framing
            // member, then secondary sheathing. Layers with zero thickness are skipped.
            if (levelOfDetal == IFCLOD.LOD4)
            {
                if (wallProps.CladdingThickness > 0)
                {
                    matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                    {
                        Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_CLADDING),
                        Thickness = wallProps.CladdingThickness
                    });
                }

                if (cladGapWithSheath > 0)
                {
                    matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                    {
                        Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_CLADDING_GAP),
                        Thickness = cladGapWithSheath
                    });
                }

                // add sheathing layers
                if (wallProps.SheathingProps?.SheetZoneProps != null)
                {
                    if (!wallProps.SheathingProps.SheetZoneProps.SelectedSecondaryMaterialIsNone)
                    {
                        matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                        {
                            Name = wallProps.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.MaterialSelectionName,
                            Thickness = wallProps.SheathingProps.SheetZoneProps.SecondarySheetThickness
                        });
                    }

                    if (!wallProps.SheathingProps.SheetZoneProps.SelectedPrimaryMaterialIsNone)
                    {
                        matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                        {
                            Name = wallProps.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.MaterialSelectionName,
                            Thickness = wallProps.SheathingProps.SheetZoneProps.PrimarySheetThickness
                        });
                    }
                    else if (wallProps.SheathingThickness > 0)
                    {
                        matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                        {
                            Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_MAIN_SHEATHING) + " " + LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_WALL_PROPERTIES_SHEET),
                            Thickness = wallProps.SheathingThickness
                        });
                    }
                }
                else if (wallProps.SheathingThickness > 0)
                {
                    matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                    {
                        Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_MAIN_SHEATHING) + " " + LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_WALL_PROPERTIES_SHEET),
                        Thickness = wallProps.SheathingThickness
                    });
                }

                if (wallProps.Thickness > 0)
                {
                    matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                    {
                        Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_WALL_PROPERTIES_MEMBER),
                        Thickness = wallProps.Thickness
                    });
                }

                if (wallProps.SecondarySheathingThickness > 0)
                {
                    matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                    {
                        Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_SECONDARY_SHEATHING) + " " + LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_WALL_PROPERTIES_SHEET),
                        Thickness = wallProps.SecondarySheathingThickness
                    });
                }

                //Offset from the reference line to the outer face, measured to the middle of the framing
                matLayers.OffsetFromReferenceLine = -(wallProps.CladdingThickness + cladGapWithSheath + wallProps.SheathingThickness + (wallProps.Thickness / 2.0f));
            }
            else
            {
                //single wall material layer of the total thickness
                float totalThickness = wallProps.CladdingThickness + cladGapWithSheath + wallProps.SheathingThickness + wallProps.Thickness + wallProps.SecondarySheathingThickness;

                matLayers.Layers.Add(new MaterialLayerIFCExportArgs()
                {
                    Name = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_WALL_PROPERTIES_MEMBER),
                    Thickness = totalThickness
                });

                matLayers.OffsetFromReferenceLine = -totalThickness / 2.0f; //wall is centered about reference line
            }

            return matLayers;
        }

        #endregion //IFC Exporting
    }
}
