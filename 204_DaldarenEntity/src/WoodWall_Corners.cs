using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Interior or Exterior wall.  Has Primary/Secondary sides (Primary being more structural if there is more structural on one side).
    /// Contains Envelope geometry, and Framing which is defined by a "story".
    /// </summary>
	partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall
	{
        #region CornerMethods
        private void CalcSteppedOverlap(WallInputEnd wallEnd, WoodWall connWall, bool primaryLayer, float adjSecondaryDist,
            float internalCornerHoldBack, float externalCornerHoldBack, float autoSheetThickness, bool internalCorner, bool shortPlus = false)
        {
            if (null == connWall || null == connWall.ContainingJob)
                return;

            List<MaterialLayerProperties> layers = Properties.MaterialLayersPropertiesList;
            List<MaterialLayerProperties> connLayers = connWall.Properties.MaterialLayersPropertiesList;

            int startOrEnd = 1;             //1 is end, -1 is start
            if (internalCorner)
                startOrEnd = -1;

            // runSum and holdBackSum carry the sign of startOrEnd, so the same accumulation works
            // for both corner kinds. For example, with an external holdback of 10 at an external
            // corner (startOrEnd = 1), runSum starts at -10 and then grows by each matched
            // connecting layer thickness.
            float runSum = -externalCornerHoldBack * startOrEnd;        // Machine layers always need exterior holdback
            float holdBackSum = internalCornerHoldBack * startOrEnd;


            var sheathingPropsExternalMaterialLayerCornerMethodIsButtCorner =
        Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.ButtCorner;

            var sheathingPropsInternalMaterialLayerCornerMethodIsButtCorner =
                Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.ButtCorner;

            //Loop through each and every material layer One by one
            for (int i = 0; i < layers.Count(); i++)
            {
                MaterialLayerProperties curLayer = layers[i];
                int absLayer = curLayer.LayerNumber;
                // At the end, a layer number beyond the connecting wall's layer count on the same
                // side is clamped to that count. The deepest matching connecting layer then also
                // serves every extra layer of this wall.
                if (wallEnd == WallInputEnd.End && curLayer.IsPrimaryLayer && absLayer > connWall.Properties.PrimaryMaterialLayerCount)
                    absLayer = connWall.Properties.PrimaryMaterialLayerCount;
                else if (wallEnd == WallInputEnd.End && !curLayer.IsPrimaryLayer && absLayer > connWall.Properties.SecondaryMaterialLayerCount)
                    absLayer = connWall.Properties.SecondaryMaterialLayerCount;

                for (int j = 0; j < connLayers.Count(); j++)
                {
                    MaterialLayerProperties connLayer = connLayers[j];
                    int absConnLayer = connLayer.LayerNumber;
                    // The same clamp runs the other way: connecting layers deeper than this wall's
                    // layer count are compared as if they were this wall's last layer.
                    if (connLayer.IsPrimaryLayer && absConnLayer > Properties.PrimaryMaterialLayerCount)
                        absConnLayer = Properties.PrimaryMaterialLayerCount;
                    else if (!connLayer.IsPrimaryLayer && absConnLayer > Properties.SecondaryMaterialLayerCount)
                        absConnLayer = Properties.SecondaryMaterialLayerCount;

                    //Primary Layer
                    if (connLayer.IsPrimaryLayer == primaryLayer && curLayer.IsPrimaryLayer == primaryLayer &&
                        (connLayer.LayerNumber == absLayer ||
                         (curLayer.LayerNumber > connWall.Properties.PrimaryMaterialLayerCount && connLayer.LayerNumber == connWall.Properties.PrimaryMaterialLayerCount)))
                    {
                        //Handle the corner method differently for the exterior
                        if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.ShortPlusButtCorner)
                        {
                            if (wallEnd == WallInputEnd.Start)
                                curLayer = MaterialLayerProperties.New_StartShortPlus(curLayer, shortPlus);
                            else
                                curLayer = MaterialLayerProperties.New_EndShortPlus(curLayer, shortPlus);
                        }

                        float layerStudThickness = connLayer.MaterialThickness;

                        //These special cases were missed when connWall.Properties.PrimaryMaterialLayerCount < Properties.PrimaryMaterialLayerCount or the other way around
                        if (Properties.PrimaryMaterialLayerCount < connWall.Properties.PrimaryMaterialLayerCount)
                        {
                            //I think that in this situation the last material layers wins.  Meaning that the Triple Wythe layer 1 and 2 framings defer to the Quad Wythe's layer 3.
                            layerStudThickness = connLayer.LayerNumber <= absLayer ? connLayer.MaterialThickness : 0;
                        }
                        else if (connWall.Properties.PrimaryMaterialLayerCount < Properties.PrimaryMaterialLayerCount)
                        {
                            //I think that in this situation the last material layers wins.  Meaning that the Triple Wythe layer 1 and 2 framings defer to the Quad Wythe's layer 3.
                            layerStudThickness = curLayer.LayerNumber <= absConnLayer ? connLayer.MaterialThickness : 0;
                        }

                        // Butt corner and overlap corner put the stud thickness on opposite ends:
                        // butt adds it at the end and leaves it out at the start, and the other
                        // methods do the reverse. Swapping these branches moves every primary
                        // layer end by one stud thickness.
                        if (sheathingPropsExternalMaterialLayerCornerMethodIsButtCorner)
                        {
                            if (wallEnd == WallInputEnd.End)
                                curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, startOrEnd * (runSum + layerStudThickness + adjSecondaryDist));
                            else
                                curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, startOrEnd * (runSum + adjSecondaryDist));
                        }
                        else
                        {
                            if (wallEnd == WallInputEnd.End)
                                curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, startOrEnd * (runSum + adjSecondaryDist));
                            else
                                curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, startOrEnd * (runSum + layerStudThickness + adjSecondaryDist));
                        }

                        //update the segment in the Wall layers
                        Properties.MaterialLayersPropertiesList[i] = curLayer;

                        //Conditionally increment runSum
                        if (curLayer.LayerNumber != absConnLayer)
                            continue;
                        runSum += connLayer.MaterialThickness;
                        continue;       // the rest are irrelevant
                    }

                    //Secondary Layer
                    if (connLayer.IsPrimaryLayer != primaryLayer && curLayer.IsPrimaryLayer != primaryLayer &&
                        (connLayer.LayerNumber == absLayer ||
                         (curLayer.LayerNumber > connWall.Properties.SecondaryMaterialLayerCount && connLayer.LayerNumber == connWall.Properties.SecondaryMaterialLayerCount)))
                    {
                        // A connecting secondary layer numbered beyond this wall's secondary count
                        // ends the search for this layer through the break below.
                        if (connLayer.LayerNumber <= Properties.SecondaryMaterialLayerCount)
                        {
                            float connLayerStudThicknessSecondary = connLayer.MaterialThickness;

                            if (sheathingPropsInternalMaterialLayerCornerMethodIsButtCorner)
                            {
                                if (wallEnd == WallInputEnd.End)
                                {
                                    // If the primary sheet zone is automatic, the secondary stud overlaps should have an additional space allowed for the primary sheet zone
                                    if (autoSheetThickness > 0 && curLayer.IsPrimaryLayer && curLayer.LayerNumber == 1)
                                        connLayerStudThicknessSecondary -= autoSheetThickness;
                                    curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, startOrEnd * (-holdBackSum - connLayerStudThicknessSecondary));
                                }
                                else
                                {
                                    // Deal with stud thicknesses from wythes that don't match properly
                                    if (Properties.SecondaryMaterialLayerCount < connWall.Properties.SecondaryMaterialLayerCount)
                                        connLayerStudThicknessSecondary = connLayer.LayerNumber <= absLayer ? connLayer.MaterialThickness : 0;
                                    else if (connWall.Properties.SecondaryMaterialLayerCount < Properties.SecondaryMaterialLayerCount)
                                        connLayerStudThicknessSecondary = curLayer.LayerNumber <= absConnLayer ? connLayer.MaterialThickness : 0;

                                    // If the primary sheet zone is automatic, the secondary stud overlaps should have an additional space allowed for the primary sheet zone
                                    float autoSheetZoneThickness = 0.0f;
                                    if (autoSheetThickness > 0 && curLayer.IsPrimaryLayer && curLayer.LayerNumber == 1)
                                    {
                                        autoSheetZoneThickness = autoSheetThickness;
                                        // The stud thickness is zeroed here, so the holdBackSum
                                        // increment below adds nothing for this layer.
                                        connLayerStudThicknessSecondary = 0;
                                    }
                                    curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, startOrEnd * (-holdBackSum + autoSheetZoneThickness));
                                }
                            }
                            else
                            {
                                if (wallEnd == WallInputEnd.End)
                                {
                                    // If the primary sheet zone is automatic, the secondary stud overlaps should have an additional space allowed for the primary sheet zone
                                    float autoSheetZoneThickness = 0.0f;
                                    if (autoSheetThickness > 0 && curLayer.IsPrimaryLayer && curLayer.LayerNumber == 1)
                                    {
                                        autoSheetZoneThickness = autoSheetThickness;
                                        connLayerStudThicknessSecondary = 0;
                                    }
                                    curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, startOrEnd * (-holdBackSum + autoSheetZoneThickness));
                                }
                                else
                                {
                                    // Deal with stud thicknesses from wythes that don't match properly
                                    if (Properties.SecondaryMaterialLayerCount < connWall.Properties.SecondaryMaterialLayerCount)
                                        connLayerStudThicknessSecondary = connLayer.LayerNumber <= absLayer ? connLayer.MaterialThickness : 0;
                                    else if (connWall.Properties.SecondaryMaterialLayerCount < Properties.SecondaryMaterialLayerCount)
                                        connLayerStudThicknessSecondary = curLayer.LayerNumber <= absConnLayer ? connLayer.MaterialThickness : 0;

                                    // If the primary sheet zone is automatic, the secondary stud overlaps should have an additional space allowed for the primary sheet zone
                                    if (autoSheetThickness > 0 && curLayer.IsPrimaryLayer && curLayer.LayerNumber == 1)
                                        connLayerStudThicknessSecondary -= autoSheetThickness;
                                    curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, startOrEnd * (-holdBackSum - connLayerStudThicknessSecondary));
                                }
                            }

                            //update the segment in the Wall layers
                            Properties.MaterialLayersPropertiesList[i] = curLayer;

                            //Conditionally increment holdBackSum
                            if (connLayer.LayerNumber == absLayer)
                                holdBackSum += connLayerStudThicknessSecondary;
                            continue;       // the rest are irrelevant
                        }
                        else
                            break;          // break out of the j loop
                    }
                }
            }

            // The automatic sheet zone reads its extents from the material layers, so it is
            // refreshed after all offsets change.
            if (AutoSheetZone is SheetZone autoSheet)
                autoSheet.UpdateMaterialLayers();

            // Modified events need to fire on the connecting walls
            connWall.Parent.EntityChanged(connWall, EntityChangeType.UPDATE);
        }

        /// <summary>
        /// This determines proper placement of walls when walls meet at an offset angle (i.e. 120 Degree corners) - gets the midline of the wall ref lines and uses that
        /// if it does not cross the wall footprint - otherwise gets the line perpendicular to it at the end point of the wall line.
        /// </summary>
        /// <param name="connWall"></param>
        /// <param name="wallEnd"></param>
        /// <param name="connPrimary"></param>
        /// <param name="primary"></param>
        /// <returns></returns>
        public LineEq GetMiddleLineBetweenWalls(IWoodWall connWall, WallInputEnd wallEnd, bool connPrimary, bool primary)
        {
            LineEq connLine;
            if (connPrimary)
                connLine = connWall.PrimaryLine;
            else
                connLine = connWall.SecondaryLine;

            LineEq thisLine;
            if (primary)
                thisLine = this.PrimaryLine;
            else
                thisLine = this.SecondaryLine;

            LineSeg thisLineSeg;
            if (primary)
                thisLineSeg = this.PrimaryLineSegment;
            else
                thisLineSeg = this.SecondaryLineSegment;

            // Adding the coefficients of the two line equations gives a line through their
            // intersection that lies between them; it bisects the angle only when both equations
            // share the same normal scale.
            LineEq middleLine = new LineEq(connLine.A + thisLine.A, connLine.B + thisLine.B, connLine.C + thisLine.C);

            // Segment index 1 is the end point and index 0 the start point, matching
            // WallInputEnd.End and WallInputEnd.Start.
            FPoint basePoint = wallEnd == WallInputEnd.End ? thisLineSeg[1] : thisLineSeg[0];
            LineEq perpLine = middleLine.Perpendicular(basePoint);

            // The midline is kept only when it misses this wall's plan footprint entirely;
            // otherwise the perpendicular through this wall's end point is used, so the returned
            // line never cuts through the wall body.
            if (this.PlanPolygon.GetIntersectLineSegments(middleLine).Count == 0)
				return middleLine;
			else
				return perpLine;
        }

        /// <summary>
        /// Calculates a Stepped Butt overlap by modifying the layer structure's {lap lines}.
        /// </summary>
        /// <param name="wallEnd"></param>
        /// <param name="connWall"></param>
        /// <param name="primary"></param>
        private void CalcSteppedButt(WallInputEnd wallEnd, WoodWall connWall, bool primary)
        {
            if (null == connWall || null == connWall.ContainingJob)
                return;

            float runSum = -Properties.SheathingProps.ExternalCornerHoldback;
            float holdBackSum = -Properties.SheathingProps.InternalCornerHoldback;

            LineEq connectingWallLine;
            if (primary)
                connectingWallLine = connWall.PrimaryLine;
            else
                connectingWallLine = connWall.SecondaryLine;
            LineEq thisWallLine = this.PrimaryLine;

            LineEq linePrimaryMiddle = null;
            LineEq maxOutExternalCornerMiddle = null;
            // Angled corners use midline intersections in place of the fixed holdbacks, so both
            // sums start at zero and grow by layer thickness only.
            if (!thisWallLine.IsPerpendicular(connectingWallLine, Units.ToleranceDistance))
            {
                linePrimaryMiddle = this.GetMiddleLineBetweenWalls(connWall, wallEnd, primary, true);
                maxOutExternalCornerMiddle = this.GetMiddleLineBetweenWalls(connWall, wallEnd, primary, false);

                // There is a special Machine case where we use the custom middle lines of wall for the holdbacks instead, so prime those to zero
                runSum = 0;
                holdBackSum = 0;
            }

            List<MaterialLayerProperties> layers = Properties.MaterialLayersPropertiesList;
            List<MaterialLayerProperties> connLayers = connWall.Properties.MaterialLayersPropertiesList;
            MaterialLayerProperties curLastAdjustedLayer = null;

            //Loop through each and every material layer One by one
            for (int i = 0; i < layers.Count(); i++)
            {
                MaterialLayerProperties curLayer = layers[i];

                bool hasAdjusted = false;

                for (int j = 0; j < connLayers.Count(); j++)
                {
                    MaterialLayerProperties connLayer = connLayers[j];

                    //Primary Layer
                    if ((connLayer.IsPrimaryLayer == primary) && (curLayer.IsPrimaryLayer) && (connLayer.LayerNumber == curLayer.LayerNumber))
                    {
                        if (linePrimaryMiddle != null)
                        {
                            if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.MaxOutSquaredUpZips
                                || Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.ShortPlusButtCorner)
                            {
                                // With MaxOutSquaredUpZips or ShortPlusButtCorner the thickness is
                                // added before the offset is measured, so the current layer's
                                // outer face meets the midline. With other methods it is added
                                // afterwards (below), so the inner face meets it.
                                runSum += curLayer.MaterialThickness;
                            }

                            // The offset is the distance along the shifted face from the projected
                            // wall end point to where that face crosses the middle line. It is
                            // always negative, which shortens the layer.
                            LineEq lineConnectionOutsideAdjusted = this.PrimaryLine.ParallelDis(runSum);
                            FPoint intersection = lineConnectionOutsideAdjusted.Intersect(linePrimaryMiddle);
                            FPoint endPoint = wallEnd == WallInputEnd.End ? this.PrimaryLineSegment[1] : this.PrimaryLineSegment[0];
                            float adjustAmount = -Math.Abs(lineConnectionOutsideAdjusted.Project(endPoint).Distance(intersection));
                            // In the angled branches the end offset is set whichever wallEnd is
                            // given.
                            curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, adjustAmount);

                            if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.MaxOutSquaredUpZips
                                && Properties.SheathingProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.ShortPlusButtCorner)
                            {
                                runSum += curLayer.MaterialThickness;
                            }

                            layers[i] = curLayer;
                        }
                        else
                        {
                            if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.MaxOutSquaredUpZips
                                || Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.ShortPlusButtCorner)
                            {
                                // For square corners, runSum goes down by the connecting layer
                                // thickness. The method decides whether that happens before or
                                // after the offset is applied.
                                runSum -= connLayer.MaterialThickness;
                            }

                            if (wallEnd == WallInputEnd.End)
                                curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, runSum);
                            else
                                curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, runSum);

                            if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.MaxOutSquaredUpZips
                                && Properties.SheathingProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.ShortPlusButtCorner)
                            {
                                runSum -= connLayer.MaterialThickness;
                            }

                            layers[i] = curLayer;
                            hasAdjusted = true;
                            curLastAdjustedLayer = curLayer;
                            // Once a layer is matched, the inner loop stops, so one connecting
                            // layer sets each layer of this wall.
                            break;
                        }
                    }
                    //Secondary Layer
                    else if ((connLayer.IsPrimaryLayer != primary) && (!curLayer.IsPrimaryLayer) && (connLayer.LayerNumber == curLayer.LayerNumber))
                    {
                        if (maxOutExternalCornerMiddle != null)
                        {
                            if (Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.MaxOutToSecondaryFace)
                            {
                                holdBackSum += curLayer.MaterialThickness;
                            }

                            // The secondary face is shifted by -holdBackSum, the opposite sign to
                            // the primary face shift.
                            LineEq adjustedInternalLine = this.SecondaryLine.ParallelDis(-holdBackSum);
                            FPoint intersection = adjustedInternalLine.Intersect(maxOutExternalCornerMiddle);
                            FPoint endPoint = wallEnd == WallInputEnd.End ? this.SecondaryLineSegment[1] : this.SecondaryLineSegment[0];
                            float adjustAmount = -Math.Abs(adjustedInternalLine.Project(endPoint).Distance(intersection));
                            curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, adjustAmount);

                            layers[i] = curLayer;

                            if (Properties.SheathingProps.InternalMaterialLayerCornerMethod != InternalCornerMaterialLayerMethod.MaxOutToSecondaryFace)
                            {
                                holdBackSum += curLayer.MaterialThickness;
                            }
                        }
                        else
                        {
                            hasAdjusted = true;
                            if (Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.MaxOutToSecondaryFace)
                            {
                                holdBackSum -= connLayer.MaterialThickness;
                            }

                            if (wallEnd == WallInputEnd.End)
                                curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, holdBackSum);
                            else
                                curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, holdBackSum);

                            layers[i] = curLayer;
                            curLastAdjustedLayer = curLayer;

                            // MaxOutToSecondaryFace has already taken off the thickness before the
                            // offset, so it leaves here to avoid taking it off twice.
                            if (Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.MaxOutToSecondaryFace)
                                break;          // MaxOutToSecondaryFace only hoses the zips to the material layer zone

                            holdBackSum -= connLayer.MaterialThickness;
                            break;
                        }
                    }
                }

                // A layer with no matching connecting layer copies the offset of the last layer
                // that was adjusted, so extra layers stay in line with the deepest matched one.
                // Layers before the first match keep their existing offsets.
                if (!hasAdjusted && curLastAdjustedLayer != null)
                {
                    if (wallEnd == WallInputEnd.End)
                        curLayer = MaterialLayerProperties.New_EndOverlapOffset(curLayer, curLastAdjustedLayer.EndOverlapOffset);
                    else
                        curLayer = MaterialLayerProperties.New_StartOverlapOffset(curLayer, curLastAdjustedLayer.StartOverlapOffset);

                    layers[i] = curLayer;
                }
            }

            (AutoSheetZone as SheetZone)?.UpdateMaterialLayers();

            // Modified events need to fire on the connecting walls
            connWall.Parent.EntityChanged(connWall, EntityChangeType.UPDATE);
        }

        /// <summary>
        /// Distance from this wall's primary line end point to the intersection of the two walls' reference lines.
        /// </summary>
        private float CalcSheathingExternalCornerHoldback(WoodWall connectingWall, WallInputEnd wallEnd)
        {
            float distance = 0;

            var fPoint = wallEnd == WallInputEnd.Start ? PrimaryFabricatedLineSegment.StartPoint : PrimaryFabricatedLineSegment.EndPoint;
            // This is the refline intersection, not the primary-line intersection. It returns 0
            // when the lines are parallel and no point is found.
            FPoint FPoint = this.RefLine.Intersect(connectingWall.RefLine);

            if (fPoint != null && FPoint != null)
            {
                distance = fPoint.Distance(FPoint);
            }

            return distance;
        }

        /// <summary>
        /// Takes the corner point (this wall's primary line end point), and calculates the distance along the sheather line
        /// from the parameter line to the intersect of the line perpendicular to the primary line of the wall at the corner point.
        /// This is used for determining whether the sheather is able to miter and run properly, or must create an additional member.
        /// </summary>
        /// <param name="connWallLine"> - The line we are using to recall </param>
        /// <param name="wallEnd"></param>
        /// <returns></returns>
        private float CalcSheathingCornerToLineHoldback(LineEq connWallLine, WallInputEnd wallEnd)
        {
            float distance = 0;

            if (AutoSheetZone != null && connWallLine != null)
            {
                // The outer segment of the automatic sheet zone is turned into an infinite line,
                // so both intersections may fall outside the drawn sheet.
                LineEq sheeather = new LineEq(AutoSheetZone.PlanOuterSegment);
                sheeather.Intersect(connWallLine, out FPoint sheatherToConnect);

                var fPoint = wallEnd == WallInputEnd.Start ? PrimaryFabricatedLineSegment.StartPoint : PrimaryFabricatedLineSegment.EndPoint;
                LineEq primaryLine = new LineEq(PrimaryFabricatedLineSegment);
                LineEq perpLine = new LineEq(primaryLine.Perpendicular(fPoint));

                sheeather.Intersect(perpLine, out FPoint perpToSheather);

                // Either intersection is null when the lines are parallel; the result then stays
                // 0.
                if (sheatherToConnect != null && perpToSheather != null)
                {
                    distance = sheatherToConnect.Distance(perpToSheather);
                }
            }

            return distance;
        }
        #endregion
        #region Helpful Sheathing Properties

        /// <summary>
        /// This adds the thickness of all material layers that fall on the primary side.
        /// If there are none (or they have no thickness), it uses the greatest offset plus thickness of the non-rebated sheet zones.
        /// </summary>
        /// <returns>The total collective thickness of all material layers.</returns>
        public float TotalSheetZoneThickness
        {
            get
            {
                float thickness = 0;
                foreach (IMaterialLayer ml in InternalEntities.Filter<IMaterialLayer>(false))
                {
                    if (ml.IsPrimaryLayer)
                        thickness += ml.MaterialThickness;
                }

                // The sheet-zone fallback runs only when the primary layers sum to exactly zero.
                // Rebated zones are skipped, and the deepest offset plus thickness is taken, not a
                // sum.
                if (thickness == 0)
                {
                    foreach (ISheetZone sz in this.GetAllEntitiesOfType(typeof(ISheetZone), false))
                    {
                        if (!sz.Properties.IsZoneRebated)
                        {
                            // For example, zones at offset 0 with thickness 12 and at offset 12
                            // with thickness 9 give 21.
                            thickness = Math.Max(thickness, sz.Offset + sz.Properties.SheetZoneThickness);
                        }
                    }
                }

                return thickness;
            }
        }

        /// <summary>
        /// Returns the outer line of the automatic sheet zone, or the primary line if there is no automatic sheet zone.
        /// </summary>
        private LineEq AutoSheathingLine
        {
            get
            {
                LineEq lineEq;
                ISheetZone sheet = AutoSheetZone;
                if (sheet != null)
                    lineEq = new LineEq(sheet.PlanOuterSegment);
                else
                    lineEq = PrimaryLine;
                // Callers get the primary line when there is no automatic sheet zone, so a line is
                // always returned.
                return lineEq;
            }
        }

        /// <summary>
        /// Returns a list of line segments for all sheet zones on the primary side.
        /// </summary>
        private LineSegArray PrimarySheetZoneSegments
        {
            get
            {
                LineSegArray segArray = new LineSegArray();
                foreach (ISheetZone sheet in this.Entities.Filter(false, typeof(ISheetZone)))
                {
                    // Only primary-side zones are added; the SheetZoneSegments property below
                    // includes both sides.
                    if (IsPrimarySideSheetZone(sheet))
                        segArray.Add(GetSheetZoneSegments(sheet));
                }

                return segArray;
            }
        }

        /// <summary>
        /// Returns a list of line segments for all sheet zones on either side.
        /// </summary>
        private LineSegArray SheetZoneSegments
        {
            get
            {
                LineSegArray segArray = new LineSegArray();
                foreach (ISheetZone sheet in this.Entities.Filter(false, typeof(ISheetZone)))
                {
                    segArray.Add(GetSheetZoneSegments(sheet));
                }

                return segArray;
            }
        }

        #endregion
        #region Sheathing Corner Overrides

        #region External Corners
        /// <summary>
        /// [Depricated]
        /// Decides whether or not the 'wallEnd' side of this wall forms a corner with 'connWall'.  A corner being defined as
        /// a perpendicular connection to the primary-primary side (or secondary-secondary if the stud layout is 'Secondary')
        /// alongside being farther away from the outside of core than the line plotted from primary-primary(or secondary-secondary).
        /// </summary>
        /// <param name="thisWallEnd"></param>
        /// <param name="connWall"></param>
        /// <returns></returns>
        private bool IsExternalSheathingCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            if (StudLayout == CommonStudProperties.StudLayout.Secondary)
                return IsExternalSheathingCorner_Secondary(thisWallEnd, connWall);
            return IsExternalSheathingCorner_Primary(thisWallEnd, connWall);
        }

        private bool IsExternalSheathingCorner_Primary(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (PrimarySidesFormCorner(thisWallEnd, connWall))
            {
                // Subtracting the end value from 1 picks the opposite endpoint of the segment from
                // thisWallEnd.
                FPoint connectingPoint = this.PrimaryLineSegment[1 - (int)thisWallEnd];               // the point where the primaries intersect
                // The corner is external when the connecting point is closer to the connecting
                // wall's secondary line than to its primary line.
                if (connWall.SecondaryLine.DistanceSq(connectingPoint) < connWall.PrimaryLine.DistanceSq(connectingPoint))
                    isCorner = true;
            }

            return isCorner;
        }

        private bool IsExternalSheathingCorner_Secondary(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (SecondarySidesFormCorner(thisWallEnd, connWall))
            {
                FPoint connectingPoint = this.SecondaryLineSegment[1 - (int)thisWallEnd];             // the point where the secondaries intersect
                if (connWall.PrimaryLine.DistanceSq(connectingPoint) < connWall.SecondaryLine.DistanceSq(connectingPoint))
                    isCorner = true;
            }

            return isCorner;
        }

        #endregion
        #region Perpendicular
        /// <summary>
        /// [Depricated]
        /// Decides whether or not the wall end forms a perpendicular butt corner with the primary-primary side (or secondary-secondary if the stud layout is 'Secondary') of the connecting wall.
        /// A perpendicular butt corner is one where the elevation of the primary-primary line of the adjacent wall is perpendicular to the elevation of the
        /// primary-primary line (or secondary-secondary) of this wall at this wall end.
        /// Note that the corner can be an "internal" or "external" corner - the two options supported in 2010.
        /// </summary>
        /// <param name="thisWallEnd">Which end from our point of view.</param>
        /// <param name="connWall">The wall to determine the corner with.</param>
        /// <returns>Whether we have a perpendicular butt corner.</returns>
        private bool IsPerpendicularSheathingCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (StudLayout == CommonStudProperties.StudLayout.Secondary)
            {
                if (SecondarySidesFormCorner(thisWallEnd, connWall))
                {
                    // Only the reference lines are tested for perpendicularity; the face lines are
                    // not.
                    isCorner = RefLine.IsPerpendicular(connWall.RefLine);    // elevation geometry must be perpendicular
                }
            }
            else
            {
                if (PrimarySidesFormCorner(thisWallEnd, connWall))
                {
                    isCorner = RefLine.IsPerpendicular(connWall.RefLine);    // elevation geometry must be perpendicular
                }
            }

            return isCorner;
        }
        #endregion
        #region Internal Corners
        /// <summary>
        /// [Depricated]
        /// Decides whether or not the 'wallEnd' side of this wall forms a corner with 'connWall'.  A corner being defined as
        /// a perpendicular connection to the primary-primary side (or secondary-secondary if the stud layout is 'Secondary') alongside being closer to the primary-primary(or secondary-secondary) 
        /// line than the outside of core line is.
        /// </summary>
        /// <param name="thisWallEnd"></param>
        /// <param name="connWall"></param>
        /// <returns></returns>
        private bool IsInternalSheathingCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            if (StudLayout == CommonStudProperties.StudLayout.Secondary)
                return IsInternalSheathingCorner_Secondary(thisWallEnd, connWall);
            return IsInternalSheathingCorner_Primary(thisWallEnd, connWall);
        }

        private bool IsInternalSheathingCorner_Primary(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (PrimarySidesFormCorner(thisWallEnd, connWall))
            {
                FPoint connectingPoint = this.PrimaryLineSegment[1 - (int)thisWallEnd];               // the point where the primaries intersect
                // This is the reverse of the external test: the point lies closer to the
                // connecting wall's primary line.
                if (connWall.SecondaryLine.DistanceSq(connectingPoint) > connWall.PrimaryLine.DistanceSq(connectingPoint))
                    isCorner = true;
            }

            return isCorner;
        }

        private bool IsInternalSheathingCorner_Secondary(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (SecondarySidesFormCorner(thisWallEnd, connWall))
            {
                FPoint connectingPoint = this.SecondaryLineSegment[1 - (int)thisWallEnd];             // the point where the secondaries intersect
                if (connWall.PrimaryLine.DistanceSq(connectingPoint) > connWall.SecondaryLine.DistanceSq(connectingPoint))
                    isCorner = true;
            }

            return isCorner;
        }
        #endregion
        #region InternalTee
        /// <summary>
        /// [Depricated]
        /// Determines if a Tee making wall has InternalTee sheathing corners.
        /// It does this work by determining whether the primary-primary side (as opposed to secondary-secondary) of
        /// this wall and the connecting wall form a corner - using {@link #PrimarySidesFormTeeCorner}.  If there is
        /// a tee corner, it will be one that is formed by the far side of the tee's primary-primary sheathing layer being external
        /// to the connecting wall's primay-primary lined material layer zones array.  In other words:
        /// If the connecting wall's primary side has any material layers that lie entirely external or on the tee's primary-primary
        /// (or secondary-secondary if the StudLayout is Secondary) side's sheathing "inner surface", then InternalTee corners are made.
        /// </summary>
        /// <param name="thisWallEnd">The end of this wall that we're considering for the corner.  Needed for proper offset from core.</param>
        /// <param name="connWall">The connecting wall.</param>
        /// <returns>True if the corner is an InternalTee.</returns>
        private bool IsInternalTeeSheathingCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;
            if (PrimarySidesFormTeeCorner(connWall))
            {
                FPoint fPoint = this.PrimaryLineSegment[1 - (int)thisWallEnd];               // the point where the primaries intersect
                // Any sheet zone on the connecting wall that butts this wall at either end makes
                // the result true; the loop does not stop at the first hit.
                if (connWall.SecondaryLine.DistanceSq(fPoint) > connWall.PrimaryLine.DistanceSq(fPoint))
                {
                    // Do the ends of any of the sheet zones on the connecting wall fall exactly on ours?
                    foreach (IEntity ent in connWall.Entities.Filter(false, typeof(ISheetZone)))
                    {
                        LineSeg linesg = ((ISheetZone)ent).PlanOuterSegment;
                        if (connWall.IsButtingWallAtEnd(this, linesg, WallInputEnd.Start) || connWall.IsButtingWallAtEnd(this, linesg, WallInputEnd.End))
                            isCorner = true;
                    }
                }
            }

            return isCorner;
        }

        /// <summary>
        /// Determines if a primary-primary tee corner is formed between this wall and the connecting wall.  This boolean is not valid
        /// unless the caller checks to see if this wall has a corner at teh appropriate connecting end (or anywhere for that matter).
        ///
        /// The criteria for a tee corner is that the primary-primary lines of this wall and the connecting wall intersect, that
        /// this wall is not connected to either end of the connecting wall, and that the connection point falls on the connecting wall's primary line segment.
        /// </summary>
        /// <param name="connWall">The Wall that is to receive the tee corner or is giving out the tee corner.</param>
        /// <returns>True if we have a primary-primary tee corner.</returns>
        private bool PrimarySidesFormTeeCorner(WoodWall connWall)
        {
            bool isCorner = false;
            if (PrimaryLine.Intersect(connWall.PrimaryLine, out FPoint thisConnectPt))
            {
                // The larger of the two sheathing thicknesses plus tolerance is allowed, so a
                // point just past the segment end still counts.
                float minimumRefDistance = Math.Max(SheathingThickness, connWall.SheathingThickness) + Units.ToleranceDistance;
                bool connectionIsEnd = true;
                // A connection at either end of the connecting wall is a corner, not a tee, so
                // this returns false for it.
                if (!((connWall.GetConnectingWall(WallInputEnd.Start) == this) || (connWall.GetConnectingWall(WallInputEnd.End) == this)))
                    connectionIsEnd = false;
                if (!connectionIsEnd && connWall.PrimaryLineSegment.PointOn(thisConnectPt, minimumRefDistance))
                    isCorner = true;
            }

            return isCorner;
        }

        #endregion
        #endregion
        #region Helper Methods

        private bool PrimarySidesFormCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool isCorner = false;

            if (PrimaryLine.Intersect(connWall.PrimaryLine, out FPoint connectionPoint))
            {
                // Does this primary connection point fall on either corner tip?
                // That is, both walls' primary sheathing extended lines intersect within the envelope, not at the envelope.
                // Also, does the far side of the connecting sheathing layer (with respect to this intersection)
                // form a corner with the LineSeg representing the primary side of this wall?
                // Keep the qualification simple, the line segments are not really perpendicular
                // to the primary line, they might approach the core before intersecting.
                // Unzipping two walls at the same time complicates the determination of corner type.
                float minimumRefDistance = (float)(SheathingThickness / Math.Sin(PrimaryLine.Angle(connWall.PrimaryLine))) + Units.ToleranceDistance;

                //Determine at which wall end the connecting wall is connected.
                bool connectionIsEnd = true;
                WallInputEnd connectWallEnd = WallInputEnd.End;
                // The comparison is against this wall as IWall. A wall that connects at neither
                // end sets connectionIsEnd false, and no corner is reported.
                if (connWall.GetConnectingWall(WallInputEnd.Start) == (IWall)this)
                {
                    connectionIsEnd = true;
                    connectWallEnd = WallInputEnd.Start;
                }
                else if (connWall.GetConnectingWall(WallInputEnd.End) != (IWall)this)
                {
                    connectionIsEnd = false;        // we don't want ref line or core stuff at connections not at the ends
                }

                //Determine whether the connection point is one of the "ends' of this wall or the connecting wall.
                if (connectionIsEnd)
                {
                    // The intersection must lie within the tolerance of this wall's given end or
                    // of the connecting wall's matching end.
                    if (connectionPoint.Equal(PrimaryLineSegment[(int)thisWallEnd], minimumRefDistance) || connectionPoint.Equal(connWall.PrimaryLineSegment[(int)connectWallEnd], minimumRefDistance))
                    {
                        isCorner = true;
                    }
                }
            }

            return isCorner;
        }
        #endregion
    }
}
