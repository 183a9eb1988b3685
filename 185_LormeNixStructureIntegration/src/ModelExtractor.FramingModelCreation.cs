/*
 * Builds framing models from jobs and, before a model is built, merges standalone truss designs
 * into the job. Requests come in through overloads that take a file name, a job, the job's option
 * groups (TMDL) or a portal's elevation options (MMDL). Each one sets _modelCreationArgs through
 * CreateModelCreationArgs, fixes the display and printer units, and ends in the private
 * CreateFramingModel(createInfo). That method clears the instance collections shared across builds
 * and then fills the model section by section, as the flags in SectionsToCreate ask. It catches
 * any exception, records it as a BrokenRule and returns null. The per-option and per-elevation
 * paths change the job's active option and truss grouping, so the job is left in whatever state
 * the last build set.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;
using ITruss = LormeNix.TrussBase.ITruss;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeLio = Daldaren.ServiceInterfaces.BribeLio;

namespace LormeNix.Structure.Integration
{
    public partial class ModelExtractor: IModelManager
    {
        #region Static Members
        /// <summary>
        /// Retrieves the standalone trusses and returns the trusses dictionary that will be given to the ModelExtractor,
        /// either for creating the framing model or for checking out the standalone trusses for Prometheus
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        private static IDictionary<Guid, ITruss> GetTrussLookup(IJob job, bool assignEngineeringTrusses = false)
        {
            // Declared here because GetTrussDesignLookup returns the extra per-truss data through
            // an out parameter alongside the lookup.
            List<ExtraTrussData> extraTrussDataList;
            IDictionary<Guid, ITruss> trussLookup = job.GetTrussDesignLookup(out extraTrussDataList);

            // Changes the job as well as the lookup: designs not tied to a job entity are added to
            // the job as standalone trusses.
            AddStandaloneTrussesToJob(trussLookup, extraTrussDataList, job, assignEngineeringTrusses);

            return trussLookup;
        }

        private static void AddStandaloneTrussesToJob(IDictionary<Guid, ITruss> trussLookup, List<ExtraTrussData> extraTrussData, IJob job, bool assignEngineeringTrusses)
        {
            // A null or empty lookup leaves the job untouched, and no truss designs are assigned.
            if (trussLookup != null && trussLookup.Count > 0)
            {
                var foundTrusses = new List<ITruss>();
                // First pass: matches each problem-truss entity in the job to its design, using
                // the entity ID as the lookup key.
                foreach (var cur in EntityEnumerableUtilities.Filter(job.Entities, true, typeof(IExposesMemberProblemTruss)))
                {
                    ITruss frameTruss;
                    // Leaves frameTruss null when the entity's ID is not a key in the lookup.
                    trussLookup.TryGetValue(cur.ID, out frameTruss);
                    // The entity must also implement ITrussProfile, or the cast throws. A missing
                    // design, or one that is not an IDesignTruss, sets TrussDesign to null.
                    if (assignEngineeringTrusses)
                    {
                        ((ITrussProfile)cur).ModeledTrussFrame().TrussDesign = frameTruss as IDesignTruss;
                    }
                    // Deduplicates by the design's own ID, so two entities that share one design
                    // add it only once. Each check is a linear scan of the list.
                    if (frameTruss != null && !foundTrusses.Where(t => t.ID == frameTruss.ID).Any())
                    {
                        foundTrusses.Add(frameTruss);
                    }
                }

                // Despite its name, this holds the lookup entries that matched no job entity,
                // found either by key or by the truss's own ID.
                var foundTrussesDictionary = new Dictionary<Guid, ITruss>();

                //Collect the trusses that were not found in the job
                foreach (KeyValuePair<Guid, ITruss> curTruss in trussLookup)
                {
                    // An entry counts as matched when either its key or its value's ID equals a
                    // found truss ID. For example, key A mapping to a design with ID B is matched
                    // by an entity with ID A or by one with ID B.
                    var truss = foundTrusses.Where(foundTruss => curTruss.Key == foundTruss.ID || curTruss.Value.ID == foundTruss.ID ).FirstOrDefault();
                    if (truss == null)
                    {
                        foundTrussesDictionary.Add(curTruss.Key, curTruss.Value);
                    }
                }

                //Some trusses were not found in the job
                if (foundTrussesDictionary.Count > 0)
                {
                    // Any standalone trusses are attached to this container. When it is null, the
                    // unmatched designs are silently not added.
                    DescriptiveContainer descriptiveContainer = TrussDesignEngineUtility.GetDescriptiveContainer(job);
                    if (descriptiveContainer != null)
                    {
                        // This second pass matches only on the value's ID, not the key. Adding
                        // each new design to foundTrusses stops two keys that point to the same
                        // design from adding it twice.
                        foreach (KeyValuePair<Guid, ITruss> curTruss in trussLookup)
                        {
                            //Look for the truss in the design only trusses
                            var foundTruss = foundTrusses.Where(t => t.ID == curTruss.Value.ID).FirstOrDefault();
                            if (foundTruss == null)
                            {
                                foundTrusses.Add(curTruss.Value);
                                //Add the standalone truss to the job - some tools (ie Prometheus) rely on the stand alone trusses in the job to decide
                                //which trusses to process and these trusses may not be suite-only in DT
                                TrussDesignITruss standaloneTruss = new TrussDesignITruss((IDesignTruss)curTruss.Value);
                                // Gives the wrapper the design's ID so later lookups by truss ID
                                // resolve to this standalone entity.
                                standaloneTruss.ID = curTruss.Value.ID;
                                // Extra data must be attached before the truss is parented and
                                // added to the container.
                                AddExtraTrussDataEntities(standaloneTruss, extraTrussData);
                                standaloneTruss.Parent = descriptiveContainer;
                                descriptiveContainer.EngineeredTrusses.Add(standaloneTruss);
                            }
                        }
                        
                        //All the snapshots have been brought onto job so we dont need the frames anymore
                        descriptiveContainer.RestoreStandAloneTrussData();

                    }
                }
            }
        }

        /// <summary>
        /// Attaches to the standalone truss the entities stored with its design's ID. Only the
        /// first matching ExtraTrussData entry is used; the loop breaks there even when that entry
        /// is empty. Items in DataList that are not IEntity are skipped.
        /// </summary>
        private static void AddExtraTrussDataEntities(TrussDesignITruss standaloneTruss, List<ExtraTrussData> extraTrussDataList)
        {
            foreach (ExtraTrussData extraTrussData in extraTrussDataList)
            {
                if (standaloneTruss.TrussDesign.ID == extraTrussData.TrussID)
                {
                    //Add all the extra data entities to the engineered truss
                    var extraEntities = extraTrussData.DataList;
                    if (extraEntities.Any())
                    {
                        foreach (IEntity entity in extraEntities.OfType<IEntity>())
                        {
                            standaloneTruss.AddEntity(entity);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Resets the cache of open job - this should be called before closing an open job
        /// </summary>
        public static void ReleaseOpenJobCache()
        {
            // Static, so it releases the open-job cache for every ModelExtractor, not just one
            // instance.
            JobManager.ReleaseCache();
        }
        #endregion Static Members

        /// <summary>
        /// Appends to the VerticalObstructions instance list and returns that same list. This only
        /// happens in the Floor configuration; other configurations get the list back unchanged.
        /// The private build ignores the return value and relies on the list itself.
        /// </summary>
        internal List<IVerticalObstructionBase> GetVerticalObstructions(IJob job)
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Floor))
            {
                foreach (IVerticalObstructionBase cur in EntityEnumerableUtilities.Filter(job.Entities, true, typeof(IVerticalObstructionBase)))
                {
                    VerticalObstructions.Add(cur);
                }
            }

            return VerticalObstructions;
        }

        #region Convert Methods

        #region Public Methods
        /// <summary>
        /// Convenience overload. The job it opens and the broken-rules list are both thrown away,
        /// so a caller learns of a failure only from the null return.
        /// </summary>
        internal IFramingModel CreateFramingModel(string fileName, bool useOpebJobCache, FramingModelCreationArgs creationArgs, Guid? modelId = null)
        {
            IJob job;
            return this.CreateFramingModel(fileName, new List<BrokenRule>(), useOpebJobCache, out job, creationArgs, modelId);
        }

        /// <summary>
        /// Same as the overload above, but hands the opened job back to the caller.
        /// </summary>
        internal IFramingModel CreateFramingModel(string fileName, bool useOpebJobCache, out IJob job, FramingModelCreationArgs creationArgs, Guid? modelId = null)
        {
            return this.CreateFramingModel(fileName, new List<BrokenRule>(), useOpebJobCache, out job, creationArgs, modelId);
        }

        /// <summary>
        /// The creation args must be set first, because OpenJob reads StructureID from
        /// _modelCreationArgs.
        /// </summary>
        private IFramingModel CreateFramingModel(string fileName, IList<BrokenRule> brokenRules, bool useOpenJobCache, out IJob job, FramingModelCreationArgs creationArgs, Guid? modelId = null)
        {
            CreateModelCreationArgs(creationArgs);
            IDictionary<Guid, ITruss> trussLookup;
            job = this.OpenJob(fileName, modelId, this._modelCreationArgs.StructureID, useOpenJobCache, out trussLookup, false);
            return this.CreateFramingModel(job, trussLookup, brokenRules);
        }

        /// <summary>
        /// Always replaces _modelCreationArgs with a new instance. Only IsProduction and
        /// StructureID are copied from the caller, so any other setting, SectionsToCreate included,
        /// takes the type's default. Null input gives a non-production build with no structure ID.
        /// </summary>
        private void CreateModelCreationArgs(FramingModelCreationArgs creationArgs)
        {
            _modelCreationArgs = new FramingModelCreationArgs();
            if (creationArgs != null)
            {
                _modelCreationArgs.IsProduction = creationArgs.IsProduction;
                _modelCreationArgs.StructureID = creationArgs.StructureID;
            }
            else
            {
                _modelCreationArgs.IsProduction = false;
                _modelCreationArgs.StructureID = null;
            }
        }

        /// <summary>
        /// Builds the truss lookup without assigning engineering designs onto the job's truss
        /// profiles.
        /// </summary>
        internal IFramingModel CreateFramingModel(IJob job, FramingModelCreationArgs creationArgs, IList<BrokenRule> brokenRules)
        {
            CreateModelCreationArgs(creationArgs);
            return CreateFramingModel(job, GetTrussLookup(job), brokenRules);
        }

        /// <summary>
        /// Create framing model from a job.
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="trussLookup">Truss designs by ID</param>
        /// <param name="brokenRules">Collected broken rules</param>
        /// <returns>Framing Model</returns>
        internal IFramingModel CreateFramingModel(IJob job, IDictionary<Guid, ITruss> trussLookup, IList<BrokenRule> brokenRules)
        {
            FramingModelCreationInfo createInfo = new FramingModelCreationInfo()
            {
                Job = job,
                TrussDesignLookup = trussLookup,
                BrokenRules = brokenRules,
                CreationArgs = _modelCreationArgs
            };

            // The display and printer units are taken from the job's input units before the build
            // starts. Every public entry point repeats these two calls.
            Daldaren.Shared.Units.SetDisplayUnits(createInfo.Job.DisplayUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            Daldaren.Shared.Units.SetPrinterUnits(createInfo.Job.PrintUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            return this.CreateFramingModel(createInfo);
        }

        /// <summary>
        /// TMDL path: builds one model per option group name. It resets the creation args to
        /// defaults first, so this path is never a production build.
        /// </summary>
        internal IDictionary<string, IFramingModel> CreateFramingModelsFromTMDL(IJob job, IDictionary<Guid, ITruss> trussLookup, 
            IList<BrokenRule> brokenRules, IEnumerable<string> optionNames = null)
        {
            Dictionary<string, IFramingModel> models = new Dictionary<string, IFramingModel>();

            CreateModelCreationArgs(null);

            // With no names given, every option group in the job is used, in collection order.
            if (optionNames == null) 
            {
                optionNames = job.OptionGroupCollection.OptionGroups.Select(og => og.Name);
            }

            // Each iteration copies that group into the job's truss grouping, so the job ends up
            // holding the last group's grouping.
            foreach (var optionGroupName in optionNames)
            {
                IFramingModel model = CreateFramingModelForOptionGroup(job, trussLookup, brokenRules, optionGroupName);
                // A repeated name makes Dictionary.Add throw, and nothing here catches it. A name
                // that matches no group still adds an entry.
                models.Add(optionGroupName, model);
            }

            return models;
        }

        /// <summary>
        /// MMDL path: builds one model per elevation option reported by the portal, keyed by the
        /// option's name. A repeated name throws on Add.
        /// </summary>
        internal IDictionary<string, IFramingModel> CreateFramingModelsFromMMDL(IJobPortalEx jobPortal, IDictionary<Guid, ITruss> trussLookup,
            IList<BrokenRule> brokenRules, FramingModelCreationArgs creationArgs)
        {
            Dictionary<string, IFramingModel> models = new Dictionary<string, IFramingModel>();

            CreateModelCreationArgs(creationArgs);

            // Only options whose OptionType is Elevation are built; other option types are
            // skipped.
            foreach (var elevationOption in jobPortal.GetOptionDetails().Where(detail => detail.OptionType == OptionType.Elevation))
            {
                models.Add(elevationOption.Name, CreateFramingModelForElevation(jobPortal, trussLookup, brokenRules, elevationOption));
            }

            return models;
        }



        /// <summary>
        /// Create a framing model for each option group (TMDL Only)
        /// </summary>
        /// <param name="job"></param>
        /// <param name="trussLookup"></param>
        /// <param name="brokenRules"></param>
        /// <param name="optionGroup"></param>
        /// <returns></returns>
        public IFramingModel CreateFramingModelForOptionGroup(IJob job, IDictionary<Guid, ITruss> trussLookup, IList<BrokenRule> brokenRules, string optionGroup)
        {
            // Null when no group has that name. The first group wins when names repeat.
            var optionGroupObject = job.OptionGroupCollection.OptionGroups.FirstOrDefault(g => g.Name == optionGroup);

            // The grouping has to be copied before the build, because the build reads truss
            // groupings from the job.
            job.TrussGroupingContainer.CopyFromOptionGroup(optionGroupObject);

            FramingModelCreationInfo createInfo = new FramingModelCreationInfo()
            {
                Job = job,
                TrussDesignLookup = trussLookup,
                BrokenRules = brokenRules,
                CreationArgs = this._modelCreationArgs,
                OptionGroup = optionGroupObject
            };

            Daldaren.Shared.Units.SetDisplayUnits(createInfo.Job.DisplayUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            Daldaren.Shared.Units.SetPrinterUnits(createInfo.Job.PrintUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            return this.CreateFramingModel(createInfo);
        }

        /// <summary>
        /// Activates the elevation option and then creates a model for it
        /// </summary>
        /// <param name="jobPortal"></param>
        /// <param name="trussLookup"></param>
        /// <param name="brokenRules"></param>
        /// <param name="elevation"></param>
        public IFramingModel CreateFramingModelForElevation(IJobPortalEx jobPortal, IDictionary<Guid, ITruss> trussLookup, IList<BrokenRule> brokenRules, OptionDetail elevation)
        {
            // Activating the elevation first changes the portal's job, so the option group, units
            // and entities read below all reflect that elevation.
            jobPortal.ActivateOption(elevation);

            // Takes the first option group of the job as it stands after activation.
            var optionGroup = jobPortal.Job.OptionGroupCollection.OptionGroups.FirstOrDefault();
            jobPortal.Job.TrussGroupingContainer.CopyFromOptionGroup(optionGroup);

            FramingModelCreationInfo createInfo = new FramingModelCreationInfo()
            {
                Job = jobPortal.Job,
                TrussDesignLookup = trussLookup,
                BrokenRules = brokenRules,
                CreationArgs = this._modelCreationArgs,
                OptionGroup = optionGroup,
                JobPortal = jobPortal
            };

            Daldaren.Shared.Units.SetDisplayUnits(createInfo.Job.DisplayUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            Daldaren.Shared.Units.SetPrinterUnits(createInfo.Job.PrintUnitsUsedForInput, Daldaren.Shared.Units.FormatOptions.None);
            return this.CreateFramingModel(createInfo);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Core build shared by every entry point. On success it returns a populated model; on any
        /// exception it adds one BrokenRule carrying the exception message and returns null.
        /// </summary>
        private IFramingModel CreateFramingModel(FramingModelCreationInfo createInfo)
        {
            var model = new LormeNix.Integration.FramingModel.FramingModel();

            try
            {
                // These instance collections are shared across builds. Clearing them first keeps
                // one build's data out of the next, nested per-option builds included.
                structureTrussLines.Clear();
                suiteTrussLines.Clear();
                attachableMap.Clear();
                exportedEntities.Clear();
                modelOnlyEntityIDs.Clear();

                _facilityAccessor = createInfo.Job.FacilityAccessor;

                model.IsSapphire = IsSapphireJob(createInfo.Job);
                model.HasSiteSpecificOptions = HasSiteSpecificOptions(createInfo.Job);
                
                GetTrussGroupingSettings(model, createInfo);

                // Model-only entities are created before the levels, so any entity IDs they record
                // are already present when the levels are built.
                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.ModelOnlyEntities))
                {
                    CreateModelOnly(model, createInfo);
                }

                // Levels are built in ascending SortedNumber order. For example, levels numbered
                // 2, 0 and 1 are created in the order 0, 1, 2.
                EntityCollection orderedLevels = new EntityCollection(createInfo.Job.Levels);
                orderedLevels.Sort((entity1, entity2) =>
                {
                    BribeLio level1 = entity1 as BribeLio;
                    BribeLio level2 = entity2 as BribeLio;
                    // The comparer expects every entity in Levels to be an BribeLio; anything else
                    // gives a NullReferenceException here.
                    return level1.SortedNumber.CompareTo(level2.SortedNumber);
                });

                // The attachable map and vertical obstructions are filled before the level loop
                // begins.
                PopulateAttachableMap(createInfo);
                GetVerticalObstructions(createInfo.Job);

                foreach (BribeLio level in orderedLevels)
                {
                    CreateLevel(model, level, createInfo);
                }

                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.NonModelEntities))
                {
                    CreateNonModel(model, createInfo);
                }

                // When packages are not requested, an empty group named Packages is set instead,
                // so TrussPackages is never null on a model that succeeds.
                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.TrussPackages))
                {
                    model.TrussPackages = CreatePackages(createInfo);
                }
                else
                {
                    Group packages = new Group()
                    {
                        Name = "Packages"
                    };
                    model.TrussPackages = packages;
                }

                model.MasterVariantGroup = CreateMasterVariantGroup("Master Variant Group", createInfo);

                CreateTrussGroups(model, createInfo);

                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.ReleaseData))
                {
                    model.ReleaseGroup = CreateReleaseGroup(createInfo);
                }

                model.JobInfo = GenerateJobInfo(createInfo.Job);

                // The bill of materials needs both the licensed option and the BoM section flag.
                if (SecurityChecker.IsOptionSelected(LicenseCategory.BillOfMaterials) && createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.BoM))
                {
                    model.ShoppingCarts = GetBillOfMaterials(createInfo);
                }

                // Post-processing runs only after all levels, packages and groups are built,
                // working on the trusses gathered in createInfo during those steps.
                if (createInfo.PostProcessModelTrusses.Count > 0)
                {
                    PostProcessModelTrusses(createInfo.PostProcessModelTrusses);
                }

                // Always called, but it returns an empty list for non-production builds.
                model.DeliveryBundles.AddRange(PopulateDeliveryBundles(createInfo));

                // Needs a job portal, which only the elevation path and the nested option builds
                // supply. It runs last because each nested build clears the shared instance
                // collections.
                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.PopulateOptions) && createInfo.JobPortal != null)
                {
                    PopulateOptionsData(model, createInfo);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept. Any partial model is discarded, and the
                // shared collections stay as they were at the moment of failure.
                createInfo.BrokenRules.Add(new BrokenRule("Failed to create Framing Model.", new[] { ex.Message }));
                model = null;
            }
            return model;
        }

        /// <summary>
        /// Builds the tract option tree, then a full framing model for each option. Each build
        /// activates its option, so the option active at the start is restored at the end.
        /// </summary>
        private void PopulateOptionsData(LormeNix.Integration.FramingModel.FramingModel model, FramingModelCreationInfo createInfo)
        {
            var currentOption = createInfo.Job.OptionContainer.ActiveOption;
            var optionContainer = createInfo.Job.OptionContainer;

            var topLevelOptions = CreateTractOptions(optionContainer.Entities, optionContainer.ActiveOptionID);
            foreach (LormeNix.Integration.FramingModel.Implementation.TractOption curOption in topLevelOptions)
            {
                FillFramingModelDataForTractOption(curOption, createInfo);
            }

            model.AssociatedOptions = topLevelOptions;

            // With no active option at the start, Guid.Empty is activated on the way out.
            if (currentOption == null)
            {
                createInfo.JobPortal.ActivateOption(Guid.Empty);
            }
            else
            {
                createInfo.JobPortal.ActivateOption(currentOption.ID);
            }
        }

        /// <summary>
        /// Turns option entities into TractOption trees. IsActive marks the option whose ID equals
        /// ActiveOptionID. Only options that accept no children are user-selectable.
        /// </summary>
        private List<ITractOption> CreateTractOptions(IEnumerable<IEntity> options, Guid ActiveOptionID)
        {
            Func<IOption, LormeNix.Integration.FramingModel.Implementation.TractOption> ConvertOption = (option) =>
            {
                LormeNix.Integration.FramingModel.Implementation.TractOption curTractOption = new LormeNix.Integration.FramingModel.Implementation.TractOption()
                {
                    Id = option.ID,
                    Name = option.EntityName,
                    IsActive = option.ID == ActiveOptionID,
                    IsUserSelected = !option.AcceptsChildren         //Only suboptions are selectable
                };
                foreach (var curChild in EntityEnumerableUtilities.Filter( option.Entities, true, typeof(IOption)))
                {
                    // Recurses on a one-element list and takes its single result, so each child
                    // IOption becomes one sub-option at any depth.
                    curTractOption.SubOptions.Add(CreateTractOptions(new List<IEntity>() { curChild }, ActiveOptionID).FirstOrDefault());
                }

                return curTractOption;

            };

            List<ITractOption> options2 = new List<ITractOption>();
            foreach (IOption currentOption in EntityEnumerableUtilities.Filter(options,false,typeof(IOption)))
            {
                var tractOption = ConvertOption(currentOption);
                options2.Add(tractOption);
            }

            return options2;

        }

        /// <summary>
        /// Activates one tract option, builds a framing model for it, then does the same for each
        /// of its sub-options, depth first.
        /// </summary>
        private void FillFramingModelDataForTractOption(LormeNix.Integration.FramingModel.Implementation.TractOption option, FramingModelCreationInfo framingModelInfo)
        {

            //Activate the option and reload everything from the job
            var optionDetail = new OptionDetail(option.Name, string.Empty, option.Id, null, OptionType.Undefined, null);
            // The OptionDetail is built only from the option's name and ID, with an Undefined
            // type, to drive ActivateOption.
            framingModelInfo.JobPortal.ActivateOption(optionDetail);

            // As on the elevation path, the first option group after activation supplies the truss
            // grouping.
            var optionGroup = framingModelInfo.Job.OptionGroupCollection.OptionGroups.FirstOrDefault();
            framingModelInfo.Job.TrussGroupingContainer.CopyFromOptionGroup(optionGroup);

            FramingModelCreationInfo createInfo = new FramingModelCreationInfo()
            {
                Job = framingModelInfo.Job,
                JobPortal = framingModelInfo.JobPortal,
                TrussDesignLookup = framingModelInfo.TrussDesignLookup,
                BrokenRules = framingModelInfo.BrokenRules,
                CreationArgs = framingModelInfo.CreationArgs,
                OptionGroup = optionGroup
            };

            // CreationArgs is the same object as _modelCreationArgs, so this clears
            // PopulateOptions for the outer build as well. That stops the nested build from
            // recursing back into PopulateOptionsData.
            createInfo.CreationArgs.SectionsToCreate = createInfo.CreationArgs.SectionsToCreate & ~FramingModelSections.PopulateOptions;

            // A failed build leaves OptionFramingModel null and adds its broken rule to the shared
            // list.
            option.OptionFramingModel = CreateFramingModel(createInfo);

            foreach (var curOption in option.SubOptions.OfType<LormeNix.Integration.FramingModel.Implementation.TractOption>())
            {
                // Sub-options reuse this option's creation info, with PopulateOptions already
                // cleared.
                FillFramingModelDataForTractOption(curOption, createInfo);
            }
        }

        /// <summary>
        /// Converts every IBundle entity in the job into a delivery bundle.
        /// </summary>
        private List<IFramingBundle> PopulateDeliveryBundles(FramingModelCreationInfo createInfo)
        {
            var bundles = new List<IFramingBundle>();

            //Only create Delivery Bundles in Prod..
            if (!createInfo.IsProduction)
            {
                return bundles;
            }

            foreach (IBundle bundle in EntityEnumerableUtilities.Filter(createInfo.Job.Entities, true, typeof(IBundle)))
            {
                bundles.Add(ConvertToBundleFramingModel(bundle));
            }

            return bundles;
        }

        /// <summary>
        /// Copies the bundle's identity, sequence number and driver instructions. Only panel rows
        /// and empty rows become bundle rows; any other row type is skipped.
        /// </summary>
        private FramingBundle ConvertToBundleFramingModel(IBundle bundle)
        {
            FramingBundle framingBundle = new FramingBundle()
            {
                Id = bundle.ID,
                Name = bundle.EntityName,
                SequenceNum = bundle.SequenceNum,
                DriverInstructions = bundle.DriverInstructions
            };
            foreach (IBundleRow bundleRow in EntityEnumerableUtilities.Filter(bundle.Entities, true, typeof(IBundleRow)))
            {
                if (bundleRow is IPanelRow || bundleRow is IEmptyRow)
                {
                    framingBundle.BundleRows.Add(ConvertToBundleRowFramingModel(bundleRow));
                }
            }

            return framingBundle;
        }

        /// <summary>
        /// Converts each point with UnitConverter in index order. Points.Count() is re-evaluated on
        /// every pass of the loop.
        /// </summary>
        private Polygon2D ConvertFramingModelPolygon(Daldaren.Geometry.Polygon4 polygon)
        {
            Polygon2D framingModelPolygon = new Polygon2D();
            for (int i = 0; i < polygon.Points.Count(); ++i)
            {
                framingModelPolygon.Add(UnitConverter.ConvertPoint(polygon[i]));
            }

            return framingModelPolygon;
        }

        /// <summary>
        /// Same conversion as the Polygon4 overload, for a polygon with any number of points.
        /// </summary>
        private Polygon2D ConvertFramingModelPolygon(Daldaren.Geometry.PolygonN polygon)
        {
            Polygon2D framingModelPolygon = new Polygon2D();
            for (int i = 0; i < polygon.Points.Count(); ++i)
            {
                framingModelPolygon.Add(UnitConverter.ConvertPoint(polygon[i]));
            }

            return framingModelPolygon;
        }

        /// <summary>
        /// Empty rows get one placeholder member; panel rows get one member per panel member.
        /// </summary>
        private LormeNix.Integration.FramingModel.Implementation.FramingBundleRow ConvertToBundleRowFramingModel(IBundleRow bundleRow)
        {
            FramingBundleRow framingBundleRow = new FramingBundleRow()
            {
                IsEmpty = false
            };

            if(bundleRow is IEmptyRow)
            {
                IEmptyRow emptyRow = (IEmptyRow) bundleRow;
                framingBundleRow.IsEmpty = true;
                // Empty rows are numbered by their 1-based position among the parent bundle's
                // internal entities, so index 2 becomes row 3. The parent must be an IBundleEx, or
                // the cast throws.
                framingBundleRow.RowNumber = ((Daldaren.ServiceInterfaces.Stacking.IBundleEx)bundleRow.ParentBundle).InternalEntities.IndexOf(bundleRow) + 1;
                // The placeholder takes the row's elevation polygon, sits at position 1 with no
                // rotation, and is on neither the front line nor the back line.
                framingBundleRow.RowMembers.Add(new LormeNix.Integration.FramingModel.Implementation.FramingBundleRowMember()
                {
                    Name = emptyRow.EntityName,
                    RowMemberType = BundleRowMemberType.Regular,
                    ElevationPolygon = ConvertFramingModelPolygon(bundleRow.BundleElevationPolygon),
                    IsOnFrontLine = false,
                    IsOnBackLine = false,
                    PositionInRow = 1,
                    RotationAngle = 0
                });

                return framingBundleRow;
            }
            else if (bundleRow is IPanelRow)
            {
                IPanelRow panelRow = (IPanelRow) bundleRow;
                // Panel rows take their number from the entity name, so a name of "4" gives row 4.
                // A non-numeric name throws a FormatException, which the build's catch turns into
                // a broken rule and a null model.
                framingBundleRow.RowNumber = int.Parse(bundleRow.EntityName);
                foreach(var rowMember in panelRow.Members)
                {
                    framingBundleRow.RowMembers.Add(ConvertToBundleRowMemberFramingModel(rowMember));
                }
            }

            return framingBundleRow;
        }
        #endregion Private Methods

        #endregion Convert Methods
    }
}
