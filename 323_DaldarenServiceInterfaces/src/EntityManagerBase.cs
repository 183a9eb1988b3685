using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

// The members of the entity managers' base that the managers override and call (written from part
// 190's callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A manager of a kind of entity: owns its entities and commands.
    /// </summary>
    public interface IEntityManager
    {
        bool IsMyEntity(IEntity entity);

        /// <summary>
        /// The command the manager's commands hang under in the program's menus, or null; other
        /// managers add their commands to its sub-commands (part 088 adds the auto-frame and outlooker
        /// inputs to the truss, joist and beam managers').
        /// </summary>
        Command NavigationCommand { get; }
    }

    /// <summary>
    /// What the program knows when it asks whether to start a manager.
    /// </summary>
    public class ManagerInstantiationInformation
    {
    }

    public abstract partial class EntityManagerBase : LocalCommandHandlerBase, IEntityManager
    {
        protected EntityManagerBase()
        {
        }

        protected EntityManagerBase(IJobPortalEx jobPortal)
        {
            JobPortal = jobPortal;
        }

        /// <summary>
        /// The assistant managers this manager's commands use (selection, input, cursor).
        /// </summary>
        public System.Collections.Generic.List<IEntityManager> AssistantManagers { get; } = new System.Collections.Generic.List<IEntityManager>();

        /// <summary>
        /// The assistant that took the last click of this manager's command, or null (its steps come
        /// next: see BaseCommand.MouseButton).
        /// </summary>
        public Daldaren.Interfaces.ICommandHandler InputAssistant { get; set; }

        /// <summary>
        /// The command the manager's commands hang under in the menus (set by the manager that has one).
        /// </summary>
        public Command NavigationCommand { get; protected set; }

        /// <summary>
        /// Adds the managers that only this manager uses.
        /// </summary>
        public virtual void AddSubEntityManagers()
        {
        }

        /// <summary>
        /// Whether the program starts this manager when it starts.
        /// </summary>
        public virtual bool ShouldInstantiateManager(ManagerInstantiationInformation args)
        {
            return true;
        }

        public virtual bool IsMyEntity(IEntity entity)
        {
            return false;
        }

        /// <summary>
        /// The name the program shows for the manager.
        /// </summary>
        public virtual string GetFriendlyName()
        {
            return GetType().Name;
        }

        public virtual DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return null;
        }

        public virtual bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            return false;
        }

        /// <summary>
        /// Whether the manager only assists other managers' commands (it has no entities of its own).
        /// </summary>
        public virtual bool AssistantManagerOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the view shows no hover highlight while the manager's command runs.
        /// </summary>
        public virtual bool DisableHoverOver
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the manager's defaults when the program starts it.
        /// </summary>
        public virtual void InitializeManagerDefaults()
        {
        }

        /// <summary>
        /// Registers the resources (images, strings) the manager's commands use.
        /// </summary>
        public virtual RuntimeResourceBuffer RegisterResources()
        {
            return null;
        }

        /// <summary>
        /// Called after another job replaced the current one.
        /// </summary>
        public virtual void ReplaceJobOccured()
        {
        }

        /// <summary>
        /// Called when another job is about to replace the current one; true when the manager acted.
        /// </summary>
        public virtual bool ReplaceJobEvent()
        {
            return false;
        }

        /// <summary>
        /// Called when another job is about to replace the current one (before ReplaceJobOccured).
        /// </summary>
        public virtual void ReplaceJobOccuring()
        {
        }

        /// <summary>
        /// Called after a new job was made.
        /// </summary>
        public virtual void CleanUpAfterNewJob()
        {
        }

        /// <summary>
        /// Asked before the job closes; false keeps it open.
        /// </summary>
        public virtual bool JobAllowedToClose()
        {
            return true;
        }

        /// <summary>
        /// The last call before the job closes.
        /// </summary>
        public virtual void CleanUpBeforeJobClose()
        {
        }

        /// <summary>
        /// Called after a job was loaded; true when the manager changed the job.
        /// </summary>
        public virtual bool CleanUpAfterJobLoad()
        {
            return false;
        }

        /// <summary>
        /// Sets the view's cursor: where it starts, how it is drawn, whether it snaps and shows.
        /// </summary>
        protected void SetInteractiveCursor(PointF startPoint, InteractiveCursorPrimitive.DrawType drawType, bool snapping, bool visible)
        {
            SetInteractiveCursor(startPoint, startPoint, drawType, snapping, visible);
        }

        /// <summary>
        /// Sets the view's cursor, with the point it ends at.
        /// </summary>
        protected void SetInteractiveCursor(PointF startPoint, PointF endPoint, InteractiveCursorPrimitive.DrawType drawType, bool snapping, bool visible)
        {
            InteractiveCursorPrimitive cursor = JobPortal.Cursor;
            cursor.WorldPointStart = startPoint;
            cursor.WorldPointEnd = endPoint;
            cursor.CursorType = drawType;
            cursor.WantSnapping = snapping;
            cursor.Visible = visible;
            JobPortal.SetCursorChanged();
        }

        /// <summary>
        /// Sets the windows cursor the view shows (busy while a long job runs, the default after).
        /// </summary>
        protected void SetHardwareCursor(InteractiveCursorPrimitive.HardwareCursorType hardwareCursor)
        {
            JobPortal.Cursor.WindowsCursor = hardwareCursor;
            JobPortal.SetCursorChanged();
        }

        /// <summary>
        /// Puts the view's cursor back to the plain snapping cursor.
        /// </summary>
        protected void RestoreInteractiveCursor()
        {
            InteractiveCursorPrimitive cursor = JobPortal.Cursor;
            cursor.CursorType = InteractiveCursorPrimitive.DrawType.Normal;
            cursor.MoveConstraint = InteractiveCursorPrimitive.ConstraintType.None;
            cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, null);
            cursor.WantSnapping = true;
            cursor.Visible = true;
            JobPortal.SetCursorChanged();
        }
    }

    public abstract partial class BaseCommand
    {
        protected BaseCommand()
        {
        }

        /// <summary>
        /// A command of the given number, run in the given job by the given manager.
        /// </summary>
        protected BaseCommand(int commandID, IJobPortalEx jobPortal, IEntityManager entityManager)
        {
            CommandID = commandID;
            JobPortal = jobPortal;
            EntityManager = entityManager;
        }

        /// <summary>
        /// A command of the given number, run in the given job with no manager behind it (part 088's
        /// cantilevered gable and outlooker set inputs are started so).
        /// </summary>
        protected BaseCommand(int commandID, IJobPortalEx jobPortal)
            : this(commandID, jobPortal, null)
        {
        }

        public int CommandID { get; }

        public IJobPortalEx JobPortal { get; }

        public IEntityManager EntityManager { get; }

        /// <summary>
        /// The help page of the command.
        /// </summary>
        public virtual string HelpTopicName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Whether the command is done.
        /// </summary>
        public virtual bool CommandComplete
        {
            get { return false; }
        }

        public virtual bool CommandStepUserResults(CommandStep step)
        {
            return false;
        }

        /// <summary>
        /// A click goes to the input assistants (UDLR, selection, …) that the command's manager
        /// holds, the first that takes it (part 210's concrete input leaves its rectangle to the UDLR
        /// manager), which the manager keeps as its input assistant; false when none does.
        /// </summary>
        public virtual bool MouseButton(UserInput info)
        {
            var manager = EntityManager as EntityManagerBase;
            if (manager == null)
                return false;
            manager.InputAssistant = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<Daldaren.Interfaces.IUserInput>(manager.AssistantManagers), assistant => assistant.MouseButton(info));
            return manager.InputAssistant != null;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// Whether the manager decides itself whether the edit is enabled (see IsEnabled).
        /// </summary>
        public virtual bool OverridesEnabled(GeometricEditCommand cmdID)
        {
            return false;
        }

        /// <summary>
        /// Whether the edit is enabled on the selected entity, where the manager decides it.
        /// </summary>
        public virtual bool IsEnabled(GeometricEditCommand cmdID, IEntity selectedEntity)
        {
            return true;
        }
    }
}
