/*
 * Gathers the active job's details and the set of model entities a structure report should cover.
 * GetEntitiesFromParent is the entry point. For each report data part whose application data is an
 * entity parent, it widens the requested types to include bundles and floor panels. It then takes
 * candidates from the current selection or the elevation view and keeps those reachable from that
 * parent, resolving proxy entities into the referenced job's own entities. Every result pairs an
 * entity with the job portal it was found through, and one static portal cache is shared by all
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.Enums;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Utils;
using Daldaren.EntityManager.References;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Plugins.Framework;
using Daldaren.Security;
using Daldaren.Utilities;
using Daldaren.PluginsAPI;
using Daldaren.Infrastructure.BC;
using Daldaren.SettingsContainer;
using LormeNix.Structure.Reporting.DataSets;

namespace LormeNix.Structure.Reporting.Utils
{
    /// <summary>
    /// Holds no state apart from the shared portal cache; every entity list is built fresh on each
    /// call.
    /// </summary>
    public static class JobUtils
    {
        /// <summary>
        /// Shared by all calls and all report parts. It is asked for the portal of a referenced
        /// job, given a JobReferenceEntity and the current portal. It may answer null, and then the
        /// proxy is left unresolved.
        /// </summary>
        private static ProxyPortalCache portalCache = new ProxyPortalCache();

        /// <summary>
        /// For callers that do not need the portal; the portal is fetched and then discarded.
        /// </summary>
        public static void GetJobInfo(out IJob job, out string jobName)
        {
            IJobPortalEx jobPortal;
            GetJobInfo(out jobPortal, out job, out jobName);
        }

        public static void GetJobInfo(out IJobPortalEx jobPortal, out IJob job, out string jobName)
        {
            OfsDataProvider.OfsModelService ofsModelService;
            LormeNix.Reporting.ReportEngine.DataProvider.OutputServiceBroker.TryFindService(out ofsModelService);
            // The portal and the job are both read from the OFS model service that the report
            // engine's output service broker finds.
            jobPortal = ofsModelService.JobPortal;
            job = ofsModelService.JobPortal.Job;
            // Strips folder and extension from the job's name, so a name ending in Plan.job gives
            // Plan.
            jobName = Path.GetFileNameWithoutExtension(job.Name);
        }
        /// <summary>
        /// Returns the active job portal. GetEntitiesFromParent, FilterParentEntities and
        /// GetItemsFromSelectedParent call this for every part, so the broker lookup runs again
        /// each time.
        /// </summary>
        public static IJobPortalEx GetJobPortal()
        {
            IJobPortalEx p;
            IJob job;
            string jobName;
            GetJobInfo(out p, out job, out jobName);
            return p;
        }

        public static void GetBuildingCodeInfo(IJob job, out string buildingCode_Name, out string buildingCode_Class, out short buildingCode_ImportanceLevel)
        {
            // Name, building class and importance level all come from the building code in the
            // job's engineering setup and its loading standard properties.
            LormeNix.Engineering.BuildingCode.IBuildingCode currentBW = job.EngineeringSetup.BuildingCode;
            buildingCode_Name = currentBW.Name;
            buildingCode_Class = currentBW.LoadingStandardProperties.BuildingClassName;
            buildingCode_ImportanceLevel = currentBW.LoadingStandardProperties.ImportanceLevelValue;
        }

        /// <summary>
        /// The roof scheme comes from the job-wide truss materials setting. The floor scheme comes
        /// from the lowest level that has a floor truss scheme.
        /// </summary>
        public static void GetMaterialSchemeNames(IJob job, out string roofTrussMaterialsScheme, out string floorTrussMaterialsScheme)
        {
            // Both outputs start empty, so a job without the setting, or without any level holding
            // a scheme, reports empty names.
            roofTrussMaterialsScheme = floorTrussMaterialsScheme = "";
            DisplayTrussMaterialsSchemeSettings settings = job.CreatePropertiesType<DisplayTrussMaterialsSchemeSettings>();
            if (settings != null && settings.ContainedSettings != null)
            {
                // The roof name stays empty when the setting exists but yields no scheme for this
                // job's facility accessor.
                TrussMaterialsScheme ms = settings.ContainedSettings.GetTrussMaterialScheme(job.FacilityAccessor);
                if (ms != null)
                {
                    roofTrussMaterialsScheme = ms.SchemeName;
                }
            }

            // Tracks the lowest bottom elevation among levels that have a scheme. Example: levels
            // with schemes at 3000 and 0 give the scheme of the level at 0. Because the test is
            // strict, when two levels share an elevation the first one in job.Levels wins.
            float lowestZ = float.MaxValue;
            foreach (BribeLio currentLevel in job.Levels)
            {
                // Levels without floor container properties or truss framing properties are
                // skipped and never affect lowestZ.
                DisplayFloorContainerProperties floorSettings = currentLevel.CreatePropertiesType<DisplayFloorContainerProperties>();
                if (floorSettings != null && floorSettings.ContainedProperties != null && floorSettings.ContainedProperties.TrussFramingProps != null)
                {
                    TrussMaterialsScheme ms = floorSettings.ContainedProperties.TrussFramingProps.GetTrussMaterialScheme(job.FacilityAccessor);
                    if (ms != null && currentLevel.EntityBottomElevation < lowestZ)
                    {
                        lowestZ = currentLevel.EntityBottomElevation;
                        floorTrussMaterialsScheme = ms.SchemeName;
                    }
                }
            }
        }

        /// <summary>
        /// Will check for any NoneObject found in the passed allParts parameter and attempt to add any invisible entities
        /// of the specified type
        /// </summary>
        /// <param name="typeToAdd">The type of the invisible item to add to the NoneObject if it is found</param>
        /// <param name="allParts">The collection of parts to check to see if they have any NoneObjects</param>
        private static void AddTypeToNoneContainer(Type typeToAdd, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
        {
            //loop over all parts passed in
            foreach (var part in allParts)
            {
                //attempt to get the NoneObject from the current part
                OfsDataProvider.NoneObject noneObject = part.ApplicationData as OfsDataProvider.NoneObject;
                // Parts whose application data is not a NoneObject are left untouched.
                if (noneObject != null)
                {
                    //get all entities of the type requested to include in the NoneObject
                    foreach (var ent in noneObject.GetEntitiesNotExcluded(typeToAdd))
                    {
                        // This runs for every non-excluded entity of the type before the entity
                        // search reads the parts. Whatever EntityAdded records is therefore in
                        // place when GetEntitiesFromParent walks this NoneObject.
                        noneObject.EntityAdded(ent);
                    }
                }
            }
        }

        /// <summary>
        /// Calls AddTypeToNoneContainer for each type passed in
        /// </summary>
        private static void AddTypesToNoneContainer(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts, Type[] typesToAdd)
        {
            // Types are handled in the order given; a type listed twice makes the pass run twice
            // for it.
            foreach (var type in typesToAdd)
            {
                AddTypeToNoneContainer(type, allParts);
            }
        }

        /// <summary>
        /// This method will make sure that the types being asked for have been added to the NoneObject of any data parts that use it.
        /// It will then gather a list of all entities found to be a child of the requested types
        /// </summary>
        /// <param name="allParts">The collection to get the dataParts from</param>
        /// <param name="types">The types of entities to return</param>
        /// <param name="woodWallType">This wall type is used to search for only a specific type of wood wall</param>
        /// <returns>the list of entities found as child of the requested types</returns>
        public static List<Tuple<IEntity, IJobPortalEx>> GetEntitiesFromParent(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts, string woodWallType, params Type[] types)
        {
            // Must run before the search below, so the NoneObject parts already hold the requested
            // entities when they are walked.
            AddTypesToNoneContainer(allParts, types);

            // This resolves to the overload without a wall type, because types is a Type array
            // rather than a string. FilterEntitiesByType then passes every non-wall entity through
            // and keeps wood walls only when they match woodWallType.
            return FilterEntitiesByType(GetEntitiesFromParent(allParts, types), woodWallType);
        }

        /// <summary>
        /// This method will not add invisible entities found as children of the provided list of parts.
        /// It will only extract visible entities of the requested types if they exist as children of any of the provided parts
        /// </summary>
        /// <param name="allParts">The collection to get the dataParts from</param>
        /// <param name="types">The types of entities to return</param>
        /// <returns>the list of visible entities found as child of the requested types</returns>
        public static List<Tuple<IEntity, IJobPortalEx>> GetEntitiesFromParent(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts, params Type[] types)
        {
            // Results of all parts are appended in part order. Duplicates are removed only within
            // one part, by FilterParentEntities, not across parts.
            List<Tuple<IEntity, IJobPortalEx>> entities = new List<Tuple<IEntity, IJobPortalEx>>();
            foreach (var part in allParts)
            {
                // Parts whose application data is not an entity parent contribute nothing.
                IEntityParent parent = part.ApplicationData as IEntityParent;
                if (parent != null)
                {
                    //extract the job out of the part
                    IJob currentJob; Guid parentID; Type[] typesToFind; bool shouldIncludeBundles; bool shouldIncludeFloorPanels;
                    // typesToFind comes back with IBundleEx and IFloorPanel added. The two flags
                    // record whether the caller asked for those types itself.
                    GetJobAndParentInformation(parent, types, out currentJob, out parentID, out typesToFind, out shouldIncludeBundles, out shouldIncludeFloorPanels);

                    // Candidates come from the selection or the elevation view of the active
                    // portal, not a portal derived from currentJob. An empty list means nothing
                    // relevant is selected, and FilterParentEntities then treats every reachable
                    // entity as a candidate.
                    List<Tuple<IEntity, IJobPortalEx>> selectedEnts = GetSelectedItems(typesToFind, currentJob, GetJobPortal(), parent, parentID, shouldIncludeBundles, shouldIncludeFloorPanels);

                    // Keeps the candidates that are reachable from this parent and match
                    // typesToFind, honouring the bundle and floor panel flags.
                    var validEnts = FilterParentEntities(typesToFind, parent, shouldIncludeBundles, shouldIncludeFloorPanels, selectedEnts);
                    entities.AddRange(validEnts);
                }
            }
            return entities;
        }

        /// <summary>
        /// Works out the job and the ID of a report parent, and widens the type list. A job is its
        /// own job with its own ID. An entity gives its containing job and its ID. A NoneObject
        /// gives its job with an empty ID. Any other parent leaves the job null.
        /// </summary>
        private static void GetJobAndParentInformation(IEntityParent parent, Type[] types, out IJob currentJob, out Guid parentID, out Type[] typesToFind, out bool shouldIncludeBundles, out bool shouldIncludeFloorPanels)
        {
            //extract the job out of the part/parent
            currentJob = null;
            // Stays Guid.Empty for a NoneObject, so GetItemsFromSelectedParent tests selection
            // with the empty ID for such parts.
            parentID = Guid.Empty;
            if (parent is IJob)
            {
                currentJob = parent as IJob;
                parentID = (parent as IJob).ID;
            }
            else if (parent is IEntity)
            {
                currentJob = (parent as IEntity).ContainingJob;
                parentID = (parent as IEntity).ID;
            }
            else if (parent is OfsDataProvider.NoneObject)
            {
                currentJob = (parent as OfsDataProvider.NoneObject).Job;
            }

            // Bundles and floor panels are added to the search so their contents can be reached;
            // the flags say whether they may appear in results themselves. Example: types
            // {IWoodWall} gives {IWoodWall, IBundleEx, IFloorPanel} with both flags false. Types
            // {IBundleEx} gives {IBundleEx, IFloorPanel} with shouldIncludeBundles true.
            List<Type> foundTypes = new List<Type>(types);
            shouldIncludeBundles = false;
            if (foundTypes.Contains(typeof(IBundleEx)) == false)
            {
                foundTypes.Add(typeof(IBundleEx));
            }
            else
            {
                shouldIncludeBundles = true;
            }
            shouldIncludeFloorPanels = false;
            if (foundTypes.Contains(typeof(IFloorPanel)) == false)
            {
                foundTypes.Add(typeof(IFloorPanel));
            }
            else
            {
                shouldIncludeFloorPanels = true;
            }

            typesToFind = foundTypes.ToArray();
        }        

        /// <summary>
        /// Returns the entities of typesToFind that are reachable from parent and appear among
        /// selectedEnts. It builds the reachable set, tests each candidate against it and recurses
        /// into accepted parents. It then decides whether the parent itself belongs in the result,
        /// and duplicates are removed at the end.
        /// </summary>
        private static List<Tuple<IEntity, IJobPortalEx>> FilterParentEntities(Type[] typesToFind, IEntityParent parent, bool shouldIncludeBundles, bool shouldIncludeFloorPanels, List<Tuple<IEntity, IJobPortalEx>> selectedEnts)
        {
            List<Tuple<IEntity, IJobPortalEx>> entities = new List<Tuple<IEntity, IJobPortalEx>>();
            // Entities found directly under this parent are paired with the active portal. Only
            // entities found through a level reference get another portal.
            IJobPortalEx currentPortal = GetJobPortal();

            List<Tuple<IEntity, IJobPortalEx>> allEntities = new List<Tuple<IEntity, IJobPortalEx>>();
            //find all the direct children of the parent
            foreach (var child in parent.Entities)
            {
                // The reachable set starts with the direct children. Bundle or panel contents are
                // added next, and then the real entities behind the proxies on level references.
                allEntities.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
            }
            //if the passed in parent is a bundle, then grab all of the entities inside the bundle plus their bundle item link entities
            if (parent is IBundleEx)
            {
                // For a bundle parent, its contents of typesToFind are added on top of its direct
                // children.
                foreach (IEntity child in BundleUtilities.GetEntitiesInBundles(parent, typesToFind))
                {
                    allEntities.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                }
            }
            //else check to see if it's a floor panel, if so then only get the entities that are included in the panel, not the entire level
            else if (parent is IFloorPanel)
            {
                IFloorPanel floorPanel = parent as IFloorPanel;
                // ToList materialises the panel's reportable entities of typesToFind before they
                // are added.
                foreach (var child in floorPanel.ReportableEntities.Filter(true, typesToFind).ToList())
                {
                    allEntities.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                }
            }

            //now we also need to find any referenced entities at this level and add them if applicable
            foreach (LevelReferenceEntity levelRef in parent.Entities.GetAllEntitiesOfType(typeof(BribeLioReferenceEntity), true))
            {
                // Only unreferenced level references are expanded. Each of their proxy entities is
                // mapped to the real entity in the referenced job.
                if (levelRef.ReferenceType == ReferenceEntityType.eReferenceEntityUnreferenced)
                {
                    //we know this level has no proxy entities, find the reference entity and all of the proxy entities from the referenced job
                    JobReferenceEntity ent = null;
                    // Levels whose linked job reference cannot be found in the job's reference
                    // container are skipped.
                    if (GetJobReferenceFromLevel(levelRef, out ent))
                    {
                        //get this portal...
                        IJobPortalEx p = portalCache.GetJobPortal(ent, currentPortal);
                        if (p != null)
                        {
                            var proxyEntities = levelRef.Entities.OfType<ProxyDataEntity>();
                            foreach (var pde in proxyEntities)
                            {
                                // Proxies whose target is not found in the referenced job are
                                // skipped.
                                IEntity rent = p.Job.FindChildEntity(pde.ProxiedEntityID, true);
                                if (rent != null)
                                {
                                    allEntities.Add(new Tuple<IEntity, IJobPortalEx>(rent, p));
                                }
                            }
                        }
                    }
                }
            }

            //then check that list of entities for anything we are looking for
            if (selectedEnts.Count == 0)
            {
                // With no candidates from the selection, every reachable entity becomes a
                // candidate. This adds to the caller's list rather than to a copy.
                selectedEnts.AddRange(allEntities);
            }
            foreach (Tuple<IEntity, IJobPortalEx> ent in selectedEnts)
            {
                // The set is rebuilt from the reachable entities for each candidate. A candidate
                // outside it, such as a selection under another parent, adds nothing.
                EntityCollection allEnts = new EntityCollection(allEntities.Select(e => e.Item1));
                IEntity currentEnt = ent.Item1;

                bool isBundle = currentEnt is IBundleEx;
                bool isFloorPanel = currentEnt is IFloorPanel;
                bool containsEnt = allEnts.Contains(currentEnt, true);
                // A bundle passes only when bundles were requested, a floor panel only when panels
                // were requested, and any other entity whenever it is reachable. Example: a
                // selected bundle with shouldIncludeBundles false is neither added nor descended
                // into here.
                if ((isBundle && shouldIncludeBundles && containsEnt) ||
                    (isFloorPanel && shouldIncludeFloorPanels && containsEnt) ||
                    ((isBundle || isFloorPanel) == false && containsEnt))
                {
                    // The entity is added once, for the first type it is assignable to, unless
                    // RestrictedByLicensing excludes it.
                    Type currentEntType = currentEnt.GetType();
                    foreach (var t in typesToFind)
                    {
                        if (t.IsAssignableFrom(currentEntType) && RestrictedByLicensing(currentEnt) == false)
                        {
                            entities.Add(ent);
                            break;
                        }
                    }
                    // Recursion starts with an empty candidate list, so every reachable descendant
                    // of a matching type is taken, whatever the selection. This runs even when the
                    // entity itself matched no type or was restricted.
                    if (currentEnt is IEntityParent)
                    {
                        foreach (Tuple<IEntity, IJobPortalEx> childEnt in FilterParentEntities(typesToFind, currentEnt as IEntityParent, shouldIncludeBundles, shouldIncludeFloorPanels, new List<Tuple<IEntity, IJobPortalEx>>()))
                        {
                            entities.Add(childEnt);
                        }
                    }
                }
            }
            Type parentType = parent.GetType();
            IJob parentJob = currentPortal.Job;
            // The parent itself is considered last. It must be selectable, must not be an
            // unrequested bundle or floor panel, must match a type and must not be license
            // restricted.
            if ((parent is IBundleEx == false || shouldIncludeBundles) && (parent is IFloorPanel == false || shouldIncludeFloorPanels) && parent is ISelectable)
            {
                foreach (Type t in typesToFind)
                {
                    if (t.IsAssignableFrom(parentType) && RestrictedByLicensing(parent as IEntity) == false)
                    {
                        // With no selection, or with the parent among the selected items, the
                        // parent is added and the type loop stops.
                        if (parentJob.SelectedItems.Count == 0 || parentJob.SelectedItems.Contains(parent as ISelectable))
                        {
                            entities.Add(new Tuple<IEntity, IJobPortalEx>(parent as IEntity, currentPortal));
                            break;
                        }
                        else
                        {
                            //check to see if parent does not have _any_ selected entities
                            //if it has none, then include this in list of entities for report
                            bool hasSelectedEntitiesFromParent = true;
                            // Otherwise the parent is still added when every selected item is an
                            // entity contained in it. One selected item outside the parent, or one
                            // that is not an entity, keeps it out.
                            foreach (HitTestDetail detail in parentJob.SelectedItems)
                            {
                                IEntity selectedEnt = detail.Entity as IEntity;
                                if (selectedEnt != null)
                                {
                                    if (parent.Entities.Contains(selectedEnt, true) == false)
                                    {
                                        hasSelectedEntitiesFromParent = false;
                                        break;
                                    }
                                }
                                else { hasSelectedEntitiesFromParent = false; break; }
                            }
                            // When the test fails the loop goes on to the next type. The same
                            // selection test repeats for it, with the same answer.
                            if (hasSelectedEntitiesFromParent)
                            {
                                entities.Add(new Tuple<IEntity, IJobPortalEx>(parent as IEntity, currentPortal));
                                break;
                            }
                        }
                    }
                }
            }

            //remove any duplicates that were added from back tracking on the batch report
            return entities.Distinct().ToList();
        }

        /// <summary>
        /// Finds the job reference a level reference points to. It searches the first
        /// ReferenceContainer of the level's job for the entity whose ID equals LinkedJobRefID. The
        /// null-conditional chain gives null when the job, its entities or the container is
        /// missing, and the method then returns false.
        /// </summary>
        public static bool GetJobReferenceFromLevel(LevelReferenceEntity levelReferenceEntity, out JobReferenceEntity jobReferenceEntity)
        {
            jobReferenceEntity = levelReferenceEntity.ContainingJob?.Entities?.OfType<ReferenceContainer>().FirstOrDefault()?.Entities
                .Where(ent => ent.ID == levelReferenceEntity.LinkedJobRefID).Cast<JobReferenceEntity>().FirstOrDefault();

            return !(jobReferenceEntity == null);
        }

        /// <summary>
        /// Same lookup for a proxy entity, but it matches EntityName against the reference unit's
        /// ParentJobReferenceName instead of an ID. When several entities share that name, the
        /// first one is used.
        /// </summary>
        public static bool GetJobReferenceFromProxyEntity(ProxyDataEntity pde, out JobReferenceEntity jobReferenceEntity)
        {
            jobReferenceEntity = pde.ContainingReferenceUnit.ContainingJob?.Entities?.OfType<ReferenceContainer>().FirstOrDefault()?.Entities
                        .Where(ent => ent.EntityName == pde.ContainingReferenceUnit.ParentJobReferenceName).Cast<JobReferenceEntity>().FirstOrDefault();
            return !(jobReferenceEntity == null);
        }

        /// <summary>
        /// A wood wall of fabrication type Fabricated is restricted unless the
        /// FabricatedConstruction license option is selected. Any other entity is never restricted.
        /// </summary>
        private static bool RestrictedByLicensing(IEntity ent)
        {
            bool isRestricted = false; 

            //HARD CODED TO CHECK FOR FABRICATED CONSTRUCTION LICENSE ON FIELD FRAME WALLS
            if (ent is IWoodWall && ((IWoodWall)ent).WallFabricationType == FabricationType.Fabricated && !Daldaren.Security.SecurityChecker.IsOptionSelected(LicenseCategory.FabricatedConstruction))
            {
                isRestricted = true;
            }

            return isRestricted;
        }

        /// <summary>
        /// Builds the candidates that FilterParentEntities checks against the parent. In an
        /// elevation view, the viewed entity is a candidate when it matches a type. If floor panels
        /// were also requested, the selection is then ignored. Otherwise items from a selected
        /// parent take precedence. Failing that, each selected entity is mapped to itself, its
        /// bundle or panel contents, or its nearest acceptable ancestor.
        /// </summary>
        private static List<Tuple<IEntity, IJobPortalEx>> GetSelectedItems(Type[] typesToFind, IJob currentJob, IJobPortalEx portal, IEntityParent parent, Guid parentID, bool shouldIncludeBundles, bool shouldIncludeFloorPanels)
        {
            List<Tuple<IEntity, IJobPortalEx>> selectedEntities = new List<Tuple<IEntity, IJobPortalEx>>();
            bool allItemsSelected = false;
            if (IsElevationViewEntity(portal))
            {
                if (shouldIncludeFloorPanels)
                {
                    allItemsSelected = true;
                }
                // Only the first matching type matters; the viewed entity is cast to IEntity and
                // paired with the given portal.
                Type t = portal.CurrentView.ViewedEntity.GetType();
                foreach (Type acceptableType in typesToFind)
                {
                    if (acceptableType.IsAssignableFrom(t))
                    {
                        selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>((IEntity)portal.CurrentView.ViewedEntity, portal));
                        break;
                    }
                }
            }
            // With an empty selection the list holds at most the elevation view entity. That can
            // leave it empty, which FilterParentEntities reads as "take everything".
            if (currentJob.SelectedItems.Count > 0 && allItemsSelected == false)
            {
                List<Tuple<IEntity, IJobPortalEx>> selectedFromParent = GetItemsFromSelectedParent(currentJob, parentID, parent, typesToFind, shouldIncludeBundles, shouldIncludeFloorPanels);
                // A non-empty answer is returned on its own, without the elevation view entity
                // added above.
                if (selectedFromParent.Count > 0)
                    return selectedFromParent;

                //see if any of the currently selected entities are acceptable.
                //if they are, we need to get them from the parent.
                foreach (HitTestDetail detail in currentJob.SelectedItems)
                {
                    // The cast to IEntity requires every selected item's entity to be an IEntity.
                    bool isAcceptableEntityFound = false;
                    IEntity currentEnt = (IEntity)detail.Entity;
                    bool useProxyPortal = false;
                    IJobPortalEx currentSelectedEntityPortal = null;
                    // A selected proxy is swapped for the real entity in the referenced job, and
                    // everything derived from it is paired with that job's portal. When no
                    // reference or portal is found, the proxy itself is checked as it stands.
                    if (currentEnt is ProxyDataEntity pdeToSearch)
                    {       
                        if (GetJobReferenceFromProxyEntity(pdeToSearch, out var jre))
                        {
                            currentSelectedEntityPortal = portalCache.GetJobPortal(jre, portal);
                            if (currentSelectedEntityPortal != null)
                            {
                                // FindChildEntity can return null here; such an item is skipped.
                                currentEnt = currentSelectedEntityPortal.Job.FindChildEntity(pdeToSearch.ProxiedEntityID, true);
                                if (currentEnt == null)
                                    continue;
                                useProxyPortal = true;
                            }
                        }
                    }
                    // Since typesToFind always holds IBundleEx and IFloorPanel, a selected bundle
                    // or panel is always acceptable at this point.
                    foreach (Type acceptableType in typesToFind)
                    {
                        if (acceptableType.IsAssignableFrom(currentEnt.GetType()))
                        {
                            isAcceptableEntityFound = true;
                            break;
                        }
                    }
                    if (isAcceptableEntityFound)
                    {
                        //add any child acceptable entities that are in the bundle or floor panel
                        IBundleEx iBundle = currentEnt as IBundleEx;
                        // A bundle is listed itself only when bundles were requested, but its
                        // contents of typesToFind are listed either way.
                        if (iBundle != null)
                        {
                            if (shouldIncludeBundles)
                            {
                                if (useProxyPortal)
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(iBundle, currentSelectedEntityPortal));
                                }
                                else
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(iBundle, portal));
                                }
                            }
                            EntityCollection child_ents = BundleUtilities.GetEntitiesInBundles(currentEnt as IEntityParent, typesToFind);
                            if (useProxyPortal)
                            {
                                foreach (IEntity child_ent in child_ents)
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(child_ent, currentSelectedEntityPortal));
                                }
                            }
                            else
                            {
                                foreach (IEntity child_ent in child_ents)
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(child_ent, portal));
                                }
                            }
                        }
                        else
                        {
                            IFloorPanel floorPanel = currentEnt as IFloorPanel;
                            if (floorPanel != null)
                            {
                                // Same rule for a floor panel: its reportable entities of
                                // typesToFind are listed whether or not the panel itself is.
                                if (shouldIncludeFloorPanels)
                                {
                                    if (useProxyPortal)
                                    {
                                        selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(floorPanel, currentSelectedEntityPortal));
                                    }
                                    else
                                    {
                                        selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(floorPanel, portal));
                                    }
                                }
                                var foundEntities = floorPanel.ReportableEntities.Filter(true, typesToFind).ToList();

                                if (useProxyPortal)
                                {
                                    foreach (var fpEnt in foundEntities)
                                    {
                                        selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(fpEnt, currentSelectedEntityPortal));
                                    }
                                }
                                else
                                {
                                    foreach (var fpEnt in foundEntities)
                                    {
                                        selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(fpEnt, portal));
                                    }
                                }
                            }
                            else
                            {
                                if (useProxyPortal)
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(currentEnt, currentSelectedEntityPortal));
                                }
                                else
                                {
                                    selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(currentEnt, portal));
                                }
                            }
                                
                        }
                    }
                    else
                    {
                        //try and find parent that might be acceptable
                        IEntityParent highestParent = FindParentOfType(currentEnt, typesToFind, shouldIncludeBundles, shouldIncludeFloorPanels);
                        // A selected item of no acceptable type is replaced by its nearest
                        // acceptable ancestor. Nothing is added when there is none.
                        if (highestParent != null)
                        {
                            if (useProxyPortal)
                            {
                                selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(highestParent as IEntity, currentSelectedEntityPortal));
                            }
                            else
                            {
                                selectedEntities.Add(new Tuple<IEntity, IJobPortalEx>(highestParent as IEntity, portal));
                            }
                        }
                    }
                }
            }
            return selectedEntities;
        }

        /// <summary>
        /// True only when a current view exists and it is an elevation view.
        /// </summary>
        private static bool IsElevationViewEntity(IJobPortalEx portal)
        {
            return portal.CurrentView != null && portal.CurrentView.ViewType == ViewType.eViewElevation;
        }

        /// <summary>
        /// Walks up the Parent chain and returns the first ancestor assignable to a type in
        /// typesToFind. An IBundle ancestor is returned when bundles are requested. Otherwise it is
        /// still returned unless it is also an IFloorPanel and panels were not requested. When an
        /// ancestor is not an IEntity, the recursion receives null and ends with null.
        /// </summary>
        private static IEntityParent FindParentOfType(IEntity entToCheck, Type[] typesToFind, bool shouldIncludeBundles, bool shouldIncludeFloorPanels)
        {
            if (entToCheck != null)
            {
                IEntityParent highestParent = entToCheck.Parent;
                foreach (Type t in typesToFind)
                {
                    if (t.IsAssignableFrom(highestParent.GetType()))
                    {
                        if (highestParent is IBundle == false || shouldIncludeBundles)
                        {
                            return highestParent;
                        }
                        else
                            if (highestParent is IFloorPanel == false || shouldIncludeFloorPanels)
                        {
                            return highestParent;
                        }
                    }
                }
                return FindParentOfType(highestParent as IEntity, typesToFind, shouldIncludeBundles, shouldIncludeFloorPanels);
            }
            return null;
        }

        /// <summary>
        /// Gives items in two cases: when the report parent is itself selected, or when selected
        /// items are parents. In the first case it returns the parent, if its type is wanted, plus
        /// its contents. In the second it returns the contents of each selected parent. Selected
        /// entities that are not parents contribute nothing, so GetSelectedItems falls back to
        /// mapping each item itself.
        /// </summary>
        private static List<Tuple<IEntity, IJobPortalEx>> GetItemsFromSelectedParent(IJob currentJob, Guid parentID, IEntityParent parent, Type[] typesToFind, bool shouldIncludeBundles, bool shouldIncludeFloorPanels)
        {
            List<Tuple<IEntity, IJobPortalEx>> entList = new List<Tuple<IEntity, IJobPortalEx>>();
            IJobPortalEx currentPortal = GetJobPortal();

            // Selection is tested by the parent's ID, which is Guid.Empty for a NoneObject parent.
            if (currentJob.SelectedItems.Contains(parentID))
            {
                //add this entity, its child items, and any bundle link entities in this entity's parents tree
                IEntity currentEnt = (IEntity)parent;
                bool isProxied = false;
                IJobPortalEx proxyPortal = null;
                ProxyDataEntity innerEnt = parent as ProxyDataEntity;
                if (innerEnt != null)
                {
                    if (GetJobReferenceFromProxyEntity(innerEnt, out var jre))
                    {
                        proxyPortal = portalCache.GetJobPortal(jre, currentPortal);
                        if (proxyPortal != null)
                        {
                            // When the proxied entity is not found, currentEnt becomes null and
                            // the check after this block returns an empty list.
                            currentEnt = proxyPortal.Job.FindChildEntity(innerEnt.ProxiedEntityID, true);
                            isProxied = true;
                        }
                    }
                }
                // If the proxied entity is not found, nothing is returned from the selected parent.
                if (currentEnt == null)
                    return entList;
                Type currentEntType = currentEnt.GetType();
                // The IBundleEx and IFloorPanel entries count only when the caller asked for them.
                // No break follows a match, so an entity assignable to two listed types is added
                // twice.
                foreach (Type t in typesToFind)
                {
                    if ((t == typeof(IBundleEx) && shouldIncludeBundles == false || t == typeof(IFloorPanel) && shouldIncludeFloorPanels == false) == false)
                    {
                        if (t.IsAssignableFrom(currentEntType))
                        {
                            if (isProxied)
                            {
                                entList.Add(new Tuple<IEntity, IJobPortalEx>(currentEnt, proxyPortal));
                            }
                            else
                            {
                                entList.Add(new Tuple<IEntity, IJobPortalEx>(currentEnt, currentPortal));
                            }
                        }
                    }
                }

                // A bundle contributes its contents and a floor panel its reportable entities. Any
                // other parent contributes its children of typesToFind, with child bundles and
                // panels expanded one level.
                IBundleEx currentEntAsBundle = currentEnt as IBundleEx;
                if (currentEntAsBundle != null)
                {
                    foreach (IEntity child in BundleUtilities.GetEntitiesInBundles(currentEntAsBundle, typesToFind))
                    {
                        if (isProxied)
                        {
                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                        }
                        else
                        {
                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                        }
                    }
                }
                else
                {
                    IFloorPanel currentEntAsFloorPanel = currentEnt as IFloorPanel;
                    if (currentEntAsFloorPanel != null)
                    {
                        foreach (var child in currentEntAsFloorPanel.ReportableEntities.Filter(true, typesToFind).ToList())
                        {
                            if (isProxied)
                            {
                                entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                            }
                            else
                            {
                                entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                            }
                        }
                    }
                    else
                    {
                        //add any child acceptable entities that are in the bundle or floor panel
                        foreach (IEntity currentChildEnt in ((IEntityParent)currentEnt).Entities.Filter(true, typesToFind))
                        {
                            // A child bundle's contents are always listed, but the bundle itself
                            // only when bundles were requested. Child floor panels follow the same
                            // rule below.
                            IBundleEx currentChildEntAsBundle = currentChildEnt as IBundleEx;
                            if (currentChildEntAsBundle != null)
                            {
                                foreach (IEntity child in BundleUtilities.GetEntitiesInBundles(currentChildEntAsBundle, typesToFind))
                                {
                                    if (isProxied)
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                                    }
                                    else
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                                    }
                                }
                                if (shouldIncludeBundles)
                                {
                                    if (isProxied)
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEntAsBundle, proxyPortal));
                                    }
                                    else
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEntAsBundle, currentPortal));
                                    }
                                }
                            }
                            else
                            {
                                IFloorPanel currentChildEntAsFloorPanel = currentChildEnt as IFloorPanel;
                                if (currentChildEntAsFloorPanel != null)
                                {
                                    foreach (var child in currentChildEntAsFloorPanel.ReportableEntities.Filter(true, typesToFind).ToList())
                                    {
                                        if (isProxied)
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                                        }
                                        else
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                                        }
                                    }
                                    if (shouldIncludeFloorPanels)
                                    {
                                        if (isProxied)
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEntAsFloorPanel, proxyPortal));
                                        }
                                        else
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEntAsFloorPanel, currentPortal));
                                        }
                                    }
                                }
                                else
                                {
                                    if (isProxied)
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEnt, proxyPortal));
                                    }
                                    else
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(currentChildEnt, currentPortal));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The parent is not selected here. Each selected item that is itself a parent
                // contributes its contents; other items are ignored.
                if (currentJob.SelectedItems.Count > 0)
                {
                    // Drops IBundleEx and IFloorPanel unless requested. Example: {IWoodWall,
                    // IBundleEx, IFloorPanel} with both flags false gives {IWoodWall}, so bundles
                    // nested in a selected parent are not listed.
                    List<Type> newTypeList = new List<Type>();
                    for (int i = 0; i < typesToFind.Length; i++)
                    {
                        Type t = typesToFind[i];
                        if ((t == typeof(IBundleEx) && shouldIncludeBundles == false || t == typeof(IFloorPanel) && shouldIncludeFloorPanels == false) == false)
                        {
                            newTypeList.Add(t);
                        }
                    }
                    foreach (HitTestDetail selectedItem in currentJob.SelectedItems)
                    {
                        IEntity currentEnt = (IEntity)selectedItem.Entity;
                        bool isProxied = false;
                        IJobPortalEx proxyPortal = null;
                        ProxyDataEntity innerEnt = currentEnt as ProxyDataEntity;
                        if (innerEnt != null)
                        {
                            if (GetJobReferenceFromProxyEntity(innerEnt, out var jre))
                            {
                                proxyPortal = portalCache.GetJobPortal(jre, currentPortal);
                                if (proxyPortal != null)
                                {
                                    // If the proxied entity is not found, currentEnt becomes null
                                    // and the type test below skips the item.
                                    currentEnt = proxyPortal.Job.FindChildEntity(innerEnt.ProxiedEntityID, true);
                                    isProxied = true;
                                }
                            }
                        }
                        if (currentEnt is IEntityParent)
                        {
                            IEntityParent currentEntAsParent = currentEnt as IEntityParent;
                            if (currentEnt is IBundleEx)
                            {
                                foreach (IEntity child in BundleUtilities.GetEntitiesInBundles(currentEntAsParent, newTypeList.ToArray()))
                                {
                                    if (isProxied)
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                                    }
                                    else
                                    {
                                        entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                                    }
                                }
                            }
                            else
                            {
                                IFloorPanel currentEntAsFloorPanel = currentEnt as IFloorPanel;
                                if (currentEntAsFloorPanel != null)
                                {
                                    // Floor panel contents are filtered with the full typesToFind.
                                    // Bundle contents and other children use newTypeList.
                                    foreach (var pnlChild in currentEntAsFloorPanel.ReportableEntities.Filter(true, typesToFind).ToList())
                                    {
                                        if (isProxied)
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(pnlChild, proxyPortal));
                                        }
                                        else
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(pnlChild, currentPortal));
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (IEntity child in currentEntAsParent.Entities.Filter(true, newTypeList.ToArray()))
                                    {
                                        if (isProxied)
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, proxyPortal));
                                        }
                                        else
                                        {
                                            entList.Add(new Tuple<IEntity, IJobPortalEx>(child, currentPortal));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return entList;
        }

        /// <summary>
        /// Narrows wood walls by a wall type text, matched by substring without regard to case;
        /// other entities pass through with their portal. Example: "PanelizedRake" keeps walls that
        /// are not field framed and that have a sloped rake segment for either argument of
        /// ContainsSlopedRakeSeg. Any text containing "all" keeps every wood wall before the rake
        /// test.
        /// </summary>
        public static List<Tuple<IEntity, IJobPortalEx>> FilterEntitiesByType(List<Tuple<IEntity, IJobPortalEx>> entities, string wallType)
        {
            List<Tuple<IEntity, IJobPortalEx>> newEntities = new List<Tuple<IEntity, IJobPortalEx>>();

            // Lower-casing the input, with lower-case keywords, makes the match ignore case.
            string upperCaseType = wallType.ToLower();
            foreach (Tuple<IEntity, IJobPortalEx> tuple in entities)
            {
                IEntity ent = tuple.Item1;
                if (ent is IWoodWall)
                {
                    IWoodWall wall = ent as IWoodWall;
                    // "fieldframe" keeps walls with IsFieldFramed set and "panelized" keeps the
                    // rest. A text naming both keeps walls of both kinds.
                    if ((upperCaseType.Contains("all") || (upperCaseType.Contains("fieldframe".ToLower()) && wall.IsFieldFramed) || (upperCaseType.Contains("panelized".ToLower()) && !wall.IsFieldFramed)))
                    {
                        // Without "rake" in the text, the first condition alone decides.
                        if (!upperCaseType.Contains("rake") || wall.ContainsSlopedRakeSeg(true) || wall.ContainsSlopedRakeSeg(false))
                        {
                            // add the wall matching the requested wall type
                            newEntities.Add(new Tuple<IEntity, IJobPortalEx>((IEntity)wall, tuple.Item2));
                        }
                    }
                }
                else
                {
                    // Non-wall entities are copied into the new list unchanged, keeping their
                    // original portal.
                    newEntities.Add(new Tuple<IEntity, IJobPortalEx>(ent, tuple.Item2));
                }
            }

            return newEntities;
        }
    }
}
