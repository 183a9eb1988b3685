/*
 * Builds the drawing primitives for a wood wall when it is shown in a stacking bundle (elevation,
 * row and 3D views), and for a stacked panel in plan and elevation views. Each bundle method first
 * adds the wall's own outline to the caller's group primitive. It then walks the wall's
 * Components, skipping any whose input modes are not valid, and draws openings, portals, custom
 * rough openings and sheet zone members and strapping through a helper for that view. The
 * elevation and 3D methods share a band from top to bottom, worked out from btm, the wall drawing
 * offset and Thickness, and place each component's band relative to it. The 3D path turns every
 * outline into a solid between two heights through AddPolygon3DPrimitives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Daldaren.Woodwall.Utilities;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces;
using LormeNix.Settings;

using Geom = Daldaren.Geometry;



namespace Daldaren.Entity
{
   partial class WoodWall
   {
      #region IStackable Members

      /// <summary>
      /// Draws the wall and its components as flat rectangles in bundle elevation; btm is the base
      /// height the whole wall band is measured from.
      /// </summary>
      void IStackable.DrawStackingBundleElevation(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, float btm, Geom.Transform transform)
      {
         Geom.PolygonN polyPlan = GetWallPolygonForBundleElevation(btm, transform);

         // Add The Primitive
         PolyLine pl = new PolyLine(switchMask, polyPlan);
         // The same offset is added to every point Y of the wall outline and to top below, so
         // component bands stay aligned with the shifted outline.
         float drawingYOffset = GetBundleElevationWallDrawingOffset();
         for (int i = 0; i < pl.Points.Length; i++)
         {
            pl.Points[i].Y += drawingYOffset;
         }
         pl.ColorMask = pl.FillMask = colorMask;
         pl.DrawOrderHint = Primitive.DrawingOrderHint.LinearEntityFace;
         gp.Primitives.Add(pl);

         // account for translating the entire wall polygon later when the level drawings are aggregated.
         // store top and bottom - now includes drawingYOffset to account for that
         float top = btm + drawingYOffset;
         // Bottom is numerically greater than top. For example, btm 10, offset 2 and Thickness 6
         // give top 12 and bottom 18, and components default to the 12..18 band.
         float bottom = top + this.Thickness;
         //All the structs in this wall
         foreach (IWoodWallComponent comp in this.Components)
         {
            // A component whose SupportedInputModes are not valid in the current application mode
            // is skipped entirely and draws nothing.
            if (ApplicationModeSettings.IsInputModeValid(comp.SupportedInputModes))
            {
               Shared.Mask componentColorMask = comp.GetColorMask(ViewType.Plan);
               Shared.Mask componentSwitchMask = comp.GetSwitchMask(ViewType.Plan);
               Geom.PolygonN componentPoly = null;
               // These defaults make openings, portals and custom openings span the full wall
               // band; the sheet zone branch overwrites both values for each member before drawing
               // it.
               float componentBottom = top;
               float componentTop = bottom;

               if (comp is IOpeningAssembly)
               {
                  RoughOpening ro = ((IOpeningAssembly)comp).ContainedRoughOpening;

                  componentPoly = ro.CalcOpeningElevProjPolygon(true, (IWall)this);
                  // The component's color mask is replaced with an opening detail mask keyed by
                  // the rough opening's LineID; the component's own switch mask is kept.
                  componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                  DrawBundleElevationViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom, 
                                                       componentTop);
               }
               else if (comp is PortalWoodComponent)
               {
                  componentPoly = ((PortalWoodComponent)comp).OpeningPolygon(ViewType.Elevation);
                  DrawBundleElevationViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom, 
                                                       componentTop);
               }
               else if (comp is CustomComponent)
               {
                  // One rectangle is drawn per CustomComponentRoughOpening, so a custom component
                  // without any draws nothing here.
                  foreach (CustomComponentRoughOpening ro in comp.Entities.Filter<CustomComponentRoughOpening>())
                  {
                     componentPoly = ro.CalcOpeningElevProjPolygon(true, this);
                     componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                     DrawBundleElevationViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom,
                                                          componentTop);
                  }
               }
               else if (comp is Entity.SheetZones.ISheetZone)
               {
                  Entity.SheetZones.ISheetZone sheet = (comp as Entity.SheetZones.ISheetZone);
                  EntityCollection sheetInterior = sheet.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetMember), true);
                  EntityCollection allStrapping = sheet.GetAllEntitiesOfType(typeof(StrappingEntity), true);

                  // Masks are fetched from the component's plan view and apply to every sheet
                  // member and strap in this zone.
                  componentColorMask = comp.GetColorMask(ViewType.Plan);
                  componentSwitchMask = comp.GetSwitchMask(ViewType.Plan);

                  foreach (Entity.SheetZones.ISheetMember sheetMember in sheetInterior)
                  {
                     // Members that are not IFactoryFitted are always drawn; IFactoryFitted
                     // members are drawn only when IsFactoryFitted is true.
                     if (!(sheetMember is IFactoryFitted) || (sheetMember as IFactoryFitted).IsFactoryFitted)
                     {
                        // A member in a non-primary material layer hangs down from top: top 12,
                        // Offset -1 and Thickness 0.5 give a band of 10.5..11. Any other member
                        // starts at bottom plus Offset and extends by Thickness, so bottom 18 and
                        // Offset 0 give 18..18.5.
                        if (sheetMember.Parent is MaterialLayer && !(sheetMember.Parent as MaterialLayer).IsPrimaryLayer)
                        {
                           componentTop = top + sheetMember.Offset;
                           componentBottom = componentTop - sheetMember.Thickness;
                        }
                        else
                        {
                           componentBottom = bottom + sheetMember.Offset;
                           componentTop = componentBottom + sheetMember.Thickness;
                        }

                        componentPoly = sheetMember.ElevationViewPolygon;

                        DrawBundleElevationViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask,
                           componentBottom, componentTop);
                     }
                  }

                  foreach (StrappingEntity strap in allStrapping)
                  {
                     // Loose end straps are left out of the bundle drawing.
                     if (!strap.IsLooseEndMember)
                     {
                        // Only the magnitude of OffsetFromFabricationSide is used. A primary layer
                        // strap ends at bottom plus the offset: bottom 18, offset 1 and thickness
                        // 0.25 give 18.75..19. Otherwise the band starts at top minus the offset
                        // and goes down by thickness: top 12 gives 11 and 10.75.
                        if ((strap.Parent as MaterialLayer).IsPrimaryLayer)
                        {
                           componentTop = bottom + Math.Abs(strap.Properties.OffsetFromFabricationSide);
                           componentBottom = componentTop - strap.Thickness;
                        }
                        else
                        {
                           componentBottom = top - Math.Abs(strap.Properties.OffsetFromFabricationSide);
                           componentTop = componentBottom - strap.Thickness;
                        }

                        componentPoly = strap.Polygon;

                        DrawBundleElevationViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask,
                           componentBottom, componentTop);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Keeps only the horizontal extent of the transformed component polygon and builds an
      /// axis-aligned rectangle across the given band. A polygon spanning x 3..7 with btm 18 and
      /// top 18.5 becomes (3,18),(3,18.5),(7,18.5),(7,18). The btm and top values are used as given
      /// and are not transformed.
      /// </summary>
      private void DrawBundleElevationViewComponentPoly(Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp, Geom.PolygonN compPoly, Geom.Transform transform, Mask switchMask, Mask colorMask,
         float btm, float top)
      {
         compPoly = transform.TransformPolygon(compPoly);
         float left = (float)compPoly.Left(), right = (float)compPoly.Right();
         // The corners run left-bottom, left-top, right-top, right-bottom, so the actual outline
         // of the opening or member is discarded and only its width is kept.
         compPoly = new Geom.PolygonN(new Geom.Polygon4(left, btm, left, top, right, top, right, btm));

         PolyLine pl;
         pl = new PolyLine(switchMask, compPoly);

         pl.ColorMask = colorMask;
         pl.FillMask = colorMask;
         // Component rectangles use the OpeningProjection hint, while the wall outline uses
         // LinearEntityFace, so the two can be layered apart.
         pl.DrawOrderHint = Primitive.DrawingOrderHint.OpeningProjection;
         gp.Primitives.Add(pl);
      }

      /// <summary>
      /// Draws the row view: the stackable elevation polygon is transformed with no drawing offset
      /// and no height bands, and each component keeps its own polygon shape.
      /// </summary>
      void IStackable.DrawStackingBundleRow(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, Geom.Transform transform)
      {
         Geom.PolygonN polyPlan = transform.TransformPolygon(((IStackable)this).StackableElevationPolygon);
         // Add The Primitive
         PolyLine pl = new PolyLine(switchMask, polyPlan);
         pl.ColorMask = pl.FillMask = colorMask;
         pl.DrawOrderHint = Primitive.DrawingOrderHint.LinearEntityFace;
         gp.Primitives.Add(pl);

         //All the structs in this wall
         foreach (IWoodWallComponent comp in this.Components)
         {
            if (ApplicationModeSettings.IsInputModeValid(comp.SupportedInputModes))
            {
               Shared.Mask componentColorMask = comp.GetColorMask(ViewType.Plan);
               Shared.Mask componentSwitchMask = comp.GetSwitchMask(ViewType.Plan);

               if (comp is IOpeningAssembly)
               {
                  RoughOpening ro = ((IOpeningAssembly)comp).ContainedRoughOpening;

                  Geom.PolygonN componentPoly = ro.CalcOpeningElevProjPolygon(true, (IWall)this);
                  componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                  DrawBundleRowViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask);
               }
               else if (comp is PortalWoodComponent)
               {
                  Geom.PolygonN componentPoly = ((PortalWoodComponent)comp).OpeningPolygon(ViewType.Elevation);
                  DrawBundleRowViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask);
               }
               else if (comp is CustomComponent)
               {
                  foreach (CustomComponentRoughOpening ro in comp.Entities.Filter<CustomComponentRoughOpening>())
                  {
                     Geom.PolygonN componentPoly = ro.CalcOpeningElevProjPolygon(true, this);
                     componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                     DrawBundleRowViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask);
                  }
               }
               else if (comp is Entity.SheetZones.ISheetZone)
               {
                  Entity.SheetZones.ISheetZone sheet = (comp as Entity.SheetZones.ISheetZone);
                  EntityCollection sheetInterior = sheet.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetMember), true);
                  EntityCollection allStrapping = sheet.GetAllEntitiesOfType(typeof(StrappingEntity), true);

                  // Sheet zones in the row view take their masks from the elevation view, whereas
                  // openings, portals and custom openings here use plan view masks.
                  componentColorMask = comp.GetColorMask(ViewType.Elevation);
                  componentSwitchMask = comp.GetSwitchMask(ViewType.Elevation);

                  // use a sorted list here so that we draw the outside most polygons first
                  // and then progress in draw depth into the elevation view
                  // this is used to stop "invisible" lines from intersecting into visible areas of the bundle row
                  // i.e. when rectangles are used to represent framing members, they can intersect
                  // outside edges of the total bundle row -which we don't want - thus the sorted list to help
                  // sequence the drawing
                  SortedList<float, List<IEntity>> orderedList = new SortedList<float, List<IEntity>>();

                  foreach (Entity.SheetZones.ISheetMember sheetMember in sheetInterior)
                  {
                     if (!(sheetMember is IFactoryFitted) || (sheetMember as IFactoryFitted).IsFactoryFitted)
                     {
                        // Only members with no material layer parent or a primary layer parent are
                        // queued; non-primary layer members do not appear in the row view.
                        if (!(sheetMember.Parent is MaterialLayer) || (sheetMember.Parent as MaterialLayer).IsPrimaryLayer)
                        {
                           // offsets are absolute so will never collide
                           // but if they do just add it to the list as a sub entity
                           if (!orderedList.ContainsKey(sheetMember.Offset))
                           {
                              orderedList.Add(sheetMember.Offset, new List<IEntity>());
                           }
                           orderedList[sheetMember.Offset].Add(sheetMember);
                        }
                     }
                  }

                  foreach (StrappingEntity strap in allStrapping)
                  {
                     // Loose end straps and straps outside the primary layer are excluded from the
                     // row ordering.
                     if (!strap.IsLooseEndMember && (strap.Parent as MaterialLayer).IsPrimaryLayer)
                     {
                        // The sort key for a strap is its absolute fabrication side offset minus
                        // its thickness. An offset of -1.5 and a thickness of 0.25 give 1.25,
                        // which is ordered together with the sheet member Offset keys.
                        float offset = Math.Abs(strap.Properties.OffsetFromFabricationSide) - strap.Thickness;

                        // offsets are absolute so will never collide
                        // but if they do just add it to the list as a sub entity
                        if (!orderedList.ContainsKey(offset))
                        {
                           orderedList.Add(offset, new List<IEntity>());
                        }
                        orderedList[offset].Add(strap);
                     }
                  }

                  foreach (KeyValuePair<float, List<IEntity>> kvp in orderedList)
                  {
                     foreach (IEntity ent in kvp.Value)
                     {
                        // The lists hold only sheet members and straps, so exactly one of these
                        // branches applies to each entity.
                        if (ent is Entity.SheetZones.ISheetMember)
                        {
                           Geom.PolygonN componentPoly = (ent as Entity.SheetZones.ISheetMember).ElevationViewPolygon;
                           DrawBundleRowViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask);
                        }
                        else if (ent is StrappingEntity)
                        {
                           Geom.PolygonN componentPoly = (ent as StrappingEntity).Polygon;
                           DrawBundleRowViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask);
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Unlike the elevation helper, this one keeps the full transformed polygon shape instead of
      /// reducing it to a rectangle.
      /// </summary>
      private void DrawBundleRowViewComponentPoly(Shared.DrawingPrimitives.GroupPrimitive gp, Geom.PolygonN compPoly, Geom.Transform transform, Mask switchMask, Mask colorMask)
      {
         compPoly = transform.TransformPolygon(compPoly);

         PolyLine pl;
         pl = new PolyLine(switchMask, compPoly);
         pl.ColorMask = colorMask;
         pl.FillMask = colorMask;
         pl.DrawOrderHint = Primitive.DrawingOrderHint.OpeningProjection;
         gp.Primitives.Add(pl);
      }

      /// <summary>
      /// Builds the bundle in 3D. The wall outline is transformed, moved by bundleTransformer and
      /// turned into a solid between top and bottom, and components go through the same band rules
      /// as the elevation bundle.
      /// </summary>
      void IStackable.DrawStackingBundle3D(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, float btm, Geom.Transform transform, Geom.PlanViewTransformer bundleTransformer)
      {
         // The transform is applied first and the bundle move second; the component helper keeps
         // the same order so components line up with the wall.
         Geom.PolygonN polyPlan = transform.TransformPolygon(((IStackable)this).StackableElevationPolygon);
         // transform the polygon for the bundle
         polyPlan = bundleTransformer.Move(polyPlan);

         // account for translating the entire wall polygon later when the level drawings are aggregated.
         // store top and bottom- now includes GetBundleElevationWallDrawingOffset which accounts for the fact
         // that the actual drawing of the wall can take place on an offset
         float top = btm + GetBundleElevationWallDrawingOffset();
         // As in the elevation view, bottom = top + Thickness, so the wall solid is built from the
         // lower top value up to bottom.
         float bottom = top + this.Thickness;

         // Add The Primitive
         AddPolygon3DPrimitives(polyPlan, top, bottom, gp, switchMask, colorMask, Primitive.DrawingOrderHint.AboveCorridor);

         // whether the component masks are switchable
         bool mustSwitch = ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking);

         //All the structs in this wall
         foreach (IWoodWallComponent comp in this.Components)
         {
            if (ApplicationModeSettings.IsInputModeValid(comp.SupportedInputModes))
            {
               Shared.Mask componentColorMask = comp.GetColorMask(ViewType.Plan);
               // When Panel_Stacking input mode is not valid, every component reuses the caller's
               // switchMask, so components are toggled together with the wall instead of by their
               // own plan switch masks.
               Shared.Mask componentSwitchMask = mustSwitch ? comp.GetSwitchMask(ViewType.Plan) : switchMask;
               Geom.PolygonN componentPoly = null;
               float componentBottom = top;
               float componentTop = bottom;

               if (comp is IOpeningAssembly)
               {
                  RoughOpening ro = ((IOpeningAssembly)comp).ContainedRoughOpening;

                  componentPoly = ro.CalcOpeningElevProjPolygon(true, (IWall)this);
                  componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                  DrawBundle3DViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom, componentTop, bundleTransformer);
               }
               else if (comp is PortalWoodComponent)
               {
                  componentPoly = ((PortalWoodComponent)comp).OpeningPolygon(ViewType.Elevation);
                  DrawBundle3DViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom, componentTop, bundleTransformer);
               }
               else if (comp is CustomComponent)
               {
                  foreach (CustomComponentRoughOpening ro in comp.Entities.Filter<CustomComponentRoughOpening>())
                  {
                     componentPoly = ro.CalcOpeningElevProjPolygon(true, this);
                     componentColorMask = Types.MaskDetail(FamilyType.Opening, ro.LineID);

                     DrawBundle3DViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom, componentTop, bundleTransformer);
                  }
               }
               else if (comp is Entity.SheetZones.ISheetZone)
               {
                  Entity.SheetZones.ISheetZone sheet = (comp as Entity.SheetZones.ISheetZone);
                  EntityCollection sheetMembers = sheet.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetMember), true);
                  EntityCollection strapping = sheet.GetAllEntitiesOfType(typeof(StrappingEntity), true);

                  // Sheet zone members and straps take their color from the 3D view mask; their
                  // switch mask is still the one chosen above for the component.
                  componentColorMask = comp.GetColorMask(ViewType.ThreeD);

                  foreach (Entity.SheetZones.ISheetMember sheetMember in sheetMembers)
                  {
                     // Same factory-fitted filter and band rules as the elevation bundle:
                     // non-primary layer members hang down from top, and other members extend up
                     // from bottom plus Offset.
                     if (!(sheetMember is IFactoryFitted) || (sheetMember as IFactoryFitted).IsFactoryFitted)
                     {
                        if (sheetMember.Parent is MaterialLayer && !(sheetMember.Parent as MaterialLayer).IsPrimaryLayer)
                        {
                           componentTop = top + sheetMember.Offset;
                           componentBottom = componentTop - sheetMember.Thickness;
                        }
                        else
                        {
                           componentBottom = bottom + sheetMember.Offset;
                           componentTop = componentBottom + sheetMember.Thickness;
                        }

                        componentPoly = sheetMember.ElevationViewPolygon;

                        DrawBundle3DViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom,
                           componentTop, bundleTransformer);
                     }
                  }

                  foreach (StrappingEntity strap in strapping)
                  {
                     // Strap bands follow the elevation rules; the same MaterialLayer parent cast
                     // is applied to every strap that is not a loose end.
                     if (!strap.IsLooseEndMember)
                     {
                        if ((strap.Parent as MaterialLayer).IsPrimaryLayer)
                        {
                           componentTop = bottom + Math.Abs(strap.Properties.OffsetFromFabricationSide);
                           componentBottom = componentTop - strap.Thickness;
                        }
                        else
                        {
                           componentBottom = top - Math.Abs(strap.Properties.OffsetFromFabricationSide);
                           componentTop = componentBottom - strap.Thickness;
                        }

                        componentPoly = strap.Polygon;

                        DrawBundle3DViewComponentPoly(gp, componentPoly, transform, componentSwitchMask, componentColorMask, componentBottom,
                           componentTop, bundleTransformer);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Transforms the component polygon, moves it into the bundle and builds a solid between btm
      /// and top with the OpeningProjection hint.
      /// </summary>
      private void DrawBundle3DViewComponentPoly(Shared.DrawingPrimitives.GroupPrimitive gp, Geom.PolygonN compPoly,
         Geom.Transform transform, Mask switchMask, Mask colorMask, float btm, float top, Geom.PlanViewTransformer bundleTransformer)
      {
         compPoly = transform.TransformPolygon(compPoly);
         Geom.PolygonN polyPlan = compPoly;
         // transform the polygon for the bundle.
         polyPlan = bundleTransformer.Move(compPoly);
         // Add The Primitive
         AddPolygon3DPrimitives(polyPlan, btm, top, gp, switchMask, colorMask, Primitive.DrawingOrderHint.OpeningProjection);

      }

      /// <summary>
      /// Turns a plan polygon into a solid made of numPoints side quads plus a bottom cap and a top
      /// cap, so n + 2 primitives in all; a 4-point rectangle yields 6.
      /// </summary>
      private void AddPolygon3DPrimitives(Geom.PolygonN polyPlan, float btm, float top, Shared.DrawingPrimitives.GroupPrimitive gp, Mask switchMask, Mask colorMask, Primitive.DrawingOrderHint drawOrderHint)
      {
         List<Polygon3D> polyList = new List<Polygon3D>();
         Polygon3D btmPoly = new Polygon3D(polyPlan.NumPoints, switchMask);
         Polygon3D topPoly = new Polygon3D(polyPlan.NumPoints, switchMask);

         int numPoints = polyPlan.NumPoints;
         //generate all the walls of the panel
         for (int index = 0; index < numPoints; index++)
         {
            Geom.FPoint p1 = polyPlan[index];
            // The modulo closes the ring: for 4 points, index 3 pairs with index 0, so the last
            // edge joins the last point back to the first.
            Geom.FPoint p2 = polyPlan[(index + 1) % numPoints];

            // Each side quad is built as p1 low, p2 low, p2 high, p1 high, giving a consistent
            // winding around the polygon.
            Polygon3D fw = new Polygon3D(4, switchMask);

            fw.AddPoint(p1.X, p1.Y, btm);
            fw.AddPoint(p2.X, p2.Y, btm);
            fw.AddPoint(p2.X, p2.Y, top);
            fw.AddPoint(p1.X, p1.Y, top);
            polyList.Add(fw);
         }
         for (int index = 0; index < numPoints; index++)
         {
            btmPoly.AddPoint(polyPlan[index].X, polyPlan[index].Y, btm);
         }
         polyList.Add(btmPoly);

         for (int index = 0; index < numPoints; index++)
         {
            topPoly.AddPoint(polyPlan[index].X, polyPlan[index].Y, top);
         }
         polyList.Add(topPoly);

         // add the sides, bottom and top polygons to the group
         foreach (Polygon3D p3d in polyList)
         {
            // The switch mask, color mask and draw order hint are applied to the caps as well as
            // the sides, so all parts of the solid toggle and color together.
            p3d.Mask = switchMask;
            p3d.ColorMask = colorMask;
            p3d.DrawOrderHint = drawOrderHint;
            gp.Primitives.Add(p3d);
         }
      }
      #endregion

      #region IStackedPanelEx Implementation
      /// <summary>
      /// Generates the visuals for a plan view
      /// of a stacked panel
      /// </summary>
      /// <param name="gp">The Group Primitive to add to</param>
      /// <param name="panelSwitchMask">The switch mask for the primitive</param>
      /// <param name="panelColorMask">The color mask for the primitive</param>
      /// <param name="args">The drawing buffer arguments</param>
      private void DrawStackingPlan(Shared.DrawingPrimitives.GroupPrimitive gp,
         Mask panelSwitchMask, Mask panelColorMask, DrawingBufferArgs args)
      {
         // Draws the panel in plan from the fabricated wall polygon, followed by the component
         // primitives for the plan view.
         Geom.Polygon4 poly = GetFabricatedWallPlanPolygon();

         // The first corner is repeated as a fifth point so the four-sided outline closes on
         // itself.
         PolyLine pl = new PolyLine(panelSwitchMask,
            new PointF[] {(PointF)poly[0], (PointF)poly[1], (PointF)poly[2], (PointF)poly[3], (PointF)poly[0]}, true);

         pl.ColorMask = pl.FillMask = panelColorMask;
         pl.DrawOrderHint = Primitive.DrawingOrderHint.LinearEntityFace;

         // For a stacked panel, an active parent bundle overrides the color with the
         // ActiveBundlePanel mask; otherwise the palette entry is chosen by the bundle's
         // SequenceNum. A panel that is not stacked keeps panelColorMask.
         if (IsStacked)
         {
            if (this.stackedPanel.ParentBundleEx.IsActive)
            {
               pl.ColorMask = pl.FillMask = DrawingMaskCache.ActiveBundlePanel;
            }
            else
            {
               pl.UsePaletteColors = this.stackedPanel.ParentBundleEx.UseColorPalette;
               pl.ColorPaletteID = this.stackedPanel.ParentBundleEx.SequenceNum;
            }
         }

         gp.Primitives.Add(pl);
         // Components are added after the outline, so they follow it in the group's primitive
         // list.
         AddComponentPrimitives(ref gp, ViewType.Plan, args);
      }

      /// <summary>
      /// Generates the visuals for an elevation view of a stacked panel
      /// </summary>
      /// <param name="gp">The Group Primitive to add to</param>
      /// <param name="panelSwitchMask">The switch mask for the element</param>
      /// <param name="panelColorMask">The color mask for the element</param>
      /// <param name="args">The drawing buffer arguments</param>
      private void DrawStackingElevation(Shared.DrawingPrimitives.GroupPrimitive gp,
         Mask panelSwitchMask, Mask panelColorMask, DrawingBufferArgs args)
      {
         // The elevation view draws the stackable polygon untransformed, in the panel's own
         // coordinates.
         Geom.PolygonN poly = ((IStackable)this).StackableElevationPolygon;

         PolyLine pl = new PolyLine(panelSwitchMask, poly);

         pl.ColorMask = pl.FillMask = panelColorMask;
         pl.DrawOrderHint = Primitive.DrawingOrderHint.LinearEntityFace;

         gp.Primitives.Add(pl);
         AddComponentPrimitives(ref gp, ViewType.Elevation, args);

         // The display properties are flagged as panel elevation info and not as viewed-as
         // properties before the text primitives are generated from them.
         Shared.DisplayProperties.Stacking.DisplayStackedPanelProperties properties = ((IStackable)this).StackedDisplayProperties;
         properties.IsPanelElevationViewInfo = true;
         properties.ViewedAsProperties = false;
         OptiFont font = OptiFont.DefaultFont;


         // Property text is anchored at the point built from the polygon's Left() and Bottom()
         // extents.
         Geom.FPoint pointLabel = new Geom.FPoint(poly.Left(), poly.Bottom());

         // Add any specified viewed as properties
         Daldaren.ServiceInterfaces.Stacking.StackingUtilities.AddPropertyTextPrimitives(gp, properties, pointLabel, panelSwitchMask, panelColorMask, font);
      }
      #endregion IStackedPanelEx
   }
}
