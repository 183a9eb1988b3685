using System;
using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The members of the program's job portal, job and views that the entity managers call (written from
// part 190's callers; no part declares them). The program implements them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Called when entities of the job changed.
    /// </summary>
    public delegate void EntityChangedHandler(IEntityChangeToken changedToken);

    public partial interface IJobPortal
    {
        /// <summary>
        /// The cursor of the current view.
        /// </summary>
        InteractiveCursorPrimitive Cursor { get; }

        IView CurrentView { get; }

        /// <summary>
        /// Tells the view that the cursor changed (it redraws it).
        /// </summary>
        void SetCursorChanged();

        /// <summary>
        /// The container new entities go into (the current level or view's container).
        /// </summary>
        IEntityContainer CurrentContainer { get; }

        Units Units { get; }
    }

    public partial interface IJobPortalEx
    {
        SnappingAndSelectionSettings SnappingAndSelectionSettings { get; }

        EditingSettings EditingSettings { get; }

        /// <summary>
        /// The manager whose command runs.
        /// </summary>
        IEntityManager CurrentEntityManager { get; set; }

        /// <summary>
        /// The program's entity managers.
        /// </summary>
        EntityManagerCollection AllManagers { get; }

        Command PreviouslyRoutedCommand { get; set; }

        Command PreviouslyRoutedUndoableCommand { get; set; }

        /// <summary>
        /// Sends a pick to the running command as if the user clicked.
        /// </summary>
        bool MouseButton(UserInput info);

        /// <summary>
        /// Stops the running command.
        /// </summary>
        bool AbortCommand();

        /// <summary>
        /// The entities that can be selected in the current view (of the current level only, when
        /// asked).
        /// </summary>
        EntityCollection GetAllSelectablesInCurrentView(bool currentLevelOnly = false);

        /// <summary>
        /// Whether a command's own snapping and selection settings are in force.
        /// </summary>
        void SetCustomSnappingAndSelectionStatus(bool customStatus);

        void AddEntityChangedHandler(EntityChangedHandler handler);

        /// <summary>
        /// A router for a new view of the entity (null: of the job).
        /// </summary>
        IViewRouter NewViewRouter(IEntity entity = null);

        /// <summary>
        /// Whether the job changed since it was last saved (cleared when changes are discarded).
        /// </summary>
        bool HasUnsavedChanges { get; set; }

        /// <summary>
        /// Asks the job's managers whether the job may close (each may ask the user).
        /// </summary>
        bool JobAllowedToClose();

        /// <summary>
        /// Shows the step's message now and puts the user's answer into it (UserMessage.Buttons).
        /// </summary>
        void ShowUserMessage(CommandStep step);

        /// <summary>
        /// Asks the running command for its next step now, without waiting for input.
        /// </summary>
        void ForceNextCommandStep();

        /// <summary>
        /// Writes the job to its file; false when it could not.
        /// </summary>
        bool SaveJob();

        /// <summary>
        /// Reads the file (a job file of another program) into the job; false when it could not.
        /// </summary>
        bool ImportFile(string fileName);
    }

    /// <summary>
    /// The service manager's job services as the managers call them (part 047): the program's
    /// portal of the job does the work.
    /// </summary>
    public static class ServicesJobExtensions
    {
        public static bool SaveJob(this IServices services, IJobPortalEx jobPortal)
        {
            return jobPortal.SaveJob();
        }

        public static bool ImportFile(this IServices services, string fileName, IJobPortalEx jobPortal)
        {
            return jobPortal.ImportFile(fileName);
        }
    }

    public partial interface IJob : IEnumerable<IEntity>
    {
        Guid ID { get; }

        /// <summary>
        /// The job's entities.
        /// </summary>
        EntityCollection Entities { get; }

        /// <summary>
        /// The selection.
        /// </summary>
        HitTestDetailCollection SelectedItems { get; set; }

        /// <summary>
        /// The level being worked on, or null.
        /// </summary>
        BribeLio CurrentLevel { get; }

        bool IsTrussIntegrationJob { get; }

        void AddEntity(IEntity entity);

        /// <summary>
        /// The job's copy of the library's settings the given display type edits (as its settings).
        /// </summary>
        object CreateFromLibrary(Type displayType);

        IEntity FindChildEntity(Guid id, bool recursive);

        /// <summary>
        /// Marks the job changed (to be saved).
        /// </summary>
        void SetJobChanged();

        /// <summary>
        /// Tells the job's views that an entity changed.
        /// </summary>
        void EntityChanged(IEntity entity);

        /// <summary>
        /// Tells the job's views that an entity was selected.
        /// </summary>
        void EntitySelected(IEntity entity);

        /// <summary>
        /// Tells the job's views that an entity was deselected.
        /// </summary>
        void EntityDeselected(IEntity entity);
    }

    public partial interface IView
    {
        /// <summary>
        /// The view's drawing surface.
        /// </summary>
        IGraphicalView View { get; }

        /// <summary>
        /// The view's job changed: the view takes it anew (part 020's views, at the next idle).
        /// </summary>
        void JobChanged();

        /// <summary>
        /// Asks the running command for its next step now, without waiting for the next input (part
        /// 088's commands ask the job's current view; part 020's views hand it to the program).
        /// </summary>
        void ForceNextCommandStep();

        /// <summary>
        /// The entity that holds what the view shows (a level, an elevation's entity).
        /// </summary>
        IEntityParent CurrentContainer { get; }

        /// <summary>
        /// The lines the view shows.
        /// </summary>
        Mask VisibiltyMask { get; }

        /// <summary>
        /// Starts the command in the view, as if chosen there; false when it does not start.
        /// </summary>
        bool RouteCommand(Command command, ViewType viewType);
    }

    public partial interface IEntityContainer
    {
        bool AddEntity(IEntity entity);
    }

    /// <summary>
    /// The program's entity managers, found by what they implement.
    /// </summary>
    public partial class EntityManagerCollection : List<IEntityManager>
    {
        /// <summary>
        /// The first manager of the given type (a class or an interface it implements), or null.
        /// </summary>
        /// <summary>The engineering process manager among these, or null (the walls refresh their errors and warnings through it).</summary>
        public IEngineeringProcessManager ManagerEngineeringProcess
        {
            get { return FindManager(typeof(IEngineeringProcessManager)) as IEngineeringProcessManager; }
        }

        public IEntityManager FindManager(Type type)
        {
            return Find(type.IsInstanceOfType);
        }
    }

    /// <summary>
    /// The user's snapping and selection settings.
    /// </summary>
    public class SnappingAndSelectionSettings
    {
        public bool HeadsUpDisplay { get; set; }

        public bool IgnoreOrtho { get; set; }

        /// <summary>
        /// The angle (radians) of the main ortho direction.
        /// </summary>
        public float MainOrthoAngle { get; set; }

        public bool StartPointSnap { get; set; }

        public bool EndPointSnap { get; set; }

        public bool LineSnap { get; set; }

        public bool AutoMapWorkline { get; set; }

        public bool SelectInCurrentLevelOnly { get; set; }

        /// <summary>
        /// Whether input lines get a length added (AdditionalLength).
        /// </summary>
        public bool HasAdditionalLength { get; set; }

        public float AdditionalLength { get; set; }

        /// <summary>
        /// Whether ortho mode holds 3D input to the axes (part 020's 3D view snapping).
        /// </summary>
        public bool Ortho { get; set; }

        /// <summary>
        /// Whether the cursor snaps to mid points, intersections and centre points (part 020's 3D
        /// view snapping).
        /// </summary>
        public bool MidPointSnap { get; set; }

        public bool IntersectionSnap { get; set; }

        public bool CenterPointSnap { get; set; }
    }

    /// <summary>
    /// The user's editing settings.
    /// </summary>
    public class EditingSettings
    {
        /// <summary>
        /// Whether moving an entity moves and stretches the entities joined to it.
        /// </summary>
        public bool SmartMove { get; set; }
    }

    /// <summary>
    /// Clears a selection, telling the job of each entity deselected.
    /// </summary>
    public static class HitTestDetailCollectionExtensions
    {
        public static void ClearWithEntityDeselected(this HitTestDetailCollection selection, IJobPortalEx jobPortal)
        {
            var entities = new List<IEntity>();
            foreach (HitTestDetail detail in selection)
            {
                if (detail.Entity is IEntity entity && !entities.Contains(entity))
                    entities.Add(entity);
            }
            selection.Clear();
            foreach (IEntity entity in entities)
                jobPortal.Job.EntityDeselected(entity);
        }

        /// <summary>
        /// The entities of the type that an output of the selection covers (part 283): the selected
        /// entities of the type and those inside them; with nothing selected, all of the job's.
        /// </summary>
        public static EntityCollection GetEntityCollectionForReports(this HitTestDetailCollection selection, IJob job, Type type)
        {
            if (selection.Count == 0)
                return EntityEnumerableUtilities.GetAllEntitiesOfType(job, type, true);
            var entities = new List<IEntity>();
            foreach (HitTestDetail detail in selection)
            {
                if (detail.Entity is IEntity entity && !entities.Contains(entity))
                    entities.Add(entity);
            }
            return entities.GetAllEntitiesOfType(type, true);
        }
    }
}
