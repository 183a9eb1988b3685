/*
 * Provides helpers that build macro user steps, plus XML-serializable records used by saved tests.
 * UserStepFactory wraps the constructors of UserStep, VisualShortcutUserStep and
 * NonInterruptingUserStep. VerticalInformation stores which of three verticals a saved test was
 * configured for and compares it with the vertical that SecurityChecker reports for the running
 * session. TestVisibilitySwitchCollection and TestVisibilitySwitch mirror a SwitchInfoCollection
 * tree: their constructors copy the tree in, and ConvertToInfoCollection rebuilds it, recursing
 * into sub-switches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using LormeNix.DisplayProperties;
using Daldaren;
using Daldaren.Shared;
using Daldaren.Shared.Commands;
using Daldaren.Security;
using Daldaren.Geometry.GraphicsAdapters.StreamLine;
using MacroHelpers.Helpers;
using Daldaren.Interfaces;
using MacroHelpers.UserTest.UserSteps;

namespace MacroHelpers.UserTest
{
    public static class UserStepFactory
    {
        /// <summary>
        /// Always a single click, never a double click, at the optional point with the given
        /// button, plus any property changes.
        /// </summary>
        public static UserStep CreateUserStep(PointF? point, string buttonPress, params PropertyChange[] propertyChanges)
        {
            return new UserStep(point, false, buttonPress, propertyChanges);
        }

        public static UserStep CreateUserStep(params PropertyChange[] propertyChanges)
        {
            return new UserStep(null, false, null, propertyChanges);
        }

        /// <summary>
        /// Has no point, button or property changes, so StepIsEmpty is true and the display name is
        /// "Handle dialogs" with the largest sort order.
        /// </summary>
        public static UserStep DismissDialogStep()
        {
            return new UserStep(null, false, null, null);
        }

        /// <summary>
        /// Produces one step per point, in the points' order, each sharing the same input string
        /// and double-click flag and having an empty array of property changes.
        /// </summary>
        public static List<UserStep> UserStepsFromPointList(string input, bool doubleClick, params PointF[] points)
        {
            var returnValue = new List<UserStep>(points.Length);
            for (int i = 0; i < points.Length; i++)
            {
                returnValue.Add(new UserStep(points[i], doubleClick, input));
            }
            return returnValue;
        }

        public static UserStep UserStepForVisualShortcut(string shortcutName, UserInput info)
        {
            return new VisualShortcutUserStep(shortcutName, info);
        }

        public static UserStep UserStepForVisualShortcut(string shortcutName, int barLocation)
        {
            return new VisualShortcutUserStep(shortcutName, barLocation);
        }

        /// <summary>
        /// The arguments are reordered for the constructor, which takes id, steps and then name.
        /// </summary>
        public static UserStep UserStepForNonInterruptingCommand(string name, Guid id, UserStep[] steps)
        {
            return new NonInterruptingUserStep(id, steps, name);
        }
    }


    /// <summary>
    /// Records the product vertical a test was saved under; at most one flag is expected to be set.
    /// </summary>
    public class VerticalInformation
    {
        [XmlElement]
        public bool IsStructure { get; set; }
        [XmlElement]
        public bool IsSupply { get; set; }
        [XmlElement]
        public bool IsMiveLor { get; set; }

        /// <summary>
        /// These strings are both the inputs the string constructor accepts and the names
        /// VerticalName returns.
        /// </summary>
        const string _structureString = "Structure";
        const string _supplyString = "Supply";
        const string _braveriaString = "BC Framer";

        [XmlIgnore]
        public string VerticalName
        {
            get
            {
                // Flags are checked in order, so if several are set, Structure wins over Supply
                // and Supply wins over the third; with none set the name is "Unknown".
                if (this.IsStructure)
                {
                    return _structureString;
                }
                if (this.IsSupply)
                {
                    return _supplyString;
                }
                if (this.IsMiveLor)
                {
                    return _braveriaString;
                }
                return "Unknown";
            }
        }

        VerticalInformation() { }

        /// <summary>
        /// Matching is exact and case-sensitive, so any other string leaves all flags false and
        /// VerticalName reports "Unknown".
        /// </summary>
        public VerticalInformation(string configuredVertical)
        {
            IsStructure = false;
            IsSupply = false;
            IsMiveLor = false;

            switch (configuredVertical)
            {
                case _structureString:
                    IsStructure = true;
                    break;
                case _supplyString:
                    IsSupply = true;
                    break;
                case _braveriaString:
                    IsMiveLor = true;
                    break;
            }
        }

        public bool IsSameVertical(VerticalInformation otherVert, out string savedConfiguration, out string currentConfiguration)
        {
            return IsVerticalConfigured(this, otherVert, out savedConfiguration, out currentConfiguration);
        }

        private static bool IsVerticalConfigured(VerticalInformation curInfo, VerticalInformation savedVerticalInfo, out string savedConfiguration, out string currentConfiguration)
        {
            currentConfiguration = curInfo.VerticalName;
            // A missing saved record counts as a Structure configuration, so it matches only when
            // the current info has IsStructure set.
            if (savedVerticalInfo == null)
            {
                savedConfiguration = _structureString;
                return curInfo.IsStructure;
            }

            savedConfiguration = savedVerticalInfo.VerticalName;
            // All three flags must match; for example, current Supply against saved Supply gives
            // true, but current Supply against a saved record with no flags gives false.
            return curInfo.IsStructure == savedVerticalInfo.IsStructure &&
                   curInfo.IsMiveLor == savedVerticalInfo.IsMiveLor &&
                   curInfo.IsSupply == savedVerticalInfo.IsSupply;
        }

        /// <summary>
        /// Compares a saved record with the vertical of the running session, built fresh on each
        /// call.
        /// </summary>
        public static bool IsVerticalConfigured(VerticalInformation savedVerticalInfo, out string savedConfiguration, out string currentConfiguration)
        {
            VerticalInformation currentVertInfo = VerticalInformation.CreateVerticalInfo();

            return IsVerticalConfigured(currentVertInfo, savedVerticalInfo, out savedConfiguration, out currentConfiguration);
        }

        public static VerticalInformation CreateVerticalInfo()
        {
            VerticalInformation verticalInformation = new VerticalInformation();

            // Sets at most one flag, checking Structure first; if SecurityChecker reports none of
            // the three, all flags stay false.
            if (SecurityChecker.IsStructure)
            {
                verticalInformation.IsStructure = true;
            }
            else if (SecurityChecker.IsMiveLor)
            {
                verticalInformation.IsMiveLor = true;
            }
            else if (SecurityChecker.IsSupplier)
            {
                verticalInformation.IsSupply = true;
            }
            
            return verticalInformation;
        }

        public override string ToString()
        {
            return "Configured for: " + VerticalName;
        }
    }

    /// <summary>
    /// Serializable copy of a SwitchInfoCollection, keeping its view type and its switches in
    /// order.
    /// </summary>
    public class TestVisibilitySwitchCollection
    {
        [XmlElement]
        public ViewType ViewType { get; set; }

        [XmlElement]
        public TestVisibilitySwitch[] Switches { get; set; }

        TestVisibilitySwitchCollection() { }

        public TestVisibilitySwitchCollection(SwitchInfoCollection switches)
        {
            this.ViewType = switches.ViewType;
            // The array is sized from the source count and filled by index, so the switch order is
            // preserved.
            this.Switches = new TestVisibilitySwitch[switches.Count];
            for (int i = 0; i < switches.Count; i++)
            {
                this.Switches[i] = new TestVisibilitySwitch(switches[i]);
            }
        }

        public SwitchInfoCollection ConvertToInfoCollection()
        {
            SwitchInfoCollection returnValue = new SwitchInfoCollection();
            returnValue.ViewType = this.ViewType;
            // Requires Switches to be non-null; each entry becomes a new SwitchInfo with the same
            // names and state.
            foreach (TestVisibilitySwitch currentSwitch in this.Switches)
            {
                SwitchInfo newSwitch = new SwitchInfo(currentSwitch.InvariantName, currentSwitch.DisplayName, currentSwitch.State);
                // Sub-switches are converted recursively, so the whole nested tree is rebuilt, and
                // a null sub-collection stays null.
                if (currentSwitch.SubSwithces != null)
                {
                    newSwitch.SubSwitches = currentSwitch.SubSwithces.ConvertToInfoCollection();
                }
                returnValue.Add(newSwitch);
            }

            return returnValue;
        }
    }

    public class TestVisibilitySwitch
    {
        [XmlElement]
        public string DisplayName { get; set; }

        [XmlElement]
        public string InvariantName { get; set; }

        [XmlElement]
        public int State { get; set; }

        [XmlElement]
        public TestVisibilitySwitchCollection SubSwithces { get; set; }

        TestVisibilitySwitch() { }

        /// <summary>
        /// Nesting through TestVisibilitySwitchCollection copies sub-switches at every depth.
        /// </summary>
        public TestVisibilitySwitch(SwitchInfo currentSwitch)
        {
            this.DisplayName = currentSwitch.DisplayName;
            this.InvariantName = currentSwitch.InvariantName;
            this.State = currentSwitch.State;

            if (currentSwitch.SubSwitches != null)
            {
                this.SubSwithces = new TestVisibilitySwitchCollection(currentSwitch.SubSwitches);
            }
        }

        public override string ToString()
        {
            // State 0 reads Unchecked, 1 reads Checked and any other value reads Indeterminate;
            // for example, a checked "Walls" switch with three sub-switches gives "Walls - Checked
            // - 3 Sub-Switches".
            return DisplayName + " - " + ((State == 0) ? "Unchecked" : (State == 1) ? "Checked" : "Indeterminate") + " - " + ((SubSwithces != null) ? SubSwithces.Switches.Length.ToString() : "0") + " Sub-Switches";
        }
    }

}
