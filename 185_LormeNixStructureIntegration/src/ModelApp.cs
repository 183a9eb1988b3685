/*
 * Exposes model operations of the modeling application to callers that may sit in another
 * application domain. Most public methods create a fresh ModelExtractor or call
 * JobPropertyProvider and return its result. Display requests run on a new thread, which finds or
 * launches the "UI" process, waits up to 90 seconds for it to respond and then sends it a
 * DisplayModelCommand. Static state is shared by every instance: a list of model IDs with a
 * display request in flight, a lock that serializes process start-up, and a flag that runs the
 * settings-default initializer once. The static constructor initializes business managers and
 * loads program settings before any member runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using LormeNix.ModelApp.Interfaces;
using Lormenix.Design;
using Daldaren.Engineering;
using Daldaren.EngineeringUtils;
using LormeNix.Common.BusinessManagers;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Logging;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Exceptions;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.PropertiesWoodWall;
using LormeNix.Structure.Data.Initializer;
using LormeNix.StructureModelPersistenceProvider;
using LormeNix.StructureModelPersistenceProvider.Persistence.Mapping;
using LormeNix.StructureModelPersistenceProvider.Persistence.Storage;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.Utilities;
using Daldaren;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Materials.Services;
using Daldaren.Member;
using Daldaren.Processes.ManagerEngineeringProcess;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Integration;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.FileUtilities;
using static Daldaren.Shared.RuntimeSettingTypes;
using Shared.UI.PropertyGrid.OptionManager;
using Point = System.Drawing.Point;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets remoting callers in another application domain use
    /// this object through a proxy instead of a copy.
    /// </summary>
    public sealed class ModelApp : MarshalByRefObject, IModelApp, IJobFramingModelApp
    {
        public ModelApp()
        {
            // The static constructor has already loaded the settings once, so every construction
            // reads them from storage again on top of that.
            LoadProgramSettings();
        }

        static ModelApp()
        {
            // This runs once per application domain, before the first instance or static member is
            // used, and ahead of the settings load that follows.
            SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
            LoadProgramSettings();
        }

        public IModelSyncFilters GetSynchronizationFilters(string fileName)
        {
            return JobPropertyProvider.GetSynchronizationFilters(fileName);
        }

        public void DisplayModel(Guid modelId, Guid structureId, string engineeringJobFile)
        {
            // Each overload starts a new foreground thread and returns at once. Failures are
            // logged inside DisplayModelInStructure, so the caller never sees a result or an
            // exception.
            var thread = new Thread(() => DisplayModelInStructure(modelId, structureId, null, engineeringJobFile, null, null, null));
            thread.Start();
        }

        public void DisplayModel(Guid modelId, string modelFilePath, string engineeringJobFile)
        {
            // Same as the overload above, but identifies the model by file path and passes no
            // structure ID.
            var thread = new Thread(() => DisplayModelInStructure(modelId, null, modelFilePath, engineeringJobFile, null, null, null));
            thread.Start();
        }

        public void DisplayModel(DisplayModelOptions options)
        {
            DisplayModel(options, null);
        }

        public void DisplayModel(DisplayModelOptions options, string configurationCode)
        {
            // The view is mapped before the thread starts; a ModelView with no mapping becomes
            // null.
            var view = GetRequestedView(options.ViewToOpen);
            // The lambda captures options, so its properties are read on the new thread; changes
            // the caller makes to options after this call can be seen there.
            var thread = new Thread(() => DisplayModelInStructure(options.ModelID, options.StructureID, options.ModelFilePath, options.EngineeringJobFile, view, options.FramingIDOfViewedItem, configurationCode));
            thread.Start();
        }

        public IFramingModel GetFramingModel(Guid modelId, FramingModelCreationArgs creationArgs = null)
        {
            // The path comes from the model registry and is handed straight to the extractor,
            // which builds the framing model from that file.
            string modelFilePath = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
            var extractor = new ModelExtractor();
            return extractor.Create(modelFilePath, modelId, creationArgs);
        }

        public bool ExportTrussesToTres(Guid modelId, List<string> trussNames)
        {
            // Returns false without doing any work when no truss design engine exists, when the
            // output command is missing or cannot execute, or when the model file is absent.
            // Otherwise the command's own result is returned.
            if (!TrussDesignEngineUtility.EngineExists) return false;

            var cmd = TrussDesignEngineUtility.Engine.GetCommand<OutputToTreCommand>(TrussDesignEngineCommandIdentifier.OutputToTre);
            if (cmd is null || !cmd.CanExecute()) return false;

            var modelFilePath = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
            if (!File.Exists(modelFilePath)) return false;

            var extractor = new ModelExtractor();
            var job = extractor.OpenJob(modelFilePath, modelId, false, true);
            // Output goes into the folder that holds the model file.
            var folder = Path.GetDirectoryName(modelFilePath);
            // Where is deferred, so IsAProfileToExport runs only when cmd.Execute enumerates the
            // frames.
            var modeledProfiles = job.Entities.Filter<ITrussProfile>().Where(p => IsAProfileToExport(p, trussNames));
            return cmd.Execute(modeledProfiles.Select(p => p.ModeledTrussFrame()), folder);
        }

        /// <summary>
        /// A profile qualifies when its frame is either not an IModeledTruss or is a production
        /// truss, has a truss design, and that design's Name is in the list. List.Contains uses
        /// ordinal, case-sensitive string equality: with the list ["T1"], a design named "t1" is
        /// excluded.
        /// </summary>
        bool IsAProfileToExport(ITrussProfile profile, List<string> trussesToExport)
        {
            var modeled = profile.ModeledTrussFrame();
            // only production truss members
            if (modeled is IModeledTruss && !((IModeledTruss)modeled).IsProductionTruss) return false;

            return modeled.TrussDesign != null && trussesToExport.Contains(((LormeNix.FabricatedItems.IEntityItem)modeled.TrussDesign).Name);
        }

        public void ReleaseOpenJobCache()
        {
            // Clears the static open-job cache that GetModelInfo uses when useOpenJobCache is
            // true.
            ModelExtractor.ReleaseOpenJobCache();
        }

        public IModelInfo GetModelInfo(Guid modelId, bool useOpenJobCache = false, FramingModelCreationArgs creationArgs = null)
        {
            string modelFilePath = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
            return GetModelInfo(modelFilePath, useOpenJobCache, creationArgs);
        }

        public IModelInfo GetModelInfo(string fileName, bool useOpenJobCache = false, FramingModelCreationArgs creationArgs = null)
        {
            // Drawing data is initialized on every call, in both this overload and the job
            // overload, before any extraction.
            ServicesFactory.ServicesForIntegration().InitializeDrawingData();

            var extractor = new ModelExtractor();
            return extractor.GetModelInfo(fileName, useOpenJobCache: useOpenJobCache, creationArgs: creationArgs);
        }

        public IModelInfo GetModelInfo(IJob job, FramingModelCreationArgs creationArgs = null)
        {
            ServicesFactory.ServicesForIntegration().InitializeDrawingData();

            var extractor = new ModelExtractor();
            return extractor.GetModelInfo(job, creationArgs);
        }

        public IModelSiteSpecificOptionsInfo GetModelSiteSpecificOptions(string filename)
        {
            var extractor = new ModelExtractor();
            return extractor.GetSiteSpecificsFromJob(filename);
        }
        public IEnumerable<string> GetTMDLAvailableTractGroups(string filename)
        {
            var extractor = new ModelExtractor();
            return extractor.GetTractGroups(filename);
        }

        public IMultiModelInfo GetOptionsModelInfo(string filename)
        {
            var extractor = new ModelExtractor();
            return extractor.GetElevationsFromOptionsModel(filename);
        }

        public object PopulateOptionManagerControl(object control, string fileName, bool createNew)
        {
            // When control is not an OptionManagerControl, the method returns string.Empty rather
            // than null.
            var optionsControl = control as OptionManagerControl;
            if (optionsControl != null)
            {
                var extractor = new ModelExtractor();
                return extractor.PopulateOptionManagerControl(optionsControl, fileName, createNew);
            }

            return string.Empty;
        }

        public void ProcessChangedOptionsJobData(object control, object jobPortal)
        {
            var optionsControl = control as OptionManagerControl;
            if (optionsControl != null)
            {
                // Nothing happens when either the control or the job portal has the wrong type.
                var jobPortalEx = jobPortal as IJobPortalEx;
                jobPortalEx?.Managers.ManagerOptions.ReceiveOptionsJobData(optionsControl.OptionsJobData);
            }
        }

        public IMultiModelInfo GetTMDLModelInfo(string filepath, IEnumerable<string> specificFramingModels = null)
        {
            var extractor = new ModelExtractor();
            return extractor.GetTMDLModelInfo(filepath, specificFramingModels);
        }

        public void ExportSiteSpecificTractFile(string sourceFile, string destinationFile, string selectedOptionGroup)
        {
            var extractor = new ModelExtractor();
            extractor.ExportSiteSpecificTractFile(sourceFile, destinationFile, selectedOptionGroup);
        }

        public void ExportSiteSpecificOptionModel(object jobPortal, string fileName, List<Guid> exportOptions)
        {
            var extractor = new ModelExtractor();
            extractor.ExportSiteSpecificOptionModel(jobPortal, fileName, exportOptions);
        }

        public bool CheckIsJobLocked(string jobFileNameWithFullPath)
        {
            return FileLockUtil.IsFileLocked(jobFileNameWithFullPath);
        }

        public void CloseSiteSpecificJob(object jobPortal, string fileName)
        {
            var extractor = new ModelExtractor();
            extractor.CloseSiteSpecificJob(jobPortal, fileName);
        }

        public void CloseJob(object jobPortal, string fileName)
        {
            var extractor = new ModelExtractor();
            extractor.CloseJob(jobPortal, fileName);
        }

        public void SaveJob(object jobPortal)
        {
            var extractor = new ModelExtractor();
            extractor.SaveJob(jobPortal);
        }

        public IModelInfo ImportModelInfo(string fileName, Guid modelID, IList<string> filesToKeep, bool copyModelFilesOnly, FramingModelCreationArgs creationArgs = null)
        {
            // Delegates with a null model file path.
            return ImportModelInfo(fileName, modelID, null, filesToKeep, copyModelFilesOnly, creationArgs);
        }

        public IModelInfo ImportModelInfo(string fileName, Guid modelID, string modelFilePath, IList<string> filesToKeep, bool copyModelFilesOnly, FramingModelCreationArgs creationArgs = null)
        {
            // Import fills this list with broken validation rules, and the list is returned
            // whether or not the import succeeded.
            var brokenRules = new List<LormeNix.Foundation.Validation.BrokenRule>();

            IJob job;
            var extractor = new ModelExtractor();
            var model = extractor.Import(fileName, modelID, out job, filesToKeep, copyModelFilesOnly, modelFilePath, brokenRules, creationArgs);
            // When Import yields no model, the returned info carries only the broken rules, so the
            // caller can report why, and the job is not used.
            if (model is null) return new ModelExtractor.ModelInfo(null, null, brokenRules);

            var dynamicPropertyCalculators = extractor.GetDynamicPropertyCalculators(job);
            var modelInfo = new ModelExtractor.ModelInfo(model, dynamicPropertyCalculators, brokenRules);
            return modelInfo;
        }

        public IEnumerable<ILibraryGroup> GetLibraryGroups(LormeNix.Common.IOrganization org, WoodWallComponentType type)
        {
            // The flag is shared with GetJobProperties, so whichever of the two runs first
            // performs the initialization and later calls skip it.
            if (!_isInitialized)
            {
                SystemInitializer.Initialize<LormeNix.Structure.InfrastructureAdapters.PlugIns.SettingsDefaultInitializer>();
                _isInitialized = true;
            }

            return LibraryComponentExtractor.GetWallComponents(org, type);
        }

        public IEnumerable<IJobPropertyGroup> GetJobPropertyData(Guid modelId)
        {
            return JobPropertyProvider.GetJobPropertyData(modelId);
        }

        public void TurnOffTrussLibraries(string modelFilePath)
        {
            JobPropertyProvider.TurnOffTrussLibraries(modelFilePath);
        }

        public IEnumerable<IJobPropertyGroup> GetJobProperties()
        {
            if (!_isInitialized)
            {
                SystemInitializer.Initialize<LormeNix.Structure.InfrastructureAdapters.PlugIns.SettingsDefaultInitializer>();
                _isInitialized = true;
            }

            return JobPropertyProvider.GetJobProperties();
        }

        public IDictionary<EntityTypes.EntityTypeMember, string> GetMemberTypeAlias()
        {
            //This loads the aliases in all known resources. (Not a best practice. Only done because this needs persisted aliases.)
            LoadAliases();
            var dictionary = new Dictionary<EntityTypes.EntityTypeMember, string>();

            // Several MemberType values may map to the same EntityTypeMember. Enum.GetValues
            // returns them sorted by value, so the alias of the lowest-valued member type wins and
            // later duplicates are skipped. Types that map to None are left out.
            foreach (MemberType memberType in Enum.GetValues(typeof(MemberType)))
            {
                var type = memberType.ToEntityTypeMember();
                if (type != EntityTypes.EntityTypeMember.None && !dictionary.ContainsKey(type))
                {
                    var alias = memberType.ExtractDisplayName();
                    dictionary.Add(type, alias);
                }
            }

            return dictionary;
        }

        public bool CopyModel(string sourceModelFile, string destinationModelFile, Guid modelId,
            bool copyEngineeringJobFiles, bool copyOnlyModel)
        {
            // When the destination folder already exists, every file directly inside it, except the
            // source model file, is deleted before the copy. Subfolders are left as they are, and a file that cannot be deleted
            // is silently skipped.
            var destDir = Path.GetDirectoryName(destinationModelFile);
            // A destination folder that does not exist is created empty, so no deletion is needed.
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            else
            {
                foreach (var file in Directory.GetFiles(destDir))
                {
                    try
                    {
                        // Both paths are expanded to full paths and compared without regard to
                        // case, so the source survives even when it is named relatively or with
                        // different casing.
                        if (string.Equals(Path.GetFullPath(file), Path.GetFullPath(sourceModelFile), StringComparison.OrdinalIgnoreCase))
                            continue;
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }

            var extractor = new ModelExtractor();
            // CopyJob takes the destination before the source.
            extractor.CopyJob(destinationModelFile, sourceModelFile, null, copyEngineeringJobFiles, copyOnlyModel);
            // The result is always true; an exception from CopyJob propagates to the caller
            // instead.
            return true;
        }

        public bool SaveOpenModel(Guid modelId)
        {
            try
            {
                // Only a process that reports the model as open is asked to save. With no such
                // process, or when the send or the bool cast throws, the failure is logged and
                // false is returned.
                var process = FindProcess(modelId, true);
                if (process != null)
                    return (bool) process.SendSynchronousMessage(new SaveOpenModelCommand(modelId));
            }
            catch (Exception e)
            {
                LogException("An error occurred while attempting to save an open model", e);
            }

            return false;
        }

        public bool CheckForUnsavedModelChanges(Guid modelId)
        {
            try
            {
                // Follows the same pattern as SaveOpenModel: only a process that has the model
                // open is queried, and any failure yields false after logging.
                var process = FindProcess(modelId, true);
                if (process != null)
                    return (bool)process.SendSynchronousMessage(new IsModelOpenQuery(modelId, true));
            }
            catch (Exception e)
            {
                LogException("An error occurred while attempting check for changes to an open model.", e);
            }

            return false;
        }

        /// <summary>
        /// Builds a storage root for manager program settings and adds a child storage for the
        /// display wall program-level properties setting type. It then loads both and registers
        /// every Scheme found in the collapsed data list as a program setting.
        /// </summary>
        private static void LoadProgramSettings()
        {
            //load program settings
            var impl = new LormenixSuiteUserSettingStorage(DataCategory.ManagerProgramSettings);
            var memberSetting = SettingTypeInfo.GetSettingInfo(typeof (DisplayWallProgramLevelProperties));
            impl.AddItem(new LormenixSuiteUserSettingStorage(memberSetting.Type.ToString(), memberSetting.ID,
                                                          DataCategory.ManagerProgramSettings));
            impl.LoadData();

            foreach (IDisplaySettingActivation setting in impl.GetCollapsedDataList())
            {
                // Setting objects that are not a Scheme are skipped.
                var activateSetting = setting as Scheme;

                if (activateSetting != null)
                {
                    ProgramSettings.AddProgramSetting(activateSetting.SchemeType, activateSetting.Properties, false);
                }
            }
        }

        public bool CollaborationRulesAreSet(string path)
        {
            return JobPropertyProvider.CollaborationRulesAreSet(path);
        }

        public Dictionary<Guid, object> GetModeledWalls(string modelFilePath, List<Guid> wallIds)
        {
            // Null, not an empty dictionary, is returned when the file is missing, the job does
            // not open, or no requested wall exists. A null wallIds means every wall.
            Dictionary<Guid, object> wallIDAndProblemMap = null;

            if (!File.Exists(modelFilePath))
            {
                return wallIDAndProblemMap;
            }

            var extractor = new ModelExtractor();
            var job = extractor.OpenJob(modelFilePath, Guid.Empty, false, true);
            if (job != null)
            {
                var items = job.Entities.Filter<IExposesMemberProblemWall>();
                if (items != null)
                {
                    foreach (IExposesMemberProblemWall wall in items)
                    {
                        if (wallIds == null || wallIds.Contains(wall.ID))//add just the requested walls
                        {
                            // The dictionary is created on the first requested wall, so it can
                            // come back empty when every requested wall has no member problem.
                            if (wallIDAndProblemMap == null)
                                wallIDAndProblemMap = new Dictionary<Guid, object>();
                            // For a repeated wall ID, the first member problem found is kept.
                            if (wall.MemberProblem != null && !wallIDAndProblemMap.ContainsKey(wall.ID))
                            {
                                wallIDAndProblemMap.Add(wall.ID, wall.MemberProblem);
                            }
                        }
                    }
                }
            }
            return wallIDAndProblemMap;
        }

        public IEnumerable<object> GetHorizontalMemberPayloadCollection(string modelFilePath)
        {
            // Null is returned when the file is missing, the job does not open, there are no
            // horizontal solids, or no payload is produced.
            if (!File.Exists(modelFilePath))
            {
                return null;
            }

            IEnumerable<IHorizontalMemberPayload> memberPayloads = null;
            var extractor = new ModelExtractor();
            var job = extractor.OpenJob(modelFilePath, Guid.Empty, false, true);
            if (job != null)
            {
                IEnumerable<IExposesMemberProblemHorizontalSolid> problemHorizontalSolids = job.Entities.Filter<IExposesMemberProblemHorizontalSolid>();
                if (problemHorizontalSolids != null && problemHorizontalSolids.Any())
                {
                    var payloads = new List<IHorizontalMemberPayload>();
                    foreach (IExposesMemberProblemHorizontalSolid problemSolid in problemHorizontalSolids)
                    {
                        var payload = EngineeringEngineHandler.GetHorizontalMemberPayload(problemSolid.MemberProblem, job);
                        // Payloads are deduplicated by EntityID, keeping the first one. Find scans
                        // the list each time, so the cost grows with the square of the count.
                        if (payload != null && payloads.Find(x => x.EntityID.Equals(payload.EntityID)) == null)
                        {
                            payloads.Add(payload);
                        }
                    }

                    if (payloads.Any())
                    {
                        memberPayloads = payloads;
                    }
                }
            }

            return memberPayloads;
        }

        /// <summary>
        /// Extracts the ConnectionData and EngineeringSetup Information from the job.
        /// </summary>
        public List<ConnectionData> GetJobConnectionData(string modelFilePath, out IBuildingCode buildingCode, out Guid jobId, out Guid facilityId)
        {
            // C# requires every out parameter to be assigned before any return, including the
            // early return for a missing file.
            buildingCode = null;
            jobId = facilityId = Guid.Empty;

            if (!File.Exists(modelFilePath))
            {
                return null;
            }

            List<ConnectionData> connectionDataList = null;
            var extractor = new ModelExtractor();
            var job = extractor.OpenJob(modelFilePath, Guid.Empty, false, true);
            if (job != null)
            {
                // An empty job or facility ID is replaced with a new Guid on each call, so two
                // calls on the same job can return different IDs.
                jobId = job.ID != Guid.Empty ? job.ID : Guid.NewGuid();
                facilityId = job.FacilityID != Guid.Empty ? job.FacilityID : Guid.NewGuid();
                buildingCode = job.EngineeringSetup.BuildingCode;

                // Connection information is gathered only for the connectors this filter selects.
                var connectors = job.FilterConnectorsToBeDesigned();

                connectionDataList = job.GetConnectionInformation(connectors);
            }

            return connectionDataList;
        }

        public IEnumerable<string> GetUserDefinedMaterialLists(string modelFilePath)
        {
            var extractor = new ModelExtractor();
            var job = extractor.OpenJob(modelFilePath, Guid.Empty, false, true);
            // The names are projected lazily from the entities of the user-defined material list
            // type.
            return EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(IUserDefinedMaterialList), true).Select(l => l.EntityName);
        }

        public void LoadAliases()
        {
            ServicesFactory.ServicesForIntegration().LoadAliases();
        }

        /// <summary>
        /// Returns null for a null view or for any ModelView without a case below.
        /// </summary>
        private static System.Nullable<Daldaren.Shared.ViewType> GetRequestedView(System.Nullable<ModelView> view)
        {
            if (view.HasValue)
            {
                switch (view.Value)
                {
                    case ModelView.Elevation: return new System.Nullable<Daldaren.Shared.ViewType>(ViewType.FrontView);
                    case ModelView.FloorFraming: return new System.Nullable<Daldaren.Shared.ViewType>(ViewType.Framing);
                    case ModelView.WallFraming: return new System.Nullable<Daldaren.Shared.ViewType>(ViewType.WallFraming);
                    case ModelView.Heel: return new System.Nullable<Daldaren.Shared.ViewType>(ViewType.Heel);
                    case ModelView.Profile: return new System.Nullable<Daldaren.Shared.ViewType>(ViewType.Profile);
                }
            }
            return null;
        }

        /// <summary>
        /// The same name is used to look up running processes and, with ".exe" added, to start a
        /// new one.
        /// </summary>
        static string ProcessName { get { return "UI"; } }
        static string ExecutableName { get { return ProcessName + ".exe"; } }
        /// <summary>
        /// 90 * 1000 = 90,000 milliseconds.
        /// </summary>
        static int ConnectionTimeoutInMilliseconds { get { return 90 * 1000; } }

        /// <summary>
        /// Serializes find-or-start, so that two display threads cannot each see no running process
        /// and each start one.
        /// </summary>
        static object _processStartSynchObject = new object();

        /// <summary>
        /// Holds the model IDs whose display request is in progress; the list also serves as its
        /// own lock.
        /// </summary>
        static List<Guid> _modelIdsWaitingForDisplay = new List<Guid>();
        static bool _isInitialized = false;

        static void DisplayModelInStructure(Guid modelId, Guid? structureId, string modelFilePath, string engineeringJobFile,
                                            ViewType? viewToOpen, Guid? framindIDToView, string configurationCode)
        {
            // This prevents a recursive loop when the UI responds synchronously to asynchronous messages.
            // Although this step is typically performance-inefficient, it is intended to resolve problems in the (hopefully) rare case that such an event occurs.
            lock (_modelIdsWaitingForDisplay)
            {
                // A second request for a model already in flight returns at once and is dropped,
                // not queued. For example, two quick DisplayModel calls for the same ID leave the
                // second thread doing nothing.
                if (_modelIdsWaitingForDisplay.Contains(modelId))
                    return;
                _modelIdsWaitingForDisplay.Add(modelId);
            }

            try
            {
                IProcess process;

                // With a configuration code, a new process is always started and existing
                // processes are not looked up. For the code "ABC" the arguments are the auto-logon
                // argument followed by " /config:ABC". This path does not take the start-up lock.
                if (string.IsNullOrEmpty(configurationCode))
                {
                    process = FindOrStartProcess(modelId);
                }
                else
                {
                    process = ProcessManager.Instance.StartProcess(ExecutableName, LogonAPI.TryAutoLogon + " /config:" + configurationCode);
                    WaitForProcess(process);
                }

                // The send does not wait for the display to finish. The finally block then frees
                // the model ID, so a new request for it can proceed right after this send.
                process.SendAsynchronousMessage(
                    new DisplayModelCommand(modelId)
                        {
                            StructureId = structureId,
                            ModelFilePath = modelFilePath,
                            EngineeringJobFile = engineeringJobFile,
                            ViewToOpen = viewToOpen,
                            IDOfEntToView = framindIDToView
                        }
                );
            }
            catch (Exception e)
            {
                // Every failure here, including the TimeoutException from WaitForProcess, is
                // logged and not rethrown, because nothing on this thread could catch it.
                LogException("An error occurred while attempting to ask the modeling application to display a model.", e);
            }

            finally
            {
                lock (_modelIdsWaitingForDisplay)
                {
                    _modelIdsWaitingForDisplay.Remove(modelId);
                }
            }
        }

        static IProcess FindOrStartProcess(Guid modelId)
        {
            lock (_processStartSynchObject)
            {
                // With onlyReturnProcessHavingModel false, an existing process is reused when one
                // is found, and a new one is started only when none is running.
                var process = FindProcess(modelId, false);
                if (process == null)
                {
                    process = ProcessManager.Instance.StartProcess(ExecutableName, LogonAPI.TryAutoLogon);
                    WaitForProcess(process);
                }
                return process;
            }
        }

        static IProcess FindProcess(Guid modelId, bool onlyReturnProcessHavingModel)
        {
            var processes = ProcessManager.Instance.FindProcessesByName(ProcessName);
            processes = LogonAPI.FilterByUserId(processes);
            // Processes are queried only when there are several or when the caller requires the
            // model to be open. With exactly one process and false, it is returned without asking;
            // with none, FirstOrDefault gives null.
            if (processes.Count() > 1 || onlyReturnProcessHavingModel)
            {
                var query = new IsModelOpenQuery(modelId);
                foreach (var process in processes)
                {
                    try
                    {
                        // A process that throws is logged and skipped, so one unresponsive process
                        // does not stop the search through the rest.
                        if ((bool) process.SendSynchronousMessage(query))
                            return process;
                    }
                    catch (Exception e)
                    {
                        LogException("An error occurred while attempting to ask the modeling application whether a model is displayed.", e);
                    }
                }
            }

            // When several processes run and none has the model open, the first one is returned
            // unless the caller required the model.
            if (onlyReturnProcessHavingModel)
                return null;
            return processes.FirstOrDefault();
        }

        static void WaitForProcess(IProcess process)
        {
            // Throws a TimeoutException, whose message includes 90000, when the process does not
            // respond within the timeout.
            if (!ProcessManager.IsProcessResponding(process, ConnectionTimeoutInMilliseconds))
            {
                throw new TimeoutException(string.Format("The modeling application failed to respond to messages within {0} milliseconds.", ConnectionTimeoutInMilliseconds));
            }
        }

        static void LogException(string message, Exception exception)
        {
            var args = new Dictionary<string, object>();
            // The exception is passed to the logger under the key "Exception", alongside the
            // message.
            args.Add("Exception", exception);
            SuiteLogger.Instance.WriteError(message, args);
        }
    }
}
