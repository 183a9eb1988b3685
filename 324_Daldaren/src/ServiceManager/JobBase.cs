using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's job, as its file keeps it (part 296 writes and reads it whole, with
    /// 328's job serializer): its ids, name, file and style, its levels and the entities on them,
    /// its settings, and the selection. The portals that show it (JobPortals) are not saved.
    /// Members that a caller only hands in and reads back are held as given.
    /// </summary>
    [Serializable]
    public partial class JobBase : IJob, IDraw
    {
        [NonSerialized]
        private List<JobPortal> jobPortals;

        private readonly EntityCollection entities = new EntityCollection();

        private readonly EntityCollection levels = new EntityCollection();

        private readonly JobSettings settings = new JobSettings();

        private Guid currentLevelID;

        [NonSerialized]
        private HitTestDetailCollection selectedItems;

        [NonSerialized]
        private LibraryJobState libraryJobState;

        [NonSerialized]
        private Units unitConvert;

        /// <summary>
        /// An empty job of the style: one level, the current one.
        /// </summary>
        public JobBase(string name, JobApplicationStyle jobStyle) : this()
        {
            Name = name;
            JobStyle = jobStyle;
            EngineeringSetup = new Daldaren.EntityManager.EngineeringSetup(this);
            var level = new BribeLio { Name = "Level 1" };
            AddLevel(level);
        }

        public JobBase()
        {
        }

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>The job's file; a reload of the same file moves it aside first.</summary>
        public string FullPath { get; set; }

        /// <summary>The folder of the job's file.</summary>
        public string Folder => string.IsNullOrEmpty(FullPath) ? null : Path.GetDirectoryName(FullPath);

        public Guid? StructureId { get; set; }

        public Guid FacilityID { get; set; }

        public string EngineeringJobFile { get; set; }

        public JobApplicationStyle JobStyle { get; set; }

        /// <summary>The portals that have the job open (none once it is read back from its file).</summary>
        public IList<JobPortal> JobPortals => jobPortals ?? (jobPortals = new List<JobPortal>());

        /// <summary>The job's entities: its levels and what it holds outside them.</summary>
        public EntityCollection Entities => entities;

        IEnumerable<IEntity> IEntityParent.Entities => entities;

        public EntityCollection InternalEntities => entities;

        public EntityCollection Levels => levels;

        public IEnumerable<BribeLio> GetLevels => levels.OfType<BribeLio>();

        /// <summary>
        /// The level new entities go on: the one last made current, else the first.
        /// </summary>
        public BribeLio CurrentLevel
        {
            get { return GetLevels.FirstOrDefault(level => level.ID == currentLevelID) ?? GetLevels.FirstOrDefault(); }
            set { currentLevelID = value?.ID ?? Guid.Empty; }
        }

        /// <summary>
        /// Adds a level to the job (and to its entities) and makes it the current one.
        /// </summary>
        public void AddLevel(BribeLio level)
        {
            level.ContainingJob = this as IJob;
            levels.Add(level);
            AddEntity(level);
            CurrentLevel = level;
        }

        public HitTestDetailCollection SelectedItems
        {
            get { return selectedItems ?? (selectedItems = new HitTestDetailCollection()); }
            set { selectedItems = value; }
        }

        public LibraryJobState LibraryJobState => libraryJobState ?? (libraryJobState = new LibraryJobState());

        public bool IsMultiFamilyJob => false;

        public InputMode CurrentInputMode => JobPortals.FirstOrDefault()?.CurrentInputMode ?? InputMode.Standard;

        public Units UnitConvert => unitConvert ?? (unitConvert = new Units());

        [NonSerialized]
        private List<ViewBookmark> bookmarks;

        public IList<ViewBookmark> Bookmarks => bookmarks ?? (bookmarks = new List<ViewBookmark>());

        /// <summary>The job's levels, as the job file's viewer data counts them.</summary>
        public ILevelContainer LevelContainer => new JobLevels(levels);

        /// <summary>The job's facility (read from the suite's database).</summary>
        public Daldaren.SuiteHelpers.FacilityAccessor FacilityAccessor => new Daldaren.SuiteHelpers.FacilityAccessor(FacilityID);

        private sealed class JobLevels : ILevelContainer
        {
            public JobLevels(EntityCollection levels)
            {
                InternalEntities = levels;
            }

            public EntityCollection InternalEntities { get; }
        }

        public ISettingsContainer<ICommonJobSettings> TemplateInstance => settings;

        private Daldaren.ServiceInterfaces.ThumbnailView.ThumbnailContainer thumbnailContainer;

        /// <summary>The job's thumbnail groups, kept with the job (the thumbnail view's presenter reads them).</summary>
        public Daldaren.ServiceInterfaces.ThumbnailView.ThumbnailContainer ThumbnailContainer
            => thumbnailContainer ?? (thumbnailContainer = new Daldaren.ServiceInterfaces.ThumbnailView.ThumbnailContainer());

        #region Entities

        public void AddEntity(IEntity entity)
        {
            AddEntityWithoutSettingParentContainer(entity);
            if (entity is EntityBase held)
                held.Parent = this;
            SetJobChanged();
        }

        bool IEntityContainer.AddEntity(IEntity entity)
        {
            if (entities.Contains(entity))
                return false;
            AddEntity(entity);
            return true;
        }

        public bool AddEntityWithoutSettingParentContainer(IEntity entity)
        {
            if (entity == null || entities.Contains(entity))
                return false;
            entities.Add(entity);
            return true;
        }

        public bool RemoveEntity(IEntity entity)
        {
            if (!entities.Contains(entity))
                return false;
            entities.Remove(entity);
            levels.Remove(entity);
            SetJobChanged();
            return true;
        }

        /// <summary>
        /// Deletes the entity from whatever holds it; false when nothing holds it.
        /// </summary>
        public bool InitiateEntityDelete(IEntity entity)
        {
            bool removed = entity.Parent is IEntityContainer container ? container.RemoveEntity(entity) : RemoveEntity(entity);
            if (removed)
            {
                SetJobChanged();
                foreach (JobPortal portal in JobPortals)
                    portal.RaiseEntityChanged(entity, EntityChangeType.None, EntityAction.Deleted);
            }
            return removed;
        }

        public IEntity FindChildEntity(Guid id, bool recursive)
        {
            return entities.FindChildEntity(id, recursive);
        }

        public EntityCollection GetAllEntitiesOfType(Type type, bool recursive)
        {
            return entities.GetAllEntitiesOfType(type, recursive);
        }

        /// <summary>
        /// The entity a view of the type shows at first: the current level.
        /// </summary>
        public IEntity GetDefaultViewEntity(ViewType viewType)
        {
            return CurrentLevel;
        }

        public IEnumerator<IEntity> GetEnumerator()
        {
            return ((IEnumerable<IEntity>)entities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Changes

        /// <summary>
        /// The job changed: each portal on it has unsaved and unexported changes, and its next
        /// autosave is due.
        /// </summary>
        public void SetJobChanged()
        {
            foreach (JobPortal portal in JobPortals)
                portal.JobChanged();
        }

        public void EntityChanged(IEntity entity)
        {
            EntityChanged(entity, EntityChangeType.Properties);
        }

        /// <summary>
        /// An entity changed (was added, for Add): the job changed, and the portals' entity change
        /// handlers hear of it.
        /// </summary>
        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            SetJobChanged();
            foreach (JobPortal portal in JobPortals)
                portal.RaiseEntityChanged(entity, changeType, changeType == EntityChangeType.Add ? EntityAction.Added : EntityAction.Changed);
        }

        /// <summary>
        /// The entity is selected: the views draw it anew.
        /// </summary>
        public void EntitySelected(IEntity entity)
        {
            foreach (JobPortal portal in JobPortals)
                portal.RaiseEntityChanged(entity, EntityChangeType.None, EntityAction.Changed);
        }

        /// <summary>
        /// The entity is deselected: it leaves the selection, and the views draw it anew.
        /// </summary>
        public void EntityDeselected(IEntity entity)
        {
            SelectedItems.RemoveAll(detail => detail.Entity == entity);
            EntitySelected(entity);
        }

        public bool IsContentsOkToSave()
        {
            return true;
        }

        #endregion

        #region Settings

        /// <summary>
        /// The display properties of the type: the job's own settings of the type where it keeps
        /// them, else new ones with their defaults; captioned with the name of the scheme they are,
        /// the default properties (210's concrete input names its scheme after the caption).
        /// </summary>
        public TProperties CreatePropertiesType<TProperties>()
        {
            return (TProperties)CreatePropertiesFromType(typeof(TProperties));
        }

        public object CreatePropertiesFromType(Type propertiesType)
        {
            object properties = settings.Get(propertiesType) ?? (propertiesType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(propertiesType) : null);
            if (properties is DisplayPropertiesBase display && display.CaptionText == null)
                display.CaptionText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STRING_DISPLAY_DEFAULT_PROPERTIES);
            return properties;
        }

        /// <summary>The display properties of the type as a library would give them: the job's.</summary>
        public object CreateFromLibrary(Type displayType)
        {
            return CreatePropertiesFromType(displayType);
        }

        public T GetSettings<T>() where T : DisplayPropertiesBase
        {
            return settings.Get(typeof(T)) as T;
        }

        public bool SetSettings<T>(T settings) where T : DisplayPropertiesBase
        {
            this.settings.Set(typeof(T), settings);
            SetJobChanged();
            return true;
        }

        public void SavePropertiesType(DisplayPropertiesBase properties)
        {
            settings.Set(properties.GetType(), properties);
            (EngineeringSetup as Daldaren.EntityManager.EngineeringSetup)?.SavePropertiesType(properties);
            SetJobChanged();
        }

        /// <summary>
        /// The job's own settings, one of each type, kept with the job (its template instance).
        /// </summary>
        [Serializable]
        private sealed class JobSettings : ISettingsContainer<ICommonJobSettings>
        {
            private readonly Dictionary<string, object> byType = new Dictionary<string, object>();

            public Guid Id { get; } = Guid.NewGuid();

            public string Name => "Job";

            public object Get(Type type)
            {
                if (!byType.TryGetValue(type.FullName, out object value))
                    return null;
                return type.IsInstanceOfType(value) ? value : Daldaren.EntityManager.SchemeTemplateManager.CreateDisplaySetting(type, (PropertiesBase)value);
            }

            /// <summary>
            /// Display settings are kept as their base properties, the settings' serializable instance
            /// (the property grid's tree of displays over them is not), where the display can be made
            /// from them again.
            /// </summary>
            public void Set(Type type, object value)
            {
                PropertiesBase properties = (value as DisplayPropertiesBase)?.GetBaseProperties();
                byType[type.FullName] = properties != null && type.GetConstructor(new[] { properties.GetType() }) != null ? properties : value;
            }

            public T GetSettings<T>() where T : class, IDisplayProperties, ICommonJobSettings
            {
                return Get(typeof(T)) as T;
            }

            public bool SetSettings<T>(T settings) where T : class, IDisplayProperties, ICommonJobSettings
            {
                Set(typeof(T), settings);
                return true;
            }
        }

        #endregion

        #region The job as an entity

        [field: NonSerialized]
        public IEntityParent Parent { get; set; }

        public string EntityName => Name;

        public string EntityTypeName => "Job";

        public BribeLio ContainingLevel => null;

        public IJob ContainingJob => this;

        public bool ContainedInJob => true;

        public bool IsEditable => true;

        public int HierarchicalLevel => 0;

        public bool IsDescendantOf(IEntity possibleParent)
        {
            return false;
        }

        public bool RemoveFromParentContainer()
        {
            return false;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region The job drawn

        public Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            return ((IDraw)this).GetDrawingBuffer(viewType, args);
        }

        /// <summary>
        /// The job drawn for a kind of view: what the entities on its levels draw in it, each one
        /// that draws in that view.
        /// </summary>
        Daldaren.Shared.DrawingPrimitives.DrawingBuffer IDraw.GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            var buffer = new Daldaren.Shared.DrawingPrimitives.DrawingBuffer();
            foreach (BribeLio level in GetLevels)
            {
                foreach (IDraw entity in level.Entities.OfType<IDraw>())
                {
                    if ((entity.ViewsNotValidForDrawing & viewType) == ViewType.None)
                        buffer.AddRange(entity.GetDrawingBuffer(viewType, args));
                }
            }
            return buffer;
        }

        public ViewType ViewsNotValidForDrawing => ViewType.None;

        [NonSerialized]
        private LastDrawnPrimitiveBuffers lastDrawnPrimitives;

        public LastDrawnPrimitiveBuffers LastDrawnPrimitives => lastDrawnPrimitives ?? (lastDrawnPrimitives = new LastDrawnPrimitiveBuffers());

        #endregion

        #region Held as given
        public bool IsTrussIntegrationJob { get; set; }
        public bool IsOpenedAsTrussOnlyJob { get; set; }
        public string ProtectionStatus { get; set; }
        public long ExpireDate { get; set; }
        [field: NonSerialized]
        public Units.UnitSet PrintUnitsUsedForInput { get; set; }
        [field: NonSerialized]
        public Daldaren.ServiceInterfaces.Options.IOptionContainer OptionContainer { get; set; }
        [field: NonSerialized]
        public Daldaren.ServiceInterfaces.UniversalTrussGrouping.IOptionGroupCollection OptionGroupCollection { get; set; }
        [field: NonSerialized]
        public Daldaren.ServiceInterfaces.Packages.IPackageCollection PackageContainer { get; set; }
        [field: NonSerialized]
        public Daldaren.ServiceInterfaces.EntitiesCache.IEntitiesCache EntitiesCache { get; set; }
        [field: NonSerialized]
        public ReportTableCollection ReportTableCollection { get; set; }
        public string ApplicationSavedWithInformationalVersion { get; set; }
        [field: NonSerialized]
        public Version ApplicationSerializedWithVersion { get; set; }
        public long JobSerializedDate { get; set; }
        [field: NonSerialized]
        public IEnumerable<Daldaren.Shared.DisplayProperties.Grouping.Grouping> SelectedVariantTrussGroups { get; set; }
        [field: NonSerialized]
        public Units.UnitSet DisplayUnitsUsedForInput { get; set; }
        [field: NonSerialized]
        public Daldaren.Utilities.Log.JobEventLog JobLog { get; set; }
        [field: NonSerialized]
        public ITrussGroupingContainer TrussGroupingContainer { get; set; }
        [field: NonSerialized]
        public Daldaren.Shared.DisplayProperties.IBCCJobInfoProperties BCCJobInfoProperties { get; set; }
        public bool HasOptions { get; set; }
        public bool InDraftMode { get; set; }
        private IConnectionManager connectionManager;
        /// <summary>The job's connections, saved with it (a job read back without them gets an empty manager).</summary>
        public IConnectionManager ConnectionManager
        {
            get { return connectionManager ?? (connectionManager = new JobConnectionManager()); }
            set { connectionManager = value; }
        }
        [field: NonSerialized]
        public IJobCoster JobCoster { get; set; }
        [field: NonSerialized]
        public ILayeringContainer LayeringContainer { get; set; }
        [field: NonSerialized]
        public IReleaseGroupingContainer ReleaseGroupingContainer { get; set; }
        [field: NonSerialized]
        public ILibrarySettingsAccessor LibrarySettingsAccessor { get; set; }
        /// <summary>The job's engineering setup, made with a new job and saved with it.</summary>
        public IEngineeringSetup EngineeringSetup { get; set; }
        /// <summary>The images saved in the job's file (part 296 reads its images section); none before the first save.</summary>
        public IEnumerable<LormeNix.Common.BusinessEntities.IModelImage> LoadImages() => File.Exists(FullPath)
            ? new LormeNix.ModelPersistence.Structure.ModelReaderWriter().Read(FullPath, LormeNix.Common.BusinessEntities.ModelDataTypes.Images)?.Images ?? Enumerable.Empty<LormeNix.Common.BusinessEntities.IModelImage>()
            : Enumerable.Empty<LormeNix.Common.BusinessEntities.IModelImage>();
        public Daldaren.ServiceInterfaces.BillOfMaterials.DisplayShoppingCart BuildShoppingCart() => default;
        public bool SealsExtraInfoFileExists(out string sealsExtraInfoFile) { sealsExtraInfoFile = default(string); return default(bool); }
        public void GetDrawablePrimitiveData(ArrayList buffer) { }
        public IDictionary<Guid, LormeNix.TrussBase.ITruss> GetTrussDesignLookup(out List<ExtraTrussData> extraTrussDataList) { extraTrussDataList = default(List<ExtraTrussData>); return default(IDictionary<Guid, LormeNix.TrussBase.ITruss>); }
        public double CalculateJobClassValue() => default;
        public IList<IConnectorGeom> FilterConnectorsToBeDesigned() => default;
        public List<LormeNix.ConnectionDesign.Interfaces.ConnectionData> GetConnectionInformation(IList<IConnectorGeom> connectors) => default;
        public void SaveToLibrary(LormeNix.DisplayProperties.DisplayPropertiesBase library) { }
        public void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith) { }
        public void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity) { }
        public IEntity FindClosestOfType(ref HitTestDetail detail) => default;
        [field: NonSerialized]
        public BribeLioReferenceEntity ContainingReferenceUnit { get; set; }
        public bool ContainedInReferenceUnit { get; set; }
        [field: NonSerialized]
        public ViewType ViewTypeCreatedIn { get; set; }
        public float EntityBottomElevation { get; set; }

        #endregion
    }

    /// <summary>
    /// A job of the structure program (the kind the crash recovery reloads).
    /// </summary>
    [Serializable]
    public class Job : JobBase
    {
        public Job(string name, JobApplicationStyle jobStyle) : base(name, jobStyle)
        {
        }

        public Job()
        {
        }
    }
}
