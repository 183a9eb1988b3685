/*
 * Lays out repeated framing members across a run between a start line and an end line.
 * FabricateRepeater may first build a separate last truss, then steps copies of the first
 * reference segment along the run's perpendicular at the run spacing, and checks each position
 * against the start and end lines before creating a truss there. FabricateBeamRepeater follows the
 * same stepping scheme for beams. Each accepted truss goes through FinishCreateTruss, which adds
 * it to the autoframe entity, applies the template's setback expressions and queues it for end
 * fixup. SetTrussEnd and FixSecondPassChordEnd(s) turn expression values into TrussEnd objects.
 * State is shared through ExpressionParser: CurrentReferenceLine is set before each truss is set
 * up and created, and the FirstTruss, LastTruss and Truss items are added to and removed from
 * Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Utilities;
using Daldaren.Autoframe;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
    public partial class AutoFrameManager
    {
        /// <summary>
        /// Dissects the input object and preconditions it for assignment.
        /// </summary>
        /// <param name="origEnd">The original end before the new value is assigned.</param>
        /// <param name="endValue">The new end value.</param>
        /// <param name="validInfo">True if the new value is an IRoofLine or EntitySegment.</param>
        /// <returns>A TrussEnd that is an EntitySegment.</returns>
        private Daldaren.Entity.TrussEnd SetTrussEnd(Daldaren.Entity.TrussEnd origEnd, object endValue, out bool validInfo)
        {
            // validInfo becomes true only when an entity segment is found or a roof line of
            // non-zero 2D length is given; every other input leaves it false.
            validInfo = false;
            // This TrussEnd built from origEnd is what comes back unchanged when endValue is
            // neither an entity segment nor a roof line.
            Daldaren.Entity.TrussEnd retEnd = new Daldaren.Entity.TrussEnd(origEnd);
            // The entity-segment check runs first, so a value that GetEntitySegment recognizes
            // never reaches the RoofLine test below.
            Daldaren.ServiceInterfaces.EntitySegment entitySeg = GetEntitySegment(endValue);
            if (entitySeg != null)
            {
                retEnd = new Daldaren.Entity.TrussEnd(entitySeg);
                validInfo = true;
            }
            else
            {
                // Reached only when GetEntitySegment gave null; a value that is also not a
                // RoofLine leaves retEnd as built from origEnd.
                Daldaren.Autoframe.RoofLine roofLine = endValue as Daldaren.Autoframe.RoofLine;
                if (roofLine != null)
                {
                    // Only the 2D projection of the roof line is used; the new segment puts both
                    // endpoints at Z = 0 and ignores the roof line's own elevation.
                    Geometry.LineSeg dummy = roofLine.ToLineSeg2D;
                    // A zero-length roof line cannot define an end, so definingEntity is cleared
                    // and validInfo stays false, while the other fields built from origEnd are
                    // kept.
                    if (dummy.Length() != 0)
                    {
                        // We need to reassign the roofline as an EntitySegment because they always come back currentLevel
                        // is a different level.  We need them at the level we are creating the truss.
                        retEnd.definingEntity = Daldaren.ServiceInterfaces.EntitySegment.
                            CreateAbsoluteEntitySegment(new Geometry.LineSeg3D(
                                new Geometry.Point3D(dummy.StartPoint, 0), new Geometry.Point3D(dummy.EndPoint, 0)));
                        validInfo = true;
                    }
                    else
                    {
                        retEnd.definingEntity = null;
                    }
                }
            }

            return retEnd;
        }

        /// <summary>
        /// This method checks second pass chord ends.  If they are planes, the
        /// plane must be in the list of allowed trims.  We don't want to overwrite
        /// the ends of bottom chords with top chord planes.
        /// </summary>
        /// <param name="ends">Container of created ends.</param>
        /// <param name="entity">Framing template.</param>
        /// <param name="allowableEndTrims">List of allowed trims.</param>
        private void FixSecondPassChordEnds(Daldaren.Entity.TrussEndGroup ends, Daldaren.Autoframe.FramingTemplateEntity entity, Daldaren.ServiceInterfaces.EntityCollection allowableEndTrims)
        {
            // If the end was defined to be the roof chord, then see if we need to change the end.
            // This is needed because the first pass has to assume that a parallel chord truss is the base.
            // This can be wrong if the plane of the roof chord has been tilted.
            if (entity.Properties.StartType == Daldaren.Autoframe.EndpointCalculationType.RoofChordIntersection)
            {
                // Each slot is reassigned from FixSecondPassChordEnd, which hands back the current
                // end unless the template expression gives a valid entity from allowableEndTrims,
                // so slots without such an entity keep their first-pass ends.
                ends.TCLeft = FixSecondPassChordEnd(ends.TCLeft, entity.Properties.StartTopChord, allowableEndTrims);
                ends.BCLeft = FixSecondPassChordEnd(ends.BCLeft, entity.Properties.StartBottomChord, allowableEndTrims);
                // The secondary chord ends exist only for two-edge definitions, so they are
                // touched only when TwoEdgeDefinition is set.
                if (entity.Properties.TwoEdgeDefinition)
                {
                    ends.SecTCLeft = FixSecondPassChordEnd(ends.SecTCLeft, entity.Properties.AltStartTopChord, allowableEndTrims);
                    ends.SecBCLeft = FixSecondPassChordEnd(ends.SecBCLeft, entity.Properties.AltStartBottomChord, allowableEndTrims);
                }
            }
            // The start side and the end side are tested independently, so either side, both sides
            // or neither side may be revised.
            if (entity.Properties.EndType == Daldaren.Autoframe.EndpointCalculationType.RoofChordIntersection)
            {
                ends.TCRight = FixSecondPassChordEnd(ends.TCRight, entity.Properties.EndTopChord, allowableEndTrims);
                ends.BCRight = FixSecondPassChordEnd(ends.BCRight, entity.Properties.EndBottomChord, allowableEndTrims);
                if (entity.Properties.TwoEdgeDefinition)
                {
                    ends.SecTCRight = FixSecondPassChordEnd(ends.SecTCRight, entity.Properties.AltEndTopChord, allowableEndTrims);
                    ends.SecBCRight = FixSecondPassChordEnd(ends.SecBCRight, entity.Properties.AltEndBottomChord, allowableEndTrims);
                }
            }
        }

        /// <summary>
        /// This method takes the value of the passed expression and if the value is a valid entity in the list 
        /// of allowed trims, a new TrussEnd is returned.  Otherwise, the original TrussEnd is returned.
        /// </summary>
        /// <param name="origEnd">Original TrussEnd.</param>
        /// <param name="expression">Passed expression.</param>
        /// <param name="allowableEndTrims">List of allowable end trim entities.</param>
        private Daldaren.Entity.TrussEnd FixSecondPassChordEnd(Daldaren.Entity.TrussEnd origEnd, Daldaren.ExpressionParsing.SimpleExpression expression, Daldaren.ServiceInterfaces.EntityCollection allowableEndTrims)
        {
            // The default is the same origEnd reference, returned when the expression is null, its
            // value is null, or the entity is not an allowed trim.
            Daldaren.Entity.TrussEnd retEnd = origEnd;
            if (expression != null)
            {
                object obj = expression.Value;
                if (obj != null)
                {
                    Daldaren.ServiceInterfaces.EntitySegment entitySeg = GetEntitySegment(obj);
                    // All three conditions must hold: a segment was produced, it is valid, and its
                    // selected entity, cast to IEntity, is in allowableEndTrims.
                    if ((entitySeg != null) && (entitySeg.IsValidEntity) && allowableEndTrims.Contains(entitySeg.SelectedEntity as Daldaren.ServiceInterfaces.IEntity))
                    {
                        retEnd = new Daldaren.Entity.TrussEnd(entitySeg);
                    }
                }
            }

            return retEnd;
        }

        /// <summary>
        /// This validates a processed reference segment.  For typical addon jobs, the spacing will never be picked up
        /// which is a very valid design.
        /// </summary>
        /// <param name="refSeg">Reference location of a fabricated truss.</param>
        /// <param name="justification">Justification of fabricated truss.</param>
        /// <param name="plies">Number of plies for fabricated truss.</param>
        /// <param name="stEq">First run to base line equation.</param>
        /// <param name="endEq">Second run to base line equation.</param>
        /// <returns>True if the truss segment is valid.</returns>
        private bool IsTrussInValidLocation(LineSeg refSeg, TrussEdge justification, int plies, LineEq stEq, LineEq endEq)
        {
            // dist is the width of the run, the absolute parallel distance between the start and
            // end lines; every later test compares a distance from the start line against it.
            float dist = System.Math.Abs(stEq.ParallelDist(endEq));
            LineEq baseEq = new LineEq(refSeg);
            // check to see if the reference truss is entirely between the runs, if not the truss has to be delete
            // and the thing cannot be built.
            if (System.Math.Abs(stEq.ParallelDist(baseEq)) - dist > Shared.Units.ToleranceDistance)
            {
                return false;
            }

            // The truss occupies plies times the top chord width. For example, a width of 1.5 with
            // 2 plies gives a thickness of 3.
            float trussThickness = (TrussJobProperties.TopChordWidth * plies);
            LineEq upLine = null;
            LineEq downLine = null;
            // Right justification offsets the reference line by -thickness and Left by +thickness,
            // so only the far face is tested. MiddleOfLine and any other value test both faces,
            // each offset by half the thickness.
            switch (justification)
            {
                case TrussEdge.Right:
                    upLine = new LineEq(refSeg.ParallelDis(-trussThickness));
                    break;
                case TrussEdge.Left:
                    upLine = new LineEq(refSeg.ParallelDis(trussThickness));
                    break;
                case TrussEdge.MiddleOfLine:
                default:
                    float halfThickness = trussThickness / 2.0f;
                    upLine = new LineEq(refSeg.ParallelDis(halfThickness));
                    downLine = new LineEq(refSeg.ParallelDis(-halfThickness));
                    break;
            }

            // A face line that was not built counts as 0, and 0 minus the non-negative dist is
            // never positive, so only the built faces can fail the test.
            float upLineDist = (upLine != null) ? System.Math.Abs(stEq.ParallelDist(upLine)) : 0.0f;
            float downLineDist = (downLine != null) ? System.Math.Abs(stEq.ParallelDist(downLine)) : 0.0f;
            // Each face may lie beyond the run width by up to the tolerance. Distances are
            // measured only from the start line, using absolute values.
            if ((upLineDist - dist > Shared.Units.ToleranceDistance) || 
                (downLineDist - dist > Shared.Units.ToleranceDistance))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds beams across a run. When IncludeLast allows it, a last beam is built on the end
        /// segment first, then the loop builds beams offset from the reference line by whole
        /// multiples of Spacing. The method writes Plies and ReferenceLine into beamFramingSetProps
        /// and the repeater and end-location settings into entity.Properties, and the caller sees
        /// these changes after it returns.
        /// </summary>
        private void FabricateBeamRepeater(FramingTemplateEntity entity, BeamFramingSetProperties beamFramingSetProps,
                                           Daldaren.ServiceInterfaces.IEntity firstBeam, Daldaren.Entity.IAutoFrame autoFrameEntity)
        {
            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + "Beam Fabricating Repeater.");
            }
            // createdEntities starts with the first beam and gains each beam as it is built. It is
            // passed to every CreateBeam call, so each call receives the beams built before it.
            List<Daldaren.ServiceInterfaces.IEntity> createdEntities = new List<Daldaren.ServiceInterfaces.IEntity>();
            if (firstBeam != null)
            {
                createdEntities.Add(firstBeam);
            }

            // The beam-specific repeater and end-location settings are copied into the general
            // properties before GetStartEndLines reads entity.Properties, so the start and end
            // lines come from the beam settings.
            entity.Properties.Repeater = entity.Properties.BeamRepeater;
            entity.Properties.EndLocationType = entity.Properties.BeamEndLocationType;
            entity.Properties.EndLocationText = entity.Properties.BeamEndOfRunLocationText;

            Daldaren.Geometry.LineEq3D line1 = null;
            Daldaren.Geometry.LineEq3D line2 = null;
            Daldaren.Geometry.LineSeg3D seg1 = null;
            Daldaren.Geometry.LineSeg3D seg2 = null;
            FramingTemplateDynamicImage.GetStartEndLines(ref line1, ref line2, ref seg1, ref seg2, entity.Properties);

            // The 3D start and end segments are flattened to 2D by dropping Z. The end segment
            // itself is kept as baseLastSeg, the reference for the last beam.
            Daldaren.Geometry.LineEq firstLine = new Daldaren.Geometry.LineEq(new FPoint(seg1[0].X, seg1[0].Y), new FPoint(seg1[1].X, seg1[1].Y));
            Daldaren.Geometry.LineEq lastLine = new Daldaren.Geometry.LineEq(new FPoint(seg2[0].X, seg2[0].Y), new FPoint(seg2[1].X, seg2[1].Y));
            LineSeg baseLastSeg = new LineSeg(new FPoint(seg2[0].X, seg2[0].Y), new FPoint(seg2[1].X, seg2[1].Y));
            // baseFirstSeg runs from the start of seg1 to its projection onto the last line. Its
            // direction becomes the step direction, and its length is replaced by the step offset
            // in the loop.
            LineSeg baseFirstSeg = new LineSeg(new FPoint(seg1[0].X, seg1[0].Y),
                                               lastLine.Project(new FPoint(seg1[0].X, seg1[0].Y)));

            // refSeg is read before the last-beam step overwrites ReferenceLine. Every repeater
            // position is a translation of this original reference line, not of the end segment.
            Daldaren.Geometry.LineSeg refSeg = beamFramingSetProps.ReferenceLine;
            float dist = firstLine.ParallelDist(lastLine);
            // The tolerance lets a run that is a hair short still count a full step. For example,
            // dist 95.999 and spacing 24 give floor((95.999 + tol) / 24) = 4 when tol is at least
            // 0.001, rather than 3.
            int numberOfRuns = (int)System.Math.Floor((dist + Shared.Units.ToleranceDistance) / beamFramingSetProps.Spacing);
            Daldaren.ServiceInterfaces.IEntity beam = null;

            // The last beam is built only when at least one full spacing fits in the run. It uses
            // LastPlies and sits on the end segment.
            if ((beamFramingSetProps.IncludeLast) && (beamFramingSetProps.Spacing <= dist))
            {
                // Build the last beam.
                beamFramingSetProps.Plies = beamFramingSetProps.LastPlies;
                beamFramingSetProps.ReferenceLine = baseLastSeg;
                if (beamFramingSetProps.CanBuildBeam())
                {
                    beam = CreateBeam(beamFramingSetProps, createdEntities);
                }
                if (beam != null)
                {
                    createdEntities.Add(beam);
                    autoFrameEntity.AddEntity(beam);
                }
            }

            int count = 0;
            // The middle ply count is set once before the loop, and only the final iteration may
            // change it.
            beamFramingSetProps.Plies = beamFramingSetProps.MiddlePlies;
            while (count < numberOfRuns)
            {
                count++;
                beam = null;
                // toMove is rebuilt from baseFirstSeg on every pass. The argument to Extend is the
                // target offset count*Spacing minus the vector's current length. For example, a
                // length of 96 with count 2 and spacing 24 gives 48 - 96 = -48.
                Daldaren.Geometry.Vector3D toMove = new Vector3D(new Point3D(baseFirstSeg[0].X, baseFirstSeg[0].Y, 0), new Point3D(baseFirstSeg[1].X, baseFirstSeg[1].Y, 0));
                toMove = toMove.Extend(count * beamFramingSetProps.Spacing - toMove.Length());
                // The beam's reference line is the original refSeg translated by toMove. Both
                // endpoints move by the same vector, so the beam stays parallel to the reference
                // line.
                beamFramingSetProps.ReferenceLine = new Geometry.LineSeg(
                    new Geometry.FPoint(refSeg[0].X + toMove.A, refSeg[0].Y + toMove.B),
                    new Geometry.FPoint(refSeg[1].X + toMove.A, refSeg[1].Y + toMove.B));
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.Append(FileWriter.Indent(2) + "Repeater beam: Ref Location " + beamFramingSetProps.ReferenceLine.ToString());
                }

                // This logic is here to make sure that the repeater truss does
                // not get bigger than the first and last.
                Vector3D adder = toMove.Extend(beamFramingSetProps.Spacing);
                // origDist measures from refSeg[0] to the reference line shifted one more spacing
                // past the current step. When that next position would lie beyond the run width by
                // more than the tolerance, numberOfRuns is lowered to count, so this pass becomes
                // the last one. The check can only lower numberOfRuns, never raise it.
                float origDist = (new LineSeg(
                    new FPoint(refSeg[0].X + adder.A, refSeg[0].Y + adder.B),
                    new FPoint(refSeg[1].X + adder.A, refSeg[1].Y + adder.B))).Distance(refSeg[0]);
                if ((origDist - dist) > Shared.Units.ToleranceDistance)
                {
                    numberOfRuns = count;
                }
                // IncludeLast alone decides whether the final repeater takes LastPlies. When
                // IncludeLast is set but the last beam was skipped because Spacing exceeded dist,
                // the final repeater keeps MiddlePlies.
                if (count == numberOfRuns)
                {
                    // This is the last repeater truss so see if we can use the last plies.
                    if (!beamFramingSetProps.IncludeLast)
                    {
                        beamFramingSetProps.Plies = beamFramingSetProps.LastPlies;
                    }
                }

                if (beamFramingSetProps.CanBuildBeam())
                {
                    beam = CreateBeam(beamFramingSetProps, createdEntities);
                }
                // A beam that is refused by CanBuildBeam or not produced by CreateBeam is only
                // logged, and the loop moves on to the next position.
                if (beam == null)
                {
                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                    {
                        ExpressionParser.TraceLog.Append(", Beam not created!");
                    }
                }
                else
                {
                    createdEntities.Add(beam);
                    autoFrameEntity.AddEntity(beam);
                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                    {
                        ExpressionParser.TraceLog.Append(", Beam created.");
                    }
                }
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    // Each repeater's trace entry is written in pieces: the location, then the
                    // created or not-created status, and this newline closes the line.
                    ExpressionParser.TraceLog.Append("\n");
                }
            }
        }

        /// <summary>
        /// Builds the trusses of one framing run. When IncludeLastTruss is set, a separate last
        /// truss is built from the last container first. The loop then steps the middle container
        /// along the run. The returned list holds firstTruss when one was passed in, plus every
        /// truss accepted by FinishCreateTruss. firstTruss may be assigned or replaced, and the
        /// FirstTruss and LastTruss items are registered with ExpressionParser.
        /// </summary>
        private List<Daldaren.Entity.ITruss> FabricateRepeater(FramingRunData framingRun, 
            ref Daldaren.Entity.ITruss firstTruss, ArrayList trussesToRebuild,
            Dictionary<Daldaren.ServiceInterfaces.IEntity, string> createdEntityInfoDictionary,
            bool reversePlanes)
        {
            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + "Fabricating Repeater.");
            }
            FramingTemplateEntity fte = framingRun.FramingTemplateEntity;
            FramingTemplateEntityEntity fteEntity = framingRun.FramingTemplateEntityEntity;
            RoofscapeRecognizer roofRecognizer = framingRun.Recognizer;
            Daldaren.Entity.IAutoFrame autoFrameEntity = framingRun.AutoFrameEntity;

            List<Daldaren.Entity.ITruss> createdTrusses = new List<Daldaren.Entity.ITruss>();
            // createdTrussesTemp holds the first truss and the accepted repeaters but never the
            // separate last truss, and it is what SetupTCPlanesAndEnds receives. createdTrusses
            // also holds the last truss and is what CreateTruss receives.
            ArrayList createdTrussesTemp = new ArrayList();
            if (firstTruss != null)
            {
                createdTrussesTemp.Add(firstTruss);
                createdTrusses.Add(firstTruss);
            }

            Daldaren.Geometry.LineSeg refSeg = framingRun.FirstRefSeg;
            LineSeg perpSeg = framingRun.PerpSeg;
            // baseDir is refSeg[0] moved by the perpendicular segment's vector, a point on the
            // stepping side of the reference line. checkSide records that side for the end-line
            // test inside the loop, and toMove is the stepping vector used for every offset.
            FPoint baseDir = perpSeg[1] - perpSeg[0] + refSeg[0];

            // We need to know which side of the line the reference is on for checking
            // a last truss is on the end line.
            int checkSide = refSeg.WhichSide(baseDir);

            // Kind of always do this because it makes the Set reference line code so much nicer.
            Vector3D toMove = new Vector3D(new Point3D(perpSeg[0].X, perpSeg[0].Y, 0), new Point3D(perpSeg[1].X, perpSeg[1].Y, 0));

            // hasSpecified becomes true only when a separate last truss is accepted, and entity1
            // then keeps that truss. Otherwise entity1 is overwritten by each accepted repeater
            // and ends on the final one.
            bool hasSpecified = false;
            Daldaren.Entity.ITruss entity1 = null;

            LineEq stAngleLine = framingRun.StartLine;
            LineEq endAngleLine = framingRun.EndLine;

            // runLineDist stays 0 when either angle line is missing, and every check that uses it
            // also requires both lines.
            float runLineDist = 0f;
            if (stAngleLine != null && endAngleLine != null)
            {
                runLineDist = stAngleLine.ParallelDist(endAngleLine);
            }

            // Build the last truss.
            if ((bool)fte.Properties.IncludeLastTruss.Value)
            {
                // The last truss gets its own container built from the run's last container, with
                // the bottom chord tributary width set to the run spacing.
                TrussCreationDataContainer lastContainer = new TrussCreationDataContainer(framingRun.LastContainer);
                lastContainer.BottomChordTributaryWidth = framingRun.Spacing;

                ValidateContainerReferenceSegment(fte, lastContainer, toMove,
                    framingRun.StartLine, framingRun.EndLine, framingRun.Spacing);

                LineSeg lastRefSeg = new LineSeg(lastContainer.ReferenceSegment);
                // The parser's current reference line is set to the validated last reference
                // segment before the top chord planes are set up and the truss is created.
                ExpressionParser.CurrentReferenceLine =
                    new PointF[] { new PointF(lastRefSeg[0].X, lastRefSeg[0].Y), new PointF(lastRefSeg[1].X, lastRefSeg[1].Y) };

                // Index 0 is passed for the last truss, while the repeaters pass their step count.
                bool shouldCheckTC = SetupTCPlanesAndEnds(fte, roofRecognizer, lastContainer, 0, createdTrussesTemp);
                // EntitiesAlreadyCreated is rebuilt from the autoframe entity's internal entities
                // at this moment, so each container sees whatever had been added by then.
                lastContainer.EntitiesAlreadyCreated = new Daldaren.ServiceInterfaces.EntityCollection();
                lastContainer.EntitiesAlreadyCreated.Add(autoFrameEntity.InternalEntities);

                bool isGoodLast = true;
                // We need to handle the angle lines so we don't create a last truss that is
                // above the line angle lines.
                if (stAngleLine != null && endAngleLine != null)
                {
                    Geometry.LineEq refEq = new Geometry.LineEq(lastRefSeg);
                    float dist = stAngleLine.ParallelDist(refEq);

                    // The last truss is kept only if its reference line is no farther from the
                    // start line than the run is wide. No tolerance is applied here, unlike the
                    // repeater check.
                    isGoodLast = dist <= runLineDist;
                }

                Daldaren.Entity.ITruss createdTruss = null;
                if (isGoodLast)
                {
                    createdTruss = AutoFrameHelper.CreateTruss(lastContainer, createdTrusses, reversePlanes, AllPlanesInJob, TrussMgr);
                }
                // A created truss counts only when FinishCreateTruss accepts it. A degenerate
                // point truss is returned as not accepted and is never added to the lists.
                if ((createdTruss != null) && FinishCreateTruss(createdTruss, fte, shouldCheckTC, trussesToRebuild, autoFrameEntity))
                {
                    entity1 = createdTruss;
                    hasSpecified = true;
                    fteEntity.Entities.Add(createdTruss);
                    createdTrusses.Add(entity1);
                    if (LocalCommandHandlerBase.License.IsSystemTrace && (createdEntityInfoDictionary != null))
                    {
                        string info = fte.Properties.Name + ": Last : " +
                            new LineSeg(createdTruss.ReferenceEdge.GetProjectedTo2DLnSeg()).ToString();
                        createdEntityInfoDictionary.Add(createdTruss, info);
                    }
                }
            }

            float totalDistance = (framingRun.Spacing);
            int numberOfRuns = framingRun.NumberOfRuns;
            int count = 0;
            // One repeater container is reused for every step, so values written on one pass, such
            // as the last-truss plies, justification and trim flags, stay for any later pass.
            TrussCreationDataContainer repeater = new TrussCreationDataContainer(framingRun.MiddleContainer);
            repeater.BottomChordTributaryWidth = framingRun.Spacing;
            while (count < numberOfRuns)
            {
                count++;
                // As in the beam repeater, the argument is the target offset count*spacing minus
                // toMove's current length, and origSeg is refSeg translated by the result.
                Vector3D toMove1 = toMove.Extend((count) * totalDistance - toMove.Length());
                LineSeg origSeg = new LineSeg(new FPoint(refSeg[0].X + toMove1.A, refSeg[0].Y + toMove1.B),
                                              new FPoint(refSeg[1].X + toMove1.A, refSeg[1].Y + toMove1.B));
                ExpressionParser.CurrentReferenceLine =
                    new PointF[] { new PointF(origSeg[0].X, origSeg[0].Y), new PointF(origSeg[1].X, origSeg[1].Y) };

                repeater.ReferenceSegment = new LineSeg(origSeg);
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.Append(FileWriter.Indent(2) + "Repeater truss: Ref Location " + origSeg.ToString());
                }

                // This logic is here to make sure that the repeater truss does
                // not get bigger than the first and last.
                float dist = endAngleLine.Distance(refSeg[0]);
                Vector3D adder = toMove1.Extend(totalDistance);
                float origDist = (new LineEq(
                    new FPoint(refSeg[0].X + adder.A, refSeg[0].Y + adder.B),
                    new FPoint(refSeg[1].X + adder.A, refSeg[1].Y + adder.B))).Distance(refSeg[0]);
                if ((origDist - dist) > Shared.Units.ToleranceDistance)
                {
                    numberOfRuns = count;
                }

                // Repeaters use the first justification unless the final pass switches to the last
                // justification below.
                Daldaren.Autoframe.JustificationType repJustification =
                    (Daldaren.Autoframe.JustificationType)fte.Properties.FirstJustification.Value;
                // When there is no separate last truss, the final repeater takes the last
                // container's plies, justification and girder flags, so the run still ends with
                // last-truss properties.
                if (count == numberOfRuns)
                {
                    // This is the last repeater truss so see if we can use the last plies.
                    if (!(bool)fte.Properties.IncludeLastTruss.Value)
                    {
                        repeater.Plies = framingRun.LastContainer.Plies;
                        repeater.Justification = framingRun.LastContainer.Justification;
                        repeater.ForceGirderFlag = framingRun.LastContainer.ForceGirderFlag;
                        repeater.IsGirder = framingRun.LastContainer.IsGirder;
                        repJustification = (Daldaren.Autoframe.JustificationType)fte.Properties.LastJustification.Value;
                    }
                }

                // Validation runs after the plies and justification for this pass are set, and the
                // location check then uses the validated segment.
                ValidateContainerReferenceSegment(fte, repeater, toMove,
                    framingRun.StartLine, framingRun.EndLine, framingRun.Spacing);

                // The location only decides the final pass: earlier passes are created even when
                // the segment is outside the run lines.
                bool isValidLocation =
                    IsTrussInValidLocation(repeater.ReferenceSegment, repeater.Justification, repeater.Plies, stAngleLine, endAngleLine);
                if (!isValidLocation && LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.Append(", Invalid location. ");
                }

                // This just makes sure that trusses are not created on or outside the end line during the repeater sequence.
                // There should already be one there in the event that the end line is inside the truss.
                bool validCreation = (count < numberOfRuns) || isValidLocation;

                // A repeater is skipped when its reference segment lies on the end line within
                // tolerance at both ends, its justification is DownRight and checkSide is not
                // negative. The test uses origSeg, the position before validation.
                if ((validCreation) && (checkSide >= 0) &&
                    (repJustification == Daldaren.Autoframe.JustificationType.DownRight) &&
                    (endAngleLine.IsPointOn(origSeg[0], Shared.Units.ToleranceDistance)) &&
                    (endAngleLine.IsPointOn(origSeg[1], Shared.Units.ToleranceDistance)))
                {
                    validCreation = false;
                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                    {
                        ExpressionParser.TraceLog.Append(", Location on run end line");
                    }
                }

                // We need to handle the angle lines so we don't create a last truss that is
                // above the line angle lines.
                if (validCreation && (stAngleLine != null) && (endAngleLine != null))
                {
                    // Any repeater whose reference line lies farther from the start line than the
                    // run width plus tolerance is dropped.
                    Geometry.LineEq refEq = new Geometry.LineEq(origSeg);
                    float refDist = stAngleLine.ParallelDist(refEq);
                    validCreation = (runLineDist + Shared.Units.ToleranceDistance > refDist);
                }

                if (validCreation)
                {
                    // The step count is passed as the index, and the container's already-created
                    // entities are refreshed from the autoframe entity before each truss.
                    bool shouldCheckTC = SetupTCPlanesAndEnds(fte, roofRecognizer, repeater, count, createdTrussesTemp);
                    repeater.EntitiesAlreadyCreated = new Daldaren.ServiceInterfaces.EntityCollection();
                    repeater.EntitiesAlreadyCreated.Add(autoFrameEntity.InternalEntities);
                    // Every repeater is marked trimmed. Its start and end trim flags are taken
                    // from the last container.
                    repeater.IsTrimmed = true;
                    repeater.IsStartTrimmed = framingRun.LastContainer.IsStartTrimmed;
                    repeater.IsEndTrimmed = framingRun.LastContainer.IsEndTrimmed;
                    Daldaren.Entity.ITruss truss = AutoFrameHelper.CreateTruss(repeater, createdTrusses, reversePlanes, AllPlanesInJob, TrussMgr);
                    if (truss == null)
                    {
                        if (LocalCommandHandlerBase.License.IsSystemTrace)
                        {
                            ExpressionParser.TraceLog.Append(", Truss not created!");
                        }
                    }
                    else
                    {
                        if (LocalCommandHandlerBase.License.IsSystemTrace)
                        {
                            ExpressionParser.TraceLog.Append(", Truss created.");
                        }
                        // Only trusses accepted by FinishCreateTruss are added to the template
                        // entity, both lists and the trace dictionary. A rejected truss is logged
                        // as created but is otherwise dropped.
                        if (FinishCreateTruss(truss, fte, shouldCheckTC, trussesToRebuild, autoFrameEntity))
                        {
                            createdTrussesTemp.Add(truss);
                            if (!hasSpecified)
                            {
                                entity1 = truss;
                            }
                            fteEntity.Entities.Add(truss);
                            createdTrusses.Add(truss);
                            if (LocalCommandHandlerBase.License.IsSystemTrace && (createdEntityInfoDictionary != null))
                            {
                                string info = fte.Properties.Name + ": Repeater : " +
                                    new Geometry.LineSeg(truss.ReferenceEdge.GetProjectedTo2DLnSeg()).ToString();
                                createdEntityInfoDictionary.Add(truss, info);
                            }
                        }
                    }
                }

                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.Append("\n");
                }
            }

            // When no first truss was supplied, the earliest accepted repeater takes that role and
            // is registered as "<Name>.FirstTruss" so expressions can refer to it.
            if ((firstTruss == null) && (createdTrussesTemp.Count > 0))
            {
                firstTruss = (Daldaren.Entity.ITruss)createdTrussesTemp[0];
                FramingTemplateTruss val2 = new FramingTemplateTruss(fte.Properties.Name + ".FirstTruss", firstTruss);
                ExpressionParser.Items.Add(val2);
            }

            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                if ((firstTruss == null && createdTrussesTemp.Count > 0) || (createdTrussesTemp.Count > 1))
                {
                    ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + "Repeater fabricated.");
                }
                else if ((firstTruss == null) && (createdTrussesTemp.Count == 0))
                {
                    ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "No trusses fabricated.");
                }
            }

            // entity1 is null only when no last truss and no repeater was accepted. With
            // AlwaysUseLastTrussProperties set, the first truss is rebuilt from the first
            // container carrying the last container's plies, justification and girder flags.
            if (entity1 == null)
            {
                if ((bool)fte.Properties.AlwaysUseLastTrussProperties.Value)
                {
                    // This needs to be done in the event that there is not a valid last truss, the last repeater truss needs
                    // to get the last truss properties.  Plies, Depth, and Justification.
                    TrussCreationDataContainer firstContainer = framingRun.FirstContainer;
                    firstContainer.Plies = framingRun.LastContainer.Plies;
                    firstContainer.Justification = framingRun.LastContainer.Justification;
                    firstContainer.IsGirder = framingRun.LastContainer.IsGirder;
                    firstContainer.ForceGirderFlag = framingRun.LastContainer.ForceGirderFlag;

                    // Only when the rebuilt truss exists is the old first truss removed from the
                    // template entity, the parser items, the trace dictionary, the autoframe
                    // entity and the returned list, before the replacement is added everywhere.
                    Daldaren.Entity.ITruss createdTruss = AutoFrameHelper.CreateTruss(firstContainer, reversePlanes, AllPlanesInJob, TrussMgr);
                    if (createdTruss != null)
                    {
                        fteEntity.Entities.Remove(firstTruss);
                        ExpressionParser.Items.Remove(fte.Properties.Name + ".FirstTruss");
                        if ((createdEntityInfoDictionary != null) && (firstTruss != null))
                        {
                            createdEntityInfoDictionary.Remove(firstTruss);
                        }
                        autoFrameEntity.RemoveEntity(firstTruss);
                        createdTrusses.Remove(firstTruss);
                        firstTruss = createdTruss;
                        // The replacement is always queued for end fixup, and the result of
                        // FinishCreateTruss is not checked.
                        FinishCreateTruss(firstTruss, fte, true, trussesToRebuild, autoFrameEntity);
                        FramingTemplateTruss val3 = new FramingTemplateTruss(fte.Properties.Name + ".FirstTruss", firstTruss);
                        ExpressionParser.Items.Add(val3);
                        fteEntity.Entities.Add(firstTruss);
                        createdTrusses.Add(firstTruss);
                        string info = fte.Properties.Name + ": First : " +
                            new Geometry.LineSeg(firstTruss.ReferenceEdge.GetProjectedTo2DLnSeg()).ToString();
                        if (createdEntityInfoDictionary != null)
                        {
                            createdEntityInfoDictionary.Add(firstTruss, info);
                        }
                    }
                }
                // entity1 falls back to firstTruss, which may still be null when nothing was
                // built.
                entity1 = firstTruss;
            }

            // "<Name>.LastTruss" is registered on every call, pointing at the separate last truss,
            // the final accepted repeater, or the first truss.
            FramingTemplateTruss val4 = new FramingTemplateTruss(fte.Properties.Name + ".LastTruss", entity1);
            ExpressionParser.Items.Add(val4);
            return createdTrusses;
        }

        private bool FinishCreateTruss(Daldaren.Entity.ITruss truss, FramingTemplateEntity fte, bool needToRebuildTruss,
                                       ArrayList rebuildTrusses, Daldaren.Entity.IAutoFrame autoFrameEntity)
        {
            bool retVal = false;
            // The first and last bottom chord points are compared in 2D. A truss whose bottom
            // chord spans no more than the tolerance is a point truss and is not accepted.
            Daldaren.Geometry.FPoint truss2DBCStartPoint = new Point3D(truss.BCPoints[0]).Point2D();
            Daldaren.Geometry.FPoint truss2DBCEndPoint =
                new Point3D(truss.BCPoints[truss.BCPoints.Count - 1]).Point2D();

            if (truss2DBCStartPoint.Distance(truss2DBCEndPoint) > Shared.Units.ToleranceDistance)
            {
                // Only a truss with real length is added to the autoframe entity, along with its
                // piggyback cap when it is part of a piggyback set.
                autoFrameEntity.AddEntity(truss);

                if ((truss as Daldaren.ServiceInterfaces.Truss.IRoofTrussBase).IsPiggybackInSet)
                {
                    autoFrameEntity.AddEntity(truss.GetPiggybackCapInSet);
                }

                retVal = true;
            }
            else if (truss.Label != null) // Got a point truss.  No need for a point truss label.
            {
                // A point truss is not added to the autoframe entity. Its label is taken off the
                // current level and cleared, and the method returns false.
                JobPortal.Job.CurrentLevel.RemoveEntity(truss.Label);
                truss.Label = null;
            }

            if (retVal)
            {
                // The setback origin and the setback measure line are taken from the template
                // expressions. A missing expression or a null value leaves the truss property as
                // it was.
                ExpressionParsing.SimpleExpression expr1 = fte.Properties.SetbackOriginExpression;
                if (expr1 != null)
                {
                    object obj = expr1.Value;
                    if (obj != null)
                    {
                        truss.Properties.SetbackOrigin = GetPoint(obj);
                    }
                }
                ExpressionParsing.SimpleExpression expr2 = fte.Properties.SetbackMeasureAlongLineExpression;
                if (expr2 != null)
                {
                    object obj = expr2.Value;
                    if (obj != null)
                    {
                        truss.Properties.SetbackMeasureAlongLine = GetLine(obj);
                    }
                }
                ExpressionParsing.SimpleExpression expr3 = fte.Properties.UserSpecifiedSetbackExpression;
                if ((expr3.IsValid))
                {
                    // "<Name>.Truss" is registered only while the user setback expression is
                    // evaluated, so that expression can refer to this truss, and it is removed
                    // right after.
                    FramingTemplateTruss val1 = new FramingTemplateTruss(fte.Properties.Name + ".Truss", truss);
                    ExpressionParser.Items.Add(val1);
                    object obj = expr3.Value;
                    if (obj != null)
                    {
                        // The value is converted through its string form, so any value whose text
                        // parses as a float is accepted.
                        truss.Properties.UserSpecifiedSetback = Convert.ToSingle(obj.ToString());
                    }
                    ExpressionParser.Items.Remove(val1);
                }
                // The stored setback is recalculated only when both the origin and the measure
                // line are set and the truss implements IRoofTrussWithSetbackValue.
                if (truss.Properties.SetbackOrigin != null && truss.Properties.SetbackMeasureAlongLine != null)
                {
                    IRoofTrussWithSetbackValue proxTruss = truss as IRoofTrussWithSetbackValue;
                    if (proxTruss != null)
                    {
                        proxTruss.UpdateUserSpecifiedSetback(truss.Properties.SetbackOrigin,
                                                             truss.Properties.SetbackMeasureAlongLine);
                    }
                }

                // A truss needing its ends rebuilt is queued as a fixup container with its
                // template, so the queue is filled in creation order.
                if (needToRebuildTruss)
                {
                    TrussEndFixupDataContainer retVal1 =
                        new TrussEndFixupDataContainer(truss, fte);
                    rebuildTrusses.Add(retVal1);
                }
            }

            return retVal;
        }
    }
}
