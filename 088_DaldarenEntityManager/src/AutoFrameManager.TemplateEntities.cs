/*
 * Turns a recognizer's framing-template entities into fabricated job entities, then adjusts the
 * trusses those entities produced, writing a trace log along the way.
 * FabricateFramingTemplateEntities drives the process: it fabricates each active entity in list
 * order and refreshes the template variables after each one. It also gathers lowest-height
 * set-downs and truss-end fixups while it goes. Only after every entity exists does it apply the
 * set-downs, the fixups and the truss-end checks, since these look up trusses belonging to other
 * entities. The shared state is ExpressionParser.Items, keyed by lower-cased entity name, and
 * ExpressionParser.TraceLog, which is written only when the license enables system trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Daldaren.Assistant.Entity;
using Daldaren.Autoframe;
using Daldaren.DeckingLayout.Entity;
using Daldaren.EntityManager.Utilities.Measurements;
using Daldaren.EntityManager.Utilities.SpreadsheetGeneration;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Infrastructure.Entity;
using Daldaren.Manager;
using Daldaren.Manager.Packaging;
using Daldaren.Manager.Truss;
using Daldaren.MemberProblem;
using Daldaren.Numeric;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Collections;
using Daldaren.DeckingLayout.Entity.DeckingProperties;
using Daldaren.Entity;
using Daldaren.CNC.Configuration;
using Daldaren.LibraryBrowser;

namespace Daldaren.EntityManager
{
    using DisplayProperties=Daldaren.Shared.DisplayProperties;
    /// <summary>
    /// Implementation of IAutoFrameManager
    /// </summary>
    public partial class AutoFrameManager : EntityManagerBase, IAutoFrameManager
    {
        /// <summary>
        /// Writes the given variable collection with the evaluated values to the trace log.
        /// </summary>
        /// <param name="heading">Heading written above the variables</param>
        /// <param name="varCollection">The variables to be logged</param>
        private static void TRACE_LogVariables(string heading, CommonVariableCollection varCollection)
        {
            // Returns at once when system trace is off, so callers may invoke this without
            // checking the flag themselves.
            if (!LocalCommandHandlerBase.License.IsSystemTrace) { return; }

            ExpressionParser.TraceLog.AppendLine("-----------------------------------------------------");
            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + heading + " : ");
            ExpressionParser.TraceLog.AppendLine(string.Empty);

            // Each variable gets a name line followed by type-specific value lines, and a failure
            // while evaluating one variable is logged as unevaluable rather than ending the log.
            foreach (CommonVariable variable in varCollection)
            {
                VariableType type = variable.Properties.Type;
                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + variable.Properties.Name + " : ");
                try
                {
                    switch (type)
                    {
                        // Line variables log their raw text and expression details, then the
                        // segment resolved through GetReferenceSegment.
                        case VariableType.Line:
                        {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + variable.Properties.ValueText);
                            TRACE_LogIfExpressionValue(2, variable.Properties.Value);
                            LineSeg segment = FramingTemplateDynamicImage.GetReferenceSegment(variable.Properties.Value.Value);
                            // The cast to object makes this a plain reference null test that
                            // ignores any == overload LineSeg may define.
                            if ((object)segment == null)
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< Unable to evaluate >>");
                            else
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< " + segment.ToString() + " >>");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                            break;
                        }
                        case VariableType.Point:
                        {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + variable.Properties.ValueText);
                            TRACE_LogIfExpressionValue(2, variable.Properties.Value);
                            // A resolved point is written with all three coordinates, for example
                            // "<< (1, 2, 0) >>".
                            LineEndPoint point = FramingTemplateDynamicImage.GetJustificationPoint(variable.Properties.Value.Value);
                            if ((object)point == null)
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< Unable to evaluate >>");
                            else
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< (" + point.X.ToString() + ", " + point.Y.ToString() + ", " + point.Z.ToString() + ") >>");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                            break;
                        }
                        // Scalar and text types share one path, and either a null Value holder or
                        // a null inner value is reported as unevaluable.
                        case VariableType.Numeric:
                        case VariableType.Length:
                        case VariableType.Angle:
                        case VariableType.Text:
                        case VariableType.Boolean:
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + variable.Properties.ValueText);
                            TRACE_LogIfExpressionValue(2, variable.Properties.Value);
                            if (variable.Properties.Value == null || variable.Properties.Value.Value == null)
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< Unable to evaluate >>");
                            else
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< " + variable.Properties.Value.Value.ToString() + " >>");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                            break;
                        // Plane variables log only the evaluated value, with no raw text line and
                        // no expression details.
                        case VariableType.Plane:
                        {
                            string valueText = "Unable to evaluate";
                            if (variable.Properties.Value != null && variable.Properties.Value.Value != null)
                                valueText = variable.Properties.Value.Value.ToString();
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< " + valueText + " >>");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                            break;
                        }
                        // Any other variable type is not evaluated and is reported as unevaluable.
                        default:
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< Unable to evaluate >>");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                            break;
                    }
                }
                catch (Exception)
                {
                    // An exception from evaluation or formatting is swallowed here, so the
                    // remaining variables are still logged.
                    ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "<< Unable to evaluate >>");
                    ExpressionParser.TraceLog.AppendLine(string.Empty);
                }
            }
            // A trailing blank line separates this block from the next heading.
            ExpressionParser.TraceLog.AppendLine(string.Empty);
        }

        /// <summary>
        /// Converts the recognizer's roofscape segments (LineSeg array & PlaneSegs enumeration) into ArrayList 
        /// of FramingTemplateEntities for use in second pass recognizer testing and fabrricated entities creation.
        /// </summary>
        /// <remarks>
        /// These method here is needed because the recognizer doesn't know about the truss typess (Adder, Jack, etc.)
        /// </remarks>
        /// <param name="fteList">The accumulated list of FramingTemplateEntity</param>
        /// <param name="recognizer">The recognizer currenty being evaluated</param>
        /// <param name="autoFrameEntity">The AutoFrame entity we're working with</param>
        /// <param name="isFillGapTemplate"></param>
        /// <param name="jobTrussProfileProperties"></param>
        /// <param name="createdEntityInfoDictionary"></param>
        /// <param name="addToJob"></param>
        private void FabricateFramingTemplateEntities(ArrayList fteList, RoofscapeRecognizer recognizer,
            IAutoFrame autoFrameEntity, bool isFillGapTemplate, DisplayProperties.TrussAutoProfileProperties jobTrussProfileProperties,
            Dictionary<IEntity, string> createdEntityInfoDictionary, bool addToJob = true)
        {
            try
            {
                // Header identifying which recognizer and framing set the following trace lines
                // belong to.
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.AppendLine("Recognizer: " + recognizer.Properties.Name);
                    ExpressionParser.TraceLog.AppendLine("Framing set: " + autoFrameEntity.EntityName);
                    ExpressionParser.TraceLog.AppendLine(string.Empty);
                }

                // Passed to FabricateEntity for every entity and handled only after the loop,
                // because the fixups need every truss in the framing set to exist.
                var trussEndFixups = new ArrayList();
                // Set-downs grouped by lower-cased entity name, so one entity may hold several
                // set-downs.
                var setDowns = new MultiMap<string, SetDown>();
                // Read once here and passed both to fabrication and to the later top-chord plane
                // setup, so both use the same plane orientation.
                bool reversePlanes = autoFrameEntity.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.UseReversedPlanes;

                // Each entity has its own try block, so one entity failing to fabricate is logged
                // and the remaining entities are still processed.
                foreach (FramingTemplateEntity entity in fteList)
                {
                    try
                    {
                        //skip over non-creating entities.
                        if (entity.Properties.FabricationOrder <= 0) { continue; }

                        if (LocalCommandHandlerBase.License.IsSystemTrace) {
                            ExpressionParser.TraceLog.AppendLine("-----------------------------------------------------");
                            ExpressionParser.TraceLog.AppendLine("Processing entity: " + entity.Properties.Name);
                        }

                        // Fabrication runs in list order, so an entity sees whatever earlier
                        // entities have already added.
                        FabricateEntity(entity, recognizer, autoFrameEntity, isFillGapTemplate, jobTrussProfileProperties, trussEndFixups, createdEntityInfoDictionary, reversePlanes, addToJob);

                        //evaluate all variables that have now been created.
                        ExpressionParserPopulator.RefreshVariables(autoFrameEntity.Properties.ChosenTemplate.Properties.TemplateVariables);

                        if (LocalCommandHandlerBase.License.IsSystemTrace) { ExpressionParser.TraceLog.AppendLine(string.Empty); }
                        // The lower-cased name is the key into ExpressionParser.Items; for example
                        // an entity named "Jack" is looked up as "jack".
                        var trussType = entity.Properties.Name.ToLower();

                        if (ExpressionParser.Items.ContainsKey(trussType))
                        {
                            FramingTemplateEntityEntity fte = ExpressionParser.Items[trussType] as FramingTemplateEntityEntity;
                            // Set-downs are only collected when the entity produced at least one
                            // truss and defines at least one set-down.
                            if (fte != null && fte.Trusses.Count > 0 && entity.SetDowns.Count > 0)
                            {
                                //add to setdowns collections
                                foreach (SetDown t in entity.SetDowns)
                                {
                                    // Only AtLowest set-downs are gathered here, and any other
                                    // set-down type is skipped.
                                    if (t.Properties.SetDown != SetDownType.AtLowest) { continue; }
                                    setDowns.Add(trussType, t);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The failure is reported only in the trace, and the loop carries on with
                        // the next entity.
                        if (LocalCommandHandlerBase.License.IsSystemTrace) {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + "Processing *** FAILED ***");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                        }
                    }
                }

                // Runs after the loop because a set-down can match trusses from entities that
                // appear later in the list.
                SetLowestTrussHeightSetDowns(setDowns, ExpressionParser.Items);
                // Fixups recorded during fabrication are applied now, once all trusses in the
                // framing set exist.
                TrussEndFixups(trussEndFixups, autoFrameEntity, recognizer, reversePlanes);

                // A second pass checks truss ends only after the set-down and fixup steps have
                // reshaped the trusses.
                foreach (FramingTemplateEntity entity in fteList)
                {
                    string formattedName = entity.Properties.Name.ToLower();
                    if (ExpressionParser.Items.ContainsKey(formattedName))//otherwise this entity wasn't active
                    {
                        FramingTemplateEntityEntity fteEntity = ExpressionParser.Items[formattedName] as FramingTemplateEntityEntity;
                        if (fteEntity != null)
                        {
                            // The false argument asks GetAllEntitiesOfType for a non-recursive
                            // collection of roof trusses.
                            foreach (IRoofTruss truss in fteEntity.Trusses.GetAllEntitiesOfType(typeof(IRoofTruss), false))
                                truss.CheckTrussEnds();
                        }
                    }
                }

                // Variable snapshots are written after fabrication, so they show the values the
                // run ended with.
                if (LocalCommandHandlerBase.License.IsSystemTrace) {
                    TRACE_LogVariables("Default Variables", defaultVariableCollection);
                    TRACE_LogVariables("Roofscape Variables", autoFrameEntity.Properties.RoofscapeVariables);
                    TRACE_LogVariables("Recognizer Variables", recognizer.Variables);
                    TRACE_LogVariables("FramingSet Variables", autoFrameEntity.Properties.ChosenTemplate.Properties.SelectedTemplate.Variables);
                }

            }
            catch (Exception ex)
            {
                // A failure outside the per-entity blocks stops the remaining steps, and only its
                // message is traced.
                if (LocalCommandHandlerBase.License.IsSystemTrace) { ExpressionParser.TraceLog.AppendLine(ex.Message); }
            }

            finally
            {
                // Runs on success and on failure, so every framing set's trace block ends with the
                // same footer.
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    ExpressionParser.TraceLog.AppendLine("Framing set finished.");
                    ExpressionParser.TraceLog.AppendLine("**********************************************");
                    ExpressionParser.TraceLog.AppendLine(string.Empty);
                }
            }
        }

        /// <summary>
        /// For each set-down, lowers the entity's own trusses to match the lowest truss that has a
        /// flat top chord on the set-down plane, where the candidates are the set-down's matching
        /// trusses plus the entity's own.
        /// </summary>
        private void SetLowestTrussHeightSetDowns(MultiMap<string, SetDown> setDowns, BaseEntityCollection expressionParserItems)
        {
            foreach (string trussType in setDowns.Keys)
            {
                foreach (SetDown setDown in setDowns.GetValues(trussType))
                {
                    // Starts empty, so an entity missing from the parser items contributes no
                    // trusses of its own and none are adjusted.
                    var existingTrusses = new EntityCollection();
                    if (expressionParserItems.ContainsKey(trussType))
                        existingTrusses = (expressionParserItems[trussType.ToLower()] as FramingTemplateEntityEntity).Trusses;

                    EntityCollection trusses = this.GetMatchingTrusses(setDown.Properties.MatchingEntitesList, expressionParserItems);
                    // The entity's own trusses join the candidates, so the lowest truss may be one
                    // of them, and that truss is then left unchanged.
                    trusses.Add(existingTrusses);

                    // A set-down whose plane value is not an IPlane is ignored.
                    IPlane plane = setDown.Properties.Plane.Value as IPlane;
                    if (plane != null)
                    {
                        var lowestSetdownTruss = this.GetLowestSetdownTruss(trusses, plane) as IRoofTruss;
                        foreach (ITruss truss in existingTrusses)
                        {
                            // A null lowest truss means no candidate had a coincident flat plane,
                            // and in that case nothing is modified.
                            if (lowestSetdownTruss != null && !object.Equals(truss, lowestSetdownTruss))
                            {
                                IRoofTruss set = truss as IRoofTruss;
                                // The reference line is the 2D segment of the plane's defining
                                // item when the plane has one, and its overhang segment otherwise.
                                LineSeg lnSeg = plane.DefiningItem != null ? plane.DefiningItem.Segment2D() : plane.OverhangSeg;

                                // Picks whichever of the truss lines tLineA and tLineB lies nearer
                                // the reference midpoint, and passes that line's first point as
                                // the set-down location.
                                FPoint fp = GetClosestLineSeg(set.tLineA, set.tLineB, lnSeg)[0];
                                TrussMgr.SetdownFromMasterTruss(lowestSetdownTruss, set, plane.PlaneEqn,
                                    fp);
                                // Rebuilt straight after the set-down, so the truss geometry
                                // reflects its new height.
                                set.ReBuildTruss();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares squared distances from the midpoint of lnSeg to the infinite lines through each
        /// segment; for example, with midpoint (0,0), a first line y=3 gives 9 and a second line
        /// y=-2 gives 4, so lnSeg2 is returned, and a tie also returns lnSeg2.
        /// </summary>
        private static LineSeg GetClosestLineSeg(LineSeg lnSeg1, LineSeg lnSeg2, LineSeg lnSeg)
        {
            FPoint mdpnt1 = lnSeg.MidPoint;
            var ln1 = new LineEq(lnSeg1);
            var ln2 = new LineEq(lnSeg2);
            if (ln1.DistanceSq(mdpnt1) < ln2.DistanceSq(mdpnt1))
            {
                return lnSeg1;
            }
            return lnSeg2;
        }

        private void TrussEndFixups(ArrayList trussEndFixups, IAutoFrame autoFrameEntity, RoofscapeRecognizer recognizer, bool reversePlanes)
        {
            // Each fixup corrects chord ends against every truss in the framing set, recursively
            // collected, then sets the top-chord planes and rebuilds the truss.
            foreach (TrussEndFixupDataContainer fixup in trussEndFixups)
            {
                ITruss truss = fixup.Truss;
                FramingTemplateEntity framingEntity = fixup.FramingEntity;

                // The collection is rebuilt for each fixup, so it reflects any trusses changed by
                // earlier fixups.
                var allTrusses = EntityEnumerableUtilities.GetAllEntitiesOfType(autoFrameEntity.Entities, typeof(ITruss), true);
                FixSecondPassChordEnds(truss.Ends, framingEntity, allTrusses);
                SetTopChordPlanes(truss, recognizer, framingEntity, reversePlanes);
                truss.ReBuildTruss();
            }
        }

        /// <summary>
        /// Scans the top-chord planes of every truss for flat planes coincident with the given
        /// plane, and keeps the truss whose chord start Z is smallest.
        /// </summary>
        private ITruss GetLowestSetdownTruss(EntityCollection trusses, IPlane plane)
        {
            ITruss lowestTruss = null;
            float zValue = float.MaxValue;
            foreach (ITruss truss in trusses)
            {
                foreach (TrussPlane item in truss.TCPlanes)
                {
                    // The strict less-than means that on equal heights the first truss found is
                    // kept.
                    if(item.CreatesFlat && item.Plane(false).IsCoincident(plane.PlaneEqn) && item.ChordSegment[0].Z < zValue)
                    {
                        zValue = item.ChordSegment[0].Z;
                        lowestTruss = truss;
                    }
                }
            }
            // Null when no truss has a flat top-chord plane coincident with the plane.
            return lowestTruss;
        }

        /// <summary>
        /// Builds the candidate trusses from a set-down's match list: a template truss adds its
        /// single truss, and a template entity adds all the trusses it fabricated.
        /// </summary>
        private EntityCollection GetMatchingTrusses(SimpleExpressionCollection matchingEntitesList, BaseEntityCollection expressionParserItems)
        {
            var trusses = new EntityCollection();
            foreach (SimpleExpression expression in matchingEntitesList)
            {
                if(expression.Value is FramingTemplateTruss)
                {
                    trusses.Add((expression.Value as FramingTemplateTruss).Truss);
                } else if(expression.Value is FramingTemplateEntity)
                {
                    string formattedName = (expression.Value as FramingTemplateEntity).Properties.Name.ToLower();
                    // An entity that is not in the parser items adds nothing, and values of any
                    // other kind are ignored.
                    if(expressionParserItems.ContainsKey(formattedName))
                    {
                        trusses.Add((expressionParserItems[formattedName] as FramingTemplateEntityEntity).Trusses);
                    }
                }
            }
            return trusses;
        }

        /// <summary>
        /// Sets up trusses top chord planes for the specified trusses in a given Z order.
        /// </summary>
        /// <param name="entity">The result of the evaluated FramingTemplateEntity object conditions</param>
        /// <param name="recognizer">The recognizer in process</param>
        /// <param name="container">The truss container to be populated</param>
        /// <param name="index">Z plane index for the top chord plane</param>
        /// <param name="trusses">Collection of FramingTemplateTrusses to be iterated thru</param>
        /// <returns>true if any of the setup steps failed</returns>
        private bool SetupTCPlanesAndEnds(FramingTemplateEntity entity, RoofscapeRecognizer recognizer,
            TrussCreationDataContainer container, int index, ArrayList trusses)
        {
            // Starts false and becomes true when any setup step returns false, matching the
            // documented return value; every step still runs after an earlier one fails.
            bool success = false;
            // Top chord plane
            if (SetupTopChordInfo(entity, recognizer, container, index, container.TopChordsPlanes, trusses, entity.Properties.TopChordPlaneList) == false)
            {
                success = true;
            }

            // Alt top chord plane
            if(entity.Properties.TwoEdgeDefinition)
            {
                if(SetupTopChordInfo(entity, recognizer, container, index, container.AltTopChordsPlanes, trusses, entity.Properties.AltTopChordPlaneList) == false)
                {
                    success = true;
                }
            }

            // Chord Bevels
            if(SetChordEnds(container, entity) == false)
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Matches the value's text exactly and case-sensitively, and any text it does not
        /// recognise yields None.
        /// </summary>
        private DisplayProperties.FasciaCutType GetFasciaCutType(object value)
        {
            if (value.ToString().Equals("DoubleBevel")) return DisplayProperties.FasciaCutType.DoubleBevel;
            if (value.ToString().Equals("Scruffy")) return DisplayProperties.FasciaCutType.Scruffy;
            if (value.ToString().Equals("SingleBevel")) return DisplayProperties.FasciaCutType.SingleBevel;
            if (value.ToString().Equals("Square")) return DisplayProperties.FasciaCutType.Square;
            return DisplayProperties.FasciaCutType.None;
        }

        /// <summary>
        /// An FPoint is returned as it is, a LineEndPoint is reduced to its X and Y with Z dropped,
        /// and any other value gives null.
        /// </summary>
        private FPoint GetPoint(object value)
        {
            if(value is FPoint)
                return (FPoint)value;
            if(value is LineEndPoint)
            {
                LineEndPoint p = (LineEndPoint)value;
                return new FPoint(p.X, p.Y);
            }
            return null;
        }

        /// <summary>
        /// Only boxed float or double values convert; anything else gives 0, for example a boxed
        /// int 5 returns 0f.
        /// </summary>
        private float GetFloat(object value)
        {
            if(value is float)
                return (float)value;
            if(value is double)
                return Convert.ToSingle(value);
            return 0f;
        }

        /// <summary>
        /// Only the exact text "Outside" selects Outside, and every other value falls back to
        /// Inside.
        /// </summary>
        private FasciaJustification GetFasciaJustification(object value)
        {
            if (value.ToString().Equals("Outside")) return FasciaJustification.Outside;
            return FasciaJustification.Inside;
        }

        /// <summary>
        /// Builds a fascia only when the plane and both end points resolve; otherwise it returns
        /// null and creates nothing.
        /// </summary>
        private IEntity FabricateFascia(FramingTemplateEntity entity, IAutoFrame autoFrameEntity, bool addToJob)
        {
            IPlane plane = entity.Properties.FasciaPlane.Value as IPlane;
            FPoint start = GetPoint(entity.Properties.FasciaStartPoint.Value);
            FPoint end = GetPoint(entity.Properties.FasciaEndPoint.Value);

            if (plane != null && start != null && end != null)
            {
                var seg = new LineSeg(start, end);
                // An end line is resolved only when that end is not located by line offset, and
                // the end's segment is null otherwise.
                LineSeg startSeg = entity.Properties.FasciaStartLine != null && entity.Properties.FasciaStartLocationType != RepeaterEndingType.lineOffset ? FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.FasciaStartLine.Value) : null;
                LineSeg endSeg = entity.Properties.FasciaEndLine != null && entity.Properties.FasciaEndLocationType != RepeaterEndingType.lineOffset ? FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.FasciaEndLine.Value) : null;
                // Cut types are read only for ends located by point, and all other ends get None.
                DisplayProperties.FasciaCutType endCutType = entity.Properties.FasciaEndLocationType == RepeaterEndingType.point ? GetFasciaCutType(entity.Properties.FasciaEndCutType.Value) : DisplayProperties.FasciaCutType.None;
                DisplayProperties.FasciaCutType startCutType = entity.Properties.FasciaStartLocationType == RepeaterEndingType.point ? GetFasciaCutType(entity.Properties.FasciaStartCutType.Value) : DisplayProperties.FasciaCutType.None;
                float horOffset = GetFloat(entity.Properties.FasciaHorizontalOffset.Value);
                FasciaJustification fascJust = GetFasciaJustification(entity.Properties.FasciaJustification.Value);

                IEntity fascia = this.CreateFascia(autoFrameEntity, plane, seg, horOffset, fascJust, startSeg, startCutType, endSeg, endCutType, addToJob);

                // A created fascia is attached to the framing set as well as being returned to the
                // caller.
                if (fascia != null)
                    autoFrameEntity.AddEntity(fascia);
                return fascia;
            }
            return null;
        }

        private LineEq GetLine(object value)
        {
            // Null when the value does not resolve to a reference segment; otherwise the result is
            // the infinite line through that segment.
            LineSeg segment = FramingTemplateDynamicImage.GetReferenceSegment(value);
            if (segment != null)
                return new LineEq(segment);
            return null;
        }
    }
}
