using System;
using System.Collections;

namespace Daldaren.Shared
{
    /// <summary>
    /// The kind of view a command is asked about; views combine as flags where an entity is valid
    /// in several (ValidViewType).
    /// </summary>
    [Flags]
    public enum ViewType
    {
        Graphics3D = 1,
        Elevation = 2,
        WallPanels = 4,
        Wallpanels_Stacking = 8,
        StackingHelper = 16,
        MappingBundle3D = 32,
        // The plan, front and roof plan views (and their print-outs) the loading zones show in.
        TopNorth = 64,
        Viewer2D = 128,
        FrontView = 256,
        FCVW_RoofPlanSimple = 512,
        FCVW_RoofPlanDetailed = 1024,
        FCVW_PrintOut_RPSimple = 2048,
        FCVW_PrintOut_RPDetailed = 4096,
        ProjectionView = 8192,
        // The plan views part 266's plan picture draws levels in.
        PlanView = 16384,
        FramingPlanView = 32768,
        // The top and plan views the entity kinds (parts 192, 199) draw in.
        TOP = 65536,
        Plan = 131072
    }

    /// <summary>
    /// The commands of the program (all of them, or those whose state changed).
    /// </summary>
    [Serializable]
    public class CommandArray : CollectionBase
    {
        /// <summary>
        /// Adds the command when the licence holds the option it needs; an unlicensed command is
        /// not added. Returns whether it was.
        /// </summary>
        public bool LicensedAdd(Daldaren.Security.LicenseCategory licenseCategory, Command command)
        {
            if (!Daldaren.Security.SecurityChecker.IsOptionSelected(licenseCategory))
                return false;
            List.Add(command);
            return true;
        }
    }

    /// <summary>
    /// A command of the program, with the state its menu item and button show.
    /// </summary>
    [Serializable]
    public class Command
    {
        public bool Visible { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>
    /// An input of the user (a key, a mouse event) that a command reads.
    /// </summary>
    public class UserInput
    {
    }

    /// <summary>
    /// A group of the search-and-view model data.
    /// </summary>
    public class ModelDataGroup
    {
    }

    /// <summary>
    /// The arguments of a command state update (see UICommandArgs).
    /// </summary>
    public interface IUICommandArgs
    {
    }

    /// <summary>
    /// A step of a command, with the message it shows the user.
    /// </summary>
    [Serializable]
    public partial class CommandStep
    {
        /// <summary>
        /// How a message asks the user.
        /// </summary>
        public partial class MessageSettings
        {
            /// <summary>
            /// The buttons a message shows (ShowOKCancel, YesNo) and the one the user chose (OK,
            /// Cancel, Yes, No).
            /// </summary>
            public enum MessageButtons
            {
                OK,
                Cancel,
                ShowOKCancel,
                YesNo,
                Yes,
                No
            }
        }
    }
}
