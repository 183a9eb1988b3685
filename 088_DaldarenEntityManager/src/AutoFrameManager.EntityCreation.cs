/*
 * Builds what auto framing produces: top-chord setdown planes and chord end cuts on truss rafters,
 * fascia, beam, work line, work point and ledger entities, the default framing template and
 * recognizer of a roofscape, and the line picked by a click in the view. GetEntitySegment turns 3D
 * segments, roof lines and work lines into entity segments, looking in the current input lines
 * before the job's planes. The setdown code walks planes in order, since a set-angle setdown on
 * one plane changes the right chord of the plane before it and the left chord of the plane after
 * it. Template selection refills the shared expression parser before reading roofscape parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

using Daldaren.Autoframe;
using Daldaren.DataConversion;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.LicenseSecurityService;
using Daldaren.LocalizedStrings;
using Daldaren.MemberProblem;
using Daldaren.Pricing;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Truss;
using Daldaren.Utilities;

using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;

using LormeNix.Engineering.Interface;

using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceInterfaces.Truss;

// Intentionally placing namespace immediately after using statemetns
// Caution!! don't organize using even inside this file
namespace Daldaren.EntityManager
{
    /// <summary>
	///Auto Framing Entity Manager Class
	/// </summary>
	public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        /// <summary>
		/// Sets the top chord framing plane properties if auto profile is selected
		/// </summary>
		/// <param name="truss">The new truss rafter that was created</param>
		/// <param name="recognizer">The recognizer to link the new rafter with</param>
		/// <param name="entity">The framing template holding the setdown info</param>
		/// <param name="reversePlanes">Boolean to flag the planeList enumeration to be reversed</param>
		private void SetTopChordPlanes(ITruss truss, RoofscapeRecognizer recognizer, FramingTemplateEntity entity, bool reversePlanes)
        {
            // Nothing happens unless the template's top chord uses setdown auto profiling; for any
            // other profile the truss keeps its top chord planes untouched.
            if (entity.Properties.TopChordAutoProfile == TopChordAutoProfile.SetDown)
            {
                object[] planeList = entity.Properties.TopChordPlaneList.ValueAsEnumerable().ToArray();
                // Template planes are paired with truss planes by position, so the work is skipped
                // when the counts differ; e.g. a template listing 3 planes and a truss with 2 top
                // chord planes leaves the truss as it is.
                if (planeList.Length == truss.TopChordPlanes.Count)
                {
                    // Reversal needs both the caller's request and the helper's check on the
                    // planes, the reference edge projected to 2D and the bottom height; when
                    // either is false, template and truss planes pair up in the same order.
                    bool reversePoints = reversePlanes && AutoFrameHelper.CheckConditionForReverseTCPlanes(truss.TopChordPlanes
                        , truss.ReferenceEdge.GetProjectedTo2DLnSeg()
                        , truss.BottomHeight);
                    for (int i = 0; i < planeList.Length; i++)
                    {
                        // With reversal, truss plane i pairs with template plane n - i - 1; for 3
                        // planes, truss plane 0 takes template plane 2, plane 1 takes 1 and plane
                        // 2 takes 0. The prev and next neighbours below stay in truss order.
                        int index = reversePoints ? planeList.Length - i - 1 : i;
                        object tcPlane = planeList[index];
                        TrussPlane currentTcPlane = truss.TopChordPlanes[i] as TrussPlane;
                        // The first truss plane has no previous plane and the last has no next
                        // one, so their outer chords are never touched here.
                        TrussPlane prevTcPlane = (i == 0) ? null : truss.TopChordPlanes[i - 1] as TrussPlane;
                        TrussPlane nextTcPlane = (i < truss.TopChordPlanes.Count - 1) ? truss.TopChordPlanes[i + 1] as TrussPlane : null;

                        EntitySegment es = null;
                        // When reversed, setdowns are also scanned last to first; every setdown
                        // whose plane is this template plane is applied, so a later match
                        // overwrites chord ends set by an earlier one.
                        foreach (SetDown sd in reversePoints ? entity.SetDowns.Cast<SetDown>().Reverse()
                            : entity.SetDowns.Cast<SetDown>())
                        {
                            // Reference comparison: a setdown counts only when its plane is the
                            // very object held in the template's plane list.
                            if ((IPlane)sd.Properties.Plane.Value == tcPlane)
                            {
                                SetdownInfo.ChordExtension extensionType = SetdownInfo.ChordExtension.ApplyExtensions;
                                // A null extension expression means the default ApplyExtensions,
                                // which leaves all chords unchanged; only SetAngle reaches the
                                // chord edits below.
                                object o = sd.Properties.ExtensionTypeExpression.Value;
                                if (o != null)
                                    extensionType = (SetdownInfo.ChordExtension)o;

                                if (extensionType == SetdownInfo.ChordExtension.SetAngle)
                                {
                                    // The current plane is flagged SetAngle whether or not it has
                                    // neighbours to adjust.
                                    currentTcPlane.SetDownInfo.ExtensionType = SetdownInfo.ChordExtension.SetAngle;
                                    if (prevTcPlane != null && truss.TopChordPlanes.Count > 0)
                                    {
                                        // Start and end swap under reversal: normally the previous
                                        // plane's right chord ends at the setdown's Start and the
                                        // next plane's left chord at its End, and reversed it is
                                        // the other way round. A segment that cannot be resolved
                                        // leaves that chord end as it was, but the end type is
                                        // still written.
                                        es = this.GetEntitySegment(reversePoints ? sd.Properties.End.Value : sd.Properties.Start.Value);
                                        if (es != null)
                                        {
                                            prevTcPlane.RightChord.End = new TrussEnd(es);
                                        }
                                        // Two-edge end cuts add a second end taken from the
                                        // alternate start or end, chosen with the same swap.
                                        if (sd.Properties.TwoEdgeEndCut)
                                        {
                                            es = this.GetEntitySegment(reversePoints ? sd.Properties.AltEnd.Value : sd.Properties.AltStart.Value);
                                            if (es != null)
                                            {
                                                prevTcPlane.RightChord.SecondEnd = new TrussEnd(es);
                                            }
                                        }
                                        // Passing true gives the preceding plane's right chord the
                                        // job's left extension end type when the setdown has no
                                        // cut of its own.
                                        prevTcPlane.RightChord.EndType = GetExtensionCut(sd, true);
                                    }

                                    if (nextTcPlane != null)
                                    {
                                        es = this.GetEntitySegment(reversePoints ? sd.Properties.Start.Value : sd.Properties.End.Value);
                                        if (es != null)
                                        {
                                            nextTcPlane.LeftChord.End = new TrussEnd(es);
                                        }
                                        if (sd.Properties.TwoEdgeEndCut)
                                        {
                                            es = this.GetEntitySegment(reversePoints ? sd.Properties.AltStart.Value : sd.Properties.AltEnd.Value);
                                            if (es != null)
                                            {
                                                nextTcPlane.LeftChord.SecondEnd = new TrussEnd(es);
                                            }
                                        }
                                        // Passing false gives the following plane's left chord the
                                        // job's right extension end type when the setdown's cut is
                                        // Undefined.
                                        nextTcPlane.LeftChord.EndType = GetExtensionCut(sd, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the setdown's own chord end cut, falling back to the job's left or right
        /// extension end type only when that cut is Undefined; e.g. a setdown with an Undefined cut
        /// and getLeft true yields TrussJobProperties.LeftExtensionEndType.
        /// </summary>
        private TrussProperties.TrussEndCut GetExtensionCut(SetDown sd, bool getLeft)
        {
            TrussProperties.TrussEndCut cut = sd.Properties.ChordEndCut;
            if (sd.Properties.ChordEndCut == TrussProperties.TrussEndCut.Undefined)
            {
                if (getLeft)
                {
                    cut = this.TrussJobProperties.LeftExtensionEndType;
                }
                else
                {
                    cut = this.TrussJobProperties.RightExtensionEndType;
                }
            }
            return cut;
        }

        /// <summary>
        /// Sets up the top chord planes on a new truss rafter
        /// </summary>
        /// <param name="entity">The framing template holding the setdown entities</param>
        /// <param name="recognizer">The recognizer for this framing template</param>
        /// <param name="container">The truss creation container with settings for the new truss</param>
        /// <param name="index">The step for an increment setdown</param>
        /// <param name="tcPlanes">The collection to add the planes to</param>
        /// <param name="trusses">The collection of trusses being created</param>
        /// <param name="currentTopChordPlaneList">The list of planes for the new rafter</param>
        /// <returns>True if all plane setup is successful</returns>
        private bool SetupTopChordInfo(FramingTemplateEntity entity, RoofscapeRecognizer recognizer, TrussCreationDataContainer container, int index, TrussPlaneCollection tcPlanes, ArrayList trusses, SimpleExpression currentTopChordPlaneList)
        {
            // Success turns false whenever a set-angle setdown names a segment GetEntitySegment
            // cannot resolve, yet the loop goes on, so the caller still receives every plane that
            // could be built.
            bool success = true;
            if (container.TopAutoProfile == TopChordAutoProfile.SetDown)
            {
                // The collection is rebuilt from scratch for setdown profiles; for other profiles
                // it is left untouched and the result is true.
                tcPlanes.Clear();
                // leftOverride carries the left chord end built from a set-angle setdown over to
                // the next plane in the list; overrideLeft marks that it was created during the
                // current plane and must not be applied to it.
                ChordEnd leftOverride = null;
                bool overrideLeft = false;

                foreach (object tcPlane in currentTopChordPlaneList.ValueAsEnumerable())
                {
                    TrussPlane currentTcPlane = null;
                    // Complex planes keep their relative type and plain 3D planes become Absolute.
                    // Entries of any other type produce no truss plane and are left out of
                    // tcPlanes.
                    if (tcPlane is IComplexPlane)
                    {
                        currentTcPlane = new TrussPlane(tcPlane as IComplexPlane);
                    }
                    else if (tcPlane is Plane3D)
                    {
                        currentTcPlane = new TrussPlane(tcPlane as Plane3D);
                        currentTcPlane.PlaneType = TrussPlaneType.Absolute;
                    }
                    if (currentTcPlane != null)
                    {
                        try
                        {
                            foreach (SetDown sd in entity.SetDowns)
                            {
                                if ((IPlane)sd.Properties.Plane.Value == tcPlane)
                                {
                                    // Bearing dimensions are measured perpendicular to the plane;
                                    // every other dimension type is taken as a real vertical
                                    // distance.
                                    SetdownInfo.SetdownMethod method = sd.Properties.Dimension == DimensionType.Bearing ? SetdownInfo.SetdownMethod.PerpendicularSDM : SetdownInfo.SetdownMethod.RealVerticalSDM;
                                    // The expression value is converted through double to float; a
                                    // value that will not convert throws and is handled by the
                                    // catch below.
                                    float dimension = (float)Convert.ToDouble(sd.Properties.DistanceSetdownValue.Value);
                                    currentTcPlane.SetDownInfo.SetValues(dimension, method, SetdownInfo.SetdownChord.TopChord, 0, LormeNix.ModeledTruss.OverframeType.None);

                                    // Step setdowns, applied only when a trusses list is supplied,
                                    // tie off-cycle trusses to an earlier master. Count - Count %
                                    // cycle is the largest multiple of cycle not above the count;
                                    // e.g. index 4, cycle 3 and 7 trusses gives 7 - 1 = 6, so
                                    // trusses[6] becomes the master, while index 3 gives no
                                    // master. A cycle of zero throws and lands in the catch.
                                    if (sd.Properties.SetDown == SetDownType.Step && trusses != null)
                                    {
                                        int cycle = Convert.ToInt32(sd.Properties.SetdownStepInterval.Value.ToString());
                                        if (index % cycle != 0)
                                        {
                                            int indexOfClosest = trusses.Count - (trusses.Count % cycle);
                                            container.SetdownMasterTruss = (ITruss)trusses[indexOfClosest];
                                        }
                                        else
                                        {
                                            container.SetdownMasterTruss = null;
                                        }
                                    }
                                    else
                                    {
                                        // Every matching setdown writes the container's master, so
                                        // the last one processed decides it for the whole
                                        // container.
                                        container.SetdownMasterTruss = null;
                                    }

                                    // Anything that is not a ChordExtension value, including null,
                                    // falls back to ApplyExtensions.
                                    object o = sd.Properties.ExtensionTypeExpression.Value;
                                    if (o is SetdownInfo.ChordExtension)
                                    {
                                        currentTcPlane.SetDownInfo.ExtensionType = (SetdownInfo.ChordExtension)o;
                                    }
                                    else
                                    {
                                        currentTcPlane.SetDownInfo.ExtensionType = SetdownInfo.ChordExtension.ApplyExtensions;
                                    }

                                    if (currentTcPlane.SetDownInfo.ExtensionType == SetdownInfo.ChordExtension.SetAngle)
                                    {
                                        EntitySegment es = null;
                                        // For the first plane tcPlanes is still empty, so there is
                                        // no preceding right chord to set; otherwise the last
                                        // plane added gets its right chord end from the setdown's
                                        // Start, with AltStart as a second end for two-edge cuts.
                                        if (tcPlanes.Count > 0)
                                        {
                                            es = GetEntitySegment(sd.Properties.Start.Value);
                                            if (es != null)
                                            {
                                                (tcPlanes[tcPlanes.Count - 1] as TrussPlane).RightChord.End = new TrussEnd(es);
                                            }
                                            else
                                            {
                                                success = false;
                                            }
                                            if (sd.Properties.TwoEdgeEndCut)
                                            {
                                                es = GetEntitySegment(sd.Properties.AltStart.Value);
                                                if (es != null)
                                                {
                                                    (tcPlanes[tcPlanes.Count - 1] as TrussPlane).RightChord.SecondEnd = new TrussEnd(es);
                                                }
                                                else
                                                {
                                                    success = false;
                                                }
                                            }
                                            (tcPlanes[tcPlanes.Count - 1] as TrussPlane).RightChord.EndType = GetExtensionCut(sd, true);
                                        }
                                        // The left chord for the next plane is built now from End
                                        // and AltEnd and held in leftOverride until that plane is
                                        // created.
                                        leftOverride = new ChordEnd();
                                        es = GetEntitySegment(sd.Properties.End.Value);
                                        if (es != null)
                                        {
                                            leftOverride.End = new TrussEnd(es);
                                        }
                                        else
                                        {
                                            success = false;
                                        }
                                        if (sd.Properties.TwoEdgeEndCut)
                                        {
                                            es = GetEntitySegment(sd.Properties.AltEnd.Value);
                                            if (es != null)
                                            {
                                                leftOverride.SecondEnd = new TrussEnd(es);
                                            }
                                            else
                                            {
                                                success = false;
                                            }
                                        }
                                        leftOverride.EndType = GetExtensionCut(sd, false);
                                        // Marks that leftOverride was made during the current
                                        // plane, so the check after the setdown loop keeps it for
                                        // the next plane.
                                        overrideLeft = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // An exception stops the remaining setdowns for this plane only; the
                            // plane is still added below, success is not changed, and the failure
                            // is written to the trace log only when system tracing is on.
                            if (LocalCommandHandlerBase.License.IsSystemTrace)
                            {
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + "Top chord setdown failure!");
                                ExpressionParser.TraceLog.AppendLine(string.Empty);
                            }
                        }
                        // On the plane after the set-angle plane overrideLeft is false again, so
                        // the pending override becomes this plane's left chord and is then
                        // cleared. If this plane has its own set-angle setdown, leftOverride has
                        // already been replaced and overrideLeft set before this check.
                        if (leftOverride != null && !overrideLeft)
                        {
                            currentTcPlane.LeftChord = new ChordEnd(leftOverride);
                            leftOverride = null;
                        }
                        if (overrideLeft)
                        {
                            overrideLeft = false;
                        }

                        // A new TrussPlane built from currentTcPlane is added; later right chord
                        // edits reach this added instance through tcPlanes[Count - 1].
                        tcPlanes.Add(new TrussPlane(currentTcPlane));
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Reads a ply count from a SimpleExpression value: null gives 1, "2" gives 2, "2.7" fails
        /// integer parsing and is floored to 2, and text that is not numeric leaves the default 1.
        /// </summary>
        private static int GetPlies(object o)
        {
            string plies = "1";
            if (o == null)
                return 1;
            plies = ((SimpleExpression)o).Value.ToString();

            int tempPlies = 1;
            try
            {
                tempPlies = int.Parse(plies);
            }
            catch
            {
                try
                {
                    // Fallback for decimal text: the value is floored and reparsed, so "3.9" gives
                    // 3 and "-1.5" gives -2.
                    tempPlies = int.Parse(Math.Floor(double.Parse(plies)).ToString());
                }
                catch (Exception)
                {
                }
            }
            return tempPlies;
        }

        #region Entity Creation Methods
        /// <summary>
        /// Creates a fascia entity
        /// </summary>
        /// <param name="parent">The parent to assing the fascia</param>
        /// <param name="fasciaPlane">The definition of the fascia</param>
        /// <param name="refLine">The fascia reference edge if not specified in the fasciaPlane</param>
        /// <param name="fasciaHorizontalOffset">The horozontal offset if not specified in the fasciaPlane</param>
        /// <param name="fasciaJustification">The horozontal fascia justification if not specified in the fasciaPlane</param>
        /// <param name="startLine">The start end extension cut line</param>
        /// <param name="fasciaStartCutType">The start end extension cut type</param>
        /// <param name="endLine"> The end end extension cut line</param>
        /// <param name="fasciaEndCutType">The end end extension cut type</param>
        /// <param name="addToJob">Dictates whether the fascia should now be added to the job structure</param>
        /// <returns>The new fascia entity</returns>
        private IEntity CreateFascia(IEntityContainer parent, IPlane fasciaPlane, LineSeg refLine, float fasciaHorizontalOffset, FasciaJustification fasciaJustification, LineSeg startLine, FasciaCutType fasciaStartCutType, LineSeg endLine, FasciaCutType fasciaEndCutType, bool addToJob)
        {
            IEntity entity = null;
            // A fascia that cannot be built raises InvalidTrussBuildException and null is
            // returned; other exceptions pass to the caller. The label is made only after the
            // fascia exists, and if the label step throws that exception the fascia is still
            // returned.
            try
            {
                entity = this.FasciaMgr.CreateStructuralFascia(fasciaPlane, refLine, fasciaHorizontalOffset, fasciaJustification, startLine, fasciaStartCutType, endLine, fasciaEndCutType, (IEntityParent)parent, addToJob);
                this.FasciaMgr.CreateFasciaLabel(entity);
            }
            catch (InvalidTrussBuildException)
            {
            }
            return entity;
        }

        /// <summary>
        /// Two entities overlap for this purpose only when both are structural, their reference
        /// edges are parallel and their plan polygons overlap; a non-structural entity never counts
        /// as overlapping.
        /// </summary>
        private bool DoParallelBeamsOverlap(IEntity aBeam, IEntity bBeam)
        {
            IStructural aBeamAsStructural = aBeam as IStructural;
            IStructural bBeamAsStructural = bBeam as IStructural;

            return aBeamAsStructural != null &&
                   bBeamAsStructural != null &&
                   (aBeamAsStructural.ReferenceEdge.IsParallelTo(bBeamAsStructural.ReferenceEdge) &&
                    aBeamAsStructural.PlanPolygon.Overlaps(bBeamAsStructural.PlanPolygon));
        }

        /// <summary>
        /// Creates a beam entity
        /// </summary>
        /// <param name="beamInputSettings">The input settings for the beam. Type, Size, Pitch,...</param>       
        /// <returns>The new beam</returns>
        private IEntity CreateBeam(BeamFramingSetProperties beamInputSettings)
        {
            // An empty list means no existing entity can veto the new beam.
            List<IEntity> parallelBeamsNotToBuildOver = new List<IEntity>();
            return CreateBeam(beamInputSettings, parallelBeamsNotToBuildOver);
        }

        /// <summary>
        /// Creates a beam entity
        /// </summary>
        /// <param name="beamInputSettings">The input settings for the beam. Type, Size, Pitch,...</param>
        /// <param name="entitiesNotToBuildOver">If the beams has this beamtype, and some other instances are passed in, don't build the beam temp over top of those entities</param>
        /// <returns>The new beam</returns>
        private IEntity CreateBeam(BeamFramingSetProperties beamInputSettings, List<IEntity> entitiesNotToBuildOver)
        {
            IEntity entity = null;
            try
            {
                // Common and scabbed beams are built by the beam manager; every other beam type
                // goes to the roof beam manager.
                if (beamInputSettings.BeamType == AutoFrameBeamType.Common || beamInputSettings.BeamType == AutoFrameBeamType.Scabbed)
                {
                    entity = this.BeamMgr.CreateFramingSetBeam(beamInputSettings);
                }
                else
                {
                    entity = this.RoofBeamMgr.CreateFramingSetBeam(beamInputSettings);
                }
            }
            catch (InvalidTrussBuildException)
            {
            }

            // A created beam is dropped, and null returned, when it is parallel to and overlaps
            // any listed entity; e.g. a new beam parallel to an existing one whose plan outlines
            // overlap yields null.
            if (entity != null)
            {
                foreach (IEntity curEntity in entitiesNotToBuildOver)
                {
                    if (DoParallelBeamsOverlap(curEntity, entity))
                    {
                        entity = null;
                        break;
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// Any exception from the work line manager yields null instead of propagating; the work
        /// point and ledger helpers below do the same.
        /// </summary>
        private IEntity CreateWorkLine(LineSeg workSeg, float height)
        {
            IEntity entity = null;
            try
            {
                entity = this.WorkLineMgr.CreateFramingSetWorkLine(workSeg, height);
            }
            catch (Exception)
            {
            }
            return entity;
        }

        /// <summary>
        /// Returns null when the work line manager throws for this point.
        /// </summary>
        private IEntity CreateWorkPoint(FPoint point)
        {
            IEntity entity = null;
            try
            {
                entity = this.WorkLineMgr.CreateFramingSetWorkPoint(point);
            }
            catch (Exception)
            {
            }
            return entity;
        }
        
        /// <summary>
        /// Returns null when the ledger manager throws for these properties.
        /// </summary>
        private IEntity CreateLedger(LedgerFramingSetProperties ledgerProps)
        {
            IEntity entity = null;
            try
            {
                entity = LedgerMgr.CreateFramingSetLedger(ledgerProps);
            }
            catch (Exception)
            {
            }
            return entity;
        }
        #endregion Entity Creation Methods

        /// <summary>
        /// Evaluates the default framing template for a given roofscape
        /// </summary>
        /// <param name="rfs">The roofscape</param>
        /// <param name="lines">The current input geometry</param>
        /// <returns></returns>
        private FramingTemplate GetDefaultFramingTemplate(Roofscape rfs, ArrayList lines)
        {
            // Null is returned when the roofscape has no licensed templates or all of them are
            // fill-gap templates; in that case the expression parser is left unchanged.
            FramingTemplate framingTemplate = null;
            if (rfs.LicensedTemplates.Count > 0)
            {
                // Templates are sorted in a new list so the roofscape's own collection keeps its
                // order; the first non-fill-gap template in sorted order is the fallback default.
                ArrayList arrayList = new ArrayList(rfs.LicensedTemplates);
                arrayList.Sort();
                for (int i = 0; i < arrayList.Count; i++)
                {
                    FramingTemplate temp = arrayList[i] as FramingTemplate;
                    if (!temp.Properties.IsFillGapTemplate)
                    {
                        framingTemplate = temp;
                        break;
                    }
                }

                if (framingTemplate != null)
                {
                    // Parser state is static and shared: the helper is replaced, the items are
                    // cleared and then refilled from the current level and these lines, the
                    // roofscape entities, its variables and the roof lines, in that order, before
                    // any parameter is examined.
                    ExpressionParser.Helper = new FramingTemplateParserHelper();
                    TrussSetGeometricLineCollection currentLineColl = new TrussSetGeometricLineCollection();
                    foreach (TrussSetGeometricLine line in lines)
                    {
                        currentLineColl.Add(line);
                    }
                    ExpressionParser.Items.Clear();
                    ExpressionParserPopulator.PopulateRuntimeItems(this.JobPortal.Job.CurrentLevel, currentLineColl);
                    ExpressionParserPopulator.PopulatePlaneAndLineEntities(rfs.Entities, this.selectedRecognizer);
                    ExpressionParserPopulator.PopulateVariables(null, rfs.Variables, framingTemplate, this.selectedRecognizer);
                    ExpressionParserPopulator.PopulateRoofLines(currentLineColl);
                    // defaultVariableCollection is a field reused across calls, so it is emptied
                    // here; it stays empty unless a parameter condition holds.
                    defaultVariableCollection.Clear();
                    // check recognizer parameters for default framing template
                    if (rfs.Parameters.Count > 0)
                    {
                        // Parameters are sorted in place on the roofscape itself, and only the
                        // first whose Condition is true is applied.
                        rfs.Parameters.Sort();
                        foreach (RoofscapeParameter rfp in rfs.Parameters)
                        {
                            if (rfp.Condition)
                            {
                                // The chosen template is looked up by name among all licensed
                                // templates, fill-gap ones included; with no name match the
                                // earlier default stays.
                                foreach (var arrayListItem in arrayList)
                                {
                                    FramingTemplate temp = arrayListItem as FramingTemplate;
                                    if (temp.Properties.Name == rfp.Properties.ChosenTemplate)
                                    {
                                        framingTemplate = temp;
                                        break;
                                    }
                                }
                                // Roofscape variable defaults are added before framing set
                                // defaults, and the combined list is pushed to the parser on its
                                // own.
                                foreach (RoofscapeParameterDefault rfpd in rfp.Properties.RoofscapeVariableDefaults)
                                {
                                    defaultVariableCollection.Add(new CommonVariable(rfpd.Properties.ContainedVariableProps));
                                }
                                foreach (RoofscapeParameterDefault rfpd in rfp.Properties.FramingSetVariableDefaults)
                                {
                                    defaultVariableCollection.Add(new CommonVariable(rfpd.Properties.ContainedVariableProps));
                                }
                                ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, null, null, null);
                                break;
                            }
                        }
                    }
                }
            }
            return framingTemplate;
        }

        /// <summary>
        /// Evaluates the default recognizer template for a given roofscape
        /// </summary>
        /// <param name="rfs">The roofscape</param>
        /// <returns></returns>        
        private RoofscapeRecognizer GetDefaultRecognizer(Roofscape rfs)
        {
            RoofscapeRecognizer defaultRecognizer = null;
            // Returns the first recognizer flagged as default, else the first recognizer in the
            // list, else null when the roofscape has none.
            if (rfs.Recognizers.Count > 0)
            {
                foreach (RoofscapeRecognizer rfr in rfs.Recognizers)
                {
                    if (rfr.Properties.DefaultRecognizer)
                    {
                        defaultRecognizer = rfr;
                        break;
                    }
                }
                if (rfs.Recognizers.Count > 0 && defaultRecognizer == null)
                {
                    defaultRecognizer = rfs.Recognizers[0];
                }
            }
            return defaultRecognizer;
        }

        /// <summary>
        /// Converts a geometric line into its more complete form, an entity segment, to buid truss members off
        /// </summary>
        /// <param name="obj">The line to be converted</param>
        /// <returns>The entity segment</returns>
        private EntitySegment GetEntitySegment(Object obj)
        {
            // Types are tested in order: 3D segments and roof lines are looked up among known
            // segments and may give null, entity segments are returned as they are, and work lines
            // become new absolute segments from their endpoints. Any other object, including null,
            // gives null.
            if (obj is LineSeg3D)
            {
                return GetPlaneEntitySegment((LineSeg3D)obj);
            }
            if (obj is RoofLine)
            {
                LineSeg3D jobTrussLine = (obj as RoofLine).ToLineSeg3D;
                return GetPlaneEntitySegment(jobTrussLine);
            }
            if (obj is EntitySegment)
            {
                return obj as EntitySegment;
            }
            if (obj is IWorklineSimple)
            {
                IWorklineSimple worklineSimple = obj as IWorklineSimple;
                return EntitySegment.CreateAbsoluteEntitySegment(
                    new LineSeg3D(worklineSimple.WorklineLineSeg3D.StartPoint, worklineSimple.WorklineLineSeg3D.EndPoint));
            }
            return null;
        }

        /// <summary>
        /// Finds the entity segment of a plane from a line
        /// </summary>
        /// <param name="segment">The line to find</param>
        /// <returns>The entity segment / returns null if not found</returns>
        private EntitySegment GetPlaneEntitySegment(LineSeg3D segment)
        {
            if (segment != null)
            {
                // Lines of the current input take precedence over plane segments; only lines that
                // already carry an entity segment can match, and a non-negative IsEqualTo result
                // counts as a match.
                if (currentLineCollection != null)
                {
                    foreach (TrussSetGeometricLine line in this.currentLineCollection)
                    {
                        if (line.EntitySegment != null && line.Segment.IsEqualTo(segment) >= 0)
                        {
                            return line.EntitySegment;
                        }
                    }
                }

                // Each plane is checked for its defining, overhang and cantilever segments in that
                // order, and the first hit across all planes is returned.
                foreach (IComplexPlane plane in this.AllPlanesInJob)
                {
                    if (plane.DefiningItem.Seg3D.IsEqualTo(segment) >= 0)
                    {
                        return plane.DefiningItem;
                    }
                    if (plane.OverhangItem.Seg3D.IsEqualTo(segment) >= 0)
                    {
                        return plane.OverhangItem;
                    }
                    if (plane.CantileverItem.Seg3D.IsEqualTo(segment) >= 0)
                    {
                        return plane.CantileverItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the cut lines that when clicked match the desired type for hip/valley cuts
        /// </summary>
        /// <param name="clickedPoint">Where the view was clicked</param>
        /// <param name="desiredLineType">The input cut type</param>
        /// <param name="line">The line to build off of</param>
        /// <returns>True when the line is found</returns>
        private bool GetClickedCutLine(PointF clickedPoint, RoofLineType desiredLineType, out TrussSetGeometricLine line)
        {
            line = null;

            EntityCollection allPlanesInJobLayout = AllPlanesInJob;
            if (allPlanesInJobLayout.Count > 0)
            {
                // take each entity and rank it 
                HitTestPreferences hitTestpreferences = new HitTestPreferences();
                // Only plane cut lines are hit-tested, with the widest halo tolerance, and the
                // nearest line of the requested type is kept.
                Mask desiredMask = Types.MaskDetail(FamilyType.Plane, LineID.CutLine);
                hitTestpreferences.DesiredMask = desiredMask;
                hitTestpreferences.HaloTolerance = float.MaxValue;
                HitTestDetail testDetail = new HitTestDetail(ViewType.Plan, clickedPoint, new Mask[] { desiredMask });
                HitTestDetailCollection hitDetailCollection = allPlanesInJobLayout.HitTestForAll(JobPortal, clickedPoint, hitTestpreferences);
                float closestDistance = float.MaxValue;
                TrussSetGeometricLine closestLine = null;
                List<IComplexPlane> childPlanesWithoutPreset = new List<IComplexPlane>();

                foreach (HitTestDetail hitDetail in hitDetailCollection)
                {
                    IComplexPlane plane = hitDetail.ClosestEntitySegment.SelectedEntity as IComplexPlane;
                    if (plane != null)
                    {
                        // Planes without a cut polygon have no cut lines to offer; child planes
                        // among them, those with a master plane, are set aside for the deselect
                        // case below.
                        if (plane.CutPlanePoly == null)
                        {
                            if (plane.Properties.MasterPlane != null)
                            {
                                childPlanesWithoutPreset.Add(plane);
                            }
                            continue;
                        }

                        // Strict less-than keeps the first of equally distant lines; a line must
                        // match both the hit segment and the requested type.
                        float currentDistance = hitDetail.ClosestDistance;
                        LineSeg3D segment = hitDetail.ClosestEntitySegment.Seg3D;
                        foreach (TrussSetGeometricLine currentLine in plane.GeometricLines)
                        {
                            if (currentLine.Segment.IsEqualTo(segment) >= 0 &&
                                currentLine.LineType == desiredLineType && currentDistance < closestDistance)
                            {
                                closestDistance = currentDistance;
                                closestLine = currentLine;
                            }
                        }
                    }
                }

                // When the nearest line is a deselect line of a top-level master plane, a child of
                // that master whose overhang matches the line in plan is given temporary cut data,
                // and its first geometric line replaces the result. If that setup fails the
                // master's line is kept; only the first matching child is tried.
                if (childPlanesWithoutPreset.Any() && closestLine != null)
                {
                    IPlane master = closestLine.PlaneRef1;
                    if (master != null && master.Properties.MasterPlane == null && closestLine.LineType == RoofLineType.Deselect)
                    {
                        foreach (IComplexPlane plane in childPlanesWithoutPreset)
                        {
                            if (plane.Properties.MasterPlane == master &&
                                closestLine.Segment.GetProjectedTo2DLnSeg().EquivalentSegment(plane.OverhangSeg))
                            {
                                if (!plane.SetupTemporaryCutPolyAndLinesForFramingSetInput(closestLine))
                                {
                                    break;
                                }
                                closestLine = plane.GeometricLines.First();
                                _childPlanesWithTempData.Add(plane);
                                break;
                            }
                        }
                    }
                }
                line = closestLine;
                return line != null;
            }
            return false;
        }

        /// <summary>
        /// Finds the cut line of a recognizer entity's kind (the kinds are numbered as the roof line kinds).
        /// </summary>
        private bool GetClickedCutLine(PointF clickedPoint, TrussEntityType desiredKind, out TrussSetGeometricLine line)
        {
            // The kind's numeric value is reused as a RoofLineType, so an entity kind with value n
            // searches for roof lines of type n.
            return GetClickedCutLine(clickedPoint, (RoofLineType)(int)desiredKind, out line);
        }

        /// <summary>
        ///  Attempts to find a plane matching selection criteria
        /// </summary>
        /// <param name="clickedPoint">Where the view was clicked</param>
        /// <param name="line">The line to build off of</param>
        /// <returns>True when the line is found</returns>
        private bool GetClickedSelectableLine(PointF clickedPoint, out TrussSetGeometricLine line)
        {
            line = null;

            // Every job entity implementing IAllowTrussInput is a candidate, and the closest hit
            // under a mask with every bit set is taken.
            EntityCollection planeCollection = EntityEnumerableUtilities.GetAllEntitiesOfType(this.JobPortal.Job, typeof(IAllowTrussInput), true);
            if (planeCollection.Count > 0)
            {
                // take each entity and rank it               
                HitTestDetail hitDetail = planeCollection.HitTestForClosest(this.JobPortal, clickedPoint, (Mask)(-1));

                if (hitDetail.ClosestEntitySegment != null)
                {
                    // The line carries only the hit segment: an empty name, null plane references
                    // and false for the last flag.
                    line = new TrussSetGeometricLine(string.Empty, hitDetail.ClosestEntitySegment, null, null, null, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets up a DisplayRoofscapeContainer to look just like a Roofscape, except it will contain all children recursively. Also can later return items based on the hierarchy (paths)
        /// </summary>
        /// <param name="step">The step to add the container to</param>
        private void GetAllNestedChildren(CommandStep step)
        {
            // The container starts from the shared roofscape list and receives the job's library
            // settings accessor and facility ID before it is handed to the dialog style.
            DisplayRoofscapeContainer displayRoofscapeContainer = new DisplayRoofscapeContainer(Daldaren.Shared.DisplayProperties.RoofscapeContainer.Roofscapes);
            displayRoofscapeContainer.LibrarySettingsAccessor = LibraryManager.CreateLibrarySettingsAccessor(this.JobPortal.Job);
            displayRoofscapeContainer.FacilityID = this.JobPortal.Job.FacilityID;
            step.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(Strings.ID.CommandInputFraming), displayRoofscapeContainer, typeof(InputFramingSetDialog));
            step.Prompt = Strings.Text(Strings.ID.CommandInputFramingPrompt);
            // The override is written to the style created just above, since each call replaces
            // the step's previous style.
            step.ModalGridStyle.PropertyCountOverride = 12;
        }
    }
}
