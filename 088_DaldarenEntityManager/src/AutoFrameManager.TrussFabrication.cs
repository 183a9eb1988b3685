using LormeNix.Infrastructure.Entity;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Geometry;
using Daldaren.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static Daldaren.Entity.TrussEnd;
using static Daldaren.Shared.DisplayProperties.TrussProperties;
using static Daldaren.Shared.DisplayProperties.TrussSetupProperties;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    using TrussEndCut = Daldaren.Shared.DisplayProperties.TrussProperties.TrussEndCut; // the truss defaults' cuts (325 holds a member end cut of that name)
    public partial class AutoFrameManager : EntityManagerBase, ServiceInterfaces.IManageSimpleModify, ICanOverrideCommandState,
        IManageLabels, ServiceInterfaces.DependencyTracking.IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember,
        IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes,
        Shared.IManageEntitiesWithReportSorting, IAutoFrameManager, ServiceInterfaces.AddIn_Interfaces.SchemedCommands.IManageSchemedInputCommands,
        ServiceInterfaces.SettingsUpdate.IManagePropertiesChanged, ServiceInterfaces.SettingsUpdate.IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region properties

        /// <summary>
        /// Fabricate and Setup a truss with manual Lua parameters.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="recognizer">recognizer that contains the current roofscape</param>
        /// <param name="autoFrameEntity">the first apply to specify which trusses to rebuild</param>
        /// <param name="isFillGapsTemplate">true if this is a FillGapsTemplate entity</param>
        /// <param name="jobTrussProfileProperties"></param>
        /// <param name="rebuildTrusses">Optional list of trusses to rebuild.</param>
        /// <returns>The created truss, or null if it could not be created</returns>
        private ITruss FabricateTruss(FramingTemplateEntity entity, RoofscapeRecognizer recognizer, IAutoFrame autoFrameEntity, bool isFillGapsTemplate,
                      TrussAutoProfileProperties jobTrussProfileProperties, ArrayList rebuildTrusses, bool reversePlanes, out FramingRunData framingRun)
        {
            //Tracing to help print controls
            TRACE_LogExpression("First is Girder", entity.Properties.FirstIsGirderText, entity.Properties.FirstIsGirder, 1);
            TRACE_LogExpression("First Plies", entity.Properties.FirstPliesText, entity.Properties.FirstPlies, 1);
            if (entity.Properties.Repeater)
            {
                TRACE_LogExpression("First Offset", entity.Properties.FirstOffsetText, entity.Properties.FirstOffset, 1);
                TRACE_LogExpression("Include Last Truss", entity.Properties.IncludeLastTrussText, entity.Properties.IncludeLastTruss, 1);
                TRACE_LogExpression("Last is Girder", entity.Properties.LastIsGirderText, entity.Properties.LastIsGirder, 1);
            }

            var containerProps = new TrussCreationDataContainer();
            //Get the spacing if specified as "on center spacing"
            if (entity.Properties.Spacing == null)
            { //In this case -1 indicates that it was not specified
                // A negative width means "not set" and is replaced from design preferences just
                // below. A spacing given as a negative number is treated the same way.
                containerProps.BottomChordTributaryWidth = -1;
            }
            else
            {
                containerProps.BottomChordTributaryWidth = (float)Convert.ToDouble(entity.Properties.Spacing.Value);
            }
            if (containerProps.BottomChordTributaryWidth < 0)
            {
                //Create "Use design preferences value"
                var designPreferences =
                    (JobPortal.Job.CreatePropertiesType<DisplayDesignPreferencesProperties>().GetBaseProperties() as Shared.DisplayProperties.DesignPreferencesProperties);
                containerProps.BottomChordTributaryWidth = designPreferences.RoofBottomChordTributaryWidth;
            }
            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                ExpressionParser.TraceLog.AppendLine(
                    $"{FileWriter.Indent(1)}On Center Spacing : ");
                ExpressionParser.TraceLog.AppendLine(
                    $"{FileWriter.Indent(2)}<< {containerProps.BottomChordTributaryWidth.ToString() } >>");
                ExpressionParser.TraceLog.AppendLine(string.Empty);
            }

            //Always define the original reference line so it can be recalculated if needed
            containerProps.ReferenceSegment = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.ReferenceLine.Value);
            TRACE_LogExpression("Reference Line", entity.Properties.ReferenceLineText, entity.Properties.ReferenceLine, 1);
            //Always define the original left justification so it can be recalculated if needed
            //It is not the Horizontal Justification unless it is a horizontal run
            containerProps.Justification = FramingTemplateDynamicImage.GetTrussEdgeJustification(
                (JustificationType)entity.Properties.FirstJustification.Value, entity.Properties.JustificationReferencePoint,
                containerProps.ReferenceSegment);

            //Get the reference segment for the first instance in the material run
            var origrefseg1 = containerProps.ReferenceSegment;
            Vector3D offsetvect1 = null;
            if (entity.Properties.Repeater)
            {
                //Find the offset to the start line of the material run if specified and adjust the reference segment if needed.
                LineEq3D origsl = null;
                LineSeg3D orignewsl = null;
                LineEq3D origel = null;
                LineSeg3D orignewel = null;
                if (FramingTemplateDynamicImage.GetStartEndLines(ref origsl, ref origel, ref orignewsl, ref orignewel, entity.Properties))
                {
                    //Offset the first truss from the start line
                    var truss1offset = (float)Convert.ToDouble(entity.Properties.FirstOffset.Value);
                    // The end line is used only in plan: projecting the reference start onto it
                    // gives the vector from the reference line to the end of the run. That vector
                    // sets the run direction.
                    var nel = new LineEq(new FPoint(orignewel[0].X, orignewel[0].Y), new FPoint(orignewel[1].X, orignewel[1].Y));
                    // If the reference start already lies on the end line, this vector has zero
                    // length and the run has no direction for the offset.
                    var refptnewel = nel.Project(origrefseg1[0]);
                    var refvectnewel = new LineSeg(origrefseg1[0], refptnewel);
                    offsetvect1 = new Vector3D(new Point3D(refvectnewel[0].X, refvectnewel[0].Y, 0f), new Point3D(refvectnewel[1].X, refvectnewel[1].Y, 0));
                    // Extend appears to scale the vector by the given amount beyond its current
                    // length, so the result is FirstOffset long, pointing from the reference line
                    // toward the end line. For example, an 8 ft vector with a 2 ft offset gives
                    // Extend(-6), a 2 ft shift.
                    var offsetvect = offsetvect1.Extend(truss1offset - offsetvect1.Length());
                    //move reference segment truss1offset along the direction of truss placement.
                    origrefseg1 = new LineSeg(new FPoint(origrefseg1[0].X + offsetvect.A, origrefseg1[0].Y + offsetvect.B),
                        new FPoint(origrefseg1[1].X + offsetvect.A, origrefseg1[1].Y + offsetvect.B));
                    containerProps.ReferenceSegment = origrefseg1;
                    //Refresh the left justificaion to take into account the adjusted reference segment
                    containerProps.Justification = FramingTemplateDynamicImage.GetTrussEdgeJustification((JustificationType)entity.Properties.FirstJustification.Value,
                        entity.Properties.JustificationReferencePoint, containerProps.ReferenceSegment);

                    //Validate the container reference segment for overlapping trusses
                    float spacing = entity.Properties.Spacing == null ? 0f : (float)Convert.ToDouble(entity.Properties.Spacing.Value);
                    // Passing 0 when Spacing is not given makes any shift attempt stop after one
                    // step, because the shift distance is at once at least the spacing.
                    ValidateContainerReferenceSegment(entity, containerProps, offsetvect1, origsl.Line2D(), orignewel.Line2D(), spacing);
                }
            }

            //Check to see if the param lines are out of order, maybe because they couldn't be
            //calculated from existing entities. If so, return without creating the truss.
            if (containerProps.ReferenceSegment == null)
            {
                framingRun = null;
                return null;
            }
            //All clear, create the truss.

            //Save the reference line for logging feedback the user
            ExpressionParser.CurrentReferenceLine = new[]
            {
                new PointF(containerProps.ReferenceSegment[0].X, containerProps.ReferenceSegment[0].Y),
                new PointF(containerProps.ReferenceSegment[1].X, containerProps.ReferenceSegment[1].Y)
            };

            if (entity.Properties.TopChordAutoProfile == TopChordAutoProfile.JobProfileMethod)
            {
                containerProps.TopAutoProfile = jobTrussProfileProperties.TopProfileMethod;
            }
            else containerProps.TopAutoProfile = entity.Properties.TopChordAutoProfile;
            if (entity.Properties.BottomChordAutoProfile == BottomChordAutoProfile.JobProfileMethod)
            {
                containerProps.BottomAutoProfile = jobTrussProfileProperties.BottomProfileMethod;
            }
            else containerProps.BottomAutoProfile = entity.Properties.BottomChordAutoProfile;

            containerProps.Plies = GetPlies(entity.Properties.FirstPlies);
            containerProps.TopProfileIncludeNonIntersectedPlanes = entity.Properties.IncludeTopChordNonIntersectedPlanes;
            containerProps.BottomProfileIncludeNonIntersectedPlanes = entity.Properties.IncludeBottomChordNonIntersectedPlanes;
            containerProps.TwoEdgeDef = entity.Properties.TwoEdgeDefinition;

            if (entity.Properties.StartBottomChord != null)
            {
                containerProps.IsRafterEndLevel = entity.Properties.StartBottomChord.Value is IPlane;
            }
            else
            {
                containerProps.IsRafterEndLevel = false;
            }
            // The job setting is the default. The template expression overrides it only when it
            // evaluates to a bool; any other result keeps the job value.
            containerProps.RespectPiggyBackPlane = TrussJobProperties?.RespectPiggyBackPlane ?? false;
            if (entity.Properties.RespectPiggyBackPlaneExpression != null)
            {
                var result = entity.Properties.RespectPiggyBackPlaneExpression.Value;
                if (result is bool)
                    containerProps.RespectPiggyBackPlane = (bool)result;
            }
            // This must run before the end cuts and girder flags are set.
            // GetMaintainOverheadAtInternalCorners and CreateTruss read the top chord planes and
            // ends it fills.
            var usePlanes = SetupTCPlanesAndEnds(entity, recognizer, containerProps);
            if (containerProps.BottomAutoProfile == Shared.DisplayProperties.BottomChordAutoProfile.UsePlanes)
            {
                foreach (var planeEntity in entity.Properties.BottomChordPlaneList.ValueAsEnumerable())
                {
                    var plane = planeEntity as IComplexPlane;
                    if (plane != null)
                        containerProps.BottomChordsPlanes.Add(new TrussPlane(plane));
                }
                if (entity.Properties.TwoEdgeDefinition)
                {
                    foreach (var planeEntity in entity.Properties.AltBottomChordPlaneList.ValueAsEnumerable())
                    {
                        var plane = planeEntity as IComplexPlane;
                        if (plane != null)
                            containerProps.AltBottomChordsPlanes.Add(new TrussPlane(plane));
                    }
                }
            }
            containerProps.Type = entity.Properties.TrussType;
            containerProps.BCLeftEndCut = (TrussEndCut)entity.Properties.BCStartCut.Value;
            containerProps.BCRightEndCut = (TrussEndCut)entity.Properties.BCEndCut.Value;
            containerProps.TCLeftEndCut = (TrussEndCut)entity.Properties.TCStartCut.Value;
            containerProps.TCRightEndCut = (TrussEndCut)entity.Properties.TCEndCut.Value;

            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                if (entity.Properties.StartType == EndpointCalculationType.Constraints)
                {
                    if (!entity.Properties.IsRafter || entity.Properties.IsStacked)
                    {
                        TRACE_LogExpression("Start Bottom Chord Line", entity.Properties.StartBottomChordText, entity.Properties.StartBottomChord, 1);
                    }
                    else
                    {
                        TRACE_LogExpression("Start Bottom Chord Line (Entity is rafter or stacked)", entity.Properties.StartBottomChordText, entity.Properties.StartBottomChord, 1);
                    }
                    TRACE_LogExpression("Start Top Chord Line", entity.Properties.StartTopChordText, entity.Properties.StartTopChord, 1);
                }
                if (entity.Properties.EndType == EndpointCalculationType.Constraints)
                {
                    if (!entity.Properties.IsRafter || entity.Properties.IsStacked)
                    {
                        TRACE_LogExpression("End Bottom Chord Line", entity.Properties.EndBottomChordText, entity.Properties.EndBottomChord, 1);
                    }
                    else
                    {
                        TRACE_LogExpression("End Bottom Chord Line (Entity is rafter or stacked)", entity.Properties.EndBottomChordText, entity.Properties.EndBottomChord, 1);
                    }
                    TRACE_LogExpression("End Top Chord Line", entity.Properties.EndTopChordText, entity.Properties.EndTopChord, 1);
                }
            }

            // This cast assumes the expression evaluated to a bool; any other value throws
            // InvalidCastException.
            containerProps.IsGirder = (bool)entity.Properties.FirstIsGirder.Value;
            containerProps.ForceGirderFlag = (bool)entity.Properties.FirstForceGirderFlag.Value;
            containerProps.MaintainOverhangAtInternalCornersStart = GetMaintainOverheadAtInternalCorners(containerProps, entity, entity.Properties.ApplyMaintainOverhangAtInternalCornersStart, entity.Properties.StartType);
            containerProps.MaintainOverhangAtInternalCornersEnd = GetMaintainOverheadAtInternalCorners(containerProps, entity, entity.Properties.ApplyMaintainOverhangAtInternalCornersEnd, entity.Properties.EndType);
            containerProps.RafterType = entity.Properties.RafterType;
            if (entity.Properties.RafterType == RafterTypes.SplicedRafter)
            {
                // An empty splice location text gives a default LineSeg rather than evaluating the
                // expression.
                containerProps.SpliceLineSegment = string.IsNullOrEmpty(entity.Properties.RafterSpliceLocationText) ?
                    new LineSeg() : FramingTemplateDynamicImage.GetSpliceLocationSegment(entity.Properties.RafterSpliceLocation.Value);
            }
            containerProps.EntitiesAlreadyCreated = new EntityCollection();
            // The trusses this apply has already created are recorded, so the new truss is built
            // in relation to them.
            containerProps.EntitiesAlreadyCreated.Add(autoFrameEntity.InternalEntities);
            containerProps.IsTrimmed = true;
            containerProps.IsTrimmedToNonGirder = true;
            // When the expression is not a bool, trimming to girders stays on.
            containerProps.IsEndTrimmed = entity.Properties.EndRespectTrimToGirder.Value is bool ? (bool)entity.Properties.EndRespectTrimToGirder.Value : true;
            containerProps.IsStartTrimmed = entity.Properties.StartRespectTrimToGirder.Value is bool ? (bool)entity.Properties.StartRespectTrimToGirder.Value : true;

            //Save and restore the reference segment to keep the truss reference segment from being modified
            //by the last one on the run.
            var origrefseg = containerProps.ReferenceSegment;
            // FramingRunData is built from the first truss's reference line. The segment is then
            // put back so this container does not pick up any change the run makes to it.
            containerProps.ReferenceSegment = origrefseg1; //Always start with the first reference line
            framingRun = new FramingRunData(entity, recognizer, autoFrameEntity, containerProps);
            // From here on ReferenceSegment is the value checked against the run lines below and
            // used by the first truss.
            containerProps.ReferenceSegment = origrefseg;

            if (LocalCommandHandlerBase.License.IsSystemTrace && entity.Properties.Repeater)
            {
                TRACE_LogExpression("End of Run Line", entity.Properties.EndLocationText, entity.Properties.EndLocation, 1);
            }

            if (framingRun != null)
            {
                var success = true;
                var startSegments = framingRun.StartLine;
                var endSegments = framingRun.EndLine;
                // When either run line is missing, the range check is skipped and success stays
                // true.
                if (startSegments != null && endSegments != null)
                {
                    var startEndDistance = startSegments.ParallelDist(endSegments);
                    var rSegEq = new LineEq(containerProps.ReferenceSegment);
                    var startRRefDistance = startSegments.ParallelDist(rSegEq);   //Distance from the start to reference segment
                    //We don't need this test to be so precise
                    success = startRRefDistance - startEndDistance < Units.ToleranceDistance;
                }
                if (success)
                {
                    var truss1 = AutoFrameHelper.CreateTruss(framingRun.FirstContainer, reversePlanes, AllPlanesInJob, TrussMgr);
                    // A truss that FinishCreateTruss rejects is treated as not created, so the
                    // method returns null.
                    if (truss1 != null && FinishCreateTruss(truss1, entity, usePlanes, rebuildTrusses, autoFrameEntity))
                    {
                        return truss1;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// set up maintain overhang at internal corners bool
        /// </summary>
        /// <param name="container"></param>
        /// <param name="entity"></param>
        /// <param name="applyMaintainOverhangAtInernalCorners"></param>
        /// <returns></returns>
        private bool GetMaintainOverheadAtInternalCorners(TrussCreationDataContainer container, FramingTemplateEntity entity, ExpressionParsing.SimpleExpression applyMaintainOverhangAtInernalCorners, EndpointCalculationType startType)
        {
            //auto
            if (startType == EndpointCalculationType.Auto)
            {
                return JobPortal.Job.CreatePropertiesType<DisplayTrussSpanProperties>()
                    .TrussSetupProps.OverhangAtInternalCorners;
            }
            else // constraints
            {
                if (applyMaintainOverhangAtInernalCorners.Value is bool)
                {
                    return (bool)applyMaintainOverhangAtInernalCorners.Value;
                }
                else
                {
                    return JobPortal.Job.CreatePropertiesType<DisplayTrussSpanProperties>().TrussSetupProps.OverhangAtInternalCorners;
                }
            }
        }

        /// <summary>
        /// Validate the reference segment for overlapping trusses
        /// 1. First, see if there is an existing truss that would overlap the new truss (is over topped by the new truss)
        /// 2. If 1. is true, test to see if repositioning the truss can be repositioned to fix the overlap
        /// 3. If 2. is true, we have fix it to allow it to fit just end to end, no overlapping
        /// </summary>
        /// <param name="container"></param>
        private void ValidateContainerReferenceSegment(FramingTemplateEntity entity, TrussCreationDataContainer container, Vector3D runDirectionVector, LineEq startLine,
                                                       LineEq endLine, float spacing)
        {
            if (entity.Properties.ApplyOverlapResolution != null)
            {
                var result = entity.Properties.ApplyOverlapResolution.Value as OverlapResolutionType?;
                if (result != null && result == OverlapResolutionType.MoveReferenceLine)
                {
                    //We apply the Overlap Tolerance value to adjust the basic overlap minimum (the Units.ToleranceDistance)
                    var overlapTolerance = Units.ToleranceDistance;
                    if (entity.Properties.OverlapTolerance != null)
                    {
                        var value = entity.Properties.OverlapTolerance.Value;
                        if (value != null)
                        {
                            if (value is float || value is double)
                            {
                                // The expression may yield either float or double. Any other
                                // numeric type, such as int, is ignored.
                                var val = value is float ? (float)value : (float)(double)value;
                                if (val > overlapTolerance)
                                {
                                    overlapTolerance = val;
                                }
                            }
                        }
                    }
                    var originalRefSegment = container.ReferenceSegment;
                    // The truss footprint is as wide as the top chord times the number of plies.
                    // For example, 1.5 × 2 plies gives 3.
                    var topChordWidth = TrussJobProperties.TopChordWidth * container.Plies;
                    AutoFrameHelper.GetTrussSides(originalRefSegment, container.Justification, topChordWidth, out var inst1Side1, out var inst1Side2);

                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                    {
                        ExpressionParser.TraceLog.AppendLine($"{FileWriter.Indent(2)}Checking for existing truss overlap");
                    }
                    // The candidate is only committed after it passes the test. If it fails,
                    // ResolveOverlapShift works on a local copy, so the container keeps the
                    // unshifted segment.
                    var success = !DoesSegmentOverlapExistingTruss(inst1Side1, inst1Side2, overlapTolerance);
                    //Allows us to evaluate changes and check them before making changes to refernce segment
                    if (!success)
                        success = ResolveOverlapShift(entity, container, runDirectionVector, startLine, endLine, spacing, overlapTolerance, ref originalRefSegment);
                    if (success)
                    {
                        if (LocalCommandHandlerBase.License.IsSystemTrace)
                        {
                            ExpressionParser.TraceLog.AppendLine($"{FileWriter.Indent(2)}Valid ref seg {originalRefSegment.ToString()}");
                        }
                        // Changing this after FabricateTruss has set origrefseg1 means the
                        // container and origrefseg1 can differ from here on.
                        container.ReferenceSegment = originalRefSegment; //This shift is working fine
                    }
                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                }
            }
        }

        /// <summary>
        /// Steps the reference segment along the run by OverlapOffset until neither side of the
        /// truss overlaps an existing truss. The ref segment holds the last candidate even when
        /// this returns false, so the caller has to check the result before using it.
        /// </summary>
        private bool ResolveOverlapShift(FramingTemplateEntity entity, TrussCreationDataContainer container, Vector3D runDirectionVector, LineEq startLine,
                                         LineEq endLine, float spacing, float overlapTolerance, ref LineSeg referenceSegment)
        {
            //Determine truss extensions in the direction of the run to relocate the rafter evaluation to resolve overlap with a valid end point
            var topChordWidth = TrussJobProperties.TopChordWidth * container.Plies;
            //Determine the distance along the truss from one end to the other to compare with the overlap shift distance
            var startEndDistance = startLine.ParallelDist(endLine);
            var tempRefLine = new LineEq(container.ReferenceSegment);
            var success = false;
            // With no numeric OverlapOffset there is no step size, so no shift is tried and the
            // overlap stays unresolved.
            if (entity.Properties.OverlapOffset != null)
            {
                var value = entity.Properties.OverlapOffset.Value;
                if (value != null)
                {
                    if (value is float || value is double)
                    {
                        var overlapOffset = value is float ? (float)value : (float)(double)value;
                        // The loop ends on success, on passing the end line, or on drifting at
                        // least one spacing from the start. If spacing is 0, the first shift
                        // already meets origRRefDistance >= spacing, so it gives up after a single
                        // move.
                        while (!success)
                        {
                            // Each pass moves the working segment one more OverlapOffset along the
                            // run. With an offset of 0.5 and spacing of 2, the shifts are 0.5, 1.0
                            // and 1.5 before the spacing limit stops the loop.
                            var shiftVect = runDirectionVector.Extend(overlapOffset - runDirectionVector.Length());
                            referenceSegment = new LineSeg(
                                new FPoint(referenceSegment[0].X + shiftVect.A, referenceSegment[0].Y + shiftVect.B),
                                new FPoint(referenceSegment[1].X + shiftVect.A, referenceSegment[1].Y + shiftVect.B));
                            var tempRefLine2 = new LineEq(referenceSegment);
                            var startRRefDistance = startLine.ParallelDist(tempRefLine2);   //Distance from the start to the temp reference segment
                            var origRRefDistance = tempRefLine.ParallelDist(tempRefLine2);   //Distance from the original reference segment to the temp reference segment
                            // Both distances are measured from lines built before the loop, so
                            // they grow with each shift. Without this check the loop would never
                            // end when no shift clears the overlap.
                            if (startRRefDistance - startEndDistance >= Units.ToleranceDistance
                                || origRRefDistance >= spacing) //We've shifted more than one spacing, so break out and give up.
                                break;
                            //Test the fit with the temp reference segment
                            AutoFrameHelper.GetTrussSides(referenceSegment, container.Justification, topChordWidth, out var testSide1, out var testSide2);
                            // Once success is true the loop exits, so this line only ever runs the
                            // overlap test. It passes null for the truss to skip because no truss
                            // exists yet for the candidate segment.
                            success = success ? success : !DoesSegmentOverlapExistingTruss(testSide1, testSide2, overlapTolerance, null);
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Replaces the right or left chord ends with the template's adjust lines when that end
        /// crosses an existing truss. The adjusted end is used for both the top and bottom chord,
        /// and the secondary ends are cleared.
        /// </summary>
        private void ResolveOverlapEndsAdjust(FramingTemplateEntity entity, TrussCreationDataContainer container)
        {
            //Apply the run End Line (if applicable) rather than original reference segment end
            if (entity.Properties.ApplyOverlapResolution != null)
            {
                var result = entity.Properties.ApplyOverlapResolution.Value as OverlapResolutionType?;
                if (result != null && result == OverlapResolutionType.AdjustLines)
                {
                    //We apply the Overlap Tolerance value to adjust the basic overlap minimum (the Units.ToleranceDistance)
                    var overlapTolerance = Units.ToleranceDistance;
                    if (entity.Properties.OverlapTolerance != null)
                    {
                        var value = entity.Properties.OverlapTolerance.Value;
                        if (value != null)
                        {
                            if (value is float || value is double)
                            {
                                var val = value is float ? (float)value : (float)(double)value;
                                if (val > overlapTolerance)
                                {
                                    overlapTolerance = val;
                                }
                            }
                        }
                    }
                    var originalRefSegment = container.ReferenceSegment;
                    var topChordWidth = TrussJobProperties.TopChordWidth * container.Plies;
                    AutoFrameHelper.GetTrussSides(originalRefSegment, container.Justification, topChordWidth, out var inst1Side1, out var inst1Side2);
                    // Both adjustments depend on EndAdjustLine resolving. The start adjustment
                    // also needs StartAdjustLine to be set.
                    if (entity.Properties.EndAdjustLine != null && FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.EndAdjustLine.Value) != null)
                    {
                        //We'll check the end line from the endline and the end adjust line against the right TC to see if we should adjust it.
                        if (IsSegmentOverlappingExistingTruss(originalRefSegment, inst1Side1, inst1Side2, container.TrussEnds.TCRight))
                        {
                            //Adjust it
                            var adjustLine = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.EndAdjustLine.Value);
                            // A line parallel to the truss gives no intersection to end the truss
                            // at, so the end is left as it was.
                            if (adjustLine != null && !adjustLine.IsParallel(originalRefSegment))
                            {
                                var endAdjustSegment = EntitySegment.CreateAbsoluteEntitySegment(new LineSeg3D(new Point3D(adjustLine.StartPoint, 0f), new Point3D(adjustLine.EndPoint, 0f)));
                                container.TrussEnds.TCRight = new TrussEnd(endAdjustSegment);
                                container.TrussEnds.BCRight = new TrussEnd(endAdjustSegment);
                                //Primary is the only thing we're dealing with here.
                                container.TrussEnds.SecTCRight = null;
                                container.TrussEnds.SecBCRight = null;
                            }
                        }
                        //We'll check the end line from the endline and the start adjust line against the left TC to see if we should adjust it.
                        if (entity.Properties.StartAdjustLine != null && IsSegmentOverlappingExistingTruss(originalRefSegment, inst1Side1, inst1Side2, container.TrussEnds.TCLeft))
                        {
                            //Adjust it
                            var adjustLine = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.StartAdjustLine.Value);
                            if (adjustLine != null && !adjustLine.IsParallel(originalRefSegment))
                            {
                                var startAdjustSegment = EntitySegment.CreateAbsoluteEntitySegment(new LineSeg3D(new Point3D(adjustLine.StartPoint, 0f), new Point3D(adjustLine.EndPoint, 0f)));
                                container.TrussEnds.TCLeft = new TrussEnd(startAdjustSegment);
                                container.TrussEnds.BCLeft = new TrussEnd(startAdjustSegment);
                                //Primary is the only thing we're dealing with here.
                                container.TrussEnds.SecTCLeft = null;
                                container.TrussEnds.SecBCLeft = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find if this run overlaps with any off the existing trusses between the two lines in the reference segment.
        /// </summary>
        /// <param name="referenceSegment"></param>
        /// <param name="side1"></param>
        /// <param name="side2"></param>
        /// <param name="trussEnd"></param>
        /// <returns></returns>
        private bool IsSegmentOverlappingExistingTruss(LineSeg referenceSegment, LineSeg side1, LineSeg side2, TrussEnd trussEnd)
        {
            //check null and non-plumbable Right TC
            if (trussEnd == null || !trussEnd.IsValidEquation)
            {
                return false;
            }
            var testLineEq = trussEnd.GetLineEq();
            var p1 = testLineEq.Project(side1[0]);
            var p2 = testLineEq.Project(side2[0]);
            var testLine = new LineSeg(p1, p2);
            foreach (var t in ExistingFramingSetTrusses)
            {
                var tcl = new EntitySegment((ISelectable)t, TrussLineID.TcLine).Seg2D;
                if (referenceSegment.IsParallel(tcl))
                {
                    // Trusses not parallel to the reference segment are never tested, so overlaps
                    // at an angle are not reported.
                    if (((IStructural)t).PlanPolygon.IsLineSegmentInside(testLine)
                    || t.tLineA.Intersect(testLine, out var fpt)
                    || t.tLineB.Intersect(testLine, out fpt))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Does this truss overlap an existing truss?
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="overlapTolerance"></param>
        private bool DoesSegmentOverlapExistingTruss(ITruss truss, float overlapTolerance)
        {
            // This takes the two outline sides parallel to the reference edge and assumes there
            // are at least two. Fewer than two throws when indexing.
            var sideLineList = ((IStructural)truss).PlanPolygon.Sides.ToList();
            var truss1Side = new List<LineSeg>();
            foreach (var side in sideLineList)
            {
                if (side.IsParallel(((IStructural)truss).ReferenceEdge.LineSeg2D()))
                {
                    truss1Side.Add(side);
                }
            }
            return DoesSegmentOverlapExistingTruss(truss1Side[0], truss1Side[1], overlapTolerance, truss);
        }

        private bool DoesSegmentOverlapExistingTruss(LineSeg side1, LineSeg side2, float overlapTolerance, ITruss fabricatedTruss = null)
        {
            var overlapping = false;
            var p0 = side1.StartPoint;
            // line1 spans the new truss's width at p0, measured across the truss.
            var line1 = new LineSeg(p0, new LineEq(side2).Project(p0));
            LineSeg overlapseg = null;
            foreach (var t in ExistingFramingSetTrusses)
            {
                // Leaving out the truss being tested stops it from matching itself.
                if (fabricatedTruss != t) //TrussList will contain the new truss that doesn't go through Project, so we don't give false results, dump it.
                {
                    var tcl = new EntitySegment((ISelectable)t, TrussLineID.TcLine).Seg2D;
                    if (side1.IsParallel(tcl))
                    {
                        var bcl = new EntitySegment((ISelectable)t, TrussLineID.BcLine).Seg2D;
                        var line2 = new LineSeg(new LineEq(tcl).Project(p0), new LineEq(bcl).Project(p0));
                        // There are two tests. The width across one truss must overlap the
                        // other's, and then the length along the truss must overlap too. Trusses
                        // that sit side by side, or end to end with no shared length, are not
                        // counted as overlapping.
                        if (line1.Overlap(line2, overlapTolerance, out overlapseg, 0.0025f) && overlapseg.Length() > Units.ToleranceDistance)
                        {
                            var line3 = side1;
                            var line4 = new LineEq(line3).Project(tcl);
                            if (line3.Overlap(line4, overlapTolerance, out overlapseg, 0.0025f))
                            {
                                overlapping = overlapseg.Length() > Units.ToleranceDistance;
                            }
                        }
                        // The flag only becomes true after the second overlap passes, and the loop
                        // stops at the first real overlap.
                        if (overlapping)
                        {
                            break;
                        }
                    }
                }
            }
            return overlapping;
        }


        /// <summary>
        /// This gathers every truss created so far by any framing template entity known to the
        /// expression parser. It is evaluated lazily, so each enumeration sees the current set.
        /// </summary>
        private IEnumerable<ITruss> ExistingFramingSetTrusses
        {
            get
            {
                foreach (var te in ExpressionParser.Items.Values)
                {
                    if (te is FramingTemplateEntityEntity de && de.Trusses.Count > 0)
                    {
                        foreach (ITruss truss in de.Trusses)
                            yield return truss;
                    }
                }
            }
        }
        #endregion
    }

}
