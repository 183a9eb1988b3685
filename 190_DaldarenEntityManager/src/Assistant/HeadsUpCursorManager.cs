/*
 * Lets the user type a length or an angle into the cursor's heads-up display and turns it into a
 * synthesized left click at a computed point. SetInteractive must be called first: it sets the
 * state to Interactive and attaches the lazily created HeadsUpDisplayInfo to the portal's cursor.
 * Only after that, and only while the HeadsUpDisplay setting is on, does ProcessKeyInput act. Keys
 * other than Return go into the display's edit buffer. Return computes a point from the typed
 * value and line segments and sends it through JobPortal.MouseButton, and AbortCommand drops the
 * display info and goes back to None.
 */
using System;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using LormeNix.Win32;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using System.Windows.Forms;
using Daldaren.Shared.Display;
using Daldaren.Shared.Truss;


namespace Daldaren.EntityManager.Assistant
{
	#region HeadsUpCursorManager
    internal class HeadsUpCursorManager : EntityManagerBase
    {
        /// <summary>
        /// The state is None until SetInteractive runs, and AbortCommand sets it back to None. Keys
        /// are handled only in Interactive.
        /// </summary>
        private enum InteractiveState
        {
            None,
            Interactive,
        }

        InteractiveState currentState = InteractiveState.None;

        /// <summary>
        /// Created lazily by HeadsUpInfo and set back to null by AbortCommand. Reads through this
        /// field skip the IsOn refresh that the property performs.
        /// </summary>
        HeadsUpDisplayInfo headsUpInfo = null;

        // MAKE SURE TO SET THE JOBPORTAL SETTING
        HeadsUpDisplayInfo HeadsUpInfo
        {
            // On first use the display info is created with IsOn false and Length as its value
            // type. Every read then overwrites IsOn from the portal's HeadsUpDisplay setting, so
            // the setting is read again at each access.
            get
            {
                if (headsUpInfo == null)
                {
                    headsUpInfo = new HeadsUpDisplayInfo(false, HeadsUpDisplayInfo.ValueType.Length);
                    
                }

                headsUpInfo.IsOn = JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay;
                return headsUpInfo;
            }            
        }

        public HeadsUpCursorManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {            
        }

        public void SetInteractive()
        {
            currentState = InteractiveState.Interactive;
            // Reading the property here also creates headsUpInfo, which ProcessKeyInput then reads
            // directly through the field.
            JobPortal.Cursor.HeadsUpInfo = HeadsUpInfo;

        }

        public override bool ProcessKeyInput(UserKeyInput input)
        {
            bool handeled = false;

            // Needs both the Interactive state and the HeadsUpDisplay setting to be on; otherwise
            // the key is left unhandled and false is returned.
            if (currentState == InteractiveState.Interactive && JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay)
            {
                // checking for return so we can issue the MouseButton move now that we have that value set
                if (headsUpInfo.HeadsUpDisplayType == HeadsUpDisplayInfo.Type.TruncationAngle)                
                    handeled = ProcessKey_Angle(input);
                else
                    handeled = ProcessKey_Line(input);
            }

            return handeled;
        }

        private bool ProcessKey_Line(UserKeyInput input)
        {
            bool handeled = false;

            // Return commits the typed value. Any other key goes to ProcessInputChar, and its
            // result decides whether the key was used.
            if (input.KeyCode == Keys.Return)
            {
                // Return with nothing edited is not handled, and the cursor is not refreshed.
                if (HeadsUpInfo.IsEdited)
                {
                    bool isNumber;
                    float value = HeadsUpInfo.GetValue(HeadsUpDisplayInfo.ValueType.Length, out isNumber);
                    // Text that is not a number, or a length at or below Units.ToleranceDistance,
                    // produces no click. The typed values are still cleared below, and the key
                    // still counts as handled.
                    if (isNumber && value > Units.ToleranceDistance)
                    {
                        FPoint startFPoint = (FPoint)JobPortal.Cursor.WorldPointStart;
                        FPoint endFPoint = (FPoint)JobPortal.Cursor.WorldPointEnd;
                        // The segment runs from the cursor's world start point to its current end
                        // point. FindPointDistFromEnd gets the typed length and a second argument
                        // of 0, and the point it returns replaces endFPoint.
                        endFPoint = new LineSeg(startFPoint.X, startFPoint.Y, endFPoint.X, endFPoint.Y, Units.ToleranceDistance).FindPointDistFromEnd(value, 0);
                        
                        UserInput mouseInput = new UserInput();
                        mouseInput.Point = endFPoint;
                        mouseInput.MousePosition = endFPoint;
                        // The down and up flags are set together so the portal receives one
                        // complete left click. Point and MousePosition are both set to the
                        // computed point.
                        mouseInput.Details = (UserInput.InputDetails.LeftButtonDown | UserInput.InputDetails.LeftButtonUp);
                        mouseInput.ViewType = JobPortal.CurrentView.ViewType;
                        mouseInput.Tolerance = Units.ToleranceDistance;

                        JobPortal.MouseButton(mouseInput);

                    }
                    HeadsUpInfo.ClearAllValues();

                    handeled = true;
                }
            }
            else
                handeled = HeadsUpInfo.ProcessInputChar(input);

            // After any handled key, the display info is attached to the cursor again and the
            // portal is told that the cursor changed.
            if (handeled)
            {
                JobPortal.Cursor.HeadsUpInfo = HeadsUpInfo;
                JobPortal.SetCursorChanged();
            }

            return handeled;
        }

        private bool ProcessKey_Angle(UserKeyInput input)
        {
            bool handeled = false;

            if (input.KeyCode == Keys.Return)
            {


                // Return is acted on only while the value being edited is the angle. If another
                // value is being edited, Return is left unhandled.
                if (HeadsUpInfo.IsEdited && headsUpInfo.CurrentEditValueType == HeadsUpDisplayInfo.ValueType.Angle)
                {
                    bool isNumber;
                    float value = HeadsUpInfo.GetValue(HeadsUpDisplayInfo.ValueType.Angle, out isNumber);
                    // Text that is not a number, or an angle at or below Units.ToleranceAngle,
                    // produces no click, but the values are cleared and the key is handled.
                    if (isNumber && value > Units.ToleranceAngle)
                    {
                        FPoint startFPoint = (FPoint)JobPortal.Cursor.WorldPointStart;
                        FPoint endFPoint = (FPoint)JobPortal.Cursor.WorldPointEnd;

                        // Needs at least two display lines. The first line gives the reference
                        // direction, and the second gives the pivot (its start point) and the
                        // length used below.
                        LineSeg firstLine = headsUpInfo.HeadsUpDisplayLines[0];
                        LineSeg lastLine = headsUpInfo.HeadsUpDisplayLines[1];

                        FPoint direction = firstLine.LineDirection;
                        // ClockwiseAngle chooses the sign of the rotation: the typed value is used
                        // as it is when the flag is set and negated otherwise.
                        if (headsUpInfo.ClockwiseAngle)
                            direction = direction.Rotation(value);
                        else
                            direction = direction.Rotation(-value);
                        // Rotation yields only a direction. Translating it to the second line's
                        // start gives a point to build the segment toward, and the end point is
                        // then taken with FindPointDistFromEnd using the second line's length, not
                        // a typed length.
                        direction = direction.Translation(lastLine.StartPoint.X, lastLine.StartPoint.Y);
                        endFPoint = new LineSeg(lastLine.StartPoint.X, lastLine.StartPoint.Y, direction.X, direction.Y, Units.ToleranceDistance).FindPointDistFromEnd(lastLine.Length(), 0);

                        UserInput mouseInput = new UserInput();
                        mouseInput.Point = endFPoint;
                        mouseInput.MousePosition = endFPoint;
                        mouseInput.Details = (UserInput.InputDetails.LeftButtonDown | UserInput.InputDetails.LeftButtonUp);
                        mouseInput.ViewType = JobPortal.CurrentView.ViewType;
                        mouseInput.Tolerance = Units.ToleranceDistance;

                        JobPortal.MouseButton(mouseInput);
                    }
                    HeadsUpInfo.ClearAllValues();

                    handeled = true;
                }

            } // if (input.KeyCode == Keys.Return)
            else
                handeled = HeadsUpInfo.ProcessInputChar(input);

            if (handeled)
            {
                JobPortal.Cursor.HeadsUpInfo = HeadsUpInfo;
                JobPortal.SetCursorChanged();
            }

            return handeled;
        }

        public override bool MouseMove(UserInput info)
        {
            // While interactive, each mouse move attaches the display info to the cursor again,
            // which also refreshes IsOn from the settings. The event is never claimed.
            if (currentState == InteractiveState.Interactive)
               JobPortal.Cursor.HeadsUpInfo = HeadsUpInfo;            

            return false;
        }

        #region IEntityManager Members
        /// <summary>
        /// Adds the subentity managers that only this entity manager
        /// uses.
        /// </summary>
        public override void AddSubEntityManagers()
        {
            //no psm: none
            return;
        }

        /// <summary>
        /// Queries whether this entity manager should be instantiateed when the portal
        /// is first starting up.
        /// </summary>
        public override bool ShouldInstantiateManager(ManagerInstantiationInformation args)
        {
            // The manager is created at portal startup whatever the instantiation information
            // says.
            return true;
        }                

        public override bool RouteCommand(Command command, ViewType viewType)
        {
            return false;
        }
        public override CommandStep GetNextCommandStep()
        {
            return new CommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return false;
        }


        public override bool AbortCommand()
        {
            // Returns true only if there was something to reset. Afterwards ProcessKeyInput
            // ignores keys until SetInteractive is called again, and the cursor's HeadsUpInfo
            // reference is not cleared here.
            if (headsUpInfo != null || currentState != InteractiveState.None)
            {
                currentState = InteractiveState.None;
                headsUpInfo = null;
                return true;
            }

            return false;
        }

        public override bool IsMyCommand(int commandID)
        {
            return false;
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return false;
        }

        public override LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return null;
        }

        public override bool SetDisplayProperties(IEntity entity, LormeNix.DisplayProperties.DisplayPropertiesBase displayProperties)
        {
            return false;
        }

        public override int GetCurrentCommandID()
        {
            return 0;
        }

        /// <summary>
        /// Adds the commands, which will be visible in menus, for this entity
        /// manager to the JobPortal as needed.
        /// </summary>        
        public override void AddCommands()
        {
        }

        public override bool HasActiveCommand()
        {
            return false;
        }
        #endregion        
        
    }
    #endregion
}
