/*
 * Builds the data that ModelExtractor exports into the framing model. It covers four jobs: a
 * JobInformation summary of roof, floor, wall and opening statistics; the level and model-only
 * groups of exported entity items; the map from parent IDs to attachable entities; and per-level
 * connection details. GenerateJobInfo walks the job's entities once and hands each to the matching
 * GatherDataFrom helper, which updates the shared JobInformation. CreateModelOnly fills the
 * modelOnlyEntityIDs field, which IgnoreEntity later reads, so it must run before CreateLevel for
 * model-only entities to stay out of level groups. Other methods open, create or close jobs
 * through the services layer and read site-specific options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Daldaren;
using Daldaren.ContentServer.Control;
using Daldaren.ContentServer.DataExtraction;
using Daldaren.Dispatcher;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Infrastructure.InfrastructureAPI;
using Daldaren.Interfaces;
using Daldaren.Materials.Common.BusinessEntities;
using Daldaren.Materials.Common.Constants;
using Daldaren.Materials.Common.Data;
using Daldaren.Materials.Common.ModelAccess;
using Daldaren.Materials.ModelAccess;
using Daldaren.Materials.ModelAccess.JobMetrics;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Truss;
using static Daldaren.SuiteHelpers.ModelPersistence;
using Daldaren.TrussBase;
using Daldaren.Infrastructure.Integration;
using BribeLio = Daldaren.ServiceInterfaces.BribeLio;
using RoofLineType = Daldaren.Entity.RoofLineType;

#pragma warning restore

namespace LormeNix.Structure.Integration
{
    public partial class ModelExtractor : LormeNix.Integration.FramingModel.IModelManager
    {
        /// <summary>
        /// Converts one member of a bundle row into an export row member, taking its plan and
        /// elevation polygons and its front or back line flags from the source member. It starts as
        /// a Regular member with no rotation; the type checks below then set the model item ID and
        /// rotation for stacked panels, or switch the type for dummy walls and fork gaps.
        /// </summary>
        private LormeNix.Integration.FramingModel.Implementation.FramingBundleRowMember ConvertToBundleRowMemberFramingModel(IBundleRowMember bundleRowMember)
        {
            // The list from ParentRow.Members is sorted by entity order so that PositionInRow
            // reflects that order and not the list's current order.
            List<IBundleRowMember> uiMembers = bundleRowMember.ParentRow.Members;
            uiMembers.Sort(new BundleRowMemberComparer(BundleRowMemberComparer.SortType.EntityOrder));
            // Position is 1-based. For example, a member at index 2 of the sorted list gets
            // position 3. If the member is not in the list, IndexOf returns -1, so the position
            // becomes 0.
            int position = 1 + uiMembers.IndexOf(bundleRowMember);
            var exportBundleRowMember = new LormeNix.Integration.FramingModel.Implementation.FramingBundleRowMember()
            {
                Name = bundleRowMember.EntityName,
                RowMemberType = LormeNix.Integration.FramingModel.BundleRowMemberType.Regular,
                PlanPolygon = ConvertFramingModelPolygon(bundleRowMember.LocalPlanPolygon),
                ElevationPolygon = ConvertFramingModelPolygon(bundleRowMember.BundleElevationPolygon),
                IsOnFrontLine = bundleRowMember.IsOnFrontLine,
                IsOnBackLine = bundleRowMember.IsOnBackLine,
                PositionInRow = position,
                RotationAngle = 0f
            };

            // Only stacked panels carry a model item ID. Rotation is copied only when the panel
            // also implements IStackedPanelEx; otherwise the rotation stays at 0.
            IStackedPanel iPanel = bundleRowMember as IStackedPanel;
            if (iPanel != null)
            {
                exportBundleRowMember.ModelItemId = iPanel.ID.ToString();
                IStackedPanelEx iPanelEx = iPanel as IStackedPanelEx;
                if (iPanelEx != null)
                {
                    exportBundleRowMember.RotationAngle = iPanelEx.RotationAngle;
                }
            }
            else if (bundleRowMember is IDummyPanel)
            {
                // Dummy panels and fork gaps keep no model item ID; only their row member type
                // changes.
                exportBundleRowMember.RowMemberType = LormeNix.Integration.FramingModel.BundleRowMemberType.DummyWall;
            }
            else if (bundleRowMember is IForkGap)
            {
                exportBundleRowMember.RowMemberType = LormeNix.Integration.FramingModel.BundleRowMemberType.ForkGap;
            }
            return exportBundleRowMember;
        }

        /// <summary>
        /// Builds the job statistics summary. Plane-line counts come first, from the
        /// structureTrussLines field. Then the job's entities are scanned once, and each entity
        /// contained in the job is passed to every helper whose type it matches.
        /// </summary>
        private LormeNix.Integration.FramingModel.JobInformation GenerateJobInfo(IJob job)
        {
            var jobInfo = new LormeNix.Integration.FramingModel.JobInformation();

            // The job class value comes straight from the job and is not affected by the entity
            // scan below.
            jobInfo.JobClassValue = job.CalculateJobClassValue();

            // Hips, valleys and ridges are counted from the truss line collection, not from the
            // entity list.
            GatherDataFromPlaneLines(ref jobInfo);

            foreach (var ent in ((IEntityParent)job).Entities.Filter<IEntity>(true))
            {
                // Entities not contained in the job are skipped, so they add nothing to any count
                // or category.
                if (!ent.ContainedInJob)
                {
                    continue;
                }
                if (ent is IPlane planeEnt)
                {
                    //note, the following do not match the jobs regular biased counting, working as intended for the sake of getting the unique values.
                    GatherDataFromPlane(planeEnt, ref jobInfo);
                }

                // These type checks are independent ifs, not else-ifs, so an entity that
                // implements more than one of these types is counted under each of them.
                if (ent is IAttic) { jobInfo.NumberOfAtticObjects++; }
                if (ent is ITray || ent is IPolygonTray) { jobInfo.NumberOfTrays++; }
                if (ent is IFramingSet) { jobInfo.NumberOfFramingSets++; }

                if (ent is ITruss rftruss) { GatherDataFromRoofTruss(rftruss, ref jobInfo); }
                if (ent is IFloorTruss ftruss) { GatherDataFromFloorTruss(ftruss, ref jobInfo); }
                if (ent is IAddinFloorJoist joist) { GatherDataFromFloorJoist(joist, ref jobInfo); }

                if (ent is IAddinFloorContainer fc) { GatherDataFromFloorContainer(fc, ref jobInfo); }
                if (ent is OpeningAssembly opening) { GatherDataFromOpening(opening, ref jobInfo); }
                if (ent is CommonWall wall) { GatherDataFromWall(wall, ref jobInfo); }
            }

            return jobInfo;
        }

        /// <summary>
        /// Counts roof and ceiling planes and records their distinct pitches and roof heel heights;
        /// planes of any other type add nothing. Two values count as the same when they fall within
        /// the unit tolerance, and the first value seen is the one kept.
        /// </summary>
        private void GatherDataFromPlane(IPlane plane, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            if (plane.Properties.Type == PlaneType.Roof)
            {
                jobInfo.NumberOfRoofPlanes++;
                // For example, if 6.0 is already recorded and a second roof has a pitch within
                // ToleranceSlope of it, the list stays at one entry, while the roof plane count
                // still rises by one.
                if (!ToleranceContains(plane.Properties.Pitch, jobInfo.UniqueRoofPlanePitches, Daldaren.Shared.Units.ToleranceSlope))
                    jobInfo.UniqueRoofPlanePitches.Add(plane.Properties.Pitch);
                // Heel heights are recorded only for non-vertical roof planes.
                if (!plane.IsVertical && !ToleranceContains(plane.Properties.HeelHeight, jobInfo.UniqueHeelHeights, Daldaren.Shared.Units.ToleranceDistance))
                    jobInfo.UniqueHeelHeights.Add(plane.Properties.HeelHeight);
            }
            else if (plane.Properties.Type == PlaneType.Ceiling)
            {
                jobInfo.NumberOfCeilingPlanes++;
                if (!ToleranceContains(plane.Properties.Pitch, jobInfo.UniqueCeilingPlanePitches, Daldaren.Shared.Units.ToleranceSlope))
                    jobInfo.UniqueCeilingPlanePitches.Add(plane.Properties.Pitch);
            }
        }

        /// <summary>
        /// Floor containers are grouped by their selected scheme name, so two containers with the
        /// same scheme add 2 to one category.
        /// </summary>
        private void GatherDataFromFloorContainer(IAddinFloorContainer fc, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            var schemeName = fc.Properties.SelectedSchemeName;
            IncrementCategorizedCount(schemeName, jobInfo.CategorizedCountOfFloorContainers);
        }

        private void GatherDataFromOpening(OpeningAssembly opening, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            // The category key is the opening type's enum name, a space, and the label text. If
            // the type value has no enum name, GetName returns null, which concatenates as an
            // empty string, so the key starts with the space.
            var openingName = Enum.GetName(typeof(Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType), opening.ContainedRoughOpening.Properties.Type)
                              + " " + ((Daldaren.Shared.DisplayProperties.ILabelProperties)opening.Label).Text;
            IncrementCategorizedCount(openingName, jobInfo.CategorizedCountOfOpennings);
        }

        /// <summary>
        /// Roof trusses are categorized by ply and by bottom chord tributary width.
        /// IncrementCategorizedCount compares these with Equals, with no tolerance, so widths that
        /// differ only slightly become separate categories.
        /// </summary>
        private void GatherDataFromRoofTruss(ITruss truss, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            if (truss.HasAtticProfile) { jobInfo.NumberOfAtticTrusses++; }
            IncrementCategorizedCount(truss.Ply, jobInfo.CategorizedCountOfRoofTrusses);
            IncrementCategorizedCount(truss.Properties.BottomChordTributaryWidth, jobInfo.CategorizedCountOfRoofTrussSpacing);
        }

        private void GatherDataFromFloorTruss(IFloorTruss truss, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            IncrementCategorizedCount(truss.Ply, jobInfo.CategorizedCountOfFloorTrusses);
            IncrementCategorizedCount(truss.Properties.BottomChordTributaryWidth, jobInfo.CategorizedCountOfFloorTrussSpacing);
        }

        /// <summary>
        /// Floor joists add only a spacing category, keyed on the exact SpacingDistance value.
        /// </summary>
        private void GatherDataFromFloorJoist(IAddinFloorJoist truss, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            IncrementCategorizedCount(truss.Properties.SpacingDistance, jobInfo.CategorizedCountOfFloorJoistSpacing);
        }

        /// <summary>
        /// Counts hip, valley and ridge lines from the structureTrussLines field; all other line
        /// types are ignored. Valleys and ridges add one each, while a hip adds 1 or 0 depending on
        /// CalculateHipLineValue.
        /// </summary>
        private void GatherDataFromPlaneLines(ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            foreach (var line in structureTrussLines)
            {
                switch (line.LineType)
                {
                    case RoofLineType.Hip:
                        {
                            jobInfo.NumberOfHips += CalculateHipLineValue(line);
                            break;
                        }
                    case RoofLineType.Valley:
                        {
                            jobInfo.NumberOfValleys++;
                            break;
                        }
                    case RoofLineType.Ridge:
                        {
                            jobInfo.NumberOfRidges++;
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Records, for each level name, the distinct heights of load-bearing walls measured from
        /// that level's floor container elevation. Walls that are not load-bearing are skipped.
        /// Because the dictionary is keyed by level name, two levels with the same name share one
        /// list.
        /// </summary>
        private void GatherDataFromWall(CommonWall wall, ref LormeNix.Integration.FramingModel.JobInformation jobInfo)
        {
            if (wall.IsLoadBearing)
            {
                //wall absolute heights minus containing level height properties floor elevation = relative height, not absolute. 
                float height = wall.TopHeightFromPropsGlobal - wall.ContainingLevel.Properties.FloorContainerElevation;
                // A wall whose top sits at the level's floor elevation, within ToleranceDistance,
                // is left out. For example, a top at 3000 with a floor elevation of 3000 gives a
                // height of 0 and is skipped.
                if (Math.Abs(height) > Daldaren.Shared.Units.ToleranceDistance)
                {
                    // When the level already has a list, the height is added only if no stored
                    // height is within tolerance of it; otherwise a new list is started with this
                    // height.
                    if (jobInfo.UniqueLevelWallHeightDifferences.TryGetValue(wall.ContainingLevel.Name, out List<float> heightlist))
                    {
                        if (!ToleranceContains(height, heightlist, Daldaren.Shared.Units.ToleranceDistance))
                            heightlist.Add(height);
                    }
                    else
                    {
                        jobInfo.UniqueLevelWallHeightDifferences.Add(wall.ContainingLevel.Name,
                                                                     new List<float>() { height });
                    }
                }
            }
        }

        /// <summary>
        /// Returns 1 when the hip's lower end point is shared by at least one other truss line, and
        /// 0 when nothing else meets it there. Points are compared with ==, and no tolerance is
        /// applied.
        /// </summary>
        private int CalculateHipLineValue(TrussSetGeometricLine hipLine)
        {
            // The start point is taken only when it is strictly lower; when both ends have the
            // same Z, the end point is used.
            Point3D connectingPoint = hipLine.Segment.StartPoint.Z < hipLine.Segment.EndPoint.Z ? hipLine.Segment.StartPoint : hipLine.Segment.EndPoint;

            foreach (var checkLine in structureTrussLines)
            {
                if (hipLine == checkLine)
                    continue;
                // The search stops at the first line that shares the point, so a hip meeting
                // several lines still adds just 1.
                if (checkLine.Segment.StartPoint == connectingPoint || checkLine.Segment.EndPoint == connectingPoint)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Linear scan that reports whether any value lies within tol of the given value, using
        /// IsEqual; an empty sequence returns false.
        /// </summary>
        private bool ToleranceContains(float value, IEnumerable<float> valuesToCheck, float tol)
        {
            foreach (var item in valuesToCheck)
            {
                if (item.IsEqual(value, tol))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one to the first entry whose category Equals the given category, or appends a new
        /// entry with a count of 1. Entries therefore stay in first-seen order, and each category
        /// appears at most once if entries are added only through this method.
        /// </summary>
        private void IncrementCategorizedCount<T>(T category, List<LormeNix.Integration.FramingModel.CategorizedCount<T>> categories)
        {
            bool categoryFound = false;
            foreach (var cat in categories)
            {
                if (cat.Category.Equals(category))
                {
                    cat.Count++;
                    categoryFound = true;
                    break;
                }
            }
            if (!categoryFound)
            {
                var newcat = new LormeNix.Integration.FramingModel.CategorizedCount<T>();
                newcat.Category = category;
                newcat.Count = 1;
                categories.Add(newcat);
            }
        }

        /// <summary>
        /// Returns true only when the reader can be created as IStructureModelReaderWriter and it
        /// finds a SapphireModel category header for the job's file. The header bytes themselves
        /// are not used.
        /// </summary>
        private static bool IsSapphireJob(IJob job)
        {
            if (PersistenceAPI.CreateModelReaderWriter() is IStructureModelReaderWriter reader)
            {
                if (reader.TryGetCategoryHeader(job.FullPath, JobStorageSettings.Category.SapphireModel, out byte[] dataHeader))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasSiteSpecificOptions(IJob job)
        {
            IOptionContainer container = job.OptionContainer;
            return container.HasOptions;
        }

        private IEnumerable<LormeNix.Integration.FramingModel.ISiteSpecificOptionsModel> GetSiteSpecificOptions(IJob job)
        {
            IOptionContainer container = job.OptionContainer;
            return GetAllOptionsForSiteSpecifics(container.Entities);
        }

        /// <summary>
        /// Recursively maps option entities to site-specific option models, copying each option's
        /// ID, name and excluded options, and nesting child options as sub-options.
        /// </summary>
        private IEnumerable<LormeNix.Integration.FramingModel.ISiteSpecificOptionsModel> GetAllOptionsForSiteSpecifics(IEnumerable<IEntity> options)
        {
            // The explicit IOption type in the foreach casts each entity, so an entity that is not
            // an IOption throws InvalidCastException when it is reached.
            foreach (IOption option in options)
            {
                var so = new LormeNix.Integration.FramingModel.Implementation.SiteSpecificOptionsModel()
                {
                    Id = option.ID,
                    Name = option.EntityName,
                };
                so.ExcludedOptions.AddRange(option.Properties.ExcludeOptions);
                if (option.Entities.Any()) {
                    so.SubOptions.AddRange(GetAllOptionsForSiteSpecifics(option.Entities));
                }
                // The method is a lazy iterator, so no option is read until the caller enumerates
                // the result; the option container must still be usable at that time.
                yield return so;
            }
        }

        private IJobPortalEx OpenJobForSiteSpecificOptions(string fileName)
        {
            return OpenViaServices(fileName, true);
        }

        private void ExportSiteSpecificOptions(object jobPortal, string fileName, List<Guid> exportOptions)
        {
            Daldaren.ServiceManager.Options.OptionsManager.ExportSiteSpecificOptions((IJobPortal)jobPortal, new HashSet<Guid>(exportOptions), fileName);
        }

        /// <summary>
        /// Opens a job through the services layer with failure dialogs and material substitution
        /// turned off and the job-opening cache turned on. Every call creates new GUIDs for both
        /// the application ID and the model ID.
        /// </summary>
        private IJobPortalEx OpenViaServices(string fileName, bool isLockFileIgnored)
        {
            var services = ServicesFactory.Services(null);
            var openJobOptions = new OpenJobOptions
            {
                IsLockFileIgnored = isLockFileIgnored,
                IsFailureDialogEnabled = false,
                IsMaterialSubstitutionEnabled = false,
                UseCacheForJobOpening = true,
                JobStyle = LormeNix.Settings.JobApplicationStyle.DECADENCE,
                ModelID = Guid.NewGuid()
            };
            // The application ID passed to OpenJob is generated here and not returned, so the
            // caller never receives it.
            return (services.OpenJob(Guid.NewGuid().ToString(), fileName, openJobOptions)).JobPortalEx();
        }

        /// <summary>
        /// Creates a new job under a fresh model ID and saves it at once, before returning its
        /// portal.
        /// </summary>
        private IJobPortalEx CreateViaServices(string fileName)
        {
            Guid modelID = Guid.NewGuid();
            var services = ServicesFactory.Services(null);
            var jobPortal = (services.NewJob(new NewJobOptions(fileName, modelID.ToString(), LormeNix.Settings.JobApplicationStyle.DECADENCE))).JobPortalEx();
            services.SaveJob(jobPortal);
            return jobPortal;
        }

        /// <summary>
        /// Closes a job by application ID and file name while suppressing engine notifications.
        /// </summary>
        private void CloseViaServices(string appId, string fileName, bool isLockFileIgnored)
        {
            var services = ServicesFactory.Services(null);
            var closeJobOptions = new CloseJobOptions
            {
                IsLockFileIgnored = isLockFileIgnored,
                SuppressEngineNotifications = true
            };
            services.CloseJob(appId, fileName, closeJobOptions);
        }

        /// <summary>
        /// Marked Conditional on DEBUG, so calls to this method are removed from builds without
        /// DEBUG. It walks every level's groups and casts each level to Level, which throws if a
        /// level is of another type.
        /// </summary>
        [Conditional("DEBUG")]
        private void EnsureAllEntitiesInDictionary(LormeNix.Integration.FramingModel.FramingModel model)
        {
            foreach (var level in model.Levels)
            {
                foreach (var group in ((LormeNix.Integration.FramingModel.Level)level).Groups)
                {
                    EnsureAllEntitiesInDictionary(group);
                }
            }
        }

        /// <summary>
        /// Recursive debug walk that casts each entity item to ModelEntityItem, so an item of
        /// another type throws; subgroups are visited depth first.
        /// </summary>
        [Conditional("DEBUG")]
        private void EnsureAllEntitiesInDictionary(LormeNix.Integration.FramingModel.IGroup group)
        {
            foreach (var item in group.EntityItems)
            {
                var modelItem = (LormeNix.Integration.FramingModel.ModelEntityItem)item;
            }
            foreach (var subgroup in group.Subgroups)
            {
                EnsureAllEntitiesInDictionary(subgroup);
            }
        }

        /// <summary>
        /// Fills attachableMap, which maps a parent ID to the attachable entities that belong to
        /// it.
        /// </summary>
        private void PopulateAttachableMap(FramingModelCreationInfo createInfo)
        {
            var allEntities = createInfo.Job.Entities.Filter(true, typeof(IManagementAttachable));
            foreach (var ent in allEntities)
            {
                // A connector goes under the parent returned by ConnectorParent and is skipped if
                // it is suppressed or has no parent.
                if (ent is IConnectorGeom connector)
                {
                    if (!connector.IsSuppressed)
                    {
                        var parent = ConnectorParent(connector);
                        if (parent != null)
                        {
                            AddAttachableEntity(ent, parent.ID);
                        }
                    }
                }
                else 
                {
                    // Any other attachable goes under its direct parent, but only when that parent
                    // is an entity; if it is not, the attachable is not mapped.
                    if (ent.Parent is IEntity parentEntity)
                    {
                        AddAttachableEntity(ent, (ent.Parent as IEntity).ID);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the parent's list, creating the list on first use, so attachables accumulate
        /// in the order they are added.
        /// </summary>
        private void AddAttachableEntity(IEntity attachEnt, Guid parentID)
        {
            if (attachableMap.TryGetValue(parentID, out var list))
            {
                list.Add(attachEnt);
            }
            else
            {
                list = new List<IEntity>();
                list.Add(attachEnt);
                attachableMap.Add(parentID, list);
            }
        }

        /// <summary>
        /// Sets the model's truss combining and order-retention flags.
        /// </summary>
        private void GetTrussGroupingSettings(LormeNix.Integration.FramingModel.FramingModel model, FramingModelCreationInfo createInfo)
        {
            // With no option group, the flags come from the job's truss grouping properties.
            if (createInfo.OptionGroup == null)
            {
                var functionalProperties = createInfo.Job.CreatePropertiesType<Daldaren.Shared.DisplayProperties.Grouping.DisplayTrussGroupingPropertiesContainer>().GetBaseProperties() as Daldaren.Shared.DisplayProperties.Grouping.TrussGroupingPropertiesContainer;
                model.CombineTrusses = functionalProperties.CombineTrusses;
                model.RetainSelectedOrder = functionalProperties.RetainSelectedOrder;
            }
            else
            {
                // When an option group is set, both flags are forced to true, whatever the job's
                // grouping properties say.
                model.CombineTrusses = true;
                model.RetainSelectedOrder = true;
            }
        }

        /// <summary>
        /// Builds the "Model Only" group from entities attached to model-only user-defined layers,
        /// and records each exported item's ID in the modelOnlyEntityIDs field. Any exception is
        /// turned into a broken rule instead of being thrown. The group is assigned before the
        /// loop, so after a failure it can remain partly filled.
        /// </summary>
        private void CreateModelOnly(LormeNix.Integration.FramingModel.FramingModel model, FramingModelCreationInfo createInfo)
        {
            try
            {
                var modelOnlyLayerIDs = createInfo.Job.LayeringContainer.GetUDLayersOfType(Daldaren.Shared.DisplayProperties.LayeringType.ModelOnly);
                List<Guid> modelOnlyEntityIDs = new List<Guid>();
                foreach (var layerID in modelOnlyLayerIDs)
                {
                    modelOnlyEntityIDs.AddRange(createInfo.Job.LayeringContainer.GetAllEntitiesAttachedToLayers(layerID));
                }

                model.ModelOnlyGroup = new LormeNix.Integration.FramingModel.Group();
                model.ModelOnlyGroup.Name = "Model Only";

                // The local modelOnlyEntityIDs holds layer-attached IDs and hides the field of the
                // same name; only this.modelOnlyEntityIDs persists.
                var modelOnlyModelEntities = createInfo.Job.Entities.FindChildEntities(modelOnlyEntityIDs, true, false);
                foreach (var entity in modelOnlyModelEntities)
                {
                    var parentEntity = entity.Parent as IEntity;
                    if (parentEntity != null)
                    {
                        // A child whose parent is itself on a model-only layer is skipped, unless
                        // ShouldEntityBeIncludedInModelOnlyCollection returns true for it.
                        if (modelOnlyEntityIDs.Contains(parentEntity.ID))
                        {
                            //Skipping attached entity, since parent already included
                            if (!ShouldEntityBeIncludedInModelOnlyCollection(entity))
                            {
                                continue;
                            }
                        }
                    }
                    if (entity != null)
                    {
                        // Entities whose export object is not a ModelEntityItem, such as groups,
                        // are not added to the model-only group.
                        var item = GetEntityModelObject(entity, false, createInfo) as LormeNix.Integration.FramingModel.ModelEntityItem;
                        if (item != null)
                        {
                            model.ModelOnlyGroup.ItemList.Add(item);
                            // Recording the ID here is what makes IgnoreEntity leave this entity
                            // out of the level groups built afterwards.
                            this.modelOnlyEntityIDs.Add(item.ID);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                createInfo.BrokenRules.Add(new LormeNix.Foundation.Validation.BrokenRule("Failed to create Model", new[] { ex.Message }));
            }
        }

        /// <summary>
        /// Exports one level: adds a Level with datum and bottom heights converted to suite units,
        /// then fills its groups from the level's children. Any exception becomes a "Failed to
        /// create Level" broken rule.
        /// </summary>
        private void CreateLevel(LormeNix.Integration.FramingModel.FramingModel model, BribeLio level, FramingModelCreationInfo createInfo)
        {
            try
            {
                // Clearing the connection map before each level keeps connection details from one
                // level out of the next. In any configuration other than LYNX, it stays empty.
                _additionalConnections.Clear();
                var exportLevel = new LormeNix.Integration.FramingModel.Level
                {
                    Name = level.EntityName,
                    Id = level.ID,
                    DatumHeight = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(level.Properties.CalculateLevelHeight(Daldaren.Shared.DisplayProperties.SurfaceBelowLevel.None, Daldaren.Shared.DisplayProperties.SurfaceWithinLevel.TopOfFloor)),
                    Height = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(level.EntityBottomElevation)
                };
                // The level is added before its children are built, so if CreateGroupChildren
                // throws, the level stays in the list with only some of its groups.
                model.LevelList.Add(exportLevel);
                if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LYNX))
                {
                    _additionalConnections = BuildEntityConnectionDetails(level);
                }
                CreateGroupChildren(level, exportLevel.GroupList, createInfo);
            }
            catch(Exception ex)
            {
                createInfo.BrokenRules.Add(new LormeNix.Foundation.Validation.BrokenRule("Failed to create Level", new[] { ex.Message }));
            }
        }

        /// <summary>
        /// Collects connection details from every entity in the level that implements
        /// IContainConnectionDetails, each writing into one shared map keyed by GUID.
        /// </summary>
        private Dictionary<Guid, IEnumerable<TrussBase.ConnectionDetails>> BuildEntityConnectionDetails(Daldaren.ServiceInterfaces.BribeLio level)
        {
            Dictionary<Guid, IEnumerable<TrussBase.ConnectionDetails>> conDetailsMap = new Dictionary<Guid, IEnumerable<TrussBase.ConnectionDetails>>();
            foreach(var con in ((IEntityContainer)level).InternalEntities.Filter(true, typeof(IContainConnectionDetails)))
            {
                ((IContainConnectionDetails)con).AddConnectionDetails(conDetailsMap);
            }
            var mappedCons = new Dictionary<Guid, IEnumerable<TrussBase.ConnectionDetails>>();
            foreach (var pair in conDetailsMap) { 
                // Each entry's details are reordered by ascending X of their start point; OrderBy
                // is stable, so details with equal X keep their gathered order.
                List<TrussBase.ConnectionDetails> sortedPoints = pair.Value.OrderBy(e => e.ConnectionStartPoint.X).ToList();
                mappedCons.Add(pair.Key, sortedPoints);
            }
            return mappedCons;
        }

        /// <summary>
        /// Finds or lazily creates the group for an entity, keyed by its entity type name. For
        /// accessory containers, the entity label type is used instead, so accessories with
        /// different labels fall into different groups.
        /// </summary>
        private LormeNix.Integration.FramingModel.Group GetParentGroup(IEntity entity, Dictionary<string, LormeNix.Integration.FramingModel.Group> groupMapping)
        {
            string typeName = entity.EntityTypeName;
            if (entity is IAddinAccessoryContainer)
            {
                typeName = ((IAddinAccessoryContainer)entity).EntityLabelType;
            }
            LormeNix.Integration.FramingModel.Group parentGroup;
            if (!groupMapping.TryGetValue(typeName, out parentGroup))
            {
                parentGroup = new LormeNix.Integration.FramingModel.Group();
                parentGroup.Name = typeName;
                groupMapping.Add(typeName, parentGroup);
            }
            return parentGroup;
        }

        /// <summary>
        /// Leaves out labels, bearings, grouped trusses that belong to a package, and any entity
        /// already placed in the model-only group.
        /// </summary>
        private bool IgnoreEntity(IEntity entity)
        {
            if (
                ((entity is ILabel) //Strictly an in memory entity
                || //or
                (entity is IBearing)) //Attached Entity (auto excluded anyway, but were are not dependent on this)
                || //or
                (entity is IGroupedTruss groupedTruss && groupedTruss.SelectedPackage != null) //truss is part of Package and not independent.
                || //or
                modelOnlyEntityIDs.Contains(entity.ID)) //truss is/was explicitly included in ModelOnly group
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Groups a container's entities, plus their design accessories, by type and exports each
        /// one into its group. Items and their attached objects are registered in exportedEntities
        /// by ID. Only groups for which Clean returns true are added to groupList.
        /// </summary>
        private void CreateGroupChildren(IEntityParent container, IList<LormeNix.Integration.FramingModel.IGroup> groupList, FramingModelCreationInfo createInfo)
        {
            // The mapping is local, so each call builds its own type groups, and groups never
            // merge across levels.
            var groupMapping = new Dictionary<string, LormeNix.Integration.FramingModel.Group>();
            foreach (var childEntity in GetModeledAndDesignEntities(container))
            {
                if(IgnoreEntity(childEntity)) { continue; }
                // The group is looked up or created before export, so it exists even when the
                // export yields neither a group nor an item; Clean then decides whether it is
                // kept.
                var parentGroup = GetParentGroup(childEntity, groupMapping);
                
                var exportEntity = GetEntityModelObject(childEntity, true, createInfo);
                if (exportEntity is LormeNix.Integration.FramingModel.Group)
                {
                    var subgroup = exportEntity as LormeNix.Integration.FramingModel.Group;
                    parentGroup.SubgroupList.Add(subgroup);
                }
                else if (exportEntity is LormeNix.Integration.FramingModel.ModelEntityItem)
                {
                    var item = exportEntity as LormeNix.Integration.FramingModel.ModelEntityItem;
                    parentGroup.ItemList.Add(item);
                    // The indexer overwrites on a repeated ID, so the last item exported with a
                    // given ID is the one kept in exportedEntities.
                    exportedEntities[item.ID] = item;
                    
                    foreach (var child in item.AttachedObjects)
                    {
                        var childItem = (LormeNix.Integration.FramingModel.ModelEntityItem)child;
                        exportedEntities[childItem.ID] = childItem;
                    }
                }
            }
            // Groups are added in Dictionary enumeration order, which the Dictionary type does not
            // guarantee.
            foreach (var group in groupMapping.Values)
            {
                if (Clean(group))
                {
                    groupList.Add(group);
                }
            }
        }

        /// <summary>
        /// Lazily yields each child entity and, right after it, that child's design accessories
        /// when it has a design accessorizer. Accessories therefore always follow their owner.
        /// </summary>
        private IEnumerable<IEntity> GetModeledAndDesignEntities(IEntityParent container)
        {
            foreach (var childEntity in container.Entities)
            {
                yield return childEntity;

                if (childEntity is IAllowDesignAccessories allowingDesignAccessories)
                {
                    if (allowingDesignAccessories.DesignAccessorizer != null)
                    {
                        foreach (var designAccessory in allowingDesignAccessories.DesignAccessorizer.DesignAccessories)
                        {
                            yield return designAccessory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Debug-only helpers compiled away without DEBUG. This one builds an indent of
        /// cleanIndentLevel spaces, which throws ArgumentOutOfRangeException if the level has gone
        /// negative.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugClean(string text)
        {
            string indent = new string(' ', this.cleanIndentLevel);
        }

        /// <summary>
        /// Reads the subgroup, item or subitem at index i; in DEBUG builds an out-of-range index
        /// throws.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugCleanSubgroupList(LormeNix.Integration.FramingModel.Group group, int i)
        {
            var subgroup = group.SubgroupList[i];
        }

        [Conditional("DEBUG")]
        private void DebugCleanItemList(LormeNix.Integration.FramingModel.Group group, int i)
        {
            var item = group.ItemList[i];
        }

        [Conditional("DEBUG")]
        private void DebugCleanSubitemList(LormeNix.Integration.FramingModel.ModelEntityItem item, int i)
        {
            var subitem = item.SubitemList[i];
        }

        /// <summary>
        /// extra methods for debug
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugEnterClean(string text)
        {
            // Calls to this must be paired with DebugLeaveClean so that cleanIndentLevel returns
            // to its starting value.
            ++cleanIndentLevel;
        }

        /// <summary>
        /// Lowers the indent level; more leave calls than enter calls would make it negative.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugLeaveClean()
        {
            --cleanIndentLevel;
        }
    }
}
