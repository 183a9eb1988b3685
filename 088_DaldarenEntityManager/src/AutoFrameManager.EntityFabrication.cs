/*
 * Turns one framing template entity into model entities during an auto-frame run, and fills in the
 * chord end data that trusses are built from. FabricateEntity checks the template's rules and
 * copies the template. It registers a named wrapper in ExpressionParser.Items so later expressions
 * can refer to what gets built, then branches on the template type to a fascia, ledger, work line,
 * work point, hip infill, beam or truss builder. The truss branch can also build repeater trusses.
 * It can then drop new trusses that overlap existing ones, and attaches reverse-bearing handlers
 * to the trusses it keeps. SetChordEnds, SetStartChord and SetEndChord fill the left and right
 * ends of a TrussEndGroup from the template's edge data, and fall back to the opposite chord when
 * a value cannot be resolved. Trace text goes to ExpressionParser.TraceLog, mostly only when
 * system tracing is on.
 */
namespace Daldaren.EntityManager {
    using System;
    using Daldaren;
    using Daldaren.AutoFramingSupport;
    using Daldaren.Autoframe;
    using Daldaren.ExpressionParsing;
    using Daldaren.Entity;
    using Daldaren.ModeledTruss.Interface;
    using Daldaren.ModeledTruss.Interface.Entity;
    using Daldaren.ModeledTruss.Interface.Entity.ComponentInterface;
    using Daldaren.ModeledTruss.Interface.Entity.FactoryInterface;
    using Daldaren.ModeledTruss.Interface.General;
    using Daldaren.ModeledTruss.Interface.Modification;
    using Daldaren.Utilities;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
    using Daldaren.ServiceInterfaces.DependencyTracking;
    using Daldaren.ServiceInterfaces.SettingsUpdate;
    using Daldaren.ServiceInterfaces.Snapping;
    using Daldaren.ServiceInterfaces.TrussChecking;
    using Daldaren.ServiceManager;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared;
    using Daldaren.Utilities.Geometry;
    using Daldaren.Utilities.LicenseSecurity;
    using LormeNix.Settings;
    using Microsoft.Win32;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using IEntity = Daldaren.ServiceInterfaces.IEntity;
    using IEntityContainer = Daldaren.ServiceInterfaces.IEntityContainer;
    using ITruss = Daldaren.Entity.ITruss;
    using TrussEnd = Daldaren.Entity.TrussEnd;

    public partial class AutoFrameManager : Daldaren.ServiceInterfaces.EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageRecognizeRoofscapes, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites {
        /// <summary>
        /// Returns true on every path, including when the rules fail or nothing is built, so the
        /// result says nothing about success; failures show only in the trace log. The recognizer,
        /// fill-gaps flag, profile properties, rebuild list and reversePlanes reach only the truss
        /// builder. addToJob reaches only the fascia builder.
        /// </summary>
        private bool FabricateEntity(FramingTemplateEntity entity, RoofscapeRecognizer recognizer, Daldaren.Entity.IAutoFrame autoFrameEntity, bool isFillGapsTemplate, TrussAutoProfileProperties jobTrussProfileProperties, ArrayList rebuildTrusses, Dictionary<IEntity, string> createdEntityInfoDictionary, bool reversePlanes, bool addToJob) {
            // The rules are checked on the caller's entity before any copy is made. A failing
            // entity is skipped, and true is returned so the caller can move on.
            if (!this.CheckFramingTemplateEntityRules(entity.EntityRules)) {
                if (LocalCommandHandlerBase.License.IsSystemTrace) {
                    ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Fabrication rules fail.");
                    ExpressionParser.TraceLog.AppendLine(string.Empty);
                }
                return true;
            }

            // Most of the remaining work reads this copy, but the overlap settings and the
            // reverse-bearing flags further down are read from the original entity.
            FramingTemplateEntity rules = new FramingTemplateEntity(entity);
            if (LocalCommandHandlerBase.License.IsSystemTrace) {
                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Fabrication rules OK.");
                ExpressionParser.TraceLog.AppendLine(string.Empty);
            }

            // The wrapper is registered under the template name before the type branch, so the
            // name exists in ExpressionParser.Items even when fabrication fails. Only the truss
            // branch adds anything to its Entities list.
            FramingTemplateEntityEntity entityEntity = new FramingTemplateEntityEntity(rules.Properties.Name, rules);
            ExpressionParser.Items.Add(entityEntity);

            // Fascia is not added to the auto-frame container here, unlike work lines, work
            // points, hip infills and beams. addToJob is passed to the builder instead. Its
            // registration name carries the ".FirstTruss" suffix.
            if (rules.Properties.Type == FramingTemplateEntityType.Fascia) {
                IEntity fascia = this.FabricateFascia(rules, autoFrameEntity, addToJob);
                if (fascia == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Fascia not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    FramingTemplateFascia templateFascia = new FramingTemplateFascia(rules.Properties.Name + ".FirstTruss", fascia);
                    ExpressionParser.Items.Add(templateFascia);
                    // ModelOnly.Value must hold a boxed bool; unboxing a null throws.
                    if ((bool)rules.Properties.ModelOnly.Value) {
                        // The model-only layer is created first so that the lookup below finds at
                        // least that layer. The entity's user-defined layers are then set to every
                        // ModelOnly layer id.
                        this.JobPortal.Job.LayeringContainer.CreateModelOnlyLayer();
                        this.JobPortal.Job.LayeringContainer.SetUDLayers(fascia, new List<Guid>(this.JobPortal.Job.LayeringContainer.GetUDLayersOfType(LayeringType.ModelOnly)));
                    }
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Fascia fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
            } else if (rules.Properties.Type == FramingTemplateEntityType.Ledger) {
                // As with fascia, the ledger is not placed in the auto-frame container here.
                IEntity ledger = this.FabricateLedger(rules, autoFrameEntity);
                if (ledger == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Ledger not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    FramingTemplateLedger templateLedger = new FramingTemplateLedger(rules.Properties.Name, ledger);
                    ExpressionParser.Items.Add(templateLedger);
                    if (ledger != null && (bool)rules.Properties.ModelOnly.Value) {
                        this.JobPortal.Job.LayeringContainer.CreateModelOnlyLayer();
                        this.JobPortal.Job.LayeringContainer.SetUDLayers(ledger, new List<Guid>(this.JobPortal.Job.LayeringContainer.GetUDLayersOfType(LayeringType.ModelOnly)));
                    }
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Ledger fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
            } else if (rules.Properties.Type == FramingTemplateEntityType.WorkLine) {
                // Work lines and work points go into the auto-frame container before they are
                // registered. These two branches apply no model-only layering.
                IEntity workLine = this.FabricateWorkLine(rules, autoFrameEntity);
                if (workLine == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Work line not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    ((IEntityContainer)autoFrameEntity).AddEntity(workLine);
                    FramingTemplateWorkLine templateWorkLine = new FramingTemplateWorkLine(rules.Properties.Name, workLine);
                    ExpressionParser.Items.Add(templateWorkLine);
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Work line fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
            } else if (rules.Properties.Type == FramingTemplateEntityType.WorkPoint) {
                IEntity workPoint = this.FabricateWorkPoint(rules, autoFrameEntity);
                if (workPoint == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Work point not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    ((IEntityContainer)autoFrameEntity).AddEntity(workPoint);
                    FramingTemplateWorkPoint templateWorkPoint = new FramingTemplateWorkPoint(rules.Properties.Name, workPoint);
                    ExpressionParser.Items.Add(templateWorkPoint);
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Work point fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
            } else if (rules.Properties.Type == FramingTemplateEntityType.HipInfill) {
                // The builder's result is later cast to HipInfill with 'as'. Any other entity type
                // would give null at the property access below.
                IEntity entity2 = this.FabricateHipInfill(rules, autoFrameEntity);
                if ((entity2) == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Hip infill not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    FramingTemplateHipInfill templateHipInfill = new FramingTemplateHipInfill(rules.Properties.Name, entity2);
                    ExpressionParser.Items.Add(templateHipInfill);
                    ((IEntityContainer)autoFrameEntity).AddEntity(entity2);
                    // For the lay-in gable method, a gable truss is added to the infill. It uses
                    // infill properties built from the job's display-input infill defaults and the
                    // material similar to the Multiply type in the job's truss material selection.
                    if ((entity2 as Daldaren.Entity.HipInfill).Properties.InfillMethod == InfillMethods.LayInGable) {
                        InfillProperties layInGableProperties = ((DisplayInfillProperties)((IPropertiesContainer<ICommonJobSettings>)this.JobPortal.Job).CreatePropertiesType<DisplayInputInfillProperties>()).GetInfillProperties();
                        TrussTypeMaterialProperties materialProperties = TrussUtilities.GetTrussMaterialSelectionProperties(this.JobPortal.Job).GetSimilarMaterialProperties(TrussMaterialTypes.Multiply);
                        (entity2 as Daldaren.Entity.HipInfill).AddLayinGableTruss((entity2 as Daldaren.Entity.HipInfill).LayinGableProperties, materialProperties, layInGableProperties);
                    }
                    if (entity2 != null && (bool)rules.Properties.ModelOnly.Value) {
                        this.JobPortal.Job.LayeringContainer.CreateModelOnlyLayer();
                        this.JobPortal.Job.LayeringContainer.SetUDLayers(entity2, new List<Guid>(this.JobPortal.Job.LayeringContainer.GetUDLayersOfType(LayeringType.ModelOnly)));
                    }
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Hip infill fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
            } else if (rules.Properties.Type == FramingTemplateEntityType.Beam) {
                // The out value from the beam builder is needed only by the beam repeater.
                BeamFramingSetProperties beamFramingSetProperties = null;
                IEntity entity2 = this.FabricateBeam(rules, out beamFramingSetProperties);
                if ((entity2) == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Beam not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } else {
                    FramingTemplateBeam entBeam = new FramingTemplateBeam(rules.Properties.Name, entity2);
                    ExpressionParser.Items.Add(entBeam);
                    ((IEntityContainer)autoFrameEntity).AddEntity(entity2);
                    if (entity2 != null && (bool)rules.Properties.ModelOnly.Value) {
                        this.JobPortal.Job.LayeringContainer.CreateModelOnlyLayer();
                        this.JobPortal.Job.LayeringContainer.SetUDLayers(entity2, new List<Guid>(this.JobPortal.Job.LayeringContainer.GetUDLayersOfType(LayeringType.ModelOnly)));
                    }
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Beam fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                    // A repeater exception is caught and only traced. The beam already added to
                    // the container and registered stays in place.
                    try {
                        if (rules.Properties.BeamRepeater) {
                            this.FabricateBeamRepeater(rules, beamFramingSetProperties, entity2, autoFrameEntity);
                        } else if (LocalCommandHandlerBase.License.IsSystemTrace) {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Repeater not fabricated.");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                        }
                    } catch (Exception) {
                        if (LocalCommandHandlerBase.License.IsSystemTrace) {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Repeater *** FAILED ***");
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                        }
                    }
                }
            } else {
                // Every other template type, including any type not named above, is built as a
                // truss.
                List<ITruss> repeaterTrusses = null;
                ITruss firstTruss;
                FramingRunData runData;
                // runData can come back null; the repeater step below checks for that before using
                // it.
                firstTruss = this.FabricateTruss(rules, recognizer, autoFrameEntity, isFillGapsTemplate, jobTrussProfileProperties, rebuildTrusses, reversePlanes, out runData);
                if ((firstTruss) == null) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Truss not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                        // Build failure details come from the most recent truss build information
                        // and are written only in trace mode, indented one level deeper than the
                        // message.
                        List<string> buildFailureInformation = Daldaren.Entity.TrussEntity.MostRecentTrussBuildInformation.GetBuildFailureInformation();
                        if (buildFailureInformation.Count > 0) {
                            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(2) + "Truss build failure information:");
                            foreach (string item in buildFailureInformation) {
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(3) + item);
                            }
                            ExpressionParser.TraceLog.AppendLine(string.Empty);
                        }
                    }
                } else {
                    FramingTemplateTruss templateTruss = new FramingTemplateTruss(rules.Properties.Name + ".FirstTruss", firstTruss);
                    ExpressionParser.Items.Add(templateTruss);
                    // Only the first truss enters the wrapper's Entities here. The model-only
                    // layering at the end walks this list.
                    entityEntity.Entities.Add((IEntity)firstTruss);
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        // Entries are recorded only in trace mode, as text such as "Name: First :
                        // " followed by the projected 2D reference edge. Dictionary.Add throws if
                        // the truss is already a key.
                        if (createdEntityInfoDictionary != null) {
                            string entityInfo = rules.Properties.Name + ": First : " + firstTruss.ReferenceEdge.GetProjectedTo2DLnSeg().ToString();
                            createdEntityInfoDictionary.Add((IEntity)firstTruss, entityInfo);
                        }
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Truss fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
                // The repeater is attempted even when no first truss was built. firstTruss is
                // passed by ref, so FabricateRepeater can replace it, and the overlap checks below
                // use the value it leaves. An exception leaves repeaterTrusses null.
                try {
                    if (runData != null && runData.IsRepeater) {
                        repeaterTrusses = this.FabricateRepeater(runData, ref firstTruss, rebuildTrusses, createdEntityInfoDictionary, reversePlanes);
                        // This blank trace line is appended whether or not tracing is on.
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    } else if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Repeater not fabricated.");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                } catch (Exception) {
                    if (LocalCommandHandlerBase.License.IsSystemTrace) {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Repeater *** FAILED ***");
                        ExpressionParser.TraceLog.AppendLine(string.Empty);
                    }
                }
                // Collects the trusses kept after overlap resolution; only these receive
                // reverse-bearing handlers.
                List<ITruss> createdTrusses = new List<ITruss>();
                OverlapResolutionType? applyOverlapResolution = null;
                // The 'as' conversion yields null when the stored value is not an
                // OverlapResolutionType, and then no truss is removed.
                if (entity.Properties.ApplyOverlapResolution != null) {
                    applyOverlapResolution = entity.Properties.ApplyOverlapResolution.Value as OverlapResolutionType?;
                }
                // The tolerance never drops below Units.ToleranceDistance. A float or double
                // template value replaces it only when larger. If the default were 0.01, a value
                // of 0.5 gives 0.5, 0.001 keeps 0.01, and an int value is ignored.
                float overlapTolerance = Units.ToleranceDistance;
                if (entity.Properties.OverlapTolerance != null) {
                    object tolValue = entity.Properties.OverlapTolerance.Value;
                    if (tolValue != null) {
                        if (tolValue is float || tolValue is double) {
                            // A double value is narrowed to float before the comparison.
                            float tolF = tolValue is float ? (float)tolValue : (float)(double)tolValue;
                            if (tolF > overlapTolerance) overlapTolerance = tolF;
                        }
                    }
                }
                // With RemoveExisting, a first truss that overlaps an existing truss is taken out
                // of the run's auto-frame container and out of the info dictionary.
                // Dictionary.Remove ignores a missing key. The truss stays in the wrapper's
                // Entities list. The two trace lines are written regardless of the tracing flag.
                if (applyOverlapResolution != null && applyOverlapResolution == OverlapResolutionType.RemoveExisting && this.DoesSegmentOverlapExistingTruss(firstTruss, overlapTolerance)) {
                    ((IEntityContainer)runData.AutoFrameEntity).RemoveEntity((IEntity)firstTruss);
                    createdEntityInfoDictionary.Remove((IEntity)firstTruss);
                    ExpressionParser.TraceLog.AppendLine(string.Empty);
                    ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Truss " + firstTruss.ReferenceEdge + " has been removed.");
                } else {
                    // Without removal the first truss is kept. It can be null here if the build
                    // failed; SetFramingSetBearingData skips a null because its 'as' cast yields
                    // null.
                    createdTrusses.Add(firstTruss);
                }
                // The repeater list can include the first truss itself. AddUnique stops it from
                // being added twice.
                if (repeaterTrusses != null) {
                    foreach (ITruss truss in repeaterTrusses) {
                        if (applyOverlapResolution != null && applyOverlapResolution == OverlapResolutionType.RemoveExisting && this.DoesSegmentOverlapExistingTruss(truss, overlapTolerance)) {
                            ((IEntityContainer)runData.AutoFrameEntity).RemoveEntity((IEntity)truss);
                            createdEntityInfoDictionary.Remove((IEntity)truss);
                            // A first truss that overlaps was already removed and logged above, so
                            // its removal is not logged a second time.
                            if (firstTruss != truss) {
                                ExpressionParser.TraceLog.AppendLine(string.Empty);
                                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent() + "Truss " + truss.ReferenceEdge + " has been removed.");
                            }
                        } else {
                            createdTrusses.AddUnique(truss);
                        }
                    }
                }
                // Bearing flags come from the original entity, not the copy, and are applied only
                // to trusses that survived overlap resolution.
                this.SetFramingSetBearingData(entity, createdTrusses);
                // Model-only layering here covers the wrapper's Entities, which in this method
                // holds only the first truss.
                if ((bool)rules.Properties.ModelOnly.Value) {
                    this.JobPortal.Job.LayeringContainer.CreateModelOnlyLayer();
                    foreach (IEntity entity2 in entityEntity.Entities) {
                        this.JobPortal.Job.LayeringContainer.SetUDLayers(entity2, new List<Guid>(this.JobPortal.Job.LayeringContainer.GetUDLayersOfType(LayeringType.ModelOnly)));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the same four reverse-bearing flags for each RoofTrussEntity in the list; other
        /// truss types are skipped. A value that is not a bool counts as false. A handler is
        /// attached only when at least one flag is set, so a truss with none set keeps whatever
        /// handler it had. For example, only EndTopReverseBearing set gives a handler built with
        /// (false, false, false, true).
        /// </summary>
        private void SetFramingSetBearingData(FramingTemplateEntity entity, List<ITruss> createdTrusses) {
            foreach (ITruss truss in createdTrusses) {
                RoofTrussEntity rtEntity = truss as RoofTrussEntity;
                if (rtEntity != null) {
                    bool startBottomReverseBearing = (entity.Properties.StartBottomReverseBearing.Value as bool?).GetValueOrDefault(false);
                    bool startTopReverseBearing = (entity.Properties.StartTopReverseBearing.Value as bool?).GetValueOrDefault(false);
                    bool endBottomReverseBearing = (entity.Properties.EndBottomReverseBearing.Value as bool?).GetValueOrDefault(false);
                    bool endTopReverseBearing = (entity.Properties.EndTopReverseBearing.Value as bool?).GetValueOrDefault(false);
                    if (startBottomReverseBearing || startTopReverseBearing || endBottomReverseBearing || endTopReverseBearing) {
                        rtEntity.FramingSetBearingUpdateHandler = new FramingSetBearingUpdateHandler(startBottomReverseBearing, startTopReverseBearing, endBottomReverseBearing, endTopReverseBearing);
                    }
                }
            }
        }

        /// <summary>
        /// Both the start and end chords are always set, because &amp;= on bool evaluates each
        /// call. The result is false if either side used a fallback. For example, a good start and
        /// a fallen-back end give true &amp; false = false. Overlap end adjustment runs whatever
        /// the result.
        /// </summary>
        private bool SetChordEnds(TrussCreationDataContainer container, FramingTemplateEntity entity) {
            bool retVal = true;

            retVal &= this.SetStartChord(container.TrussEnds, entity);
            retVal &= this.SetEndChord(container.TrussEnds, entity);

            this.ResolveOverlapEndsAdjust(entity, container);

            return retVal;
        }

        /// <summary>
        /// For EdgeData starts, each chord end is set from its own template value. If that fails,
        /// the opposite chord's value is used and false is returned, even when the fallback also
        /// fails. WoodVert trusses that are not stacked get no fallback. Any other start type gets
        /// fresh default ends and returns true.
        /// </summary>
        private bool SetStartChord(TrussEndGroup ends, FramingTemplateEntity entity) {
            bool retVal = true;
            if (entity.Properties.StartType == EndpointCalculationType.EdgeData) {
                bool swapVerticals = (entity.Properties.TrussType == UserInputTrussType.WoodVert && !entity.Properties.IsStacked);
                bool ok;
                ends.TCLeft = this.SetTrussEnd(ends.TCLeft, entity.Properties.StartTopChord.Value, out ok);
                if (!ok && !swapVerticals) {
                    ends.TCLeft = this.SetTrussEnd(ends.TCLeft, entity.Properties.StartBottomChord.Value, out ok);
                    retVal = false;
                }
                // In the non-stacked WoodVert case, the top chord's text is copied into the bottom
                // chord's text before the bottom chord value is read below.
                if (swapVerticals) {
                    entity.Properties.StartBottomChordText = entity.Properties.StartTopChordText;
                }

                ends.BCLeft = this.SetTrussEnd(ends.BCLeft, entity.Properties.StartBottomChord.Value, out ok);
                if (!ok && !swapVerticals) {
                    ends.BCLeft = this.SetTrussEnd(ends.BCLeft, entity.Properties.StartTopChord.Value, out ok);
                    retVal = false;
                }

                // Plane cut line conversion runs only after both ends on this side have been set.
                ConvertToAbsoluteEndIfPlaneCutLine(ends.TCLeft);
                ConvertToAbsoluteEndIfPlaneCutLine(ends.BCLeft);

                // A two-edge definition fills the secondary ends from the Alt properties, using
                // the same fallback and text-copy pattern as the primary ends.
                if (entity.Properties.TwoEdgeDefinition) {
                    ends.SecTCLeft = this.SetTrussEnd(ends.SecTCLeft, entity.Properties.AltStartTopChord.Value, out ok);
                    if (!ok && !swapVerticals) {
                        ends.SecTCLeft = this.SetTrussEnd(ends.SecTCLeft, entity.Properties.AltStartBottomChord.Value, out ok);
                        retVal = false;
                    }
                    if (swapVerticals) {
                        entity.Properties.AltStartBottomChordText = entity.Properties.AltStartTopChordText;
                    }

                    ends.SecBCLeft = this.SetTrussEnd(ends.SecBCLeft, entity.Properties.AltStartBottomChord.Value, out ok);
                    if (!ok && !swapVerticals) {
                        ends.SecBCLeft = this.SetTrussEnd(ends.SecBCLeft, entity.Properties.AltStartTopChord.Value, out ok);
                        retVal = false;
                    }

                    ConvertToAbsoluteEndIfPlaneCutLine(ends.SecTCLeft);
                    ConvertToAbsoluteEndIfPlaneCutLine(ends.SecBCLeft);
                }
            } else {
                ends.TCLeft = new TrussEnd();
                ends.BCLeft = new TrussEnd();

                if (entity.Properties.TwoEdgeDefinition) {
                    ends.SecTCLeft = new TrussEnd();
                    ends.SecBCLeft = new TrussEnd();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Mirrors SetStartChord for the right-hand ends, with two differences. A missing bottom
        /// chord property, not just a failed value, makes the top chord value the source and marks
        /// the result false. In the non-stacked WoodVert case, the top chord value is read directly
        /// for the bottom chord instead of copying text.
        /// </summary>
        private bool SetEndChord(TrussEndGroup ends, FramingTemplateEntity entity) {
            bool retVal = true;
            if (entity.Properties.EndType == EndpointCalculationType.EdgeData) {
                bool swapVerticals = (entity.Properties.TrussType == UserInputTrussType.WoodVert && !entity.Properties.IsStacked);
                bool ok;
                ends.TCRight = this.SetTrussEnd(ends.TCRight, entity.Properties.EndTopChord.Value, out ok);
                if (!ok && !swapVerticals) {
                    ends.TCRight = this.SetTrussEnd(ends.TCRight, entity.Properties.EndBottomChord.Value, out ok);
                    retVal = false;
                }

                // The check is on the property object itself. When it is null, the top chord value
                // is used and false is returned whether or not that call succeeds.
                if (entity.Properties.EndBottomChord == null) {
                    ends.BCRight = this.SetTrussEnd(ends.BCRight, entity.Properties.EndTopChord.Value, out ok);
                    retVal = false;
                } else {
                    object bcVal = entity.Properties.EndBottomChord.Value;
                    // Non-stacked WoodVert takes the bottom chord end from the top chord value and
                    // skips the fallback below.
                    if (swapVerticals) {
                        bcVal = entity.Properties.EndTopChord.Value;
                    }
                    ends.BCRight = this.SetTrussEnd(ends.BCRight, bcVal, out ok);
                    if (!ok && !swapVerticals) {
                        ends.BCRight = this.SetTrussEnd(ends.BCRight, entity.Properties.EndTopChord.Value, out ok);
                        retVal = false;
                    }
                }

                ConvertToAbsoluteEndIfPlaneCutLine(ends.TCRight);
                ConvertToAbsoluteEndIfPlaneCutLine(ends.BCRight);

                if (entity.Properties.TwoEdgeDefinition) {
                    ends.SecTCRight = this.SetTrussEnd(ends.SecTCRight, entity.Properties.AltEndTopChord.Value, out ok);
                    if (!ok && !swapVerticals) {
                        ends.SecTCRight = this.SetTrussEnd(ends.SecTCRight, entity.Properties.AltEndBottomChord.Value, out ok);
                        retVal = false;
                    }

                    // The secondary bottom chord follows the same null-property rule, using the
                    // Alt end top chord as its source.
                    if (entity.Properties.AltEndBottomChord == null) {
                        ends.SecBCRight = this.SetTrussEnd(ends.SecBCRight, entity.Properties.AltEndTopChord.Value, out ok);
                        retVal = false;
                    } else {
                        object bcVal = entity.Properties.AltEndBottomChord.Value;
                        if (swapVerticals) {
                            bcVal = entity.Properties.AltEndTopChord.Value;
                        }
                        ends.SecBCRight = this.SetTrussEnd(ends.SecBCRight, bcVal, out ok);
                        if (!ok && !swapVerticals) {
                            ends.SecBCRight = this.SetTrussEnd(ends.SecBCRight, entity.Properties.AltEndTopChord.Value, out ok);
                            retVal = false;
                        }
                    }

                    ConvertToAbsoluteEndIfPlaneCutLine(ends.SecTCRight);
                    ConvertToAbsoluteEndIfPlaneCutLine(ends.SecBCRight);
                }
            } else {
                ends.TCRight = new TrussEnd();
                ends.BCRight = new TrussEnd();

                if (entity.Properties.TwoEdgeDefinition) {
                    ends.SecTCRight = new TrussEnd();
                    ends.SecBCRight = new TrussEnd();
                }
            }

            return retVal;
        }

        /// <summary>
        /// The null-conditional makes a null end compare unequal to true, so null ends are skipped.
        /// MakeAbsolute runs only for ends defined off a plane cut line.
        /// </summary>
        private void ConvertToAbsoluteEndIfPlaneCutLine(TrussEnd end) {
            if (end?.IsDefinedOffPlaneCutLine == true) {
                end.MakeAbsolute();
            }
        }
    }
}
