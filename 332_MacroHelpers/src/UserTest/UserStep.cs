/*
 * Models one recorded user action in a macro (a mouse click, mouse move, input event, key press or
 * set of property changes) and replays it. Steps are built either from explicit values or from a
 * captured UserInput, and their state is exposed as XML attributes and elements for saved tests.
 * HandleInput first applies any property changes to the command step's display properties, then
 * calls the virtual Handle, which turns ButtonPress into a mouse, move, event or keyboard input
 * for InputHandler. Derived steps override Handle, StepIsEmpty and GetDisplayNameAndSortOrder, and
 * the static SameContents and SameUserSteps compare steps field by field.
 */
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Geometry.GraphicsAdapters.StreamLine;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Commands;
using MacroHelpers.Helpers;
using LormeNix.DisplayProperties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace MacroHelpers.UserTest
{
    /// <summary>
    /// This class provides a way for a macro to programatically simulate a
    /// user's mouse click and/or modify a property.  This is roughly analgous
    /// to recording a single macro.
    /// </summary>
    public class UserStep
    {
        /// <summary>
        /// Zero means unset; CreateUserMouseInput then substitutes Units.ToleranceDistance.
        /// </summary>
        private float _tolerance;
        private PointF? point;
        private string buttonPress;
        private PropertyChange[] changes;
        private UserInput.InputDetails inputModifiers;
        private CommandStep.MessageSettings.MessageButtons dialogResult;
        private bool isDialogResultSet;
        /// <summary>
        /// Read only when buttonPress is "InputEvent"; a null value makes Handle fall back to
        /// Delete.
        /// </summary>
        private UserInput.InputEvent? inputEvent;
        /// <summary>
        /// Defaults to true, so steps built without a mouseDown argument replay a button press
        /// rather than a release.
        /// </summary>
        private bool mouseDown = true;

        /// <summary>
        /// This constructor sets the location and mouse button press
        /// The location, buttonPress, mouseDown, and any property changes 
        /// are sent to the program to execute; Run will pause execution
        /// between the set locations until the command is complete
        /// </summary>
        /// <param name="point">A Nullable struct point to give the program what to pass to the visuals.</param>
        /// <param name="buttonPress">The button press from the user. Ex. LButton, RButton, MButton</param>
        public UserStep(PointF? point, bool doubleClick, string buttonPress, params PropertyChange[] propertyChanges)
        {
            this.point = point;
            this.buttonPress = buttonPress;
            changes = propertyChanges;
            // The double-click flag replaces the modifiers rather than adding to them; otherwise
            // inputModifiers keeps the enum's zero value.
            if (doubleClick)
            {
                this.inputModifiers = UserInput.InputDetails.DoubleClick;
            }
        }

        /// <summary>
        /// Chains to the main constructor with no double click, then overrides the default, so
        /// passing false replays a button release.
        /// </summary>
        public UserStep(PointF? point, string buttonPress, bool mouseDown, params PropertyChange[] propertyChanges) : this(point, false, buttonPress, propertyChanges)
        {
            this.mouseDown = mouseDown;
        }

        protected UserStep() { }

        /// <summary>
        /// InputType selects what is copied: MousePosition for moves, EventDetails for events, and
        /// for anything else Point plus the first of left, right or middle button; with no button
        /// flag, buttonPress stays null.
        /// </summary>
        public UserStep(UserInput input, InputType inputType)
        {
            _tolerance = input.Tolerance;
            if (inputType == InputType.MouseMove)
            {
                point = input.MousePosition;
                buttonPress = Constants.Input_MoveMouse;
            }
            else if (inputType == InputType.Event)
            {
                inputEvent = input.EventDetails;
                buttonPress = "InputEvent";
            }
            else
            {
                point = input.Point;
                if (input.Details.HasFlag(UserInput.InputDetails.LeftButton))
                {
                    buttonPress = Constants.Input_MouseL;
                }
                else if (input.Details.HasFlag(UserInput.InputDetails.RightButton))
                {
                    buttonPress = Constants.Input_MouseR;
                }
                else if (input.Details.HasFlag(UserInput.InputDetails.MiddleButton))
                {
                    buttonPress = Constants.Input_MouseM;
                }
            }

            // The mouse-down flag and the full detail flags are copied for every input type, so
            // modifiers such as shift carry over into replay.
            mouseDown = input.Details.HasFlag(UserInput.InputDetails.MouseDown);
            inputModifiers = input.Details;
        }

        [XmlElement]
        public float Tolerance
        {
            set
            {
                _tolerance = value;
            }
            get
            {
                return _tolerance;
            }
        }

        [XmlElement]
        public PointF? Location
        {
            get { return point; }
            set { point = value; }
        }

        [XmlAttribute]
        public string ButtonPress
        {
            get { return buttonPress; }
            set { buttonPress = value; }
        }

        public bool IsMouseMove
        {
            get
            {
                return this.ButtonPress == Constants.Input_MoveMouse;
            }
        }

        public bool IsMouseButton
        {
            get
            {
                return (this.ButtonPress == Constants.Input_MouseL || this.ButtonPress == Constants.Input_MouseR || this.ButtonPress == Constants.Input_MouseM);
            }
        }

        public bool IsInputEvent
        {
            get
            {
                // Matches the literal that the UserInput constructor stores for event steps.
                return (this.buttonPress == "InputEvent");
            }
        }

        [XmlElement]
        public PropertyChange[] PropertyChanges
        {
            get { return changes; }
            set { changes = value; }
        }

        [XmlAttribute]
        public bool MouseDown
        {
            get { return this.mouseDown; }
            set { this.mouseDown = value; }
        }

        [XmlElement]
        public string InputDetails
        {
            get { return this.inputModifiers.ToString(); }
            // A value that cannot be parsed is ignored and the previous modifiers remain.
            set
            {
                UserInput.InputDetails newInputModifier;
                if (Enum.TryParse(value, out newInputModifier))
                {
                    this.inputModifiers = newInputModifier;
                }
            }
        }

        /// <summary>
        /// The raw flags used during replay; the InputDetails string property is only their
        /// serialized form.
        /// </summary>
        public UserInput.InputDetails UserInputDetails { get { return inputModifiers; } }

        public UserInput.InputEvent? InputEvent { get { return inputEvent; } }

        [XmlAttribute("InputEvent")]
        public string InputEventDetail
        {
            get
            {
                var input = this.InputEvent;
                if (input == null)
                {
                    return null;
                }
                else
                {

                    return input.ToString();
                }
            }
            set
            {
                UserInput.InputEvent newInputEvent;
                // Unlike InputDetails, a value that cannot be parsed, including null, clears the
                // event to null.
                if (Enum.TryParse(value, out newInputEvent))
                {
                    inputEvent = newInputEvent;
                }
                else
                {
                    inputEvent = null;
                }
            }
        }

        public virtual bool StepIsEmpty
        {
            get
            {
                // Only a step with neither property changes nor a button counts as empty; an empty
                // array of changes is not null, so that step is not empty.
                return this.PropertyChanges == null && this.ButtonPress == null;
            }
        }

        /// <summary>
        /// DisplayName and SortOrder each run GetDisplayNameAndSortOrder and keep only the output
        /// they need.
        /// </summary>
        public string DisplayName
        {
            get
            {
                uint sort;
                return GetDisplayNameAndSortOrder(out sort);
            }
        }

        public uint SortOrder
        {
            get
            {
                uint sort;
                GetDisplayNameAndSortOrder(out sort);
                return sort;
            }
        }

        [XmlAttribute]
        public CommandStep.MessageSettings.MessageButtons DialogResult
        {
            get
            {
                return this.dialogResult;
            }
            set
            {
                this.dialogResult = value;
            }
        }

        [XmlAttribute]
        public bool IsDialogResultSet
        {
            get
            {
                return this.isDialogResultSet;
            }
            set
            {
                this.isDialogResultSet = value;
            }
        }

        protected virtual string GetDisplayNameAndSortOrder(out uint sortOrder)
        {
            // Property changes take precedence over any button: a single change shows its own
            // display name, several show "Change Properties", and both use sort order 0.
            if (this.PropertyChanges != null && this.PropertyChanges.Length > 0)
            {
                sortOrder = 0;
                if (this.PropertyChanges.Length > 1)
                {
                    return "Change Properties";
                }
                else
                {
                    return this.PropertyChanges[0].DisplayName;
                }
            }
            else
            {
                // Sort orders are 5 for other button strings, 10 for mouse buttons, 15 for mouse
                // moves and UInt32.MaxValue for dialog handling; an input-event step falls into
                // the 5 branch and shows "InputEvent".
                if (this.IsMouseButton)
                {
                    sortOrder = 10;
                    return "Mouse " + this.GetMouseButton();
                }
                else if (this.IsMouseMove)
                {
                    sortOrder = 15;
                    return "Mouse Move";
                }
                else if (!string.IsNullOrEmpty(this.ButtonPress))
                {
                    sortOrder = 5; // 5 is before 10 because pressing a keyboard button is different
                    return this.ButtonPress;
                }
                else
                {
                    sortOrder = UInt32.MaxValue;
                    return "Handle dialogs";
                }
            }
        }

        /// <summary>
        /// Flags are checked in a fixed order, so left wins over middle and right; for example, a
        /// step built from "LButton" without a captured input has no button flag and displays
        /// "Mouse Button".
        /// </summary>
        string GetMouseButton()
        {
            if (this.UserInputDetails.HasFlag(UserInput.InputDetails.LeftButton))
            {
                return "Left Button";
            }
            else if (this.UserInputDetails.HasFlag(UserInput.InputDetails.MiddleButton))
            {
                return "Middle Button";
            }
            else if (this.UserInputDetails.HasFlag(UserInput.InputDetails.RightButton))
            {
                return "Right Button";
            }
            else if (this.UserInputDetails.HasFlag(UserInput.InputDetails.WheelBack))
            {
                return "Wheel Back";
            }
            else if (this.UserInputDetails.HasFlag(UserInput.InputDetails.WheelForward))
            {
                return "Wheel Forward";
            }

            return "Button";
        }

        /// <summary>
        /// Builds the UserInput that Handle and visual shortcut replay send for mouse-button steps.
        /// </summary>
        protected static UserInput CreateUserMouseInput(ViewType viewType, bool mouseDown, string buttonPress,
            PointF? location, UserInput.InputDetails inputModifiers, float tolerance)
        {
            var info = new UserInput
            {
                ViewType = viewType
            };

            DetermineMouseButtonPress(ref info, buttonPress, mouseDown);

            if (location != null)
            {
                info.Point = location.Value;
                info.MousePosition = location.Value;
            }
            info.Tolerance = tolerance;

            // Applies to any step whose tolerance was never set, such as one built from a point
            // and button alone.
            if (info.Tolerance == 0)
            {
                //Workaround, could fail on different Copy option.
                info.Tolerance = Units.ToleranceDistance;
            }

            // Modifiers are ORed onto the button flags set above, so neither replaces the other.
            info.Details |= inputModifiers;
            // A middle-button press is tagged as a Delete event; Handle then routes it through
            // HandleInput rather than HandleMouseEvent.
            if (info.MiddleButtonDown)
            {
                info.EventDetails = UserInput.InputEvent.Delete;
            }

            return info;
        }

        /// <summary>
        /// Unlike CreateUserMouseInput, this applies no zero-tolerance substitution and no
        /// modifiers.
        /// </summary>
        private static UserInput CreateUserMouseMoveInput(ViewType viewType, PointF? location, float tolerance)
        {
            var info = new UserInput
            {
                ViewType = viewType
            };

            if (location != null)
            {
                info.Point = location.Value;
                info.MousePosition = location.Value;
            }
            info.Tolerance = tolerance;
            return info;
        }

        /// <summary>
        /// Matches literal button names; MouseMove sets nothing, and any other value, including
        /// null, throws NotSupportedException.
        /// </summary>
        static void DetermineMouseButtonPress(ref UserInput userInput, string buttonPress, bool mouseDown)
        {
            switch (buttonPress)
            {
                case "LButton":
                    if (mouseDown == true)
                    {
                        userInput.LeftButtonDown = true;
                    }
                    else
                    {
                        userInput.LeftButtonUp = true;
                    }
                    break;
                case "RButton":
                    if (mouseDown == true)
                    {
                        userInput.RightButtonDown = true;
                    }
                    else
                    {
                        userInput.RightButtonUp = true;
                    }
                    break;
                case "MButton":
                    if (mouseDown == true)
                    {
                        userInput.MiddleButtonDown = true;
                    }
                    else
                    {
                        userInput.MiddleButtonUp = true;
                    }
                    break;
                case "MouseMove":
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Does nothing when ButtonPress is null; because of the order of checks, any string that
        /// is not a mouse button, a move or an input event is treated as a keyboard key.
        /// </summary>
        internal virtual void Handle(IAppPortal appPortal, ref IViewRouter viewRouter, CommandStep step = null)
        {
            if (this.ButtonPress != null)
            {
                if (IsMouseButton)
                {
                    var leftButtonUp = CreateUserMouseInput(viewRouter.ViewType, this.MouseDown, this.ButtonPress, this.Location, this.UserInputDetails, this.Tolerance);
                    if ( leftButtonUp.MiddleButtonDown )
                    {
                        InputHandler.Instance.HandleInput(viewRouter, leftButtonUp, appPortal);
                    }
                    else
                    {
                        InputHandler.Instance.HandleMouseEvent(viewRouter, leftButtonUp, appPortal);
                    }
                    viewRouter.GetDrawingBuffer();
                }
                else if (IsMouseMove)
                {
                    var mouseMove = CreateUserMouseMoveInput(viewRouter.ViewType, this.Location, this.Tolerance);
                    InputHandler.Instance.HandleMouseEvent(viewRouter, mouseMove, appPortal);
                }
                else if (IsInputEvent)
                {
                    // A step with no stored event replays Delete.
                    UserInput.InputEvent inputEvent = InputEvent.HasValue ? InputEvent.Value : UserInput.InputEvent.Delete;

                    var input = new UserInput
                    {
                        ViewType = viewRouter.ViewType,
                        EventDetails = inputEvent
                    };
                    InputHandler.Instance.HandleInput(viewRouter, input, appPortal);
                }
                else
                {
                    var keyInput = this.CreateUserKeyboardInput(viewRouter);
                    InputHandler.Instance.HandleKeyEvent(viewRouter, keyInput, appPortal);
                }
            }
        }

        private UserKeyInput CreateUserKeyboardInput(IViewRouter viewRouter)
        {
            // ButtonPress must be a Keys name such as "Enter", or Enum.Parse throws; its first
            // character is passed as the key character, for example 'E' for "Enter".
            var key = (Keys)Enum.Parse(typeof(Keys), this.ButtonPress);
            return new UserKeyInput(key, key, this.ButtonPress[0], viewRouter.ViewType, false);
        }

        internal bool HandleInput(CommandStep step,
               ref string errorMessage, ref IViewRouter viewRouter, IAppPortal appPortal = null)
        {
            // Changes are applied only when the step exposes display properties; if it does not,
            // or step is null, they are skipped and the input still replays.
            if (this.PropertyChanges?.Length > 0 && step?.TryGetDisplayProperties<DisplayPropertiesBase>(out var displayProperties, out var gridType) == true)
            {

                foreach (var propertyChange in this.PropertyChanges)
                {
                    if (!propertyChange.ChangeProperty(displayProperties, out var errorString))
                    {
                        // The first failing change appends its error and returns, so later changes
                        // and the input replay do not run.
                        errorMessage += errorString;
                        return false;
                    }
                    else if (viewRouter != null && appPortal != null)
                    {
                        // For these two grid types the property is still changed, but
                        // ProcessPropertyValueChange is not called.
                        if (gridType == GridStyleType.No_Key_Dimension_Or_Note_Grid ||
                            gridType == GridStyleType.No_Key_Dimension_Grid)
                        {
                            //this is a kneecap, we didn't want L# properties for X#, we currently don't have that ability
                        }
                        else
                        {
                            appPortal.ProcessPropertyValueChange(step, viewRouter);
                        }

                    }
                }
            }
            // Replay needs both router and portal; if either is null, only the property changes
            // run and the method still returns true.
            if (viewRouter != null && appPortal != null)
            {
                this.Handle(appPortal, ref viewRouter, step);
            }

            return true;
        }

        /// <summary>
        /// Can do more than one input modifier, but will always return the instance.
        ///  "Left Shift"
        ///  "Double click"
        /// </summary>
        /// <param name="modifier"></param>
        /// <returns></returns>
        public UserStep AddInputModifier(string modifier)
        {
            // Recognized names add flags cumulatively; Constants.Input_MouseL adds MouseDown, and
            // any other string is ignored. Returning this allows calls to be chained.
            switch (modifier)
            {
                case "Shift":
                    this.inputModifiers |= UserInput.InputDetails.ShiftIsDown;
                    break;
                case "DoubleClick":
                    this.inputModifiers |= UserInput.InputDetails.DoubleClick;
                    break;
                default:
                    if (modifier == Constants.Input_MouseL)
                    {
                        this.inputModifiers |= UserInput.InputDetails.MouseDown;
                    }
                    break;
            }
            return this;
        }

        public static bool SameContents(UserStep stepA, UserStep stepB, bool considerCircumstantialFields = false)
        {
            // Two nulls are equal; a null and a non-null step are not.
            if (stepA == null && stepB == null)
            {
                return true;
            }
            if ((stepA != null && stepB == null) || (stepA == null && stepB != null))
            {
                return false;
            }

            // Location, button, property changes and the mouse-down flag must match exactly.
            var equal = stepA.point.Equals(stepB.point) && stepA.buttonPress == stepB.buttonPress &&
                PropertyChange.SameChanges(stepA.changes, stepB.changes) && stepA.mouseDown == stepB.mouseDown;
            // Tolerance is compared, within Units.ToleranceDistance, only when
            // considerCircumstantialFields is false.
            if (!considerCircumstantialFields)
            {
                equal &= stepA._tolerance.IsEqual(stepB._tolerance, Units.ToleranceDistance);
            }

            // XOR isolates the differing modifier flags, so steps still match when only
            // DoubleClick differs; for example, a click and a double-click at the same point
            // compare equal.
            if ((stepA.inputModifiers ^ stepB.inputModifiers) == 0 || (stepA.inputModifiers ^ stepB.inputModifiers) == UserInput.InputDetails.DoubleClick)
            {
                return equal;
            }

            return false;
        }

        /// <summary>
        /// Both arrays must be null, or else have the same length and equal steps at each index.
        /// </summary>
        public static bool SameUserSteps(UserStep[] stepsA, UserStep[] stepsB, bool considerCircumstantialFields = false)
        {
            if (stepsA == null && stepsB == null)
            {
                return true;
            }
            if ((stepsA != null && stepsB == null) || (stepsA == null && stepsB != null))
            {
                return false;
            }

            if (stepsA.Length != stepsB.Length)
            {
                return false;
            }

            for (int stepI = 0; stepI < stepsA.Length; stepI++)
            {
                if (UserStep.SameContents(stepsA[stepI], stepsB[stepI], considerCircumstantialFields) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
