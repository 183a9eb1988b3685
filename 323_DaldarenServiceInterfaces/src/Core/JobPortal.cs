using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.SuiteHelpers;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// More of the Daldaren entity core that no part declares: the job, its levels and views as the
// program hands them to a file exporter, written from the IFC export's calls (part 035).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntity
    {
        Guid ID { get; }

        string EntityName { get; }

        string EntityTypeName { get; }

        /// <summary>
        /// The level that holds the entity (directly or through its parents), or null.
        /// </summary>
        BribeLio ContainingLevel { get; }
    }

    public abstract partial class EntityBase
    {
        public BribeLio ContainingLevel
        {
            get { return EntityEnumerableUtilities.FindContainingLevel(Parent); }
        }
    }

    /// <summary>
    /// A floor panel.
    /// </summary>
    public partial interface IFloorPanel : IEntity
    {
    }

    /// <summary>
    /// A level (storey) of a job: its entities and its bottom elevation.
    /// </summary>
    [Serializable]
    public partial class BribeLio : IEntityParent, IEnumerable<IEntity>
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// The level's name, kept in its properties.
        /// </summary>
        public string Name
        {
            get { return Properties.LevelName; }
            set { Properties.LevelName = value; }
        }

        public BribeLioProperties Properties { get; } = new BribeLioProperties();

        public float EntityBottomElevation
        {
            get { return Properties.Elevation; }
            set { Properties.Elevation = value; }
        }

        public EntityCollection Entities { get; } = new EntityCollection();

        IEnumerable<IEntity> IEntityParent.Entities => Entities;

        public IEnumerator<IEntity> GetEnumerator()
        {
            return ((IEnumerable<IEntity>)Entities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class EntityCollection : IEnumerable<IEntity>
    {
        public int Add(IEntity entity)
        {
            return InnerList.Add(entity);
        }

        public void Add(IEntity[] entities)
        {
            InnerList.AddRange(entities);
        }

        /// <summary>
        /// Adds each entity of the other collection (part 004's auto-frame drawing joins two).
        /// </summary>
        public void Add(EntityCollection entities)
        {
            InnerList.AddRange(entities);
        }

        public void Sort(Comparison<IEntity> comparison)
        {
            InnerList.Sort(Comparer<object>.Create((a, b) => comparison((IEntity)a, (IEntity)b)));
        }

        IEnumerator<IEntity> IEnumerable<IEntity>.GetEnumerator()
        {
            return InnerList.Cast<IEntity>().GetEnumerator();
        }

        /// <summary>
        /// An entity of a type the program no longer has is read as the binder's proxy, which is no
        /// entity: it is dropped, so the collection holds the other entities.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void DropUnknownEntities(System.Runtime.Serialization.StreamingContext context)
        {
            for (int i = InnerList.Count - 1; i >= 0; i--)
            {
                if (InnerList[i] is UnknownEntityProxy)
                    InnerList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Searches of entity collections: an entity that holds entities is searched into when it is a
    /// collection of entities itself.
    /// </summary>
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of the type (searched into when filterForSave, as a save walks them; part
        /// 204's custom component names the flag).
        /// </summary>
        public static EntityCollection GetAllEntitiesOfType(this IEnumerable<IEntity> entities, Type type, bool filterForSave)
        {
            var found = new EntityCollection();
            foreach (IEntity entity in Walk(entities, filterForSave))
            {
                if (type.IsInstanceOfType(entity))
                    found.Add(entity);
            }
            return found;
        }

        /// <summary>The entities of the type that the parent holds (searched into when recursive); a
        /// parent that is itself a collection of entities (a level, a job) is searched as one.</summary>
        public static EntityCollection GetAllEntitiesOfType<T>(T parent, Type type, bool recursive) where T : IEntityParent
        {
            IEnumerable<IEntity> entities = parent as IEnumerable<IEntity> ?? parent.Entities;
            return entities.GetAllEntitiesOfType(type, recursive);
        }

        public static IEntity FindChildEntity(this IEnumerable<IEntity> entities, Guid id, bool recursive)
        {
            return Walk(entities, recursive).FirstOrDefault(e => e.ID == id);
        }

        internal static BribeLio FindContainingLevel(IEntityParent parent)
        {
            for (IEntityParent p = parent; p != null; p = (p as IEntity)?.Parent)
            {
                if (p is BribeLio level)
                    return level;
            }
            return null;
        }

        private static IEnumerable<IEntity> Walk(IEnumerable<IEntity> entities, bool recursive)
        {
            foreach (IEntity entity in entities)
            {
                yield return entity;
                if (recursive && entity is IEnumerable<IEntity> children)
                {
                    foreach (IEntity child in Walk(children, true))
                        yield return child;
                }
            }
        }
    }

    /// <summary>
    /// The user-defined layers a job's entities are on.
    /// </summary>
    public partial interface ILayeringContainer
    {
        Guid[] GetAllUDLayers(Guid entityID);

        /// <summary>
        /// The IDs of the entities on the user layers of the IDs given (part 185's model-only
        /// group gathers those of each model-only layer).
        /// </summary>
        IEnumerable<Guid> GetAllEntitiesAttachedToLayers(params Guid[] layerIDs);
    }

    /// <summary>
    /// The release groupings of a job's entities.
    /// </summary>
    public interface IReleaseGroupingContainer
    {
        Guid GetAssociatedGroupingID(Guid entityID);

        /// <summary>
        /// The job's release groups (the framing model export, part 185, makes a subgroup of each
        /// but the ungrouped one).
        /// </summary>
        IEnumerable<IReleaseGroup> Entities { get; }

        /// <summary>
        /// The IDs of the entities associated with the release group of the ID, in the order they
        /// were associated.
        /// </summary>
        IEnumerable<Guid> GetAllEntitiesAssociatedToGroup(Guid groupID);
    }

    /// <summary>
    /// A release group of the job: a named group of entities released together; the ungrouped
    /// group holds the entities put in no other.
    /// </summary>
    public interface IReleaseGroup : IEntity
    {
        bool IsUngrouped { get; }
    }

    public partial interface IJob
    {
        string Name { get; }

        IEnumerable<BribeLio> GetLevels { get; }

        ILayeringContainer LayeringContainer { get; }

        IReleaseGroupingContainer ReleaseGroupingContainer { get; }

        FacilityAccessor FacilityAccessor { get; }

        ILibrarySettingsAccessor LibrarySettingsAccessor { get; }
    }

    /// <summary>
    /// A view of a job: its kind and the entity it shows (an elevation's entity).
    /// </summary>
    public partial interface IView
    {
        ViewType ViewType { get; }

        object ViewedEntity { get; }
    }

    /// <summary>
    /// The program's access to an open job, as it hands it to commands and exporters.
    /// </summary>
    public partial interface IJobPortal
    {
        string Name { get; }
    }

    public partial interface IJobPortalEx : IJobPortal
    {
        EntityManagers Managers { get; }
    }

    /// <summary>
    /// The entity managers of the program.
    /// </summary>
    public partial class EntityManagers
    {
        public EntityManagers(IFrameworkInvoke frameworkInvoke)
        {
            FrameworkInvoke = frameworkInvoke;
        }

        public IFrameworkInvoke FrameworkInvoke { get; }
    }

    /// <summary>
    /// What the managers do for an entity of any kind.
    /// </summary>
    public interface IFrameworkInvoke
    {
        DisplayPropertiesBase GetDisplayPropertiesForEntity(IEntity entity);
    }

    /// <summary>
    /// Writes a job to a file of another program.
    /// </summary>
    public interface IFileExporter
    {
        string SupportedFileExtension { get; }

        string FileTypeDescription { get; }

        bool ExportFile(string fileName, IJobPortal jobPortal);
    }

    public interface IFileExporterEx
    {
        bool IsLicensed { get; }

        /// <summary>
        /// Whether the exporter's file may be chosen as a "save as" format of the job.
        /// </summary>
        bool IsValidForSaveAs { get; }
    }

    /// <summary>
    /// Writes the current view of a job to a file.
    /// </summary>
    public interface IViewFileExporter
    {
        bool ExportViewFile(string fileName, IJobPortal jobPortal);
    }

    /// <summary>
    /// Writes chosen layout sheets of a job to a file of pages (the PDF exporter; part 329 adds
    /// them to a report).
    /// </summary>
    public interface IPageFileExporter
    {
        bool ExportPageFile(string fileName, Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection sheets, IJobPortalEx jobPortal);
    }
}
