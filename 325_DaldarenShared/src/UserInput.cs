using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;

// The members of a user input that the entity managers read and set (written from part 190's
// callers; no part declares them).
namespace Daldaren.Shared
{
    public partial struct UserInput
    {
        /// <summary>
        /// The buttons and keys held with an input (flags; the shift key is bit 16, which part 190's
        /// reference lines read as a number).
        /// </summary>
        [Flags]
        public enum InputDetails
        {
            None = 0,
            LeftButtonDown = 0x01,
            LeftButtonUp = 0x02,
            MiddleButton = 0x04,
            MouseLeftDownOffset = 0x08,
            ShiftIsDown = 0x10,
            ControlIsDown = 0x20,
            AltIsDown = 0x40,
            DoubleClick = 0x80,
            // Part 020's thumbnail view: a pick that toggles its entity's highlight (as a
            // shift-click does).
            ToggleHighlighting = 0x40000000,
            MessageAfter = 0x100,
            // Part 024: the right button, and a button released.
            RightButton = 0x200,
            ButtonUp = 0x400,
            // Part 332's macro replay: a button of the mouse (the left one) held, the wheel turned.
            MouseDown = 0x800,
            LeftButton = 0x1000,
            WheelForward = 0x2000,
            WheelBack = 0x4000,
            // Part 332's macro replay: a recorded click, and a click that hit nothing.
            Click = 0x8000,
            Miss = 0x10000,
            // Part 020's views: a click with the selection modifier held (it opens the selection
            // commands), the two GUI monitor events, the end of a left-button drag, a pick at the
            // elevation of the input surface (3D views), and a point given in absolute coordinates.
            SelectionModifier = 0x20000,
            MonitorGUI_Up = 0x40000,
            MonitorGUI_Down = 0x80000,
            LmbMouseDragFinish = 0x100000,
            SelectAtElevation = 0x200000,
            Absolute = 0x400000,
            // Part 020's elevation view: a row picked in its grid selects the row's entities.
            Select = 0x800000,
            // Part 020's main frame: the input carries a point (a mouse press, release or move),
            // and the selection key (F2) is held, which asks to select everything under the point.
            HasPoint = 0x1000000,
            ForceAllSelection = 0x2000000,
            // Part 020's explorer: the input carries several selected entities (every selected row
            // of the solids list).
            SelectedMultipleEntities = 0x4000000
        }

        /// <summary>
        /// The older names of the detail flags.
        /// </summary>
        public static class DetailFlags
        {
            public const InputDetails DOUBLE_CLICK = InputDetails.DoubleClick;
            public const InputDetails MSG_AFTER = InputDetails.MessageAfter;
        }

        /// <summary>
        /// The detail flags as the linear input names them.
        /// </summary>
        public static class DetailsType
        {
            public const InputDetails LineInput_ShiftDown = InputDetails.ShiftIsDown;
        }

        /// <summary>
        /// What kind of input event this is.
        /// </summary>
        public enum InputEvent
        {
            None,
            Movement,
            KeyDown,
            KeyUp,
            Escape,
            Abort,
            Backspace,
            FlipString,
            CenterString,
            ContinueKey,
            ClickPointResult,
            RightMouseButton,
            // Part 024: the interactive selection is finished.
            Finish,
            // Part 020's bill of materials and thumbnail views: items picked in a list (their ids
            // are the input's SelectedEntityIDs), and a button pressed with the shift key held, as
            // flags above the other events so that they can be combined (ShiftPressed | ButtonDown).
            ItemSelected = 1 << 8,
            ShiftPressed = 1 << 9,
            ButtonDown = 1 << 10,
            // Part 332's macro replay: the delete key, a visual shortcut hit, the left button.
            Delete = Finish + 1,
            VisualShortcut = Finish + 2,
            LButton = Finish + 3,
            // Part 088's auto-frame input: the enter key (a line entered by hand is taken back), and
            // its names of the abort, backspace and finish events.
            Enter = Finish + 4,
            // Part 088's outlooker framing manager: a function key, and a parameter switched on.
            FunctionKey = Finish + 5,
            ParameterOn = Finish + 6,
            // Part 020's views: the view lost the input focus (a running zoom command ends).
            LostInputFocus = Finish + 7,
            // Part 020's elevation view: the grid's selection changed (only the selection is
            // updated), and a cell of the grid was edited (CommandModelUpdateInfo holds the edit).
            UpdateObjectSelectionOnly = Finish + 8,
            DataGridUpdated = Finish + 9,
            // Part 020's main frame: the mouse wheel turned, a click (sent with LButton from the
            // property grid), backspace with the control, alt or shift key held, and a file dropped
            // on the view (EventArgs holds a UserInputFileDragDropEventArgs).
            MouseWheelMove = Finish + 10,
            MouseClick = Finish + 11,
            ControlKey = Finish + 12,
            AltKey = Finish + 13,
            ShiftKey = Finish + 14,
            FileDragDrop = Finish + 15,
            // Part 020's lists and trees: an input from a window that draws no model (a grid of the
            // search-and-view), and a pick that first clears the selection (the tree's plain click).
            NonRenderWindowInput = Finish + 16,
            DESELECT_ALL = Finish + 17,
            // Part 020's tool windows and lists: a button released, a click and a double click, as
            // flags beside ButtonDown (a tool window reports down, up and click together).
            UpEvent = 1 << 11,
            ClickEvent = 1 << 12,
            DoubleClick = 1 << 13
        }

        /// <summary>
        /// The point picked, in world coordinates of the view.
        /// </summary>
        public FPoint Point { get; set; }

        /// <summary>
        /// The point picked (the same as Point).
        /// </summary>
        public FPoint Pt
        {
            get { return Point; }
            set { Point = value; }
        }

        /// <summary>
        /// The point picked in a 3D view; its X and Y are the point picked (Point), as the managers
        /// read a 3D view's press.
        /// </summary>
        public Vector3DStruct Pt3D
        {
            get { return pt3D; }
            set { pt3D = value; Point = new FPoint(value.X, value.Y); }
        }

        private Vector3DStruct pt3D;

        /// <summary>
        /// The mouse position.
        /// </summary>
        public PointF MousePosition { get; set; }

        /// <summary>
        /// The pick distance in world units.
        /// </summary>
        public float Tolerance { get; set; }

        public ViewType ViewType { get; set; }

        public InputDetails Details { get; set; }

        /// <summary>
        /// Whether the press is the second of a double click (part 324's gusset line type command).
        /// </summary>
        public bool DoubleClick => (Details & InputDetails.DoubleClick) != 0;

        public InputEvent EventDetails { get; set; }

        /// <summary>
        /// The event that raised the input (a 3D interaction's, for instance).
        /// </summary>
        public object EventArgs { get; set; }

        /// <summary>
        /// What a grid edit changed (the edited cell's editor, or the grid's filtered rows), handed to
        /// the viewed entity's manager (part 020's elevation view).
        /// </summary>
        public object CommandModelUpdateInfo { get; set; }

        public bool LeftButtonDown { get; set; }

        public bool LeftButtonUp { get; set; }

        public bool RightButtonDown { get; set; }

        // Part 332's macro replay: the right button released, the middle button pressed and released.
        public bool RightButtonUp { get; set; }

        public bool MiddleButtonDown { get; set; }

        public bool MiddleButtonUp { get; set; }

        /// <summary>
        /// The entities selected with the input (a selection made outside the view), or null.
        /// </summary>
        public List<Guid> SelectedEntityIDs { get; set; }
    }

    /// <summary>
    /// The key bits of an input's details.
    /// </summary>
    public static class KeyBits
    {
        public const UserInput.InputDetails Shift = UserInput.InputDetails.ShiftIsDown;
    }

    /// <summary>
    /// A key the user typed while a command runs.
    /// </summary>
    public class UserKeyInput
    {
        public UserKeyInput()
        {
        }

        /// <summary>
        /// A key pressed (or released) in a view of the type (parts 020 and 332).
        /// </summary>
        public UserKeyInput(System.Windows.Forms.Keys keyCode, System.Windows.Forms.Keys keyData, char keyChar, ViewType viewType, bool isKeyUp = false)
        {
            KeyCode = keyCode;
            KeyData = keyData;
            KeyChar = keyChar;
            ViewType = viewType;
            IsKeyUp = isKeyUp;
        }

        /// <summary>
        /// The key with the modifier keys held with it.
        /// </summary>
        public System.Windows.Forms.Keys KeyData { get; set; }

        public ViewType ViewType { get; set; }

        /// <summary>
        /// Whether the key was released (else pressed).
        /// </summary>
        public bool IsKeyUp { get; set; }

        public System.Windows.Forms.Keys KeyCode { get; set; }

        /// <summary>
        /// The character the key gives, if any.
        /// </summary>
        public char KeyChar { get; set; }
    }

    /// <summary>
    /// The detail flags of a recorded user input as part 332's macro steps name them.
    /// </summary>
    public static class UserInputDetail
    {
        public const UserInput.InputDetails Click = UserInput.InputDetails.Click;
        public const UserInput.InputDetails Miss = UserInput.InputDetails.Miss;
    }
}
