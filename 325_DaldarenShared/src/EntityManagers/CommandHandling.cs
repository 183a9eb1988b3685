using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;

// The command and input contracts of the program's command handlers and entity managers, and the
// view's input transformer (written from part 190's callers; no part declares them).
namespace Daldaren.Interfaces
{
    /// <summary>
    /// Handles commands: says which are its own, starts them and steps them.
    /// </summary>
    public interface ICommandHandler
    {
        bool IsMyCommand(int commandID);

        bool RouteCommand(Command command, ViewType viewType);

        CommandStep GetNextCommandStep();

        bool CommandStepUserResults(CommandStep step);

        bool AbortCommand();

        bool HasActiveCommand();

        int GetCurrentCommandID();

        void UpdateUIClues(Command cmd, IUICommandArgs args);
    }

    /// <summary>
    /// Takes the user's mouse and key input while a command runs (a command handler: part 210 aborts
    /// a sub-manager's command through it).
    /// </summary>
    public partial interface IUserInput : ICommandHandler
    {
        bool MouseMove(UserInput info);

        bool MouseButton(UserInput info);

        bool InputEvent(UserInput info);
    }

    /// <summary>
    /// Maps between a view's drawing surface and the world (a 3D view's projection).
    /// </summary>
    public interface IViewInputTransformer
    {
        Vector2DStruct GetSurfacePoint(Point3D worldPoint);

        Vector3DStruct GetWorldPoint(PointF surfacePoint);
    }

    /// <summary>
    /// The transformer of a flat view: the surface is the world's XY plane.
    /// </summary>
    public class ViewIdentityInputTransformer : IViewInputTransformer
    {
        public Vector2DStruct GetSurfacePoint(Point3D worldPoint)
        {
            return new Vector2DStruct(worldPoint.X, worldPoint.Y);
        }

        public Vector3DStruct GetWorldPoint(PointF surfacePoint)
        {
            return new Vector3DStruct(surfacePoint.X, surfacePoint.Y, 0);
        }
    }

    /// <summary>
    /// A view that draws the model and takes input on its surface.
    /// </summary>
    public interface IGraphicalView
    {
        /// <summary>
        /// Maps the view's surface to the world, or null for a flat view.
        /// </summary>
        IViewInputTransformer InputTransformer { get; }

        /// <summary>
        /// The switches the view shows and how it decides (part 293's OBJ export reads them).
        /// </summary>
        Daldaren.Shared.VisibilityChecker ViewVisibilityChecker { get; }

        System.Collections.Generic.IEnumerable<Daldaren.Shared.DrawingPrimitives.Primitive> GetActiveDrawingPrimitives();

        /// <summary>
        /// The view's world bounds on its client area (part 324's scalable text best fit).
        /// </summary>
        Daldaren.Shared.ViewNavigationInfo GetViewInformation();

        /// <summary>
        /// What the view shows now (its type, entity, zoom and camera), to reopen it later.
        /// </summary>
        Daldaren.ServiceInterfaces.ViewBookmark Bookmark { get; }

        /// <summary>
        /// The job's cursor changed: the view draws it as it now is (a projection view takes its
        /// presses on the cursor's surface once it shows).
        /// </summary>
        void InteractiveCursorChanged(Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive newCursor);
    }

    /// <summary>
    /// An entity that gives the view it is shown in a bookmark to open at (part 020's section cut
    /// view opens at its cut).
    /// </summary>
    public interface IExposesBookmark
    {
        Daldaren.ServiceInterfaces.ViewBookmark Bookmark { get; }
    }

    /// <summary>
    /// What the program shows about an entity: its name, a short line and its properties.
    /// </summary>
    public class EntityInfo
    {
        /// <summary>The id of the entity the information is about.</summary>
        public System.Guid EntityID { get; set; }

        /// <summary>
        /// No entity (what a view holds while nothing is under the cursor).
        /// </summary>
        public static readonly EntityInfo Empty = new EntityInfo();

        /// <summary>
        /// Whether the information is about no entity.
        /// </summary>
        public bool IsEmpty
        {
            get { return EntityID == System.Guid.Empty && string.IsNullOrEmpty(Name) && (Primitives == null || Primitives.Count == 0) && PopUps.Count == 0; }
        }

        /// <summary>
        /// The primitives highlighted for the entity while it is hovered (part 020's views), or null.
        /// </summary>
        public Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer Primitives { get; set; }

        /// <summary>
        /// Whether the entity has pop-ups to show.
        /// </summary>
        public bool HasPopUps
        {
            get { return PopUps.Count > 0; }
        }

        /// <summary>
        /// Whether the entity is of a kind being edited by the running input (its hover information
        /// shows while editing).
        /// </summary>
        public bool IsActiveInputEditType { get; set; }

        /// <summary>
        /// The level the entity is on, and that level's height (part 020's pick list sorts by it).
        /// </summary>
        public string LevelName { get; set; }

        public float LevelHeight { get; set; }

        /// <summary>
        /// The name of the entity's kind, and its icon (an image archive name).
        /// </summary>
        public string EntityTypeName { get; set; }

        public string IconName { get; set; }

        public string Name { get; set; }

        public string ShortInfo { get; set; }

        public string Properties { get; set; }

        /// <summary>
        /// The view the entity is hovered in (part 006 places its end pop-ups in plan).
        /// </summary>
        public ViewType CurrentView { get; set; }

        /// <summary>
        /// How the hovered entity is outlined.
        /// </summary>
        public HoverOverDisplayType HoverOverType { get; set; }

        /// <summary>
        /// True when the hovered entity is selected (its hover pop-ups are shown only unselected).
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// The pop-ups shown about the entity beside its hover text.
        /// </summary>
        public EntityInfoPopUpCollection PopUps { get; } = new EntityInfoPopUpCollection();

        /// <summary>
        /// The texts a pop-up shows that the program fills in (a joist's connection dimension at its
        /// start or end).
        /// </summary>
        public enum TextFlags
        {
            None,
            Hover_BeginJoistConnectionDimension,
            Hover_EndJoistConnectionDimension
        }

        /// <summary>
        /// Where a pop-up stands about its point (flags: combined, and offset from the default place).
        /// </summary>
        [System.Flags]
        public enum PopUpAlignment
        {
            None = 0,
            Top = 1 << 0,
            Bottom = 1 << 1,
            Left = 1 << 2,
            Right = 1 << 3,
            Below = 1 << 4,
            OffsetFromDefaultLocation = 1 << 5,
            TopLeft = Top | Left,
            TopRight = Top | Right,
            BottomLeft = Bottom | Left,
            BottomRight = Bottom | Right,
            BelowRight = Below | Right,
            // Every side: the pop-up is moved off its point by its LocationAngle and LocationRadius
            // (part 020's pop-up helper).
            Any = Top | Bottom | Left | Right,
            // Centred on its point, the view keeping it within its bounds (part 020's cursor values).
            UseBoundsSmart = 1 << 6
        }

        /// <summary>
        /// How a pop-up is laid out beside the others (flags): allowed outside the view's band,
        /// placed above its point, offset, tiled with the others, its text wrapped, or at the mouse.
        /// </summary>
        [System.Flags]
        public enum PopUpLayoutFlags
        {
            None = 0,
            OutOfBandOK = 1 << 0,
            PlaceAbove = 1 << 1,
            Offset = 1 << 2,
            Tiled = 1 << 3,
            WrapText = 1 << 4,
            MousePosition = 1 << 5
        }

        /// <summary>
        /// A pop-up about an entity: its text (or the text the program fills in), its point and its
        /// alignment there.
        /// </summary>
        public class EntityInfoPopUp
        {
            public EntityInfoPopUp(string text, PointF location, PopUpAlignment alignment)
            {
                Text = text;
                Location = location;
                Alignment = alignment;
            }

            public EntityInfoPopUp(TextFlags textFlag, PointF location, PopUpAlignment alignment)
                : this(string.Empty, location, alignment)
            {
                TextFlag = textFlag;
            }

            public string Text { get; }

            public TextFlags TextFlag { get; }

            public PointF Location { get; set; }

            /// <summary>
            /// How far the pop-up is moved off its point, in pop-up diagonals, when its alignment is
            /// Any (0: not moved).
            /// </summary>
            public float LocationRadius { get; set; }

            /// <summary>
            /// The direction it is moved in, in radians counterclockwise from the X axis.
            /// </summary>
            public double LocationAngle { get; set; }

            public PopUpAlignment Alignment { get; set; }

            /// <summary>How the pop-up is laid out (none: as its alignment says).</summary>
            public PopUpLayoutFlags LayoutFlags { get; set; }
        }

        /// <summary>
        /// The pop-ups of an entity, in the order they were added (part 020's views tile the ones
        /// that overlap).
        /// </summary>
        public class EntityInfoPopUpCollection : System.Collections.Generic.List<EntityInfoPopUp>
        {
        }
    }

    /// <summary>
    /// How a hovered entity is outlined: as a line (a linear entity) or not at all.
    /// </summary>
    public enum HoverOverDisplayType
    {
        None,
        Line
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// An object the program finds by reflection (command handlers, managers).
    /// </summary>
    public interface IReflectionIdentity
    {
    }

    /// <summary>
    /// The base of the program's command handlers: by default a handler owns no command, takes no
    /// input and lets every command run.
    /// </summary>
    public abstract partial class LocalCommandHandlerBase : Daldaren.Interfaces.ICommandHandler, Daldaren.Interfaces.IUserInput, IReflectionIdentity
    {
        /// <summary>
        /// The command the program is about to start (set by the program before it routes it).
        /// </summary>
        public int CommandAboutToStart { get; set; }

        /// <summary>
        /// The program's licence state as the handlers read it (part 088: whether the system trace is on).
        /// </summary>
        public static HandlerLicenseState License { get; } = new HandlerLicenseState();

        public sealed class HandlerLicenseState
        {
            /// <summary>
            /// Whether the system trace is on (the program's settings, as the security checker reads them).
            /// </summary>
            public bool IsSystemTrace
            {
                get { return Daldaren.Security.SecurityChecker.IsSystemTrace; }
            }
        }

        public virtual bool IsMyCommand(int commandID)
        {
            return false;
        }

        /// <summary>
        /// The licence option a command needs; by default the core product's.
        /// </summary>
        public virtual Daldaren.Security.LicenseCategory GetCommandLicense(int commandID)
        {
            return Daldaren.Security.LicenseCategory.CoreProduct;
        }

        public virtual bool RouteCommand(Command command, ViewType viewType)
        {
            return false;
        }

        public virtual CommandStep GetNextCommandStep()
        {
            return new CommandStep();
        }

        public virtual bool CommandStepUserResults(CommandStep step)
        {
            return false;
        }

        public virtual bool AbortCommand()
        {
            return false;
        }

        public virtual bool HasActiveCommand()
        {
            return false;
        }

        public virtual int GetCurrentCommandID()
        {
            return 0;
        }

        public virtual void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
        }

        /// <summary>
        /// Adds the handler's commands to the program.
        /// </summary>
        public virtual void AddCommands()
        {
        }

        /// <summary>
        /// Whether starting the command stops the one running.
        /// </summary>
        public virtual bool CommandInteruptsOthers(int commandID)
        {
            return true;
        }

        public virtual bool CommandCanBeAborted(int commandID)
        {
            return true;
        }

        public virtual bool IsUndoableCommand(int commandID)
        {
            return true;
        }

        /// <summary>
        /// The help page of the handler's commands.
        /// </summary>
        public virtual string HelpTopicName
        {
            get { return helpTopicName ?? string.Empty; }
            // Part 020's window visibility handler overrides it with a setter.
            set { helpTopicName = value; }
        }

        private string helpTopicName;

        /// <summary>
        /// The input modes in which the handler's commands run.
        /// </summary>
        public virtual LormeNix.Settings.InputMode SupportedInputModes
        {
            get { return LormeNix.Settings.InputMode.AllInputModesSupported; }
        }

        /// <summary>
        /// The views in which the handler takes input.
        /// </summary>
        public virtual ViewType ValidViewsForInput
        {
            get { return ViewType.AllViews; }
        }

        /// <summary>
        /// Told of a change of the viewed job or entity before the views are; false stops the
        /// program's own handling.
        /// </summary>
        public virtual bool OnCurrentViewChange(ViewChangedEventArgs args)
        {
            return true;
        }

        public virtual bool MouseMove(UserInput info)
        {
            return false;
        }

        public virtual bool MouseButton(UserInput info)
        {
            return false;
        }

        public virtual bool InputEvent(UserInput info)
        {
            return false;
        }

        public virtual bool BackspaceEvent(UserInput info)
        {
            return false;
        }

        public virtual bool ProcessKeyInput(UserKeyInput input)
        {
            return false;
        }

        // Members part 020's local command handlers override.

        /// <summary>
        /// The handler's name as the user reads it (status bar, macro steps): its class name unless
        /// the handler names itself, as the entity managers do.
        /// </summary>
        public virtual string GetFriendlyName()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Whether the views stop showing hover information while the handler's command runs; a
        /// handler lets it show unless it says otherwise.
        /// </summary>
        public virtual bool DisableHoverOver
        {
            get { return false; }
        }

        /// <summary>
        /// Told after the program's input mode changed (the old mode given). A handler that keeps
        /// nothing per mode has nothing to change.
        /// </summary>
        public virtual void OnInputModeChanged(LormeNix.Settings.InputMode oldMode)
        {
        }

        /// <summary>
        /// Asked to show a system dialog (serial number, log-on). A handler that shows none of them
        /// leaves the request to the others.
        /// </summary>
        public virtual void RequestSystemDialog(SystemDialogType type)
        {
        }

        /// <summary>
        /// The folder the handler's last job dialog was left in (the dialogs take it by ref and
        /// write the chosen folder back); null until one was shown.
        /// </summary>
        protected string lastFolderViewed;

        /// <summary>
        /// The folder a job dialog opens in: the last one viewed while it still exists, else the
        /// configured default job folder.
        /// </summary>
        protected string LastFolderViewed
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(lastFolderViewed) && System.IO.Directory.Exists(lastFolderViewed))
                    return lastFolderViewed;
                return DefaultOpenJobLocation;
            }
        }

        /// <summary>
        /// The default job folder of the program's configuration (Daldaren paths,
        /// DefaultOpenJobLocation); the user's documents folder when none is configured.
        /// </summary>
        protected string DefaultOpenJobLocation
        {
            get
            {
                global::Daldaren.Configuration.IConfigurationInfo config = global::Daldaren.Configuration.ConfigurationInfoFactory.NewInstance();
                string location = config?.Daldaren?.Paths?.DefaultOpenJobLocation;
                return string.IsNullOrWhiteSpace(location)
                    ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                    : location;
            }
        }
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// The resources (images, strings) a manager registers for its commands at run time.
    /// </summary>
    public partial class RuntimeResourceBuffer : System.Collections.Generic.Dictionary<string, object>
    {
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>What an entity's information is asked for (no kind is read yet).</summary>
    public class EntityInfoContext
    {
    }
}
