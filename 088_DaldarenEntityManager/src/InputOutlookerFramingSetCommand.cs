/*
 * Runs an interactive, repeating command that places an outlooker framing set from mouse picks in
 * the XZ view. The property grid is shown first, and the set type decides the first pick: a
 * vertical plane's base line for a cantilevered set, otherwise a plane's overhang line. Hover
 * callbacks registered with the highlight manager find candidate segments and store them in the
 * fields as they go. A left click runs the same callback again at the click point to accept the
 * pick, or moves to an Invalid state that re-prompts. After a back-span support is picked, the
 * Done step builds an OutlookerFraming on that support's level, fabricates it, clears highlights
 * and loops back to the first pick.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    class InputOutlookerFramingSetCommand : BaseCommand
    {
        /// <summary>
        /// Current step; MouseButton, the Try methods, grid results, Abort and Backspace change it
        /// between calls to GetNextCommandStep.
        /// </summary>
        private InputState inputState;
        /// <summary>
        /// Chosen overhang or gable base-line segment. The first-pick hover callbacks overwrite it
        /// whenever they find a segment, and it stays fixed once the back-span step ends that
        /// highlighting.
        /// </summary>
        private EntitySegment planeSegment;
        /// <summary>
        /// Segments from the ends of planeSegment to the back-span edge; they are computed together
        /// with backSpanSupport during the back-span pick.
        /// </summary>
        private LineSeg startSeg;
        private LineSeg endSeg;
        /// <summary>
        /// Support chosen in the back-span pick; the back-span hover callback also sets it whenever
        /// it finds one.
        /// </summary>
        private IBackspanSupport backSpanSupport;

        private OutlookerFramingProperties inputFramingProps;

        private IInteractiveSelectionManager interactiveSelectionManager;

        private enum InputState
        {
            Done,
            ShowProperties,
            SelectOverhang,
            InvalidOverhang,
            SelectBackspan,
            InvalidBackspan,
            SelectGablePlane,
            InvalidGablePlane
        }

        #region Properties

        /// <summary>
        /// Built on first read from the job's defaults. It then receives new design material
        /// selections for the verge sprocket overhang and span members, plus a new parapet material
        /// set made from the job's geometric-line truss materials. Abort nulls the field, so the
        /// next read rebuilds these defaults.
        /// </summary>
        OutlookerFramingProperties InputFramingProps
        {
            get
            {
                if (inputFramingProps == null)
                {
                    inputFramingProps = JobPortal.Job.CreatePropertiesType<DisplayOutlookerFramingProperties>().GetBaseProperties() as OutlookerFramingProperties;

                    TrussMaterialSelectionProperties trussMaterialSelectionProps = TrussUtilities.GetTrussMaterialSelectionProperties(JobPortal.Job);
                    TrussTypeMaterialProperties trussTypeMaterialProperties =
                                    trussMaterialSelectionProps.GetSimilarMaterialProperties(TrussMaterialTypes.VergeSprocket);
                    Daldaren.Materials.MaterialSelectionBase vergeOverhangMaterial = trussTypeMaterialProperties.GetSelectedMaterialForMemberType(TrussMemberTypes.VergeSprocketOverhang.ToEntityTypeMember());
                    Daldaren.Materials.MaterialSelectionBase vergeSpanMaterial = trussTypeMaterialProperties.GetSelectedMaterialForMemberType(TrussMemberTypes.VergeSprocketSpan.ToEntityTypeMember());
                    inputFramingProps.VergeOverhangMaterial =
                        Daldaren.Materials.DesignMaterialSelection.NewInstance(vergeOverhangMaterial.ApplicationCategory, vergeOverhangMaterial as Daldaren.Materials.DesignMaterialSelection); ;
                    inputFramingProps.VergeSpanMaterial =
                        Daldaren.Materials.DesignMaterialSelection.NewInstance(vergeSpanMaterial.ApplicationCategory, vergeSpanMaterial as Daldaren.Materials.DesignMaterialSelection);

                    TrussTypeMaterialProperties parapetMaterialProperties =
                        trussMaterialSelectionProps.GetSimilarMaterialProperties(TrussMaterialTypes.kGeometricLines);

                    inputFramingProps.ParapetMaterialProperties =
                        Daldaren.Shared.DisplayProperties.TrussTypeMaterialProperties.NewInstance(parapetMaterialProperties);
                }

                return inputFramingProps;
            }
            set
            {
                inputFramingProps = value;
            }
        }

        /// <summary>
        /// Returns the selection manager through its highlight interface, so both names act on the
        /// same object.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager
        {
            get
            {
                return interactiveSelectionManager;
            }
        }


        #endregion

        public InputOutlookerFramingSetCommand(int cmdID, IJobPortalEx theJobPortal, IInteractiveSelectionManager selectionManager)
            : base(cmdID, theJobPortal)
        {
            interactiveSelectionManager = selectionManager;
        }

        public override bool StartCommand(ViewType viewType)
        {
            inputState = InputState.ShowProperties;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep cmd = new CommandStep();
            switch (inputState)
            {
                case InputState.ShowProperties: // show properties grid.
                    {
                        DisplayOutlookerFramingProperties propMgr = new DisplayOutlookerFramingProperties(InputFramingProps);
                        propMgr.IsInInputMode = true;
                        cmd.ModelessGridStyle = new PropertyGridSingleObjectStyle(propMgr.DisplayPropertyTypeName, propMgr);
                        // The set type shown in the grid chooses the first pick: a gable plane for
                        // cantilevered sets, an overhang otherwise.
                        inputState = (propMgr.ContainedProperties.Type == OutlookerSetType.Cantilevered) ? InputState.SelectGablePlane : InputState.SelectOverhang;
                        cmd.CycleCommand = true;
                        cmd.ValuesSet = true;
                    }
                    break;
                case InputState.SelectGablePlane:
                    {
                        // Starts hover highlighting that offers only segments on vertical planes;
                        // the callback also records each found segment in planeSegment.
                        interactiveHighlightManager.BeginAutoLineHighlights(new GetHightlightSegment(GetGablePlaneHighlightSegment));
                        planeSegment = null;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_5);
                    }
                    break;
                // Reached after a rejected click. Shows the error prompt and returns to
                // SelectGablePlane without starting hover highlighting again.
                case InputState.InvalidGablePlane:
                    {
                        planeSegment = null;
                        inputState = InputState.SelectGablePlane;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_6);
                    }
                    break;
                case InputState.SelectOverhang:
                    {
                        interactiveHighlightManager.BeginAutoLineHighlights(new GetHightlightSegment(GetOverhangHighlightSegment));
                        planeSegment = null;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_1);
                    }
                    break;
                case InputState.InvalidOverhang:
                    {
                        planeSegment = null;
                        inputState = InputState.SelectOverhang;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_2);
                    }
                    break;
                case InputState.SelectBackspan:
                    {
                        // The first-pick hover callback is ended here so it no longer overwrites
                        // planeSegment. The back-span callback that starts next reads
                        // planeSegment.
                        interactiveHighlightManager.EndAutoLineHighlights();
                        interactiveHighlightManager.BeginAutoLineHighlights(new GetHightlightSegment(GetBackspanHighlightSegment));
                        backSpanSupport = null;
                        startSeg = null;
                        endSeg = null;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_3);
                    }
                    break;
                // Clears whatever the back-span hover last stored, then shows the error prompt and
                // returns to SelectBackspan.
                case InputState.InvalidBackspan:
                    {
                        backSpanSupport = null;
                        startSeg = null;
                        endSeg = null;
                        inputState = InputState.SelectBackspan;
                        cmd.Prompt = Strings.Text(Strings.ID.kOutlookerFramingInput_4);
                    }
                    break;
                case InputState.Done:
                    interactiveHighlightManager.EndAutoLineHighlights();
                    // All four picked values are required. Abort nulls three of them, so reaching
                    // Done through an abort builds nothing.
                    if (CheckForComplete())
                    {
                        OutlookerFraming outlookerFraming = new OutlookerFraming(InputFramingProps, backSpanSupport, planeSegment, startSeg, endSeg);
                        backSpanSupport.ContainingLevel.AddEntity(outlookerFraming);
                        OutlookerFabricator fabricator = new OutlookerFabricator(outlookerFraming, JobPortal);
                        fabricator.Fabricate(false, false);
                    }

                    interactiveSelectionManager.RemoveAllHighlights();
                    cmd.CommandCurrentStatus = CommandStep.CommandStatus.Cycle;
                    // The next prompt comes on the following step. The first pick is chosen again
                    // from the current set type, and the properties are kept for the next set.
                    inputState = (InputFramingProps.Type == OutlookerSetType.Cantilevered) ? InputState.SelectGablePlane : InputState.SelectOverhang;
                    cmd.CycleCommand = true;
                    cmd.ValuesSet = true;
                    break;
            }
            return cmd;
        }

        /// <summary>
        /// When the set type in the grid changes, the state goes back to ShowProperties so the grid
        /// is rebuilt and the first pick matches the new type. In every case a new
        /// OutlookerFramingProperties built from the grid's properties replaces the current one.
        /// </summary>
        public override  bool CommandStepUserResults(Daldaren.Shared.CommandStep step)
        {
            OutlookerFramingProperties framingProps = step.ModelessGridStyle.Properties.GetBaseProperties() as OutlookerFramingProperties;
            if (framingProps != null)
            {
                if (framingProps.Type != InputFramingProps.Type)
                {
                    inputState = InputState.ShowProperties;
                    step.CycleCommand = true;
                    step.ValuesSet = true;
                }
                InputFramingProps = new OutlookerFramingProperties(framingProps);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to Done and clears the picked segments and the properties. backSpanSupport is left
        /// as it is, but CheckForComplete still fails because the segments are null.
        /// </summary>
        public override bool Abort()
        {
            inputState = InputState.Done;
            endSeg = null;
            planeSegment = null;
            startSeg = null;
            inputFramingProps = null;
            return true;
        }

        /// <summary>
        /// Only left-button presses in the XZ view are taken, and only while a pick is awaited. The
        /// click counts as handled even when the pick is rejected, because the Try method has
        /// already moved to the matching Invalid state.
        /// </summary>
        public override bool MouseButton(Daldaren.Shared.UserInput info)
        {
            if (info.LeftButtonDown && info.ViewType == ViewType.kXZ)
            {
                switch (inputState)
                {
                    case InputState.SelectGablePlane:
                        {
                            TrySelectGablePlane(info);
                            return true;
                        }
                    case InputState.SelectOverhang:
                        {
                            TrySelectOverhang(info);
                            return true;
                        }
                    case InputState.SelectBackspan:
                        {
                            TrySelectBackspan(info);
                            return true;
                        }
                }
            }
            return false;
        }

        public override bool InputEvent(Daldaren.Shared.UserInput info)
        {
            if (info.EventDetails == UserInput.InputEvent.Backspace)
                return GoBackOneStep();
            return false;
        }

        /// <summary>
        /// Serves as both the hover and the click test for the overhang pick. It accepts any
        /// segment GetOverhangLine returns and stores it in planeSegment; createEquation is always
        /// false.
        /// </summary>
        private bool GetOverhangHighlightSegment(
            UserInput info, out LineSeg highlightSeg, out bool createEquation)
        {
            bool found = false;
            highlightSeg = null;
            createEquation = false;

            IComplexPlane plane;
            EntitySegment foundSeg = GetOverhangLine(info, out plane);
            if (foundSeg != null)
            {
                planeSegment = foundSeg;
                highlightSeg = new LineSeg(foundSeg.Seg2D);
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Same as the overhang callback, but the hit plane must also be vertical. Only a
        /// qualifying segment is stored in planeSegment.
        /// </summary>
        private bool GetGablePlaneHighlightSegment(
            UserInput info, out LineSeg highlightSeg, out bool createEquation)
        {
            bool found = false;
            highlightSeg = null;
            createEquation = false;

            IComplexPlane plane;
            EntitySegment foundSeg = GetOverhangLine(info, out plane);
            if (foundSeg != null &&
                plane != null &&
                plane.IsVertical)
            {
                planeSegment = foundSeg;
                highlightSeg = new LineSeg(foundSeg.Seg2D);
                found = true;
            }
            return found;
        }

        /// <summary>
        /// The state is set to InvalidGablePlane before the test, so a miss needs no extra branch.
        /// On success a blue highlight of the segment is created on the current level, the job is
        /// marked changed, and the back-span pick follows.
        /// </summary>
        private bool TrySelectGablePlane(UserInput info)
        {
            inputState = InputState.InvalidGablePlane;

            LineSeg seg;
            bool createEq;
            bool found = GetGablePlaneHighlightSegment(info, out seg, out createEq);
            if (found)
            {
                interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, seg, HighlightID.BlueLine);
                JobPortal.Job.SetJobChanged();
                inputState = InputState.SelectBackspan;
            }
            return found;
        }

        /// <summary>
        /// Works like TrySelectGablePlane but uses the overhang test and sets InvalidOverhang on a
        /// miss.
        /// </summary>
        private bool TrySelectOverhang(UserInput info)
        {
            inputState = InputState.InvalidOverhang;

            LineSeg seg;
            bool createEq;
            bool found = GetOverhangHighlightSegment(info, out seg, out createEq);
            if (found)
            {
                interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, seg, HighlightID.BlueLine);
                JobPortal.Job.SetJobChanged();
                inputState = InputState.SelectBackspan;
            }
            return found;
        }

        /// <summary>
        /// Hit-tests every IComplexPlane in the job at the click point, filtering by base line for
        /// cantilevered sets and by overhang line otherwise; returns null when nothing qualifies.
        /// For a cantilevered set on a vertical plane whose base line was hit, it returns a new
        /// segment on that base line spanning the plane's cut polygon. In any other case it returns
        /// the hit segment only if that segment matches or overlaps one of the plane's geometric
        /// lines of type Overhang, or of type Fascia on a horizontal plane.
        /// </summary>
        private EntitySegment GetOverhangLine(UserInput info, out IComplexPlane plane)
        {
            EntitySegment line = null;
            plane = null;
            EntityCollection planes = JobPortal.Job.GetAllEntitiesOfType(typeof(IComplexPlane), true);
            if (planes.Count > 0)
            {
                bool isCantilevered = InputFramingProps.Type == Shared.DisplayProperties.OutlookerSetType.Cantilevered;
                Mask selectMask = isCantilevered ? 
                    Types.MaskDetail(FamilyType.Plane, LineID.BaseLine) : 
                    Types.MaskDetail(FamilyType.Plane, LineID.OverhangLine);

                HitTestDetail closest = planes.HitTestForClosest(
                    JobPortal,
                    info.Point,
                    selectMask);

                // plane is passed out as soon as the hit entity is known, before the segment
                // checks, so callers can test it even when no line is returned.
                plane = closest.Entity as IComplexPlane;
                if (plane != null && plane.CutPlanePoly != null && closest.ClosestEntitySegment != null)
                {
                    LineSeg3D localSeg = closest.ClosestEntitySegment.Seg3D;
                    if (localSeg != null)
                    {
                        if (isCantilevered && plane.IsVertical && (LineID)closest.ClosestEntitySegment.SelectedEntityDetail == LineID.BaseLine)
                        {
                            // At least two polygon points are needed, so that both a and b are set
                            // before the new segment is built from them.
                            if (plane.CutPlanePoly.Length > 1)
                            {
                                LineEq bottomLine = closest.ClosestEntitySegment.Eq2D;

                                FPoint a = null;
                                FPoint b = null;
                                // Keeps the two projected points farthest apart. Each new point
                                // outside a and b replaces the nearer of them. For example, with projections at
                                // 0, 4 and 10, the pair starts as a=0 and b=4. The point 10 is
                                // closer to b, so b becomes 10, giving 0 to 10.
                                foreach (Point3D pt in plane.CutPlanePoly)
                                {
                                    FPoint projectedPoint = bottomLine.Project(pt.Point2D());
                                    if (a == null)
                                    {
                                        a = projectedPoint;
                                    }
                                    else if (b == null)
                                    {
                                        b = projectedPoint;
                                    }
                                    else
                                    {
                                        float distA = a.DistanceSq(projectedPoint);
                                        float distB = b.DistanceSq(projectedPoint);
                                        float distAB = a.DistanceSq(b);
                                        if (!distA.IsGreaterThan(distAB, Units.ToleranceDistance) &&
                                            !distB.IsGreaterThan(distAB, Units.ToleranceDistance))
                                        {
                                            // The point lies between a and b, so the pair is kept.
                                        }
                                        else if (distA.IsGreaterThan(distB, Units.ToleranceDistance))
                                        {
                                            b = projectedPoint;
                                        }
                                        else
                                        {
                                            a = projectedPoint;
                                        }
                                    }
                                }
                                // Each end takes its Z from the hit 3D segment at that end's XY
                                // position.
                                line = EntitySegment.CreateAbsoluteEntitySegment(new LineSeg3D(
                                        new Point3D(a, closest.ClosestEntitySegment.Seg3D.GetZfromXY(a)),
                                        new Point3D(b, closest.ClosestEntitySegment.Seg3D.GetZfromXY(b))));

                            }
                        }
                        else
                        {
                            // The loop stops at the first qualifying geometric line and keeps the
                            // hit segment as the result.
                            foreach (TrussSetGeometricLine geoLine in plane.GeometricLines)
                            {
                                if (geoLine.Segment.IsEqualTo(localSeg) >= 0 ||
                                    geoLine.Segment.Overlap(localSeg, Units.ToleranceDistance))
                                {
                                    if ((geoLine.LineType == RoofLineType.Overhang) ||
                                         ((geoLine.LineType == RoofLineType.Fascia) && plane.IsHorizontal))
                                    {
                                        line = closest.ClosestEntitySegment;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return line;
        }

        /// <summary>
        /// Serves as both the hover and the click test for the back-span pick. It hit-tests the
        /// current level's IBackspanSupport entities with a halo of three times
        /// Units.TolInchToInternal and needs a support whose CanSupportOutlooker is true. On
        /// success it stores backSpanSupport, startSeg and endSeg and returns a highlight along the
        /// support's first edge. On failure it leaves those fields unchanged.
        /// </summary>
        private bool GetBackspanHighlightSegment(
            UserInput info, out LineSeg highlightSeg, out bool createEquation)
        {
            bool found = false;
            highlightSeg = null;
            createEquation = false;
            EntityCollection backspanSupports = JobPortal.Job.CurrentLevel.GetAllEntitiesOfType(typeof(IBackspanSupport), true);
            if (backspanSupports.Count > 0)
            {
                HitTestPreferences preferences = new HitTestPreferences();
                preferences.HaloTolerance = Units.TolInchToInternal * 3;
                HitTestDetail hitTest = backspanSupports.HitTestForClosestWithHalo(
                      JobPortal, info.Point, preferences);

                IBackspanSupport backLine = (hitTest != null) ? hitTest.Entity as IBackspanSupport : null;

                if ((backLine != null) && backLine.CanSupportOutlooker)
                {
                    // Each end of planeSegment is projected onto the support's first edge. For
                    // example, with planeSegment from (0,0) to (10,0) and the edge y = 5 under
                    // perpendicular projection, startSeg runs (0,0)-(0,5), endSeg runs
                    // (10,0)-(10,5) and the highlight runs (0,5)-(10,5).
                    if (InputFramingProps.Type == Shared.DisplayProperties.OutlookerSetType.Cantilevered)
                    {
                        LineEq edge = backLine.Edges[0];
                        FPoint s1 = edge.Project(planeSegment.Seg2D.StartPoint);
                        FPoint e1 = edge.Project(planeSegment.Seg2D.EndPoint);

                        backSpanSupport = backLine;
                        startSeg = new LineSeg(planeSegment.Seg2D.StartPoint, s1);
                        endSeg = new LineSeg(planeSegment.Seg2D.EndPoint, e1);
                        highlightSeg = new LineSeg(s1, e1);
                        found = true;
                    }
                    else // SetType != Cantilevered
                    {
                        // The support's top must be defined by the plane that owns planeSegment;
                        // the geometric lines that test returns are not used here.
                        IPlane gablePlane = (planeSegment != null) ? planeSegment.SelectedEntity as IPlane : null;
                        System.Collections.Generic.List<LineSeg> geoLines;
                        if ((gablePlane != null) && backLine.IsTopDefinedByPlane(gablePlane.PlaneEqn, out geoLines))
                        {
                            LineEq edge = backLine.Edges[0];
                            // This local startSeg hides the field. A null result rejects the
                            // support, and the fields are assigned only on success.
                            LineSeg startSeg = OutlookerUtil.CalculateStartSegment(planeSegment, edge);
                            if (startSeg != null)
                            {
                                backSpanSupport = backLine;
                                this.startSeg = startSeg;
                                endSeg = OutlookerUtil.CalculateEndSegment(planeSegment, edge, this.startSeg);
                                // The highlight joins the first point of each end segment.
                                highlightSeg = new LineSeg(this.startSeg[0], endSeg[0]);
                                found = true;
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Sets InvalidBackspan first and moves to Done only when a support is found at the click
        /// point; no highlight is created here.
        /// </summary>
        private bool TrySelectBackspan(UserInput info)
        {
            inputState = InputState.InvalidBackspan;

            LineSeg seg;
            bool createEq;
            bool found = GetBackspanHighlightSegment(info, out seg, out createEq);
            if (found)
            {
                inputState = InputState.Done;
            }
            return found;
        }

        /// <summary>
        /// All four values must be present; the picks set them only when they succeed.
        /// </summary>
        private bool CheckForComplete()
        {
            if ((planeSegment == null) || (backSpanSupport == null) || 
                (startSeg == null) || (endSeg == null))
                return false;
            return true;
        }

        /// <summary>
        /// Removes a blue highlight from the current level; a null segment is ignored.
        /// </summary>
        private void RemoveHightlight(LineSeg seg)
        {
            if (seg != null)
            {
                interactiveSelectionManager.RemoveHighlight(
                    JobPortal.Job.CurrentLevel, seg, HighlightID.BlueLine);
            }
        }

        /// <summary>
        /// Backspace while the back-span is awaited removes the blue highlight for planeSegment,
        /// clears it and returns to the first pick for the current set type. In other states it
        /// returns false.
        /// </summary>
        private bool GoBackOneStep()
        {
            if (inputState == InputState.SelectBackspan)
            {
                RemoveHightlight(planeSegment.Seg2D);
                planeSegment = null;
                inputState = (InputFramingProps.Type == Shared.DisplayProperties.OutlookerSetType.Cantilevered) ? InputState.SelectGablePlane : InputState.SelectOverhang;
                return true;
            }
            return false;
        }
    }
}
