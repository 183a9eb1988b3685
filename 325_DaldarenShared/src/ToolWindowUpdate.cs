using Daldaren.Shared.DrawingPrimitives;

// What a command hands the program's tool windows (part 088's auto-frame draws its roofscape image into
// the plan window; part 020's main window reads the profile and selection windows' updates).
namespace Daldaren.Shared
{
    /// <summary>
    /// The program's tool windows.
    /// </summary>
    public enum ToolWindowTypes
    {
        // Part 020's tool window base: a tool window of none of the kinds below.
        None = -1,
        Plan,
        Profile,
        ElementSelectionInformation,
        PropertyGrid,
        // Part 020's tool windows: an update every 2D tool window takes (they show the active
        // view's entity, highlighted and masked as the job's design view).
        SyncViewWindows,
    }

    /// <summary>
    /// How a tool window shows an update.
    /// </summary>
    public enum ToolWindowFlags
    {
        None,
        DisplayOnly,
        // Part 020's member profile window (bits, tested with &): clear what it shows, fit its
        // drawing to the window, and take mouse clicks as selections.
        Reset = 2,
        BestFit = 4,
        MouseInputEnabled = 8
    }

    /// <summary>
    /// What one tool window is to show: the primitives drawn for it and the entity it centres on.
    /// </summary>
    public partial class ToolWindowUpdate
    {
        public ToolWindowUpdate(ToolWindowTypes windowType, ToolWindowFlags flags, PrimitiveBuffer primitives, object entityContext)
        {
            WindowType = windowType;
            Flags = flags;
            DisplayPrimitives = primitives;
            EntityContext = entityContext;
        }

        public ToolWindowTypes WindowType { get; }

        public ToolWindowFlags Flags { get; }

        /// <summary>What the window draws; the entity asked to show itself fills it (IToolWindowDisplay).</summary>
        public PrimitiveBuffer DisplayPrimitives { get; set; }

        /// <summary>The window's primitives (DisplayPrimitives).</summary>
        public PrimitiveBuffer Primitives => DisplayPrimitives;

        public object EntityContext { get; }
    }
}
