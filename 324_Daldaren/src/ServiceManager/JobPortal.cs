using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Common.BusinessEntities;
using LormeNix.DisplayProperties;
using LormeNix.ModelPersistence.Structure;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's portal of one program on one job: the job, its entity managers (one of
    /// each the suite installs, made with the portal), the views open on it, the running command's
    /// manager, the cursor, snapping and input mode, and whether the job has unsaved or unexported
    /// changes. The job is written to its file through part 296's ModelReaderWriter.
    /// </summary>
    public partial class JobPortal : IJobPortalEx, IFrameworkInvoke, IViewRouterFactory, IJobInformationProvider
    {
        private static readonly object managerTypesLock = new object();

        private static Type[] managerTypes;

        private readonly List<IViewRouterEx> subscribedViews = new List<IViewRouterEx>();

        private readonly List<EntityChangedHandler> entityChangedHandlers = new List<EntityChangedHandler>();

        public JobPortal(string appID)
        {
            AppID = appID;
        }

        /// <summary>
        /// The portal of the program of appID on the job, with the job's managers.
        /// </summary>
        public JobPortal(string appID, JobBase job) : this(appID)
        {
            Job = job;
            job.JobPortals.Add(this);
            Managers = new EntityManagers(this);
            foreach (Type type in ManagerTypes)
                Managers.Registered.Add((IEntityManager)Activator.CreateInstance(type, (IJobPortalEx)this));
            foreach (LocalCommandHandlerBase manager in Managers.OfType<LocalCommandHandlerBase>())
                manager.AddCommands();
            foreach (EntityManagerBase manager in Managers.OfType<EntityManagerBase>())
            {
                manager.AddSubEntityManagers();
                manager.AddInjectedCommands();
                manager.InitializeManagerDefaults();
            }
        }

        /// <summary>
        /// The entity managers the suite installs: those of the managers' assemblies beside the
        /// program (and the truss design manager and the options manager of ServiceManager.dll, the label manager of Daldaren.LabelingServices.dll) and of its add-ins (Addins),
        /// public and made with a job portal, in their [Entity] order; found once, when the kinds
        /// they manage register their lines.
        /// </summary>
        internal static Type[] ManagerTypes
        {
            get
            {
                lock (managerTypesLock)
                {
                    if (managerTypes == null)
                    {
                        string programs = AppDomain.CurrentDomain.BaseDirectory;
                        var components = Daldaren.Reflection.ReflectionHelper.FindComponents(programs, "Manager*.dll");
                        components.AddComponents(Daldaren.Reflection.ReflectionHelper.FindComponents(programs, "*EntityManager*.dll"));
                        components.AddComponents(Daldaren.Reflection.ReflectionHelper.FindComponents(programs, "*.Manager.dll"));
                        components.AddComponents(Daldaren.Reflection.ReflectionHelper.FindComponents(programs, "ServiceManager.dll"));
                        components.AddComponents(Daldaren.Reflection.ReflectionHelper.FindComponents(programs, "Daldaren.LabelingServices.dll"));
                        components.AddComponents(Daldaren.Reflection.ReflectionHelper.FindComponents(Path.Combine(programs, "Addins"), "*.dll"));
                        managerTypes = components.DiscoverAll(typeof(IEntityManager))
                            .Where(type => type.IsPublic && type.GetConstructor(new[] { typeof(IJobPortalEx) }) != null)
                            .GroupBy(type => type.FullName).Select(same => same.First())
                            .OrderBy(type => type.GetCustomAttribute<EntityAttribute>()?.Order ?? int.MaxValue).ThenBy(type => type.FullName)
                            .ToArray();
                        // The kinds the managers manage register their lines, before any of their
                        // entities is drawn: the views' switches are made of them.
                        foreach (Type kind in managerTypes.Select(type => type.GetCustomAttribute<EntityAttribute>()?.EntityType).Where(kind => kind != null))
                            ((EntityBase)Activator.CreateInstance(kind)).RegisterLocalMaskEnums();
                    }
                    return managerTypes;
                }
            }
        }

        public string AppID { get; }

        public IJob Job { get; }

        public string Name => Job?.Name;

        public string FullName => Job?.FullPath;

        public Guid JobId => Job?.ID ?? Guid.Empty;

        public EntityManagers Managers { get; }

        public EntityManagerCollection AllManagers => Managers?.Registered;

        public IEntityManager CurrentEntityManager { get; set; }

        public InputMode CurrentInputMode { get; set; } = InputMode.Standard;

        public bool SavingIsAllowed { get; set; } = true;

        public bool HasUnsavedChanges { get; set; }

        public bool HasUnexportedChanges { get; set; }

        /// <summary>Whether the job changed since its last autosave copy.</summary>
        public bool AutoSaveReady { get; set; }

        /// <summary>The views open on the job, in the order they subscribed.</summary>
        public IList<IViewRouterEx> SubscribedViews => subscribedViews;

        IEnumerable<IViewRouterEx> IJobPortalEx.SubscribedViews => subscribedViews;

        /// <summary>The view the user works in: the one last activated.</summary>
        public IView CurrentView { get; private set; }

        public IEntityContainer CurrentContainer => (CurrentView?.CurrentContainer as IEntityContainer) ?? Job?.CurrentLevel;

        public InteractiveCursorPrimitive Cursor { get; } = new InteractiveCursorPrimitive();

        /// <summary>Whether the cursor changed since the views drew it.</summary>
        public bool CursorChanged { get; private set; }

        public SnappingAndSelectionSettings SnappingAndSelectionSettings { get; } = new SnappingAndSelectionSettings();

        public EditingSettings EditingSettings { get; } = new EditingSettings();

        public Units Units => Job?.UnitConvert;

        public int SelectedItemCount => Job?.SelectedItems.Count ?? 0;

        public IViewRouterFactory ViewRouterFactory => this;

        /// <summary>The resources the job's managers register for their commands, together.</summary>
        public RuntimeResourceBuffer GetAllRuntimeResources()
        {
            var resources = new RuntimeResourceBuffer();
            foreach (EntityManagerBase manager in Managers?.OfType<EntityManagerBase>() ?? Enumerable.Empty<EntityManagerBase>())
            {
                RuntimeResourceBuffer registered = manager.RegisterResources();
                if (registered != null)
                    resources.AddRange(registered);
            }
            return resources;
        }

        /// <summary>
        /// What the program shows about the job's entity (the job tree's and the 3D view's hover
        /// info): what the entity fills in; none but its id when the job has no such entity.
        /// </summary>
        public EntityInfo GetEntityInfo(Guid entityID)
        {
            var info = new EntityInfo { EntityID = entityID };
            (Job?.FindChildEntity(entityID, true) as EntityBase)?.UpdateEntityInfo(info);
            return info;
        }

        /// <summary>
        /// The bounds of the job's selected entities in the view type: the union of what each that
        /// draws there draws (its 3D faces' box, else its lines' rectangle); empty with none.
        /// </summary>
        public CubeF GetSelectedEntityBounds(ViewType viewType)
        {
            CubeF bounds = CubeF.Empty;
            foreach (IDraw entity in SelectedDrawnIn(viewType))
            {
                DrawingBuffer drawn = entity.GetDrawingBuffer(viewType, DrawingBufferArgs.Default);
                CubeF faces = drawn.Primitives.WorldBounds3D;
                bounds = CubeF.Union(bounds, !faces.IsEmpty || drawn.WorldBounds.IsEmpty ? faces : CubeF.FromRectangle(drawn.WorldBounds));
            }
            return bounds;
        }

        /// <summary>
        /// Whether one of the job's selected entities draws in the view type (part 020's zoom to the selection).
        /// </summary>
        public bool SelectedHasValidViewForDrawing(ViewType viewType) => SelectedDrawnIn(viewType).Any();

        private IEnumerable<IDraw> SelectedDrawnIn(ViewType viewType)
        {
            return (Job?.SelectedItems ?? new HitTestDetailCollection()).Select(detail => detail.Entity).OfType<IDraw>()
                .Where(entity => (entity.ViewsNotValidForDrawing & viewType) == ViewType.None);
        }

        /// <summary>
        /// The job changed: it has unsaved and unexported changes, and an autosave copy is due.
        /// </summary>
        internal void JobChanged()
        {
            HasUnsavedChanges = HasUnexportedChanges = AutoSaveReady = true;
        }

        /// <summary>
        /// Tells the entity change handlers and each view of the change.
        /// </summary>
        internal void RaiseEntityChanged(IEntity entity, EntityChangeType changeType, EntityAction action)
        {
            var change = new EntityChangeNode(entity, action, changeType);
            foreach (EntityChangedHandler handler in entityChangedHandlers.ToList())
                handler(change);
            foreach (ViewRouter view in subscribedViews.OfType<ViewRouter>())
                view.AddChange(change);
        }

        public void AddEntityChangedHandler(EntityChangedHandler handler)
        {
            entityChangedHandlers.Add(handler);
        }

        public void SetCursorChanged()
        {
            CursorChanged = true;
            CurrentView?.View?.InteractiveCursorChanged(Cursor);
        }

        #region Views

        public IViewRouter NewViewRouter()
        {
            return NewViewRouter((IEntity)null);
        }

        public IViewRouter NewViewRouter(object viewedEntity)
        {
            return NewViewRouter(viewedEntity as IEntity);
        }

        /// <summary>
        /// A new view on the job, showing the entity (the job's default for a plan when none).
        /// </summary>
        public IViewRouter NewViewRouter(IEntity entity = null)
        {
            return new ViewRouter(this, entity ?? Job?.GetDefaultViewEntity(ViewType.Plan));
        }

        internal void Subscribe(ViewRouter view)
        {
            if (!subscribedViews.Contains(view))
                subscribedViews.Add(view);
        }

        internal void Unsubscribe(ViewRouter view)
        {
            subscribedViews.Remove(view);
            if (CurrentView == view)
                CurrentView = subscribedViews.LastOrDefault();
        }

        public void ActivateView(IViewRouter viewRouter)
        {
            if (viewRouter is IView view)
                CurrentView = view;
        }

        public void UpdateAllViewRouters(bool updateOnlyActive = false)
        {
            foreach (ViewRouter view in subscribedViews.OfType<ViewRouter>().Where(view => !updateOnlyActive || view == CurrentView).ToList())
                view.AddChange(new EntityChangeNode(view.ViewedEntity as IEntity, EntityAction.Changed, EntityChangeType.Properties));
        }

        /// <summary>The layout sheets' views of the job (it keeps none).</summary>
        public IEnumerable<ViewUpdate> GetLayoutSheetViews()
        {
            return Enumerable.Empty<ViewUpdate>();
        }

        public EntityCollection GetAllSelectablesInCurrentView(bool currentLevelOnly = false)
        {
            IEnumerable<IEntity> shown = currentLevelOnly || CurrentView?.CurrentContainer == null ? (IEnumerable<IEntity>)Job?.CurrentLevel ?? new EntityCollection() : CurrentView.CurrentContainer.Entities;
            var selectables = new EntityCollection();
            foreach (IEntity entity in shown)
                selectables.Add(entity);
            return selectables;
        }

        public EntityCollection GetCurrentViewHitTestContainer()
        {
            return GetAllSelectablesInCurrentView();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Mouse input goes to the manager whose command runs; false when none runs.
        /// </summary>
        public bool MouseButton(UserInput info)
        {
            return (CurrentEntityManager as IUserInput)?.MouseButton(info) ?? false;
        }

        /// <summary>
        /// Aborts the running command of the job's current manager; false when none runs.
        /// </summary>
        public bool AbortCommand()
        {
            var handler = CurrentEntityManager as ICommandHandler;
            if (handler == null || !handler.HasActiveCommand())
                return false;
            bool aborted = handler.AbortCommand();
            CurrentEntityManager = null;
            return aborted;
        }

        public void ForceNextCommandStep()
        {
            Daldaren.ServicesFactory.Current?.UIServices?.AppPortal?.ForceNextCommandStep(CurrentView as IViewRouter);
        }

        /// <summary>
        /// A command is over: the views are drawn anew.
        /// </summary>
        public void CommandIsCompletedTasks(Command command = null)
        {
            UpdateAllViewRouters();
        }

        /// <summary>The command of the id among the managers' commands, or null.</summary>
        public Command GetCommandFromID(Guid commandID)
        {
            return Managers?.OfType<LocalCommandHandlerBase>().Select(manager => manager.AllValidCommands.FindID(commandID)).FirstOrDefault(command => command != null);
        }

        /// <summary>
        /// The display properties of the entity, from the manager that owns it (IFrameworkInvoke).
        /// </summary>
        public DisplayPropertiesBase GetDisplayPropertiesForEntity(IEntity entity)
        {
            return Managers.OfType<EntityManagerBase>().FirstOrDefault(manager => manager.IsMyEntity(entity))?.GetDisplayProperties(entity);
        }

        #endregion

        #region Saving and closing

        /// <summary>
        /// Whether each manager lets the job close.
        /// </summary>
        public bool JobAllowedToClose()
        {
            return Managers == null || Managers.OfType<EntityManagerBase>().All(manager => manager.JobAllowedToClose());
        }

        /// <summary>
        /// Ends the portal: its managers' last call, and the job no longer has it.
        /// </summary>
        internal void Close()
        {
            foreach (EntityManagerBase manager in Managers?.OfType<EntityManagerBase>() ?? Enumerable.Empty<EntityManagerBase>())
                manager.CleanUpBeforeJobClose();
            foreach (ViewRouter view in subscribedViews.OfType<ViewRouter>().ToList())
                view.Unsubscribe(null);
            (Job as JobBase)?.JobPortals.Remove(this);
        }

        public void NotifyManagersOfJobSave(JobSaveType saveType)
        {
            foreach (EntityManagerBase manager in Managers?.OfType<EntityManagerBase>() ?? Enumerable.Empty<EntityManagerBase>())
                manager.CleanUpBeforeJobSave(saveType);
        }

        public void NotifyManagersAfterJobSave(JobSaveType saveType)
        {
        }

        /// <summary>Saves the job to its own file.</summary>
        public bool SaveJob()
        {
            return SaveJobAs(FullName, new SaveJobOptions());
        }

        /// <summary>
        /// Writes the job to the file (part 296's job file) and makes it the job's file; its
        /// changes are then saved. False when saving is not allowed or the file was not written.
        /// </summary>
        public bool SaveJobAs(string fileName, SaveJobOptions options)
        {
            if (!SavingIsAllowed || string.IsNullOrEmpty(fileName) || !(Job is JobBase job))
                return false;
            NotifyManagersOfJobSave(JobSaveType.Manual);
            string oldPath = job.FullPath;
            string oldName = job.Name;
            job.FullPath = Path.GetFullPath(fileName);
            job.Name = Path.GetFileName(fileName);
            bool saved = new ModelReaderWriter().WriteToFile(new JobSaveContent(job, oldPath, false), job.FullPath, ModelDataTypes.All);
            if (!saved)
            {
                job.FullPath = oldPath;
                job.Name = oldName;
                return false;
            }
            HasUnsavedChanges = false;
            NotifyManagersAfterJobSave(JobSaveType.Manual);
            return true;
        }

        /// <summary>
        /// The job file's bytes (the whole job, as a save writes it; an autosave copy for a backup).
        /// </summary>
        public byte[] CreateJobByteArray(JobSaveType savedTypes)
        {
            return new ModelReaderWriter().ConvertToByteArray(new JobSaveContent((JobBase)Job, FullName, savedTypes == JobSaveType.Backup));
        }

        /// <summary>
        /// Reads the file into the job through the importer the services list for its extension (as
        /// File > Import finds it); false when none reads it.
        /// </summary>
        public bool ImportFile(string fileName)
        {
            Daldaren.Interfaces.IFileImporter importer = Daldaren.ServicesFactory.InteropServices.FileImporters.FindImporterForFile(fileName);
            return importer != null && importer.ImportFile(fileName, this, null);
        }

        public ISettingsContainer<ICommonJobSettings> GetJobProperties()
        {
            return Job?.TemplateInstance;
        }

        /// <summary>
        /// What part 296 writes of a job: the job itself and its settings (the job keeps no
        /// separate trusses, annotations, images or results).
        /// </summary>
        private sealed class JobSaveContent : IStructureJobSaveContent
        {
            public JobSaveContent(JobBase job, string originalFileName, bool autoSaving)
            {
                Job = job;
                OriginalFileName = originalFileName;
                AutoSaving = autoSaving;
            }

            public IJob Job { get; }

            public string OriginalFileName { get; }

            public Daldaren.Serialization.SerializeHelper.PersistType PersistType => Daldaren.Serialization.SerializeHelper.PersistType.CurrentFormat;

            public bool AutoSaving { get; }

            public Guid ModelID => Job.ID;

            public IModel Model => new StructureModel(Job);

            public ISettingsContainer<ICommonJobSettings> Defaults => Job.TemplateInstance;

            public IEnumerable<LormeNix.TrussBase.ITrussList> Trusses => Enumerable.Empty<LormeNix.TrussBase.ITrussList>();

            public IEnumerable<IModelImage> Images => Enumerable.Empty<IModelImage>();

            public IEnumerable<IAnnotation> Annotations => Enumerable.Empty<IAnnotation>();

            public IModelTemplate CreationData => null;

            public IBCCModelData BCCSection { get; } = BccMmdlData.CreateInstance();

            public IUserEngineeringSettings UserEngineeringSettings => null;

            public LormeNix.TrussBase.ITrussDesignsResults DesignsResults => null;
        }

        #endregion

        #region Held as given
        public bool PreviewMode { get; set; }
        public bool TalmeRaJobReadyForOptimizationOrCancelled { get; set; }
        public Command PreviouslyRoutedCommand { get; set; }
        public Command PreviouslyRoutedUndoableCommand { get; set; }
        public IEnumerable<Daldaren.Shared.Analytics.Reporting.IAnalyticProvider> AnalyticProviders { get; set; }
        public Daldaren.Shared.Reports.ReportDisplayConfiguration ReportDisplayConfig { get; set; }
        public Daldaren.Shared.DisplayProperties.ColorLineStyleSetCollection ColorLineStyleSets { get; set; }
        public bool ReportingRunning { get; set; }
        public AccessRights AccessRights { get; set; }
        public void RouteExternalCommand(int commandID) { }
        public void ShowMemberReportDordatix() { }
        public void ShowMemberReportSapphire() { }
        public void SavePrintLayoutProperties(Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection layoutSheets) { }
        public void SetCustomSnappingAndSelectionStatus(bool customStatus) { }
        public void ShowUserMessage(CommandStep step) { }
        public void ActivateOption(Guid optionID) { }
        public void ActivateOption(Daldaren.ServiceInterfaces.Options.OptionDetail option) { }
        public IList<Daldaren.ServiceInterfaces.Options.OptionDetail> GetOptionDetails() => default;
        public Daldaren.ServiceInterfaces.BillOfMaterials.BomReportData BomDataForReport() => default;
        public bool IsFeatureEnabled_OCM(int featureID) => default;
        public IEnumerable<string> GetLayoutSheetNames() => default;
        public Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection GetPrintingBuffer() => default;
        public Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetEntityDrawingBuffer(IDraw entity, ViewType viewType, DrawingBufferArgs args) => default;
        public JobOriginatingPortal OriginatingPortal { get; set; }
        /// <summary>
        /// The types of the managers of the job's selected items (part 020's context menu lists a
        /// context command of one of them even while it is disabled).
        /// </summary>
        public ArrayList SelectedItemManagerTypes => new ArrayList((Job?.SelectedItems ?? new HitTestDetailCollection()).Select(detail => detail.Entity)
            .OfType<IEntity>().SelectMany(Managers.GetManagersForEntity).Select(manager => manager.GetType()).Distinct().ToList());
        public Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetSelectedEntityBuffer(ViewType viewType) => default;

        #endregion
    }
}
