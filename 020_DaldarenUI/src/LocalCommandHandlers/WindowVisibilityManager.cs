/*
 * Keeps the dock windows, the view and window menus and the visibility-switch favorites of one
 * main frame in step with each other. Each registered control gets a window-toggle command in the
 * view window menu, kept sorted by display name. The docking layout is saved and loaded as an XML
 * string in program settings. The settings slot is chosen from the current screen layout file name
 * or from the frame's initial view type, and a factory layout embedded in the assembly is used
 * when the slot is empty. Dockable views can have their dock containers found, reused or removed.
 * When another frame is active, command routing, UI updates and view-change calls are passed on to
 * that frame's handlers, and the constructor hooks the frame's Closing event so the layout is
 * saved on exit.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using LormeNix.Settings;
using LormeNix.UI;
using LormeNix.Utilities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Configuration;
using Daldaren.Security;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.UI;
using Daldaren.Shared.UI.PopUps;
using DisplayProperties = LormeNix.DisplayProperties.ProgramSettings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI.LocalCommandHandlers
{
    /// <summary>
    /// A command handler to cover the view menu and window menu
    /// </summary>
    public class WindowVisibilityManager : LocalCommandHandlerBase
    {
        /// <summary>
        /// A list of dialog types. These container all available dialog types when the app starts, and decide which warnings should be shown and which shouldn't
        /// </summary>
        static List<string> dialogTypesToShow;

        /// <summary>
        /// Read from the current warning settings on first access and then cached in a static
        /// field. The same list instance is shared by every manager in the process, so edits made
        /// through it are seen everywhere but reach the settings only when
        /// SaveDialogVisibilityPreferences runs.
        /// </summary>
        internal static List<string> DialogTypesToShow
        {
            get
            {
                if(dialogTypesToShow == null)
                {
                    dialogTypesToShow =
                        WarningProperties.GetCurrentWarningSettings.DialogVisibilityPreferences;
                }
                return dialogTypesToShow;
            }
        }

        internal static void SaveDialogVisibilityPreferences()
        {
            // If the list was never read, the settings are left untouched. Otherwise the cached
            // list is assigned back and the WarningProperties type is handed to MarkSaveOnClose.
            if (dialogTypesToShow != null)
            {
                WarningProperties.GetCurrentWarningSettings.DialogVisibilityPreferences =
                    dialogTypesToShow;
                LormeNix.DisplayProperties.ProgramSettings.MarkSaveOnClose(
                    typeof(WarningProperties));
            }
        }


        /// <summary>
        /// The frame this manager serves, set once by the constructor and used by almost every
        /// member without a null check.
        /// </summary>
        MainFrame mainFrame;
        /// <summary>
        /// Assigned only by the first Register call. Members that use this field rather than
        /// ValidDotNetManager therefore depend on at least one control having been registered
        /// first.
        /// </summary>
        DotNetBarManager dotNetBarManager;
        /// <summary>
        /// Registered controls in registration order. GetControlFromName and SetAllWindowVisibility
        /// search this list, and ReuseDockContainer swaps entries in place through DockControls.
        /// </summary>
        List<Control> controls;
        /// <summary>
        /// One toggle command per registered control, re-sorted by display name on every Register,
        /// so its order does not match the controls list.
        /// </summary>
        List<Command> commandList;
        bool dockEventsRegistered = false;
        /// <summary>
        /// Prefix of the definition name of each window-toggle command. The suffix is the control
        /// text, for example "WinVisibility_Properties".
        /// </summary>
        const string visbilityMenuCommandPrefix = "WinVisibility_";

        /// <summary>
        /// Hands out the live list, not a copy, so callers that edit it change what this manager
        /// treats as registered.
        /// </summary>
        internal List<Control> DockControls { get { return controls; } }

        /// <summary>
        /// For 5.4 hardcode default input modes, this will be picked up from the program settings
        /// </summary>
        ScreenLayout currentScreenLayout;
        ScreenLayout CurrentScreenLayout
        {
            get
            {
                // Resolved lazily and cached. OnInputModeChanged clears the backing field so the
                // next read picks the layout for the new input mode.
                if (currentScreenLayout == null)
                {
                    // The mode is tested for exact equality here, so a mode that only contains the
                    // Panel_Stacking bits still gets the standard layout at index 0.
                    if (ApplicationModeSettings.CurrentInputMode == StructureInputMode.Panel_Stacking)
                    {
                        currentScreenLayout = ScreenLayouts[1];
                    }
                    else
                    {
                        currentScreenLayout = ScreenLayouts[0];
                    }
                }
                return currentScreenLayout;
            }
            set
            {
                currentScreenLayout = value;
            }
        }

        List<ScreenLayout> ScreenLayouts
        {
            get
            {
                // Built once with two entries in a fixed order: index 0 names the standard layout
                // file and index 1 the stacking file. CurrentScreenLayout relies on these
                // positions.
                if(screenLayouts == null)
                {
                    screenLayouts = new List<ScreenLayout>();

                    screenLayouts.Add(new ScreenLayout(DockLayoutFileNameStandard));
                    screenLayouts.Add(new ScreenLayout(DockLayoutFileNameStacking));
                }
                return screenLayouts;
            }
        }

        List<ScreenLayout> screenLayouts;

        /// <summary>
        /// Working state for one SaveDockContainers call only. CreateNewVersionNode reads
        /// layoutDoc, so it must run while this is set. Both fields are cleared when the save ends.
        /// </summary>
        XmlElement layoutRootElement;
        XmlDocument layoutDoc;
        const string dockContainerNamePrefix = "dockItem";
        private const string DockLayoutFileNameStandard = "DockedWindowsLayout.xml";
        private const string DockLayoutFileNameStacking = "DockedWindowsLayout_Stacking.xml";
        /// <summary>
        /// Cap on the favorites that get menu commands. There are four favorite command IDs,
        /// Favorite0 to Favorite3, and the cap matches them.
        /// </summary>
        const int MaxVisibilitySwitchFavoriteCount = 4;

        /// <summary>
        /// Static caches shared by every instance. The user layouts and the defaults are each
        /// fetched once and then reused for the life of the process.
        /// </summary>
        private static DockedWindowLayoutSettings _defaultDockedWindowLayoutSettings;
        private static DockedWindowLayoutSettings _dockedWindowLayoutSettings;

        private string NameDockedWindowLayout
        {
            get
            {
                // Each read calls CreateSettingsFileFromEmbeddedVersion with regional set, so
                // reading this property can write a file into the UI settings folder when none
                // exists yet.
                return CreateSettingsFileFromEmbeddedVersion(CurrentScreenLayout.DockableWindowLayoutFileName, true);
            }
        }

        private string WindowLayoutName
        {
            get
            {
                // A peripheral frame gets its own name. For example, "DockedWindowsLayout.xml"
                // with the peripheral view name "Left" becomes "DockedWindowsLayout_Left.xml".
                // That name contains neither layout constant, so the load, save and restore chains
                // fall through to the branches keyed on the frame's initial view type.
                if (mainFrame.IsPeripheralViewFrame)
                {
                    return GeneratePeripheralViewSettingFileName(CurrentScreenLayout.DockableWindowLayoutFileName);
                }
                else
                {
                    return CurrentScreenLayout.DockableWindowLayoutFileName;
                }
               
            }
        }

        /// <summary>
        /// Checks the bar manager through the frame rather than through the dotNetBarManager field,
        /// so it can be true before Register has captured the field.
        /// </summary>
        private bool ValidDotNetManager { get { return (mainFrame != null && mainFrame.CommandUI != null && mainFrame.CommandUI.BarManager != null); } }

        //if we are the fences and floors, wind and handing or any stacking modes then offset the dock windows by one to account for the job properties container
        internal static int DockWndOrderMajorOffset
        {
            get
            {
                // Starts from the static base of 2 and adds one in any input mode that is neither
                // Standard nor zero, giving 3 in stacking. The value is read when a
                // WindowToggleCommand is constructed, so toggles built earlier keep the offset of
                // the mode they were built in.
                int dockOrderMajorOffset = dockWndOrderMajorOffset;
                if (ApplicationModeSettings.CurrentInputMode != InputMode.Standard && !ApplicationModeSettings.CurrentInputMode.IsZero)
                    dockOrderMajorOffset++;

                return dockOrderMajorOffset;
            }
        }

        private static DockedWindowLayoutSettings DefaultDockedWindowLayoutSettings
        {
            get
            { 
                // Stays null in the viewer application. While the value is null, each access asks
                // the service for the defaults again.
                if (_defaultDockedWindowLayoutSettings == null && !SecurityChecker.IsViewerApplication)
                {
                    Guid settingTypeID = RuntimeSettingTypes.GetSettingTypeID(typeof(DisplayDockedWindowLayoutSettings));
                    _defaultDockedWindowLayoutSettings = (DockedWindowLayoutSettings)Program.Services.GetLormeNixDefaults(settingTypeID);
                }
                return _defaultDockedWindowLayoutSettings;
            }
        }

        private static DockedWindowLayoutSettings DockedWindowLayoutSettings
        {
            get
            {
                // Fetched once. Later code changes this same object and passes it back to
                // SetProgramSetting, so the cached instance and the stored setting stay identical.
                if (_dockedWindowLayoutSettings == null)
                {
                    _dockedWindowLayoutSettings = Program.Services.GetProgramSetting<DockedWindowLayoutSettings>();
                }
                return _dockedWindowLayoutSettings;
            }
        }



        /// <summary>
        /// Register a control with the command handler. This will add the control to the list of controls displayed in the window options and trigger any necessary save state handlers.
        /// </summary>
        /// <param name="control"></param>
        public void Register(Control control)
        {
            // Only the first call captures the bar manager and subscribes the tab-change, tear-off
            // and dock handlers. The flag keeps later registrations from subscribing them again.
            if (!dockEventsRegistered)
            {
                dockEventsRegistered = true;
                dotNetBarManager = mainFrame.CommandUI.BarManager;
                dotNetBarManager.DockTabChange += new DotNetBarManager.DockTabChangeEventHandler(OnControlTabChanged);
                dotNetBarManager.BarTearOff += new EventHandler(dotNetBarManager_BarTearOff);
                dotNetBarManager.BarDock += new EventHandler(BarManager_BarDock);
            }

            // No duplicate check is made: registering the same control twice adds a second list
            // entry and a second toggle command.
            controls.Add(control);

            // The definition gets a new GUID on each call, and its name is the prefix plus the
            // control text as it stands at registration time.
            Command windowMenuCommand = new WindowToggleCommand(CreateWindowToggleCommandDefinition(control), control.Text); 

            commandList.Add(windowMenuCommand); 

            ViewWindowMenuNavigationCommand.SubCommands.Add(windowMenuCommand);

            windowMenuCommand.SupportedInputModes = InputMode.AllInputModesSupported;
            UICommandArgs args = new UICommandArgs(ViewType.None);
            // Runs the same enable and check logic that menu refreshes use, so the new toggle has
            // a correct state before the menu is next refreshed.
            UpdateUIClues(windowMenuCommand, args);

            // String.CompareTo orders by the current culture. For example, toggles named
            // "Properties", "Explorer" and "Layers" end up as Explorer, Layers, Properties and get
            // OrderMinor 0, 1 and 2 in the loop below.
            commandList.Sort(delegate (Command cmd1, Command cmd2)
            {
                return cmd1.DisplayName.CompareTo(cmd2.DisplayName);
            });

            int order = 0;
            foreach (Command cmd in commandList)
            {
                cmd.OrderMinor = order++;
            }

            // Before the frame's window handle exists, the menus are not built yet, so the refresh
            // is skipped and happens when the UI is created.
            if (mainFrame.IsHandleCreated)
            {
                mainFrame.UpdateUICommands();
            }

        }

        private static CommandDefinition CreateWindowToggleCommandDefinition(Control control)
        {
            // Every toggle shares the fixed command ID passed first here. The toggles are told
            // apart by name and GUID, and FindCommandByName looks them up by display text.
            return new CommandDefinition(70, visbilityMenuCommandPrefix + control.Text, 
                Guid.NewGuid(), Strings.ID.ExplorerTreeNodeJobDescription, String.Empty);
        }

        /// <summary>
        /// UnRegister a control from the command handler. This will remove the associated commands and trigger an update of the menu.
        /// </summary>
        /// <param name="control"></param>
        public void UnRegister(Control control)
        {
            // A control that was never registered is ignored. For a registered one, the toggle,
            // any bar items built from it and its dock container are all removed.
            if (controls.Contains(control))
            {
                controls.Remove(control);

                // The lookup uses the control's current Text, so the toggle is found only while
                // its display name still matches that text.
                Command windowCmd = FindCommandByName(control.Text);
                if (windowCmd != null)
                {
                    commandList.Remove(windowCmd);
                    ViewWindowMenuNavigationCommand.SubCommands.Remove(windowCmd);

                    // Bar items created from the command are found by the generated item name and
                    // detached from their parents, so no stale menu entry remains.
                    foreach (BaseItem item in dotNetBarManager.GetItems(windowCmd.GenerateItemName()))
                    {
                        BaseItem itemParent = item.Parent;
                        if (itemParent != null)
                            itemParent.SubItems.Remove(item);
                    }
                }

                DockContainerItem dockItem = mainFrame.CommandUI.FindBarItem(control);
                if (dockItem != null && dockItem.Parent != null)
                    dockItem.Parent.SubItems.Remove(dockItem);

                // Unlike Register and UpdateCommandName, this refresh does not test
                // IsHandleCreated first.
                mainFrame.UpdateUICommands();
            }
        }

        /// <summary>
        /// This method will update the corresponding visibility switch command name. This occurs when the user defines an alternate view name when they "pop out the view", 
        /// in certain view cases. The control is a DotNetbar dock container item and cannot have its name updated, so we must update the corresponding visibility switch command.
        /// </summary>
        /// <param name="oldCmdName"></param>
        /// <param name="newCmdName"></param>
        public void UpdateCommandName(string oldCmdName, string newCmdName)
        {
            // Only the toggle's DisplayName changes. Its definition name keeps the old text, and
            // the command list is not re-sorted, so its OrderMinor stays where it was.
            Command windowCmd = FindCommandByName(oldCmdName);

            if(windowCmd != null)
            {
                windowCmd.DisplayName = newCmdName;
                UpdateUIClues(windowCmd, mainFrame.UICommands());

            }

            if (mainFrame.IsHandleCreated)
            {
                mainFrame.UpdateUICommands();
            }
        }

        Command FindCommandByName(string name)
        {
            // Compares without the hotkey marker. With duplicate display names, the first match in
            // the sorted list wins.
            return commandList.Where(command => command.DisplayNameWithoutHotkey == name).FirstOrDefault();
        }

        #region Save and restore

        /// <summary>
        /// Saves the window state of the views and dock containers unless the closing has been cancelled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        internal void SaveVisibilityState(object sender, CancelEventArgs ce)
        {
            // A cancelled close leaves the saved layout untouched, because the frame stays open.
            if (!ce.Cancel)
            {
                try
                {
                    // Every child and static job view is told first so it can prepare before the
                    // bars are serialized. The ToArray snapshot means changes those callbacks make
                    // to the view collections do not disturb the loop.
                    foreach (BaseView view in mainFrame.ChildViews.Concat(mainFrame.StaticJobViews).ToArray())
                        view.OnBeforeSaveWindowState();

                    SaveDockContainers();
                }
                catch (System.IO.IOException exc)
                {
                    // Only IOException is caught here. Any other exception from the views or the
                    // save passes up to whoever raised Closing.
                    MessageBox.Show("Error at SaveVisibilityState: \n\n"
                            + exc.Message + "\n" + (exc.InnerException != null ? exc.InnerException.Message : "") + "\n\n" + exc.StackTrace,
                            Strings.Text(Strings.ID.FileException),
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    RestoreBarLayouts();					// Restore to default if we error
                }
            }
        }

        /// <summary>
        /// Load dock containers and save our layout versions as appropriate. Take the default settings from our resource into the settings folder if needed
        /// </summary>
        internal void LoadVisibilityState()
        {
            // Layout is suspended while the bar definition loads. XmlException, thrown for a
            // malformed stored layout, shows the corrupt-layout message, and IOException shows the
            // not-found message.
            try
            {
                SuspendBarLayout();
                LoadDockContainers();
                ResumeBarLayout();
            }
            catch (XmlException exc)
            {
                System.Windows.Forms.MessageBox.Show(Strings.Text(Strings.ID.WINDOWSMGR_LAYOUT_CORRUPT), Strings.Text(Strings.ID.GENERAL_BUTTONTEXT_OK));
            }
            catch (System.IO.IOException exc)
            {
                System.Windows.Forms.MessageBox.Show(Strings.Text(Strings.ID.WINDOWSMGR_LAYOUT_NOT_FOUND), Strings.Text(Strings.ID.GENERAL_BUTTONTEXT_OK));
            }
        }

        /// <summary>
        /// validate that we have placed all our registered contorls and if not define a dock item for them
        /// </summary>
        internal void ValidateRegisteredControls()
        {
            //go through our registered controls from the controls collection
            //we have add all our UI windows and plugins. These are comprised of controls on the dotnetbar bars and dock tabs (which is what we want to check here)
            //and also modeless dialog bars or completely free floating modeless dialogs
            //Check if the program/plugin has a control on a visible bar (could be a dock tab as well)
            foreach (Control ctrl in controls)
            {
                // A control needs a fallback window only if it sits in no dock-container bar and
                // is not a dockable view. Dockable views get their containers through their own
                // creation path.
                if (!BarExistsForControl(ctrl))
                {
                    if (!IsDockableView(ctrl))
                    {
                        //create a default floating window. The model of this may have changed and have bad settings, or it could be 
                        //a new window for which the user doesn't have stored settings
                        CreateDefaultFloatingWindow(ctrl);
                    }
                }
            }
        }

        private bool BarExistsForControl(Control ctrl)
        {
            // Only bars laid out as dock containers are searched, so a control hosted on any other
            // kind of bar counts as having no bar.
            foreach (Bar bar in mainFrame.CommandUI.BarManager.Bars)
            {
                if (bar.LayoutType == eLayoutType.DockContainer)
                {
                    if (bar.Contains(ctrl))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private Bar CreateDefaultFloatingWindow(Control containedControl)
        {
            //create a default floating window and containerItem for a window. This will only be populated with a generic message
            Bar tempBar = new Bar(containedControl.Text);
            tempBar.Name = containedControl.Text;
            // The bar is added to the manager first and then configured: it is hidden, undocked
            // and cannot be customized, and it takes the control's size.
            mainFrame.CommandUI.BarManager.Bars.Add(tempBar);
            tempBar.BarType = eBarType.DockWindow;
            tempBar.LayoutType = eLayoutType.DockContainer;
            tempBar.CanHide = true;
            tempBar.DockSide = eDockSide.None;		// Closed
            tempBar.CanCustomize = false;
            tempBar.Stretch = true;
            tempBar.GrabHandleStyle = eGrabHandleStyle.Caption;
            tempBar.Visible = false;
            tempBar.Size = containedControl.Size;

            //position just below the plan view so it is visible
            Point viewPt = mainFrame.PointToScreen(new Point(0, 0));
            // The point is the frame's client origin in screen coordinates, shifted 100 pixels
            // right and down. For example, a client origin at (200,150) puts the bar at (300,250).
            tempBar.Location = new Point(viewPt.X + 100, viewPt.Y + 100);

            // The item name strips spaces from the control name, for example "Layer Panel" becomes
            // "dockItemLayerPanel". CreateDockContainerItemName does not strip them.
            DockContainerItem tempDockContainer = new DockContainerItem(dockContainerNamePrefix + containedControl.Name.Replace(" ", ""), containedControl.Text);
            tempDockContainer.Control = containedControl;
            tempDockContainer.Visible = false;

            tempBar.Items.Add(tempDockContainer);

            return tempBar;
        }

        /// <summary>
        /// This method will remove the dock containers and fore the recreationg of the default layout (default being one of the facotry default setting files)
        /// The method will not remove containers floating free of the main window
        /// </summary>
        private void RestoreBarLayouts()
        {
            // Depends on the field set by Register. Views are told before the settings slot is
            // reset. The bars themselves are not rebuilt here; ReloadScreenLayout does that after
            // calling this.
            if (dotNetBarManager != null)
            {
                //remove all our DockableViews before anything else
                foreach (BaseView view in mainFrame.ChildViews.Concat(mainFrame.StaticJobViews).ToArray())
                    view.OnBeforeRestoreDefaultWindowState();

                RestoreDefaultDockedContainers();
            }
        }

        /// <summary>
        /// A section factory method to encapsulate loading the embedded chosen layout resource file. This file has programmatically derived layouts and sizings
        /// set or changed by the user.
        /// </summary>
        private bool LoadDockedWindowLayoutIntoXML(ref XmlDocument xmlDoc)
        {
            // Slot choice follows the same order as the save and restore methods: the standard
            // file name, then the stacking file name, then the frame's initial view type. When no
            // branch applies, for example a peripheral overview frame, the method returns false
            // and callers use a factory layout.
            bool loadedResource = false;

            if (WindowLayoutName.Contains(DockLayoutFileNameStandard))
            {
                // An empty user slot is seeded from the defaults. This only changes the cached
                // settings object; nothing is stored until a later SetProgramSetting call.
                if(DockedWindowLayoutSettings.MainWindowLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.MainWindowLayout != null)
                {
                    DockedWindowLayoutSettings.MainWindowLayout = DefaultDockedWindowLayoutSettings.MainWindowLayout;
                }

                if (DockedWindowLayoutSettings.MainWindowLayout != null)
                {
                    // LoadXml throws XmlException on a malformed stored string.
                    // LoadVisibilityState catches it and shows the corrupt-layout message.
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.MainWindowLayout);
                    loadedResource = true;
                }
            }
            else if (WindowLayoutName.Contains(DockLayoutFileNameStacking))
            {
                if (DockedWindowLayoutSettings.StackingLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.StackingLayout = DefaultDockedWindowLayoutSettings.StackingLayout;
                }
                if (DockedWindowLayoutSettings.StackingLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.StackingLayout);
                    loadedResource = true;
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.Elevation)
            {
                if (DockedWindowLayoutSettings.ElevationLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.ElevationLayout != null)
                {
                    DockedWindowLayoutSettings.ElevationLayout = DefaultDockedWindowLayoutSettings.ElevationLayout;
                }
                if (DockedWindowLayoutSettings.ElevationLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.ElevationLayout);
                    loadedResource = true;
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.LayoutSheetView)
            {
                if (DockedWindowLayoutSettings.LayoutSheetViewLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.LayoutSheetViewLayout != null)
                {
                    DockedWindowLayoutSettings.LayoutSheetViewLayout = DefaultDockedWindowLayoutSettings.LayoutSheetViewLayout;
                }
                if (DockedWindowLayoutSettings.LayoutSheetViewLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.LayoutSheetViewLayout);
                    loadedResource = true;
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.PlanView)
            {
                if (DockedWindowLayoutSettings.PlanLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.PlanLayout != null)
                {
                    DockedWindowLayoutSettings.PlanLayout = DefaultDockedWindowLayoutSettings.PlanLayout;
                }
                if (DockedWindowLayoutSettings.PlanLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.PlanLayout);
                    loadedResource = true;
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.ProjectionView)
            {
                if (DockedWindowLayoutSettings.ProjectionLayout == null
                    && DefaultDockedWindowLayoutSettings != null
                    && DefaultDockedWindowLayoutSettings.ProjectionLayout != null)
                {
                    DockedWindowLayoutSettings.ProjectionLayout = DefaultDockedWindowLayoutSettings.ProjectionLayout;
                }
                if (DockedWindowLayoutSettings.ProjectionLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.ProjectionLayout);
                    loadedResource = true;
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.VectorBasedView)
            {
                if (DockedWindowLayoutSettings.VectorBasedLayout == null
                    && DefaultDockedWindowLayoutSettings != null 
                    && DefaultDockedWindowLayoutSettings.VectorBasedLayout != null)
                {
                    DockedWindowLayoutSettings.VectorBasedLayout = DefaultDockedWindowLayoutSettings.VectorBasedLayout;
                }
                if (DockedWindowLayoutSettings.VectorBasedLayout != null)
                {
                    xmlDoc.LoadXml(DockedWindowLayoutSettings.VectorBasedLayout);
                    loadedResource = true;
                }
            }

            return loadedResource;
        }

        /// <summary>
        /// Method removes all the updated setting and restores the default layout resource file to the UI settings folder and reloads it in DotNetbar
        /// </summary>
        private void RestoreDefaultDockedContainers()
        {
            // Each branch resets the same slot that the load and save methods would use. The
            // result is stored at the end whichever branch ran, or none.
            bool useDefaultSettings = DefaultDockedWindowLayoutSettings != null;

            if (WindowLayoutName.Contains(DockLayoutFileNameStandard))
            {
                if(useDefaultSettings && DefaultDockedWindowLayoutSettings.MainWindowLayout != null)
                {
                    DockedWindowLayoutSettings.MainWindowLayout = DefaultDockedWindowLayoutSettings.MainWindowLayout;
                }
                else
                {
                    // Only the stacking branch asks for the stacking factory file. This branch and
                    // every view-type branch use the standard factory file.
                    DockedWindowLayoutSettings.MainWindowLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }
            else if (WindowLayoutName.Contains(DockLayoutFileNameStacking))
            {
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.StackingLayout = DefaultDockedWindowLayoutSettings.StackingLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.StackingLayout = GetFactoryDefaultDockedWindowLayout(true);
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.Elevation)
            {
                // In this branch and the view-type branches below, the condition tests the
                // defaults' StackingLayout, while the value copied is the branch's own slot.
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.ElevationLayout = DefaultDockedWindowLayoutSettings.ElevationLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.ElevationLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.LayoutSheetView)
            {
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.LayoutSheetViewLayout = DefaultDockedWindowLayoutSettings.LayoutSheetViewLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.LayoutSheetViewLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.PlanView)
            {
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.PlanLayout = DefaultDockedWindowLayoutSettings.PlanLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.PlanLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.ProjectionView)
            {
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.ProjectionLayout = DefaultDockedWindowLayoutSettings.ProjectionLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.ProjectionLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.VectorBasedView)
            {
                if (useDefaultSettings && DefaultDockedWindowLayoutSettings.StackingLayout != null)
                {
                    DockedWindowLayoutSettings.VectorBasedLayout = DefaultDockedWindowLayoutSettings.VectorBasedLayout;
                }
                else
                {
                    DockedWindowLayoutSettings.VectorBasedLayout = GetFactoryDefaultDockedWindowLayout();
                }
            }

            // The whole settings object is written back, so any slot seeded earlier by the load
            // method is stored too.
            Program.Services.SetProgramSetting<DockedWindowLayoutSettings>(DockedWindowLayoutSettings);
        }

        /// <summary>
        /// Returns the full XML text of a factory layout embedded in this assembly. There is no
        /// regional variant; CreateSettingsFileFromEmbeddedVersion is where the AU and NZ folders
        /// are chosen.
        /// </summary>
        private string GetFactoryDefaultDockedWindowLayout(bool stacking = false)
        {
            string suffix = stacking ? "_Stacking" : "";

            // The resource name is built as
            // "Daldaren.UI.ScreenLayouts.FactoryDockedWindowsLayout" plus an optional "_Stacking"
            // and ".xml". If no such resource exists, GetManifestResourceStream returns null and
            // the StreamReader constructor throws ArgumentNullException.
            return new StreamReader(GetType().Assembly.GetManifestResourceStream("Daldaren.UI.ScreenLayouts." + "FactoryDockedWindowsLayout" + suffix + ".xml")).ReadToEnd();
        }

        private void LoadDockContainers()
        {
            // The guard looks at the frame's bar manager, but the calls below go through the
            // dotNetBarManager field, which Register assigns.
            if (ValidDotNetManager)
            {

                XmlDocument tempDoc = new XmlDocument();
                // An empty slot or an unmatched branch makes this return false. Only then is the
                // factory layout loaded, with the stacking file chosen when the input mode equals
                // Panel_Stacking exactly.
                if (LoadDockedWindowLayoutIntoXML(ref tempDoc))
                {
                    dotNetBarManager.LoadDefinition(tempDoc);
                }
                else    // If our resource file is corrupted, try the factory default.
                {
                    tempDoc.LoadXml(GetFactoryDefaultDockedWindowLayout(ApplicationModeSettings.CurrentInputMode == StructureInputMode.Panel_Stacking));
                    dotNetBarManager.LoadDefinition(tempDoc);
                }

                // Every loaded bar, docked or floating, gets the current bar style and dialog
                // font. Floating bars are also brought back on screen when needed.
                foreach (Bar bar in dotNetBarManager.Bars)
                {
                    //barvisibility is loaded from the layout file and bar that were visible on exit will default as visible even if the screen space has changed.
                    EnsureBarIsVisible(bar);
                    UpdateStyle(bar);
                }
            }
        }

        private void EnsureBarIsVisible(Bar bar)
        {
            // Docked bars are skipped. A floating bar is checked using its initial float location
            // and its size.
            if (!bar.Docked)
            {
                Rectangle floatBounds = new Rectangle(bar.InitalFloatLocation, bar.Size);
                // WindowSaver.EnsureVisible takes the rectangle by reference. When it returns
                // true, the adjusted position is applied to the bar's parent, which is the window
                // that holds the floating bar, rather than to the bar itself.
                if (WindowSaver.EnsureVisible(ref floatBounds))
                {
                    //the bar isn't located on screen as far as the window manager is concerned so move it back on screen
                    if (bar.Parent != null)
                        bar.Parent.Location = new Point(floatBounds.X, floatBounds.Y);
                }
            }
        }

        private void UpdateStyle(Bar bar)
        {
            bar.Style = UIStyle.CurrentBarStyle;
            bar.Font = UIStyle.DialogFont;
        }

        /// <summary>
        /// Given a control can return the bar it exists on, and also the controls tab and dock item that may be contained within a dock
        /// </summary>
        internal void FindDockItemBar(Control ctrl, out Bar bar, out TabItem tab, out DockContainerItem dockItem)
        {
            // The outs start as null, so a caller gets all nulls when nothing matches and a null
            // tab when the bar has no tab strip.
            bar = null;
            tab = null;
            dockItem = null;

            // Candidates are found by the generated item name and must also have a context name
            // equal to the control text. The loop does not stop at a match, so the last matching
            // item wins.
            foreach (BaseItem item in dotNetBarManager.GetItems(CreateDockContainerItemName(ctrl), typeof(DockContainerItem)))
            {
                DockContainerItem tempItem = item as DockContainerItem;
                if (tempItem != null && tempItem.ContextName == ctrl.Text)
                {
                    dockItem = tempItem;
                    bar = dockItem.ContainerControl as Bar;
                    if (bar != null)
                    {
                        TabStrip dockTab = bar.DockTabControl;
                        if (dockTab != null)
                        {
                            foreach (DevComponents.DotNetBar.TabItem page in dockTab.Tabs)
                            {
                                // Tabs are matched by their visible text, because a tab holds no
                                // direct link to its dock item.
                                if (page.Text == ctrl.Text)
                                {
                                    tab = page;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private string GeneratePeripheralViewSettingFileName(string fileName)
        {
            // Inserts an underscore and the peripheral view name before the extension, for example
            // "DockedWindowsLayout_Stacking.xml" with "Right" gives
            // "DockedWindowsLayout_Stacking_Right.xml".
            return string.Format("{0}_{1}{2}",
                Path.GetFileNameWithoutExtension(fileName),
                mainFrame.ViewFrameOptions.PeripheralViewName,
                Path.GetExtension(fileName));
        }

        /// <summary>
        /// Create a UI Window layout file in the UI settings folder based off the embedded file or create it from scratch if it fails for some reason
        /// </summary>
        /// <returns>the full path for the file</returns>
        private string CreateSettingsFileFromEmbeddedVersion(string fileName, bool regional = false, bool forceFactory = false, bool createTempFile = false)
        {
            // The unsuffixed name is kept for the resource lookup below, because only the output
            // file carries the peripheral suffix.
            string templateFileName = fileName;

            if (mainFrame.IsPeripheralViewFrame)
            {
                fileName = GeneratePeripheralViewSettingFileName(fileName);
            }

            // The result is always a path in the UI settings folder, whether or not a file gets
            // written there.
            string path = Path.Combine(ConfigPathInfo.UISettingsPath, fileName);

            //used for writing the updated setting back to program settings via the DisplayDockedWindowLayoutSettings Program setting class
            //the end result is the file gets deleted and a temp file is renamed to the final file path
            if (createTempFile)
            {
                // With createTempFile the factory copy goes to "<name>.Temp" beside the real file.
                // Because only the temporary path is tested for existence, the copy is written
                // even when the final file already exists.
                path += ".Temp";
            }

            // The non-short-circuit "|" evaluates both operands, and the result is the same as
            // "||". A file is written only when the bar manager is valid and either the file is
            // missing or forceFactory is set. Otherwise the path is returned untouched.
            if (ValidDotNetManager && (!File.Exists(path) | forceFactory))
            {
                try
                {
                    string assemblyFolder;
                    // The AU and NZ resource folders are chosen only when regional is set and the
                    // configuration matches. Any other case uses the base folder.
                    if (regional && ProgramConfiguration.Settings.Configuration == LormeNix.Settings.Configuration.Australia)
                    {
                        assemblyFolder = "Daldaren.UI.ScreenLayouts.AU";
                    }
                    else if (regional && ProgramConfiguration.Settings.Configuration == LormeNix.Settings.Configuration.NewZealand)
                    {
                        assemblyFolder = "Daldaren.UI.ScreenLayouts.NZ";
                    }
                    else
                    {
                        assemblyFolder = "Daldaren.UI.ScreenLayouts";
                    }

                    // The resource name is the folder, then ".Factory", then the template file
                    // name, for example
                    // "Daldaren.UI.ScreenLayouts.AU.FactoryDockedWindowsLayout.xml". The
                    // unsuffixed template name is used even for peripheral frames, whose output
                    // file does carry the suffix.
                    Stream screenLayoutFileStream = GetType().Assembly.GetManifestResourceStream(assemblyFolder + ".Factory" + templateFileName);
                    // When no resource has that name, nothing is written and no message is shown,
                    // yet the path is still returned even though the file may not exist.
                    if (screenLayoutFileStream != null)
                    {
                        // The buffer is sized to the whole resource, which is read in one call. An
                        // empty resource reads zero bytes, so no file is created.
                        int length = (int)screenLayoutFileStream.Length;
                        byte[] buffer = new byte[length];
                        if (screenLayoutFileStream.Read(buffer, 0, length) > 0)
                        {
                            // File.CreateText overwrites any existing file, which is how
                            // forceFactory replaces user edits.
                            StreamWriter writer = File.CreateText(path);
                            if (writer != null)
                            {
                                Stream destStream = (Stream)writer.BaseStream;
                                if (destStream != null)
                                {
                                    // The bytes go to the underlying stream rather than through
                                    // the writer, so the resource is copied as is, with no text
                                    // encoding applied.
                                    destStream.Write(buffer, 0, length);
                                }
                                writer.Close();
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // After a failure, a partial file is deleted so the next call sees it as
                    // missing and tries again. A failed delete only shows a second message.
                    MessageBox.Show(string.Format("Failed to create settings file {0}.\n{1}", path, exc.Message));
                    if (File.Exists(path))
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch (Exception exX)
                        {
                            MessageBox.Show(string.Format("Failed to create settings file {0}.\n{1}", path, exX.Message));
                        }
                    }
                }
            }

            return path;
        }

        private XmlElement CreateNewVersionNode(XmlNode versionNode)
        {
            string nodeName = "UIBars";
            string attributeName = "version";

            // The element is created by the current layoutDoc, which by this point in
            // SaveDockContainers is the document returned by SetupDefinition. It can therefore be
            // prepended there without importing, even though versionNode belongs to the older
            // document.
            XmlElement versionElement = layoutDoc.CreateElement(nodeName);

            XmlAttribute version = layoutDoc.CreateAttribute(attributeName);

            // Parsing through Version normalizes the text, for example "5.04.1" becomes "5.4.1". A
            // missing attribute or unparsable text throws here, and SaveDockContainers catches
            // only IOException.
            Version newVersion = new Version(versionNode.Attributes.GetNamedItem(attributeName).InnerText);
            version.InnerText = newVersion.ToString();
            versionElement.Attributes.Append(version);

            return versionElement;
        }

        internal void SaveWindowPositions()
        {
            // Copies the window position data from WindowSaver into the settings object and stores
            // the whole object at once.
            DockedWindowLayoutSettings.WindowPositionsLayout = WindowSaver.WindowData;
            Program.Services.SetProgramSetting<DockedWindowLayoutSettings>(DockedWindowLayoutSettings);
        }

        internal void LoadWindowPositionsFromDefault()
        {
            // DefaultDockedWindowLayoutSettings is null in the viewer application, which this test
            // does not look at.
            if (DefaultDockedWindowLayoutSettings.WindowPositionsLayout != null) {
                WindowSaver.WindowData = DefaultDockedWindowLayoutSettings.WindowPositionsLayout;
            }
        }

        internal void LoadWindowPositions()
        {
            // When no positions were ever saved, WindowSaver keeps whatever data it already holds.
            if (DockedWindowLayoutSettings.WindowPositionsLayout != null)
            {
                WindowSaver.WindowData = DockedWindowLayoutSettings.WindowPositionsLayout;
            }
        }

        private void SaveDockedWindowLayout(ref XmlDocument xmlDoc)
        {
            // Picks the slot the same way LoadDockedWindowLayoutIntoXML does, so what is saved
            // here is what loads next time. When no branch applies, nothing is stored in a slot,
            // but the settings object is still written.
            if (WindowLayoutName.Contains(DockLayoutFileNameStandard))
            {
                // The new string built from the character array is a separate copy of the XML
                // text.
                DockedWindowLayoutSettings.MainWindowLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (WindowLayoutName.Contains(DockLayoutFileNameStacking))
            {
                DockedWindowLayoutSettings.StackingLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.Elevation)
            {
                DockedWindowLayoutSettings.ElevationLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.LayoutSheetView)
            {
                DockedWindowLayoutSettings.LayoutSheetViewLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.PlanView)
            {
                DockedWindowLayoutSettings.PlanLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.ProjectionView)
            {
                DockedWindowLayoutSettings.ProjectionLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }
            else if (mainFrame.ViewFrameOptions.InitialViewType == ViewType.VectorBasedView)
            {
                DockedWindowLayoutSettings.VectorBasedLayout = new string(xmlDoc.InnerXml.ToCharArray());
            }

            Program.Services.SetProgramSetting<DockedWindowLayoutSettings>(DockedWindowLayoutSettings);
        }

        /// <summary>
        /// Save all our DotNetbar dock container positions including user customizations and sizing
        /// </summary>
        internal void SaveDockContainers()
        {
            // During Batch Processing, may not have a mainframe
            if (dotNetBarManager != null)
            {
                // Only IOException is handled, by falling back to the default layout. The working
                // fields are cleared afterwards either way.
                try
                {
                    layoutDoc = new XmlDocument();

                    // The stored or factory layout is loaded only to read its UIBars version node.
                    // The bar content below comes entirely from the live bar manager.
                    if (!LoadDockedWindowLayoutIntoXML(ref layoutDoc))  //start with the existing version of our layout in our program settings (rather than resource file which changes with each release)
                    {
                        //load the factory default resource file
                        layoutDoc.LoadXml(GetFactoryDefaultDockedWindowLayout(ApplicationModeSettings.CurrentInputMode == StructureInputMode.Panel_Stacking));
                    }

                    XmlNode versionNode = layoutDoc.SelectSingleNode(".//UIBars");

                    // The manager's current definition replaces the document, so everything loaded
                    // above is dropped except the captured versionNode.
                    layoutDoc = dotNetBarManager.SetupDefinition();
                    layoutRootElement = layoutDoc.DocumentElement;

                    if (layoutRootElement != null)
                    {
                        if (versionNode != null)
                        {
                            XmlElement versionElement = CreateNewVersionNode(versionNode);
                            // The version element is placed as the first child of the root, ahead
                            // of the bar definitions.
                            layoutRootElement.PrependChild(versionElement);
                        }
                        // Removes the first "items" element under the root, so only bar
                        // definitions are stored.
                        XmlNode itemNode = layoutRootElement.SelectSingleNode("items");
                        if (itemNode != null)
                        { itemNode.ParentNode.RemoveChild(itemNode); }
                        // A bar node without a "layout" attribute makes the indexer return null
                        // and the Value read throw.
                        foreach (XmlNode node in layoutRootElement.SelectNodes(".//bar"))
                        {
                            //remove non dockcontainers as they will be reconstructed with the system ones (we are not expecting any other bar types at this time)
                            if (node.Attributes["layout"].Value != "2")
                            {
                                node.ParentNode.RemoveChild(node);
                            }
                        }
                        // The trimmed document is stored in the slot chosen by the current screen
                        // layout or view type.
                        SaveDockedWindowLayout(ref layoutDoc);
                    }
                }
                catch (System.IO.IOException)
                {
                    RestoreBarLayouts();					// Restore to default if we error
                }
                // Cleared so that a later ReloadScreenLayout or CreateNewVersionNode call does not
                // see this save's document.
                layoutDoc = null;
                layoutRootElement = null;
            }
        }

        private void SuspendBarLayout()
        {
            // Every suspend in this class is paired with ResumeBarLayout on the normal path. An
            // exception between the two skips the resume.
            mainFrame.SuspendLayout_Custom();
        }

        private void ResumeBarLayout()
        {
            mainFrame.ResumeLayout_Custom();
        }

        #endregion

        #region Dockable Views

        internal bool IsDockableView(Control ctrl)
        {
            // A null or non-BaseView control gives false, which lets callers pass a control
            // through "?." without checking it first.
            bool isValidDockableView = false;
            BaseView view = ctrl as BaseView;
            if (view != null)
            {
                isValidDockableView = view.IsValidDockableView;
            }

            return isValidDockableView;
        }

        internal bool CloseDockableView(BaseView view)
        {
            bool retVal = false;
            Bar bar = null;
            DockContainerItem dockItem = null;

            // Goes through the frame's VisibilityManager rather than this instance. The item must
            // also show the view's text, and only views that share the job of view.ViewRouter are
            // removed from its bar.
            foreach (BaseItem item in mainFrame.CommandUI.BarManager.GetItems(mainFrame.VisibilityManager.CreateDockContainerItemName(view)))
            {
                dockItem = item as DockContainerItem;
                if (dockItem != null && dockItem.Text == view.Text)
                {
                    bar = dockItem.ContainerControl as Bar;
                    // A match whose container is not a Bar ends the search with false.
                    if (bar == null)
                        break;

                    retVal = mainFrame.VisibilityManager.RemoveDockableViewsFromBar(bar, view.ViewRouter);
                    break;
                }
            }

            return retVal;
        }

        internal bool ReuseDockContainer(Bar bar, TabItem tab, DockContainerItem dockItem, BaseView view)
        {
            // A null dockItem returns true with no change. So does an old control that is not a
            // registered view and not a DrawingView.
            if (dockItem != null)
            {
                BaseView oldView = dockItem.Control as BaseView;
                bool sameView = (view == oldView);

                int index = DockControls.IndexOf(oldView);
                // An unregistered drawing view has its whole container removed, and false tells
                // the caller the container could not be reused.
                if (index < 0 && oldView is DrawingView)
                {
                    RemoveViewsDockableContainer(oldView as DrawingView);
                    return false;
                }
                else if (index > -1)
                {
                    SuspendBarLayout();
                    // The registered slot is handed to the new view so that later toggles and
                    // searches find it.
                    if (!sameView)
                        DockControls[index] = view;

                    // A new container of the same size is made because the view is assigned as the
                    // control of a freshly made item, not of the existing one. It is added at the
                    // end of the bar's items.
                    DockContainerItem tempDockContainer = mainFrame.CommandUI.MakeDefaultDockContainer(dockItem.Width, dockItem.Height, CreateDockContainerItemName(view), view.Text);
                    tempDockContainer.Control = view;

                    bar.Items.Remove(dockItem);
                    bar.Items.Add(tempDockContainer);

                    // The old view's toggle is found by its name, as everywhere else: Register sorts
                    // commandList, so its order is not that of DockControls.
                    Command oldCommand = FindCommandByName(oldView.Text);
                    // The lookup relies on oldView having been registered, since Register is what
                    // creates its toggle; a null result would make this line throw. The command is
                    // swapped only when the view text differs.
                    bool commandMismatch = (oldCommand.DisplayName != view.Text);
                    Command command = null;
                    if (commandMismatch)
                    {
                        // If the dockItem name contains the bar name, then the DotNetBarManager seem to configure the bar to be of 
                        // a single view. Here in this case, we need to change the bar name to view.Name, s.t. the DotNetBarManager 
                        // will recognize the bar to be a pinned bar.
                        if(dockItem.Name.Contains(bar.Name))
                            bar.Name = view.Name;
                        bar.Text = view.Text;

                        // The replacement keeps the old command's ID, GUID, order, modes and
                        // shortcuts, so shortcut bindings survive. It is a plain Command, not a
                        // WindowToggleCommand.
                        command = new Command(new CommandDefinition(oldCommand.CommandID, visbilityMenuCommandPrefix + view.Text,
                    oldCommand.Definition.CommandGuid, null, String.Empty),
                        ViewType.AllViews, MenuCategories.Window, BarCategories.Default, oldCommand.OrderMajor, oldCommand.OrderMinor);
                        command.SupportedUserModes = oldCommand.SupportedUserModes;
                        command.SupportedInputModes = oldCommand.SupportedInputModes;
                        foreach (ShortcutPicker.ValidShortcuts sc in oldCommand.Shortcuts)
                            command.Shortcuts.Add(sc);
                        command.DisplayName = view.Text;

                        // Replaced in place, so the list keeps its old position for it and is not
                        // re-sorted until the next Register.
                        commandList[commandList.IndexOf(oldCommand)] = command;

                        // The menu entry is replaced at the same index so the view window menu
                        // keeps its order.
                        for (int i = 0; i < ViewWindowMenuNavigationCommand.SubCommands.Count; i++)
                        {
                            if (ViewWindowMenuNavigationCommand.SubCommands[i] == oldCommand)
                            {
                                ViewWindowMenuNavigationCommand.SubCommands[i] = command;
                                break;
                            }
                        }
                    }

                    // A reused container is always brought into view, including out of auto-hide.
                    bar.Visible = true;
                    if (bar.AutoHide)
                        bar.AutoHide = false;

                    if (tab != null)
                    {
                        tab.Text = view.Text;
                        // The tab takes the new view's text and becomes the selected dock tab.
                        int newTabIndex = bar.DockTabControl.Tabs.IndexOf(tab);
                        bar.SelectedDockTab = newTabIndex;
                    }

                    if (commandMismatch)
                    {
                        // The UI rebuild flag is raised only when a command was swapped, since
                        // only then do the menu items change.
                        mainFrame.CommandUI.UpdateUI = true;
                    }

                    ResumeBarLayout();
                }
            }
            return true;
        }

        /// <summary>
        /// This method removes the loaded localized view into the factory default container
        /// </summary>
        internal void RemoveDockableViews()
        {
            // Make a copy of the collection just in case, one we are iterating has been removed
            foreach (Bar bar in new ArrayList(dotNetBarManager.Bars))
            {
                // The bar list is copied above because removal edits the manager's collection
                // during the loop. Menu bars and bars of other layout types are skipped.
                if (bar.LayoutType == eLayoutType.DockContainer && !bar.MenuBar)
                {
                    RemoveDockableViewsFromBar(bar);
                }
            }
        }

        internal bool RemoveDockableViewsFromBar(Bar bar)
        {
            // Passing no router removes dockable views whatever job they belong to.
            return RemoveDockableViewsFromBar(bar, null);
        }

        /// <summary>
        /// Method operates differently between loading and removing of views. When loading views, we are only concerned with removing views being unloaded
        /// so the viewrouter isn't passed into the method. When removing a hosted localized view after a job is unloaded we need to be
        /// more selective and remove only the dock containers associated with the unloaded job, therefore the viewrouter is passed in.
        /// </summary>
        /// <param name="bar"></param>
        /// <param name="viewRouter"></param>
        internal bool RemoveDockableViewsFromBar(Bar bar, IViewRouter viewRouter)
        {
            bool retVal = false;
            // Only dock-container bars are handled; any other bar gives false.
            if (bar != null && bar.LayoutType == eLayoutType.DockContainer)
            {
                SuspendBarLayout();
                TabStrip tabs = bar.DockTabControl;
                DockContainerItem dockItem = null;

                if (tabs != null)
                {
                    ArrayList pagesToClose = new ArrayList();
                    for (int j = 0; j < tabs.Tabs.Count; j++)
                    {
                        TabItem curTab = tabs.Tabs[j];

                        // For each tab, every item is scanned from the end. An item qualifies when
                        // it hosts a dockable view, has a name that starts with the dock prefix
                        // and has a context name equal to the tab text.
                        for (int i = bar.ItemsContainer.SubItems.Count - 1; i >= 0; i--)
                        {
                            dockItem = bar.ItemsContainer.SubItems[i] as DockContainerItem;
                            if (IsDockableView(dockItem?.Control) && dockItem.Name.StartsWith(dockContainerNamePrefix))
                            {
                                BaseView view = (BaseView)dockItem.Control;
                                if (dockItem.ContextName == curTab.Text)
                                {
                                    // Only the tabbed branch consults viewRouter; the untabbed
                                    // branch below acts on the selected item without a job check.
                                    if ((viewRouter == null) || (viewRouter.HasSameUnderlyingJob(view.ViewRouter)))
                                    {
                                        pagesToClose.Add(dockItem);
                                        retVal = true;
                                    }
                                }
                            }
                        }
                    }
                    if (retVal)
                    {
                        // When every tab qualifies, the whole bar is removed and each view is
                        // closed explicitly. Otherwise the qualifying tabs are closed and the bar
                        // stays visible for the rest.
                        if (pagesToClose.Count == tabs.Tabs.Count)
                        {
                            dotNetBarManager.RemoveBar(bar);
                            foreach (DockContainerItem removeItem in pagesToClose)
                            {
                                (removeItem.Control as BaseView).Close();
                            }
                        }
                        else
                        {
                            foreach (DockContainerItem removeItem in pagesToClose)
                            {

                                bar.CloseDockTab(removeItem);
                            }
                            bar.Visible = true;
                        }
                    }
                }
                else
                {
                    // Without a tab strip, only the selected container is considered.
                    dockItem = bar.SelectedDockContainerItem;
                    if (dockItem != null && IsDockableView(dockItem.Control))
                    {
                        if (bar.AutoHide)
                            bar.AutoHide = false;

                        (dockItem.Control as BaseView).Close();

                        // This tests the Panel_Stacking bits rather than equality, so modes that
                        // include those bits also keep the bar. The view is closed but its bar
                        // stays with a dummy control, and the result stays false.
                        if ((ApplicationModeSettings.CurrentInputMode & StructureInputMode.Panel_Stacking) == StructureInputMode.Panel_Stacking)
                        {
                            //HACK: The Control property can't be set to null in DotNetbar, so instead we set the property 
                            //programmatically in stacking, leaving it null with the UI dialog
                            dockItem.Control = mainFrame.CommandUI.CreateDummyControl();
                        }
                        else
                        {
                            retVal = true;
                            dotNetBarManager.RemoveBar(bar);
                        }
                    }
                    else if (dockItem == null)
                    {
                        if (bar.AutoHide)
                            bar.AutoHide = false;

                        dotNetBarManager.RemoveBar(bar);
                        retVal = true;
                    }
                }
                ResumeBarLayout();
            }
            return retVal;
        }

        internal bool RemoveViewsDockableContainer(DrawingView view)
        {
            bool retVal = false;
            DockContainerItem dockItem = null;
            Bar bar = null;

            // Unlike CloseDockableView, the match is by control identity rather than by text. If
            // nothing matches, bar stays null and the method returns false with no change.
            foreach (BaseItem item in mainFrame.CommandUI.BarManager.GetItems(mainFrame.VisibilityManager.CreateDockContainerItemName(view)))
            {
                dockItem = item as DockContainerItem;
                if (dockItem != null && dockItem.Control == view)
                {
                    bar = dockItem.ContainerControl as Bar;
                    break;
                }
            }

            if (bar != null)
            {
                SuspendBarLayout();
                TabStrip tabs = bar.DockTabControl;

                if (tabs != null)
                {
                    ArrayList pagesToClose = new ArrayList();
                    for (int j = 0; j < tabs.Tabs.Count; j++)
                    {
                        TabItem curTab = tabs.Tabs[j];

                        // Counts the tabs whose text equals this item's context name. With a
                        // single tab, that count equals the tab count and the whole bar goes.
                        if (dockItem.ContextName == curTab.Text)
                        {
                            pagesToClose.Add(dockItem);
                            retVal = true;
                        }
                    }
                    if (retVal)
                    {
                        // This method does not close the view itself; it only removes its bar or
                        // closes its tab.
                        if (pagesToClose.Count == tabs.Tabs.Count)
                        {
                            dotNetBarManager.RemoveBar(bar);
                        }
                        else
                        {
                            foreach (DockContainerItem removeItem in pagesToClose)
                            {
                                bar.CloseDockTab(removeItem);
                            }


                            bar.Visible = true;
                        }
                    }
                }
                else if (dockItem != null && !ApplicationModeSettings.CurrentInputMode.ContainsModeBits(StructureInputMode.Panel_Stacking))
                {
                    if (bar.AutoHide)
                        bar.AutoHide = false;

                    dotNetBarManager.RemoveBar(bar);
                    retVal = true;
                }
                else if (dockItem == null)
                {
                    if (bar.AutoHide)
                        bar.AutoHide = false;

                    dotNetBarManager.RemoveBar(bar);
                    retVal = true;
                }
                ResumeBarLayout();
            }
            return retVal;
        }

        /// <summary>
        /// given a view type and a renderer find an appropriate dock container item, bar and dock tab if they exist and can be reused
        /// </summary>
        internal bool FindDockContainerItem(ViewType viewType, I3DRendererType rendererType, out Bar bar, out TabItem tab, out  DockContainerItem dcItem)
        {
            bar = null;
            tab = null;
            dcItem = null;

            //reverse for loop as we could have removed bars from the collection
            for (int i = dotNetBarManager.Bars.Count - 1; i >= 0; i--)
            {
                Bar curBar = dotNetBarManager.Bars[i];
                if (curBar != null && curBar.LayoutType == eLayoutType.DockContainer)
                {
                    TabStrip tabs = curBar.DockTabControl;
                    if (tabs != null)
                    {
                        for (int j = 0; j < tabs.Tabs.Count; j++)
                        {
                            TabItem curTab = tabs.Tabs[j];

                            for (int k = curBar.ItemsContainer.SubItems.Count - 1; k >= 0; k--)
                            {
                                DockContainerItem curItem = curBar.ItemsContainer.SubItems[k] as DockContainerItem;
                                if (curItem != null && curItem.Name.StartsWith(dockContainerNamePrefix) && curItem.ContextName == curTab.Text && curItem.Control is BaseView)
                                {
                                    //if the new view and the control are the same "viewtype" and there is no view collision, then retrun control
                                    if (((curItem.Control as BaseView).IsValidDockableView) && (((long)viewType & (long)(curItem.Control as BaseView).ViewType) == (long)((curItem.Control as BaseView).ViewType)))
                                    {
                                        // A request that lacks some of the ProjectionAny bits
                                        // passes. A request of exactly ProjectionAny needs the
                                        // same renderer, which assumes the hosted control is a
                                        // ProjectionView. A request that holds all ProjectionAny
                                        // bits plus others is rejected.
                                        if ((((long)viewType & (long)ViewType.ProjectionAny) != (long)ViewType.ProjectionAny)
                                            || viewType == ViewType.ProjectionAny && (((curItem.Control as ProjectionView).RendererType == rendererType)))
                                        {
                                            dcItem = curItem;
                                            bar = curBar; tab = curTab;
                                            return true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        // An untabbed bar offers only its selected container, and no tab is
                        // returned for it.
                        DockContainerItem containerItem = curBar.SelectedDockContainerItem;
                        if (containerItem != null && containerItem.Control is BaseView && ((containerItem.Control as BaseView).IsValidDockableView) && ((long)viewType & (long)(containerItem.Control as BaseView).ViewType) == (long)((containerItem.Control as BaseView).ViewType))
                        {
                            if ((((long)viewType & (long)ViewType.ProjectionAny) != (long)ViewType.ProjectionAny)
                                || viewType == ViewType.ProjectionAny && (((containerItem.Control as ProjectionView).RendererType == rendererType)))
                            {
                                dcItem = containerItem;
                                bar = curBar;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        internal string CreateDockContainerItemName(Control ctrl)
        {
            // For example, a control named "PlanView1" gives "dockItemPlanView1". Spaces are kept,
            // unlike in CreateDefaultFloatingWindow.
            return dockContainerNamePrefix + ctrl.Name;
        }

        #endregion
        /// <summary>
        /// Static base value for toggle menu ordering, shared by every instance and read through
        /// DockWndOrderMajorOffset.
        /// </summary>
        static int dockWndOrderMajorOffset = 2;

        /// <summary>
        /// Rebuilt by UpdateDynamicVisibilityFavoriteCommands. The entry at index i backs command
        /// Favorite0 + i, which RouteCommand relies on.
        /// </summary>
        List<VisibilityFavorite> activeVisibilityFavorites = new List<VisibilityFavorite>();
        /// <summary>
        /// Set only while EditVisibilitySwitchFavorites shows its dialog, so the context menu
        /// handler can reach the tree. It is null at all other times.
        /// </summary>
        CheckBoxTreePopUp treePopUp;

        /// <summary>
        /// Primary Constructor
        /// </summary>
        public WindowVisibilityManager(MainFrame frame)
        {
            this.mainFrame = frame;
            controls = new List<Control>();
            commandList = new List<Command>();

            // A null frame is accepted, but then no save-on-close hook is attached.
            if (this.mainFrame != null)
                mainFrame.Closing += new CancelEventHandler(SaveVisibilityState);
        }

        /// <summary>
        /// 10.0 - Currently only window commands reside here
        /// </summary>
        /// <param name="commandID"></param>
        /// <returns></returns>
        public override bool IsMyCommand(int commandID)
        {
            LocalCommands cmdID = (LocalCommands)commandID;
            // Relies on the numeric order of LocalCommands: every ID from
            // VisibilitySwitches_SubMenu to WindowToggle inclusive belongs here, plus
            // UserDefinedTabPage.
            return (cmdID >= LocalCommands.VisibilitySwitches_SubMenu && cmdID <= LocalCommands.WindowToggle)
                || cmdID == LocalCommands.UserDefinedTabPage;
        }

        public override LicenseCategory GetCommandLicense(int commandID)
        {
            LocalCommands cmdID = (LocalCommands)commandID;
            // Only the WindowMenu to WindowToggle range and UserDefinedTabPage need the
            // AdditionalViews license. Every other ID gets the base class's license.
            if (cmdID >= LocalCommands.WindowMenu && cmdID <= LocalCommands.WindowToggle
                || cmdID == LocalCommands.UserDefinedTabPage)
            {
                return LicenseCategory.AdditionalViews;
            }

            return base.GetCommandLicense(commandID);
        }

        public override string HelpTopicName
        {
            get { return @"::/A_Tour_of_the_Menus.htm"; }
            set { }
        }

        private bool IsMyFrameActive
        {
            get { return ActiveFrame == mainFrame; }
        }

        private MainFrame ActiveFrame
        {
            get
            {
                // Falls back to this frame when no application frame exists yet or none is active.
                // Delegation therefore never targets null and never loops, since a fallback to
                // this frame passes the IsMyFrameActive test.
                if(ApplicationFrame.HasInstance)
                    return ApplicationFrame.Instance.ActiveViewFrame ?? mainFrame;

                // This occurs when Nimbus (or .ini file handling) is running and MainFrame hasn't been created yet
                // (this method gets called by ApplicationInfo.Instance.ActiveFrame before the MainFrame is created...
                return mainFrame;
            }
        }

        public override bool CommandInteruptsOthers(int commandID)
        {
            return false;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // While another frame is active, its handler sets the command's state, so shared menu
            // commands reflect the frame the user is working in.
            if (!IsMyFrameActive)
            {
                ActiveFrame.WindowCommandHandler.UpdateUIClues(cmd, args);
                return;
            }

            switch ((LocalCommands)cmd.CommandID)
            {
                case LocalCommands.ViewMenu:
                case LocalCommands.ViewWindowMenu:
                case LocalCommands.RestoreDefaultWindowState:
                    cmd.Visible = cmd.Enabled = true;
                    break;

                case LocalCommands.VisibilitySwitches_SubMenu:
                case LocalCommands.VisibilitySwitches_SaveJobProperties:
                case LocalCommands.VisibilitySwitches_SaveScheme:
                case LocalCommands.VisibilitySwitches_EditOrder:
                case LocalCommands.VisibilitySwitches_AddToFavorite:
                case LocalCommands.WindowMenu:
                case LocalCommands.Cascade:
                case LocalCommands.TileVert:
                case LocalCommands.TileHorz:
                case LocalCommands.ShowAll:
                case LocalCommands.HideAll:
                    // These need an active view, since they act on it or on its visibility
                    // switches.
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveView != null;
                    break;

                case LocalCommands.VisibilitySwitches_NewFavorite:
                    // A new favorite is allowed while fewer than the four favorite slots are in
                    // use.
                    bool newEnabled = mainFrame.ActiveView != null && activeVisibilityFavorites.Count < MaxVisibilitySwitchFavoriteCount;
                    cmd.Enabled = cmd.Visible = newEnabled;
                    break;

                case LocalCommands.VisibilitySwitches_EditFavorites:
                    bool editEnabled = (mainFrame.ActiveView != null && activeVisibilityFavorites.Count > 0);
                    cmd.Enabled = cmd.Visible = editEnabled;
                    break;
                case LocalCommands.RadialPropertiesEditor:
                    // Enabled only when the properties grid has a selection, but never shown in
                    // the menu; it can still run through its shortcuts.
                    bool editRadialEnabled = mainFrame.ActiveView != null && mainFrame.PropertiesPaneGrid.SelectedGridProperties != null;
                    cmd.Enabled = editRadialEnabled;
                    cmd.Visible = false;
                    break;

                case LocalCommands.VisibilitySwitches_Favorite0:
                case LocalCommands.VisibilitySwitches_Favorite1:
                case LocalCommands.VisibilitySwitches_Favorite2:
                case LocalCommands.VisibilitySwitches_Favorite3:
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveView != null;
                    break;

                case LocalCommands.CreateDockableView:
                    cmd.Visible = cmd.Enabled = (mainFrame.ActiveView != null && !(mainFrame.ActiveView is Planview) && !(mainFrame.ActiveView is SimulatorView) 
                        && !(mainFrame.ActiveView is SubassemblyEditorView)); 
                    break;

                case LocalCommands.CreateViewFrame:
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveView != null && mainFrame.CanViewFrame(mainFrame.ActiveView);
                    break;
                case LocalCommands.CreatePlanView:
                    // This chain dereferences the router's job. Plan views cannot be created for
                    // truss-only jobs or for jobs whose style has the Nimbus flag.
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveViewRouter != null && !mainFrame.ActiveViewRouter.JobPortalEx().Job.IsOpenedAsTrussOnlyJob && !(mainFrame.ActiveViewRouter.JobPortalEx().Job.JobStyle).HasFlag(JobApplicationStyle.Nimbus);
                    break;
                case LocalCommands.CreateJobOverview:
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveViewRouter != null && !mainFrame.ActiveViewRouter.JobPortalEx().Job.IsOpenedAsTrussOnlyJob;
                    break;
                case LocalCommands.PlanViewNorthOverviewOnOff:
                    cmd.Visible = cmd.Enabled = mainFrame.ActiveView != null;
                    cmd.Checked = DrawingView.OverlaySettingCollection.OverlaysVisible(PlanViewNorthCommand.DisplayName);
                    break;

                case LocalCommands.WindowToggle:
                    // If the bar manager is not valid, the toggle keeps its previous state.
                    if (ValidDotNetManager)
                    {
                        // Find the updated localized matching Bar
                        DockContainerItem barItem = mainFrame.CommandUI.FindBarItem<DockContainerItem>(cmd.DisplayNameWithoutHotkey);
                        if (barItem == null)
                        {
                            cmd.Enabled = cmd.Checked = false;
                            break;
                        }
                        else
                        {
                            cmd.Enabled = true;
                            cmd.Checked = barItem.Visible;
                        }
                    }
                    break;
                default:
                    if (cmd.CommandID == (int)LocalCommands.UserDefinedTabPage)
                    {
                        // The tab command starts hidden and unchecked and is shown only when
                        // IsCommandValidForView accepts the current view type. Without a current
                        // view, ViewType.None is tested.
                        cmd.Visible = cmd.Enabled = cmd.Checked = false;
                        ViewType viewType = ViewType.None;
                        if (mainFrame.ActiveViewRouter != null && mainFrame.ActiveViewRouter.CurrentView != null)
                        {
                            viewType = mainFrame.ActiveViewRouter.CurrentView.ViewType;
                        }

                        if (IsCommandValidForView(viewType, cmd))
                            cmd.Enabled = cmd.Visible = true;
                    }
                    break;
            }
        }

        protected bool IsCommandValidForView(ViewType view, Command cmd)
        {
            bool validCommand = true;

            // Valid when the command's views cover every bit of the given view. The only exception
            // is an elevation view with a PlanView command in the Panels category or category 705,
            // which stays valid.
            if ((cmd.CommandView & view) != view)
            {
                bool elevationView = view == ViewType.Elevation;
                bool viewAndPanel = ((cmd.CommandView & ViewType.PlanView) == ViewType.PlanView) && (cmd.MenuCategory == MenuCategories.Panels || (int)cmd.MenuCategory == 705);
                if(!elevationView || !viewAndPanel) // is the Planview and Elevation option -  The elevation match only matters for stick based duplicates, not Stacking commands.
                    validCommand = false;
            }
            return validCommand;
        }

        public override ViewType ValidViewsForInput
        {
            get { return ViewType.PlanView; }
        }

        public override bool AbortCommand()
        {
            return true;
        }

        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // Routing follows the same delegation as UpdateUIClues, so a command runs on the frame
            // the user sees.
            if (!IsMyFrameActive)
            {
                return ActiveFrame.WindowCommandHandler.RouteCommand(command, viewType);
            }

            SuspendBarLayout();
            // Only CreatePlanView returns true. It records itself in currentCommand so that
            // GetNextCommandStep can then supply the view change.
            bool retVal = false;

            switch ((LocalCommands)command.CommandID)
            {
                case LocalCommands.ViewMenu:
                    // Nothing ToDo
                    break;

                case LocalCommands.ViewWindowMenu:
                    // Nothing ToDo
                    break;

                case LocalCommands.ShowAll:
                    // Turns on the plan-view-north overlay as well as every registered window;
                    // HideAll below turns both off.
                    ShowOverView(true);
                    SetAllWindowVisibility(true);
                    break;

                case LocalCommands.PlanViewNorthOverviewOnOff:
                    ShowOverView(PlanViewNorthCommand, !DrawingView.OverlaySettingCollection.OverlaysVisible(PlanViewNorthCommand.DisplayName));
                    break;

                case LocalCommands.HideAll:
                    ShowOverView(false);
                    SetAllWindowVisibility(false);
                    break;

                case LocalCommands.Cascade:
                    mainFrame.LayoutMdi(MdiLayout.Cascade);
                    break;

                case LocalCommands.TileHorz:
                    mainFrame.LayoutMdi(MdiLayout.TileHorizontal);
                    break;

                case LocalCommands.TileVert:
                    mainFrame.LayoutMdi(MdiLayout.TileVertical);
                    break;

                case LocalCommands.CreateDockableView:
                    CreateDockableView();
                    break;

                case LocalCommands.CreateViewFrame:
                    CreateViewFrame();
                    break;
                case LocalCommands.CreatePlanView:
                    currentCommand = LocalCommands.CreatePlanView;
                    retVal = true;
                    break;
                case LocalCommands.CreateJobOverview:
                    CreateView(ViewType.Overview);
                    break;

                case LocalCommands.VisibilitySwitches_SaveJobProperties:
                    SaveViewVisibilitySwitches(false);
                    break;

                case LocalCommands.VisibilitySwitches_SaveScheme:
                    SaveViewVisibilitySwitches(true);
                    break;

                case LocalCommands.VisibilitySwitches_EditOrder:
                    EditVisibilitySwitchOrder();
                    break;

                case LocalCommands.VisibilitySwitches_Favorite0:
                case LocalCommands.VisibilitySwitches_Favorite1:
                case LocalCommands.VisibilitySwitches_Favorite2:
                case LocalCommands.VisibilitySwitches_Favorite3:
                    // Favorite IDs are taken as consecutive, so Favorite2 gives index 2. An index
                    // past the active favorites does nothing.
                    int favoriteIndex = command.CommandID - (int)LocalCommands.VisibilitySwitches_Favorite0;
                    if (favoriteIndex < activeVisibilityFavorites.Count)
                    {
                        VisibilityFavorite favorite = activeVisibilityFavorites[favoriteIndex];
                        // Merges the switch selected in the visibility tree into that favorite
                        // rather than applying the favorite.
                        AddSelectedToVisibilitySwitchFavorite(favorite);							// HACK - rename AddSelected
                    }
                    break;

                case LocalCommands.VisibilitySwitches_NewFavorite:
                    CreateVisibilitySwitchFavorite();
                    break;

                case LocalCommands.VisibilitySwitches_EditFavorites:
                    EditVisibilitySwitchFavorites();
                    break;

                case LocalCommands.RadialPropertiesEditor:
                    mainFrame.PropertiesPaneGrid.ShowRadialPropertiesEditor();
                    break;

                case LocalCommands.RestoreDefaultWindowState:
                    CommandStep.MessageSettings.MessageButtons progressResult = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
                        WarningProperties.PriorityLevel.Message,
                        Strings.Text(Strings.ID.WINDOWSMGR_LAYOUT_RESET_RESULT),
                        Strings.Text(Strings.ID.WINDOWSMGR_LAYOUT_RESET_WARN),
                        CommandStep.MessageSettings.MessageButtons.YesNoCancel,
                        default(CommandStep.MessageSettings.MessageForm),
                        Strings.ID.WINDOWSMGR_LAYOUT_RESET_RESULT.ToString());

                    // Only Yes resets and reloads the layout; No and Cancel leave it as it is.
                    if (progressResult == CommandStep.MessageSettings.MessageButtons.Yes)
                    {
                        ReloadScreenLayout(true);
                    }

                    break;

                case LocalCommands.WindowToggle:
                    ToggleControlVisibility(command);
                    break;

                default:
                    if (command.CommandID == (int)LocalCommands.UserDefinedTabPage)
                    {
                        // Nothing to do
                    }
                    break;
            }
            ResumeBarLayout();
            return retVal;
        }

        public override bool HasActiveCommand()
        {
            if (!IsMyFrameActive)
            {
                // This delegates through the active frame's VisibilityManager, while the other
                // overrides use its WindowCommandHandler.
                return ActiveFrame.VisibilityManager.HasActiveCommand();
            }

            // Zero is tested as well as NoCommand, because the enum field starts at 0 before any
            // command has set it.
            return currentCommand != LocalCommands.NoCommand && currentCommand != 0;
        }

        /// <summary>
        /// Method to create a DockableView, only works for drawing views at the moment. This converts the active window into a dockable window
        /// </summary>
        private void CreateDockableView()
        {
            // This method isn't respecting active view, so just always use mainFrame.ActiveView...
            DrawingView view = mainFrame.ActiveView as DrawingView;
            // A null view is passed through when the active view is not a DrawingView.
            mainFrame.CreateDockableView(view);
        }

        private void CreateViewFrame()
        {
            // Requires an active view; UpdateUIClues enables this command only when one exists and
            // CanViewFrame accepts it.
            ViewType viewType = mainFrame.ActiveView.ViewType;
            
            mainFrame.CreateViewFrame(viewType);
        }

        private void CreateView(ViewType view)
        {
            IViewRouter route = mainFrame.ActiveViewRouter.JobPortal().NewViewRouter();
            IJob job = route.JobPortalEx().Job;

            // With exactly one selected entity of type BribeLio, the new view is opened on that
            // entity. Otherwise the router keeps its default view target.
            if (job.SelectedItems.Count == 1 && job.SelectedItems.GetAt(0).Entity is BribeLio)
                route.UpdateViewedEntity(job.SelectedItems.GetAt(0).Entity);

            route.ViewType = view;
            mainFrame.CreateUIView(route);
        }

        private void ShowOverView(bool visible)
        {
            ShowOverView(PlanViewNorthCommand, visible);
        }

        private void ShowOverView(Command cmd, bool visible)
        {
            // Nothing happens when the overlay is already in the wanted state. Otherwise each
            // child drawing view redraws its overlays.
            if (DrawingView.OverlaySettingCollection.OverlaysVisible(cmd.DisplayName) != visible)
            {
                DrawingView.OverlaySettingCollection.SetOverlaysVisible(cmd.DisplayName, visible);
                foreach (BaseView view in mainFrame.ChildViews)
                {
                    DrawingView dView = view as DrawingView;
                    if (dView != null)
                        dView.InvalidateOverlays();
                }
            }
        }

        private void SaveViewVisibilitySwitches(bool saveAsScheme)
        {
            DrawingView view = mainFrame.ActiveView as DrawingView;
            if (view != null)
            {
                ViewType viewType = view.ViewType;
                // On a layout sheet, the switches are saved for the active viewport's view type
                // unless that viewport is the sheet itself.
                if (view is LayoutSheetView)
                {
                    ViewType activeViewPortView = ((LayoutSheetView)view).ActiveViewPortType;
                    if (activeViewPortView != ViewType.LayoutSheetView)
                        viewType = activeViewPortView;
                }

                string viewTypeName = EnumDataExtractor.ExtractDisplayName(viewType);

                bool process = false;
                string filterName = null;
                if (!saveAsScheme)
                {
                    // A job save asks a yes/no question. A scheme save instead asks for a name in
                    // a dialog seeded with a unique candidate name and listing the existing
                    // schemes.
                    process = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
                        WarningProperties.PriorityLevel.Message,
                        string.Format(Strings.Text(Strings.ID.SWITCH_SAVE2), viewTypeName),
                        Strings.Text(Strings.ID.SWITCH_SAVE_DEFAULT),
                        CommandStep.MessageSettings.MessageButtons.YesNo,
                        false, Strings.ID.SWITCH_SAVE2.ToString()) == CommandStep.MessageSettings.MessageButtons.Yes;
                }
                else
                {
                    List<string> schemeList = view.ViewRouter.GetVisibilitySwitchSchemeNames(viewType);
                    string candidateName = LormeNix.DisplayProperties.DisplayPropertiesBase.CreateUniqueName(viewTypeName, new ArrayList(schemeList));
                    FilterEditDialog schemeNameDlg = new FilterEditDialog(Strings.Text(Strings.ID.DROPDOWNMENU_FILTERS),
                        Strings.Text(Strings.ID.SWITCH_TITLE) + " - " + viewTypeName, candidateName);
                    schemeNameDlg.AllowFilterNameDelete = false;	// Can't delete existing filters from scheme list
                    schemeNameDlg.Text = Strings.Text(Strings.ID.SWITCH_SCHEME_NAME);
                    foreach (string name in schemeList)
                        schemeNameDlg.FilterListItems.Add(new FilterEditDialog.FilterListItem(name));
                    process = schemeNameDlg.ShowDialog() == DialogResult.OK;
                    filterName = schemeNameDlg.SelectedFilterName;
                }

                // Declining or cancelling either prompt ends the method with nothing saved.
                if (!process)
                    return;

                int index = 0;                                               
                SwitchInfoCollection switches = SwitchInfoCollection.FromRuntimeDrawingData(view.VisibilitySwitchData.ToRuntimeDrawingData(viewType));
                // filterName stays null for a job save; for a scheme save it is the name chosen in
                // the dialog.
                mainFrame.ActiveViewRouter.SaveJobVisibilitySwitches(viewType, switches, filterName);

                if (saveAsScheme)
                {
                    List<string> schemeList = view.ViewRouter.GetVisibilitySwitchSchemeNames(viewType);
                    view.VisibilitySwitchData.SchemeList.Clear();
                    view.VisibilitySwitchData.SchemeList.AddRange(schemeList);
                    // The dropdown index is one more than the list position. For example, with
                    // schemes ["A","B"] and filterName "B", index is 2; a name not in the list
                    // gives 0.
                    index = schemeList.IndexOf(filterName);
                    index++;
                    view.VisibilitySwitchData.SelectedIndex = index;
                    mainFrame.VisibilitySwitches.InitializeVisibilitySwitchDropdown(schemeList, index);
                }
            }
        }

        private void PopulateSwtichCategoryListItems(System.Windows.Forms.ListView switchListView, SwitchCategory[] switchCategories)
        {
            // Categories whose enum field carries Browsable(false) are skipped. Each row's Tag
            // keeps the enum value so the order can be read back.
            foreach (SwitchCategory category in switchCategories.Where(IsSwitchCategoryBrowsable))
            {
                ListViewItem item = new ListViewItem(EnumDataExtractor.ExtractDisplayName(category));
                item.Tag = category;
                switchListView.Items.Add(item);
            }
        }

        private bool IsSwitchCategoryBrowsable(SwitchCategory enumValue)
        {
            // A value with no named field, such as a combination of flags, has no attribute to
            // read and counts as browsable, as does a field without the attribute.
            FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
            if (fieldInfo != null)
            {
                var attributes = fieldInfo.GetCustomAttributes(typeof(BrowsableAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((BrowsableAttribute)attributes[0]).Browsable;
                }
            }

            return true;
        }

        /// <summary>
        /// Use our default switch sorting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void VisibilitySwitchOrder_DefaultSort(object sender, EventArgs args)
        {
            ListSequencePopUp dlg = sender as ListSequencePopUp;
            if (dlg != null)
            {
                // Replaces the rows with the default order, which the user can still change before
                // confirming.
                dlg.ListView.Items.Clear();
                PopulateSwtichCategoryListItems(dlg.ListView, TriStateSwitchTreeNode.GetDefaultSwitchCategoryOrder());
            }
        }

        private void EditVisibilitySwitchOrder()
        {
            ListSequencePopUp dlg = new ListSequencePopUp(Strings.Text(Strings.ID.SWITCH_ORDER_TITLE));
            dlg.DefaultSortHandler = new EventHandler(VisibilitySwitchOrder_DefaultSort);
            PopulateSwtichCategoryListItems(dlg.ListView, TriStateSwitchTreeNode.SwitchCategorySortOrder);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The order is written into the plan view's switch state. Categories not yet in it
                // get new nodes, and each node's SortOrder becomes its row index, so the third row
                // gets 2.
                VisibilitySwitchUserState state = DrawingView.GetSwitchUserState(ViewType.PlanView);		// Standard is for all - planview has all categories - HACK
                foreach (ListViewItem item in dlg.ListView.Items)
                {
                    SwitchCategory category = (SwitchCategory)item.Tag;
                    VisibilitySwitchNodeState node = state.Find(category);
                    if (node == null)
                    {
                        node = new VisibilitySwitchNodeState(category);
                        state.Add(node);
                    }

                    node.SortOrder = item.Index;
                }

                mainFrame.VisibilitySwitches.UpdateTreeSortOrder(state);
            }
        }

        private bool AddSelectedToVisibilitySwitchFavorite(VisibilityFavorite favorite)
        {
            bool validAdd = false;
            // Nothing is added when no tri-state node is selected or the node yields no switch
            // info, and false is returned.
            TriStateSwitchTreeNode node = mainFrame.VisibilitySwitches.VisibilityTree.SelectedNode as TriStateSwitchTreeNode;
            if (node != null)
            {
                SwitchInfo info = mainFrame.VisibilitySwitches.GetSwitchInfoFromNode(node);
                if (info != null)
                {
                    favorite.FavoriteSwitches.MergeSwitchGraph(info);
                    favorite.ResetMasks();													// Reset Not sure if this will be needed...
                    validAdd = true;
                }
            }
            return validAdd;
        }

        private void CreateVisibilitySwitchFavorite()
        {
            if (mainFrame.ActiveView != null)
            {
                ViewType viewType = mainFrame.ActiveView.ViewType;
                string favoriteName = InputBox.GetString(
                    Strings.Text(Strings.ID.SWITCH_FAV_CREATE),
                    Strings.Text(Strings.ID.SWITCH_FAV_NAME),
                    Strings.Text(Strings.ID.SWITCH_FAV_DEFAULT_NAME));

                // An empty or cancelled name creates nothing. Once a name is given, the favorite
                // is added even if no switch is selected, but the menu commands are rebuilt only
                // when a switch was merged into it.
                if (!string.IsNullOrEmpty(favoriteName))
                {
                    VisibilityFavorite newFavorite = new VisibilityFavorite(viewType, favoriteName);
                    mainFrame.VisibilitySwitches.AddVisibilitySwitchFavorite(newFavorite);

                    if (AddSelectedToVisibilitySwitchFavorite(newFavorite))
                        UpdateDynamicVisibilityFavoriteCommands();
                }
            }
        }

        public override bool OnCurrentViewChange(ViewChangedEventArgs args)
        {

            if (!IsMyFrameActive)
            {
                return ActiveFrame.VisibilityManager.OnCurrentViewChange(args);
            }
            else
            {
                // A change to a different, non-empty view type rebuilds the favorite commands for
                // that type.
                if (args.CurrDetails.ViewType != args.PrevDetails.ViewType && !args.CurrDetails.IsEmpty())
                {
                    //as we have a valid new view type, create the favorite visibility commands accordingly
                    UpdateDynamicVisibilityFavoriteCommands();
                }
                else if (args.IsClosing)
                {
                    //if the current view is never re-entered the previous pointer is never nullified so we need to
                    //unset our previous active favorites explicitly
                    ViewType priorType = args.PrevDetails.ViewType;
                    // Closing a view deactivates the favorites of its view type, since no later
                    // view change may do it.
                    foreach (VisibilityFavorite favorite in mainFrame.VisibilitySwitches.SwitchFavorites)
                    {
                        if (favorite.ViewType == priorType)
                            favorite.IsActive = false;
                    }
                }

            }


            // Always false, so view changes are never treated as handled here.
            return false;
        }

        private void UpdateDynamicVisibilityFavoriteCommands()
        {
            // With no favorites or no active view nothing is rebuilt, and the existing
            // sub-commands and active list are left as they were.
            if (mainFrame.VisibilitySwitches.HasVisibilitySwitchFavorites && mainFrame.ActiveView != null)
            {
                ViewType viewType = mainFrame.ActiveView.ViewType;

                mainFrame.VisibilitySwitches.UpdateFavoriteButtons(viewType);			// Ribbon Panel Buttons

                // Remove all existing favorite sub-commands
                Command viewWindowMenuCommand = AllValidCommands.FindID((int)LocalCommands.VisibilitySwitches_AddToFavorite);
                // Removes from the end down to index 1. Index 0 is kept because AddCommands adds
                // the new-favorite command there first.
                for (int i = viewWindowMenuCommand.SubCommands.Count - 1; i > 0; i--)
                    viewWindowMenuCommand.SubCommands.RemoveAt(i);

                activeVisibilityFavorites.Clear();

                int index = 0;
                foreach (VisibilityFavorite favorite in mainFrame.VisibilitySwitches.SwitchFavorites)
                {
                    // A favorite applies when its view type shares any bit with the active view
                    // type, unlike the all-bits test used elsewhere.
                    if ((favorite.ViewType & viewType) != 0)
                    {
                        activeVisibilityFavorites.Add(favorite);

                        int commandID = (int)LocalCommands.VisibilitySwitches_Favorite0 + index;
                        Command subCommand = new Command(new CommandDefinition(commandID, ((LocalCommands)commandID).ToString(), Guid.NewGuid(), null, string.Empty)
                        {
                            DisplayName = favorite.Name,
                        },
                            ViewType.AllViews, MenuCategories.VisibilitySwitches, BarCategories.Default, 0, index);

                        viewWindowMenuCommand.SubCommands.Add(subCommand);
                        index++;
                        // Stops after four, matching the four favorite command IDs that
                        // RouteCommand maps back to the list.
                        if (index >= MaxVisibilitySwitchFavoriteCount)		// Sanity check - no more than maximum allowed
                            break;
                    }
                }
            }
        }

        private void AddVisibilityFavoriteSwitchNodes(TreeNode parentNode, SwitchInfoCollection switchCollection)
        {
            foreach (SwitchInfo switchInfo in switchCollection)
            {
                LormeNixTreeNode node = new LormeNixTreeNode(switchInfo.DisplayName);
                parentNode.Nodes.Add(node);

                // A state other than OFF, ON or INDET leaves the node's default check status.
                switch (switchInfo.State)
                {
                    case SwitchInfo.OFF:
                        node.CheckStatus = CheckState.Unchecked;
                        break;
                    case SwitchInfo.ON:
                        node.CheckStatus = CheckState.Checked;
                        break;
                    case SwitchInfo.INDET:
                        node.CheckStatus = CheckState.Indeterminate;
                        break;
                }
                // The tag keeps the original switch so that AddSwitchInfoToFavorite can recover
                // its invariant name after editing.
                node.Tag = switchInfo;

                if (switchInfo.SubSwitches != null)
                    AddVisibilityFavoriteSwitchNodes(node, switchInfo.SubSwitches);
            }
        }

        private void AddSwitchInfoToFavorite(TreeNodeCollection editedNodes, SwitchInfoCollection switchCollection)
        {
            foreach (LormeNixTreeNode node in editedNodes)
            {
                SwitchInfo info = (SwitchInfo)node.Tag;
                // Builds a new switch from the tagged original's names and the node's edited check
                // state, recursing into child nodes.
                SwitchInfo newSwitch = new SwitchInfo(info.InvariantName, info.DisplayName, (int)node.CheckStatus);

                if (node.Nodes.Count > 0)
                {
                    newSwitch.SubSwitches = new SwitchInfoCollection();
                    AddSwitchInfoToFavorite(node.Nodes, newSwitch.SubSwitches);
                }

                switchCollection.Add(newSwitch);
            }
        }

        private void EditVisibilitySwitchFavorites()
        {
            ViewType viewType = mainFrame.ActiveView.ViewType;
            string viewName = EnumDataExtractor.ExtractDisplayName(viewType);

            treePopUp = new CheckBoxTreePopUp(Strings.Text(Strings.ID.SWITCH_FAV_CREATE2) + " - " + viewName);
            treePopUp.Size = new Size(300, 400);

            foreach (VisibilityFavorite favorite in mainFrame.VisibilitySwitches.SwitchFavorites)
            {
                // Only favorites that share a bit with the active view type are shown. Each one
                // becomes a top-level node with its switches below it.
                if ((favorite.ViewType & viewType) != 0)
                {
                    LormeNixTreeNode node = new LormeNixTreeNode(favorite.Name);
                    treePopUp.TreeView.Nodes.Add(node);
                    AddVisibilityFavoriteSwitchNodes(node, favorite.FavoriteSwitches);
                }
            }
            treePopUp.TreeView.ExpandAll();
            // Parent and child checks sync automatically, and the user cannot turn that off.
            treePopUp.IsAutoSyncParentChildEnabled = true;
            treePopUp.ShowAutoSyncCheckBox = false;
            treePopUp.TreeView.LabelEdit = true;
            treePopUp.TreeView.BeforeLabelEdit += new NodeLabelEditEventHandler(FavoriteEditTreeView_BeforeLabelEdit);
            treePopUp.TreeView.ContextMenuStrip = new ContextMenuStrip();
            // Rename and delete share one handler, which tells them apart by the item's text.
            ToolStripMenuItem renameItem = new ToolStripMenuItem(Strings.Text(Strings.ID.RENAME), ImageArchive.GetImage("TextBlock.EditCell.ico"), new EventHandler(EditFavoriteContextMenuClick), Keys.F2);
            treePopUp.TreeView.ContextMenuStrip.Items.Add(renameItem);
            ToolStripMenuItem deleteItem = new ToolStripMenuItem(Strings.Text(Strings.ID.TOOLBAR_TOOLTIP_DELETE), ImageArchive.GetImage("general.delete.ico"), new EventHandler(EditFavoriteContextMenuClick), Keys.None);
            treePopUp.TreeView.ContextMenuStrip.Items.Add(deleteItem);

            if (treePopUp.ShowDialog() == DialogResult.OK)
            {
                // On OK, every favorite for this view type is replaced by what the tree now holds,
                // so deleted and renamed nodes take effect. Cancel leaves the favorites unchanged.
                mainFrame.VisibilitySwitches.ClearVisibilitySwitchFavorites(viewType);

                foreach (LormeNixTreeNode node in treePopUp.TreeView.Nodes)
                {
                    VisibilityFavorite favorite = new VisibilityFavorite(viewType, node.Text);
                    AddSwitchInfoToFavorite(node.Nodes, favorite.FavoriteSwitches);
                    mainFrame.VisibilitySwitches.AddVisibilitySwitchFavorite(favorite);
                }

                mainFrame.VisibilitySwitches.UpdateFavoriteButtons(viewType);
                UpdateDynamicVisibilityFavoriteCommands();
            }

            // The dialog is disposed whatever the result, and the field is cleared.
            treePopUp.Dispose();
            treePopUp = null;
        }

        private void FavoriteEditTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only top-level nodes, which are the favorite names, can be renamed. Switch labels
            // stay fixed.
            if (e.Node.Level > 0)
                e.CancelEdit = true;
        }

        private void EditFavoriteContextMenuClick(object sender, EventArgs args)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            TreeNode node = this.treePopUp.TreeView.SelectedNode;

            if (node != null)
            {
                if (item.Text == Strings.Text(Strings.ID.RENAME))
                {
                    // Renaming from a child climbs to its top-level favorite first. For example, a
                    // node at level 2 climbs twice.
                    if (node.Level > 0)
                    {
                        int depth = node.Level;
                        for (int i = 0; i < depth; i++)
                            node = node.Parent;

                        this.treePopUp.TreeView.SelectedNode = node;
                    }
                    node.BeginEdit();
                }
                else if (item.Text == Strings.Text(Strings.ID.TOOLBAR_TOOLTIP_DELETE))
                {
                    // A node being edited is not deleted. Any other selected node, at any level,
                    // is removed.
                    if (!node.IsEditing)
                    {
                        node.Remove();
                    }
                }
            }
        }

        #region Dynamic Windows Handling

        /// <summary>
        /// Unload the current screen layout and reload it from a hard coded layout file.
        /// This method doesn't save the loaded layout, it just refreshes the window layout
        /// </summary>
        /// <param name="restoreDefaults"></param>
        private void ReloadScreenLayout(bool restoreDefaults)
        {
            if (ValidDotNetManager)
            {
                //clear our layout document as we want the factory default
                if (layoutDoc != null)
                    layoutDoc = null;
                if (layoutRootElement != null)
                    layoutRootElement = null;
                
                // With restoreDefaults, the settings slot is reset first so that the load below
                // reads the default layout.
                if (restoreDefaults)
                {
                    //remove dockable views
                    RestoreBarLayouts();
                }

                SuspendBarLayout();

                // Every bar is removed from a copy of the collection, since removal edits the
                // manager's list.
                ArrayList barsToRemove = new ArrayList(dotNetBarManager.Bars);

                foreach (Bar bar in barsToRemove)
                {
                    //remove bar and therefore control
                    dotNetBarManager.RemoveBar(bar);
                }

                //repopulate bar manager with containers and bars from our definition file
                LoadDockContainers();

                //check that all control's have a home and if not we create a default floating window for them
                ValidateRegisteredControls();

                // The result is not used.
                mainFrame.UICommands();
                ResumeBarLayout();
            }
            // Runs even when the bar manager is not valid, which replaces the window positions
            // with the defaults.
            LoadWindowPositionsFromDefault();
        }



        /// <summary>
        /// Method to toggle the state of a dockcontainer or free floating plugin dialog from the view menu
        /// </summary>
        /// <param name="cmd"></param>
        private void ToggleControlVisibility(Command cmd)
        {
            // The registered control is found by the toggle's display text. If none matches,
            // nothing changes.
            Control control = GetControlFromName(cmd.DisplayNameWithoutHotkey);
            if (control != null)
                ToggleWindowVisibility(control);
        }

        Control GetControlFromName(string name)
        {
            // Returns the first registered control with that exact text, or null.
            return (
                from control in controls
                where control.Text == name
                select control
                ).FirstOrDefault();
        }

        /// <summary>
        /// method to update our visibility commands when the dock containers have been reordered from within the UI
        /// Also fires the performs a refresh on the new active tab's Mdi view control (associated with the dock container), 
        /// because the data it is presenting may have been changed by another mdi view/window since the last view of it. 
        /// This refreshes the window and avoids the odd rendering effect of the view window once tabbed into
        /// </summary>
        internal void OnControlTabChanged(object sender, DevComponents.DotNetBar.DockTabChangeEventArgs e)
        {
            Bar bar = sender as Bar;
            DockContainerItem oldContainer = e.OldTab as DockContainerItem;
            DockContainerItem newContainer = e.NewTab as DockContainerItem;

            if (bar != null)
            {
                // Only the newly shown tab's control is refreshed; the old container is not used.
                bool newIsContainer = (newContainer != null);
                if (newContainer != null)
                {
                    if (newIsContainer && newContainer.Control != null)
                    {
                        newContainer.Control.Refresh();
                    }
                }
            }
        }

        private void BarManager_BarDock(object sender, EventArgs e)
        {
            Bar bar = sender as Bar;

            // A drawing view that has just docked is rescaled to fit its new size.
            if (bar != null && bar.SelectedDockContainerItem != null && bar.SelectedDockContainerItem.Control != null
               && bar.SelectedDockContainerItem.Control is DrawingView)
            {
                (bar.SelectedDockContainerItem.Control as DrawingView).ScaleForBestFit();
            }
        }

        public void dotNetBarManager_BarTearOff(object sender, EventArgs e)
        {
            Bar bar = sender as Bar;

            if (bar != null)
            {
                // A torn-off drawing view is rescaled for its floating size, and the bar's caption
                // and close handling are set up.
                if (bar.SelectedDockContainerItem != null && bar.SelectedDockContainerItem.Control != null
               && bar.SelectedDockContainerItem.Control is DrawingView)
                {
                    (bar.SelectedDockContainerItem.Control as DrawingView).ScaleForBestFit();

                }

                //set the bar caption to sync with the label of the selected dock so it is always current
                bar.AutoSyncBarCaption = true;

                //disable the hide floating property so the bar doesn't close when the user clicks away. The view will remain accessible through the view menu window toggles
                bar.HideFloatingInactive = false;

                //add events for handling the closing and closed event of specific bars so we can do things on closing based upon it's type
                bar.DockTabClosing += new DockTabClosingEventHandler(mainFrame.CommandUI.bar_DockTabClosing);
                bar.DockTabClosed += new DockTabClosingEventHandler(mainFrame.CommandUI.bar_DockTabClosed);
            }
        }

        /// <summary>
        /// method used to toggle the visibility of dockcontainers based upon the view menu setting.
        /// Because dock containers may be tabbed together in a dock, the method handles the multiple
        /// view visibility toggling in the case where a user hides a view which may be tabbed together
        /// with another view. They aren't considered a single item or container in that scenario but multiple
        /// containers distributed into different tabs
        /// </summary>
        private void ToggleWindowVisibility(Control control)
        {
            //select the latest updated container item matching the generated name
            DockContainerItem item = mainFrame.CommandUI.FindBarItem<DockContainerItem>(control.Text);

            // With no matching container, nothing happens. Showing a container also selects it, so
            // a container that shares a bar with others as a tab comes to the front.
            if (item != null)
            {
                if (item.Visible)
                {
                    BarUtilities.SetDockContainerVisible(item, false);
                }
                else
                {
                    BarUtilities.SetDockContainerVisible(item, true);
                    item.Selected = true;
                }

            }
        }
        private void SetAllWindowVisibility(bool visible)
        {
            foreach (Control control in controls)
            {
                DockContainerItem item = mainFrame.CommandUI.FindBarItem<DockContainerItem>(control.Text);

                // Only containers whose visibility differs are changed.
                if (item != null && item.Visible != visible)
                {
                    BarUtilities.SetDockContainerVisible(item, visible);
                }
            }
        }
        #endregion

        #region Commands
        Command viewMenuNavigationCommand;
        private Command ViewMenuNavigationCommand
        {
            get
            {
                // Each navigation command is built once, on first use, with a fixed ID and GUID,
                // and the same instance is returned after that.
                if (viewMenuNavigationCommand == null)
                {
                    CommandDefinition definition = new CommandDefinition(66, LocalCommands.ViewMenu.ToString(),
                        new Guid("7E529F5D-2A2F-4BED-96EC-CCC7E4A6C1FA"), Strings.ID.COMMANDNAME_VIEW, string.Empty);

                    this.viewMenuNavigationCommand = new Command(definition, ViewType.AllViews, MenuCategories.Window,
                        BarCategories.Default, 0, 0);
                    // This parent is hidden from display and acts only as a container for
                    // sub-commands.
                    this.viewMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }
                return viewMenuNavigationCommand;
            }
        }

        Command windowMenuNavigationCommand;
        private Command WindowMenuNavigationCommand
        {
            get
            {
                if (windowMenuNavigationCommand == null)
                {
                    CommandDefinition definition = new CommandDefinition(56, LocalCommands.WindowMenu.ToString(),
                        new Guid("3490F8A8-A761-4954-AA07-2943D674F879"), Strings.ID.COMMANDNAME_WINDOW, string.Empty);

                    this.windowMenuNavigationCommand = new Command(definition, ViewType.AllViews, MenuCategories.Arrange,
                        BarCategories.Default, 0, 0);
                    this.windowMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }
                return windowMenuNavigationCommand;
            }
        }

        Command viewWindowMenuNavigationCommand;
        private Command ViewWindowMenuNavigationCommand
        {
            get
            {
                if (viewWindowMenuNavigationCommand == null)
                {
                    CommandDefinition definition = new CommandDefinition(67, LocalCommands.ViewWindowMenu.ToString(),
                        new Guid("8EE40A5E-C7BC-41fa-807A-04080320643C"), Strings.ID.COMMANDNAME_VIEW_WINDOWS, @"general.views.ico");

                    this.viewWindowMenuNavigationCommand = new Command(definition, ViewType.AllViews, MenuCategories.Window,
                        BarCategories.Main, 0, 0);
                }
                return viewWindowMenuNavigationCommand;
            }
        }

        Command visibilitySwitchMenuNavigationCommand;
        private Command VisibilitySwitchMenuNavigationCommand
        {
            get
            {
                if (visibilitySwitchMenuNavigationCommand == null)
                {
                    CommandDefinition definition = new CommandDefinition(44, LocalCommands.VisibilitySwitches_SubMenu.ToString(),
                        new Guid("5E787CE9-90FB-4D92-8A5D-D639F0881A63"), Strings.ID.SWITCH_TITLE, string.Empty);

                    this.visibilitySwitchMenuNavigationCommand = new Command(definition, ViewType.AllViews, MenuCategories.Window,
                        BarCategories.Default, 0, 1);
                    this.visibilitySwitchMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }
                return visibilitySwitchMenuNavigationCommand;
            }
        }

        /// <summary>
        /// The visibility switch sub-commands need only be routable by clicking on the VisibilitySwitch dropdown in the view tab menu. 
        /// This method provides access to this otherwise hidden commands so that they may also be shortcut tracked
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<Command> GetVisibilitySwitchSubCommands()
        {
            // Returns the live sub-command collection, not a copy.
            return VisibilitySwitchMenuNavigationCommand.SubCommands;
        }

        Command planViewNorthCommand;
        private Command PlanViewNorthCommand
        {
            get
            {
                if (planViewNorthCommand == null)
                {
                    CommandDefinition definition = new CommandDefinition(68, LocalCommands.PlanViewNorthOverviewOnOff.ToString(),
                        new Guid("7CAE9F63-D804-4471-B487-0E4EC267770E"), Strings.ID.PLUGINT0I_PLANVIEWNORTH, string.Empty);

                    this.planViewNorthCommand = new Command(definition, ViewType.AllViews, MenuCategories.Window,
                        BarCategories.Default, 2, 2);
                    this.planViewNorthCommand.AllowCommandToBeDisplayed = false;
                }

                return planViewNorthCommand;
            }
        }

        public Command GenerateUserDefinedTabCommand(Guid tabGuid, ViewType views, string name, int order)
        {
            // A command with this GUID is reused when it already exists, so repeated calls for the
            // same tab do not add duplicates. A new one is added to AllValidCommands and given its
            // state at once.
            Command command = AllValidCommands.FindID(tabGuid);
            if (command == null)
            {
                command = new Command(new CommandDefinition(160, name, tabGuid, Strings.ID.ExplorerTreeNodeJobDescription, String.Empty),
                    views, MenuCategories.Panels, BarCategories.Panels_Universal, order, 0);

                AllValidCommands.Add(command);

                UpdateUIClues(command, mainFrame.UICommands());
            }
            return command;
        }

        public override void AddCommands()
        {
            // Plan-view-north goes first in the view window menu, and the window toggles from
            // Register are added after these entries.
            ViewWindowMenuNavigationCommand.SubCommands.Add(PlanViewNorthCommand);

            // The n++ increments are never read back; each command's ID is the value n holds just
            // before its definition is built.
            int n = 60;
            Command showAll = new Command(new CommandDefinition(n++, LocalCommands.ShowAll.ToString(),
                new Guid("8CBAF494-3363-4533-8F04-9352A654D875"), Strings.ID.GENERAL_BUTTONTEXT_SHOWALL, string.Empty),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 3, 0);
            showAll.AddShortcut(ShortcutPicker.ValidShortcuts.None);                // Percolated from submenu - HACK
            showAll.SupportedInputModes = SupportedInputModes;
            showAll.AllowCommandToBeDisplayed = false;
            ViewWindowMenuNavigationCommand.SubCommands.Add(showAll);

            n = 61;
            Command hideAll = new Command(new CommandDefinition(n++, LocalCommands.HideAll.ToString(),
                new Guid("70B653DD-C1F4-4f8d-A551-D932AF9FFBD2"), Strings.ID.GENERAL_BUTTONTEXT_HIDEALL, string.Empty),
                    ViewType.AllViews, MenuCategories.Window,
                    BarCategories.Default, 3, 1);
            hideAll.AddShortcut(ShortcutPicker.ValidShortcuts.None);                // Percolated from submenu - HACK
            hideAll.SupportedInputModes = SupportedInputModes;
            hideAll.AllowCommandToBeDisplayed = false;
            ViewWindowMenuNavigationCommand.SubCommands.Add(hideAll);

            n = 69;
            Command restoreOptions = new Command(new CommandDefinition(n++, LocalCommands.RestoreDefaultWindowState.ToString(),
                new Guid("260BB700-7B5D-49da-B727-CB4C0ED93AEB"), Strings.ID.RESTORE_DEFAULTS, @"ui.viewMenu.ico"),
                    ViewType.AllViews, MenuCategories.Window,
                    BarCategories.Default, 4, 0);
            restoreOptions.AddShortcut(ShortcutPicker.ValidShortcuts.None);         // Percolated from submenu - HACK
            restoreOptions.SupportedInputModes = SupportedInputModes;
            ViewWindowMenuNavigationCommand.SubCommands.Add(restoreOptions);

            // The view window menu is nested under the view menu only after its own sub-commands
            // are added.
            ViewMenuNavigationCommand.SubCommands.Add(ViewWindowMenuNavigationCommand);

            n = 45;
            Command saveSwitches = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_SaveJobProperties.ToString(),
                new Guid("34044233-CEAF-42B1-AE40-E604520A0BAB"), Strings.ID.SWITCH_SAVE, @"savesettings.ico"),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 1, 1);
            VisibilitySwitchMenuNavigationCommand.SubCommands.Add(saveSwitches);

            n = 46;
            Command savePreferences = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_SaveScheme.ToString(),
                new Guid("E1C3B00F-A0CC-4E0B-83AE-969DB8B76D77"), Strings.ID.SWITCH_SCHEME_NAME, @"savesettings.ico"),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 1, 2);
            VisibilitySwitchMenuNavigationCommand.SubCommands.Add(savePreferences);

            n = 47;
            Command editOrder = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_EditOrder.ToString(),
                new Guid("7FE8EF63-D07B-4DD7-814F-30C0CC744849"), Strings.ID.SWITCH_ORDER, @"general.dialogBox.ico"),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 2, 3);
            VisibilitySwitchMenuNavigationCommand.SubCommands.Add(editOrder);

            n = 48;
            Command addToFavorite = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_AddToFavorite.ToString(),
                new Guid("14CEB3EB-634C-42BC-B01C-BF416E81F3E7"), Strings.ID.SWITCH_FAV_ADD, string.Empty),
                    ViewType.AllViews, MenuCategories.Window,
                    BarCategories.Default, 3, 1);
            VisibilitySwitchMenuNavigationCommand.SubCommands.Add(addToFavorite);

            n = 53;
            Command createFavorite = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_NewFavorite.ToString(),
                new Guid("B6C197E8-AE6E-41AD-BD26-F2A5503BD378"), Strings.ID.SWITCH_FAV_CLEAR, @"general.plus.large.ico"),												// Bit of a cop out, but toolbar icon for easiest fuzzy file name match...
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 1, 0);
            // The new-favorite command is the first sub-command of add-to-favorite.
            // UpdateDynamicVisibilityFavoriteCommands keeps it at index 0 while rebuilding.
            addToFavorite.SubCommands.Add(createFavorite);

            n = 54;
            Command editFavorites = new Command(new CommandDefinition(n++, LocalCommands.VisibilitySwitches_EditFavorites.ToString(),
                new Guid("EB0587A2-A36A-4F3C-8A1D-474DB1D483D8"), Strings.ID.SWITCH_FAV_EDIT, "UI.TreeViewEdit.ico"),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 3, 2);
            VisibilitySwitchMenuNavigationCommand.SubCommands.Add(editFavorites);

            ViewMenuNavigationCommand.SubCommands.Add(VisibilitySwitchMenuNavigationCommand);

            n = 57;
            Command cascadeCmd = new Command(new CommandDefinition(n++, LocalCommands.Cascade.ToString(),
                new Guid("6373E8FC-30C4-4255-9640-AD74000C9BD2"), Strings.ID.COMMANDNAME_CASCADE, string.Empty),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(cascadeCmd);

            n = 59;
            Command tileHorz = new Command(new CommandDefinition(n++, LocalCommands.TileHorz.ToString(),
                new Guid("4709D6A8-0803-4597-BFE7-DB8040287A37"), Strings.ID.COMMANDNAME_TILE_HORIZ, string.Empty),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(tileHorz);

            n = 58;
            Command tileVert = new Command(new CommandDefinition(n++, LocalCommands.TileVert.ToString(),
                new Guid("DC175376-6907-4bf8-BF57-DA9B4F2AD0F6"), Strings.ID.COMMANDNAME_TILE_VERT, string.Empty),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(tileVert);

            n = 62;
            Command createDockableView = new Command(new CommandDefinition(n++, LocalCommands.CreateDockableView.ToString(),
                new Guid("F642C197-2594-4E80-8A8A-FE66211AACF9"), Strings.ID.COMMANDNAME_CREATEDOCKABLEVIEW,
                @"dockableView.ico"),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(createDockableView);

            n = 63;
            Command splitView = new Command(new CommandDefinition(n++, LocalCommands.CreateViewFrame.ToString(),
                new Guid("5C72B064-D363-49E4-8040-7FA4AE2FA0BB"), Strings.ID.COMMANDNAME_VIEWFRAME,
                @"viewFrame.ico"),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(splitView);

            n = 64;
            Command copyView = new Command(new CommandDefinition(n++, LocalCommands.CreatePlanView.ToString(),
                new Guid("5A0CFFA2-CF3C-4FE5-AA47-B3B0835BFB01"), Strings.ID.COMMANDNAME_CREATEPLANVIEW, @"general.planView(NoShadow).ico"),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            WindowMenuNavigationCommand.SubCommands.Add(copyView);

            n = 65;
            Command overview = new Command(new CommandDefinition(n++, LocalCommands.CreateJobOverview.ToString(),
                new Guid("58FF4325-1D50-4B1B-9537-C08005B67DE0"), Strings.ID.COMMANDNAME_OVERVIEW, @"underConstruction.ico"),
                ViewType.AllViews, MenuCategories.Arrange, BarCategories.Default, 0, 0);
            overview.AllowCommandToBeDisplayed = false;
            WindowMenuNavigationCommand.SubCommands.Add(overview);

            n = 55;
            Command radialEditor = new Command(new CommandDefinition(n++, LocalCommands.RadialPropertiesEditor.ToString(),
                new Guid("A33D9F0E-3ECF-4F04-870E-E4CBF0ABD43E"), Strings.ID.TOOLBAR_BUTTONTEXT_EDIT_PROPERTIES, string.Empty),
                ViewType.AllViews, MenuCategories.Window,
                BarCategories.Default, 0, 0);
            radialEditor.AddShortcut(ShortcutPicker.ValidShortcuts.SimulatorNext |
                ShortcutPicker.ValidShortcuts.SimulatorPrevious | ShortcutPicker.ValidShortcuts.SimulatorPausePlay);
            // The radial editor is registered on its own, outside every menu tree.
            AllValidCommands.Add(radialEditor);

            // Only direct sub-commands and context commands of the view and window menus get all
            // input modes. Deeper items, such as the visibility-switch sub-commands, keep what was
            // set when they were made.
            foreach (Command command in ViewMenuNavigationCommand.SubCommands)
                command.SupportedInputModes = InputMode.AllInputModesSupported;
            foreach (Command command in ViewMenuNavigationCommand.ContextCommands)
                command.SupportedInputModes = InputMode.AllInputModesSupported;
            foreach (Command command in WindowMenuNavigationCommand.SubCommands)
                command.SupportedInputModes = InputMode.AllInputModesSupported;
            foreach (Command command in WindowMenuNavigationCommand.ContextCommands)
                command.SupportedInputModes = InputMode.AllInputModesSupported;

            ViewMenuNavigationCommand.SupportedInputModes = InputMode.AllInputModesSupported;
            WindowMenuNavigationCommand.SupportedInputModes = InputMode.AllInputModesSupported;

            AllValidCommands.Add(WindowMenuNavigationCommand);
            AllValidCommands.Add(ViewMenuNavigationCommand);
        }

        LocalCommands currentCommand;
        public override CommandStep GetNextCommandStep()
        {
            if (!IsMyFrameActive)
            {
                return ActiveFrame.WindowCommandHandler.GetNextCommandStep();
            }

            CommandStep commandStep = new CommandStep();

            // Only a pending CreatePlanView yields a view change, for a plan view in a forced new
            // window. currentCommand is then reset, so the step is produced once; any other case
            // returns an empty step.
            if (currentCommand == LocalCommands.CreatePlanView)
            {
                IViewRouter route = mainFrame.ActiveViewRouter.JobPortal().NewViewRouter();
				route.RequestedViewAttributes = Daldaren.Shared.ViewOptions.ForceNewWindow;
				commandStep.Prompt = "";
                commandStep.ViewChange = new ViewUpdate(route, ViewUpdate.ActionType.UpdateUI, ViewType.Plan);
                currentCommand = LocalCommands.NoCommand;
            }

            return commandStep;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return true;
        }

        public override string GetFriendlyName()
        {
            return Strings.Text(Strings.ID.PLUGINT0I_WINDOW);
        }

        public override InputMode SupportedInputModes
        {
            get { return InputMode.AllInputModesSupported; }
        }

        public override void OnInputModeChanged(InputMode oldMode)
        {
            if(!mainFrame.IsClosing)
            { 
                bool toStacking = (ApplicationModeSettings.CurrentInputMode == StructureInputMode.Panel_Stacking);
                // Runs only when switching into or out of exactly Panel_Stacking.
                if (toStacking || oldMode == StructureInputMode.Panel_Stacking)
                {
                    SuspendBarLayout();
                    // The outgoing layout is saved while the cached screen layout still names the
                    // old mode, so it goes to the old mode's slot.
                    SaveVisibilityState(this, new CancelEventArgs());

                    TabItem activeTab = null;
                    if (toStacking)
                    {
                        //hide and show tabs as appropriate
                        foreach (TabItem t in mainFrame.CommandUI.TabStrip.Tabs)
                        {
                            BaseView dv = t.AttachedControl as BaseView;
                            // Entering stacking hides every tab view except the selected one.
                            if (dv != null && !t.IsSelected)
                                dv.Hide();
                        }
                    }
                    else
                    {
                        foreach (TabItem t in mainFrame.CommandUI.TabStrip.Tabs)
                        {
                            if (t.IsSelected)
                            {
                                // Leaving stacking remembers the selected tab so that its view can
                                // be activated after the other views are shown again.
                                activeTab = t;
                                break;
                            }
                        }
                    }
                    // Cleared after the save so that the reload resolves the layout for the new
                    // mode.
                    currentScreenLayout = null;     // Force reload for correct layout name

                    DockStyle currDock = mainFrame.CommandUI.TabStrip.Dock;
                    ReloadScreenLayout(false);      // False == leaving the settings file intact for the next and last save
                    // Reloading the bars can change the tab strip's docking, so its previous dock
                    // style is put back.
                    mainFrame.CommandUI.TabStrip.Dock = currDock;

                    mainFrame.CommandUI.UpdateNonActivePlanviewVisibility(!toStacking);
                    if (!toStacking)
                    {
                        // Show the views not currently selected in the Tabmenu, but let the view react if
                        // their parent planview Mdi windows become active.  after the view is selected.
                        foreach (TabItem t in mainFrame.CommandUI.TabStrip.Tabs)
                        {
                            BaseView dv = t.AttachedControl as BaseView;
                            // Hidden views other than the active one are shown first, and the
                            // active one is activated last so that it ends up in front.
                            if (dv != null && !dv.Visible && t != activeTab)
                                dv.Show();
                        }

                        if (activeTab != null)
                        {
                            BaseView dv = activeTab.AttachedControl as BaseView;
                            if (dv != null)
                                dv.Activate();
                        }
                    }

                    ResumeBarLayout();
                }
            }
        }
        #endregion

        /// <summary>
        /// Toggle command built for each registered control. Its menu category becomes Window after
        /// the base constructor, and its major order comes from DockWndOrderMajorOffset as it
        /// stands at construction. Two toggles compare equal when their display names without
        /// hotkeys match; GetHashCode comes from the base class.
        /// </summary>
        sealed class WindowToggleCommand : Command, IEquatable<WindowToggleCommand>
        {
            public WindowToggleCommand(CommandDefinition definition, string displayName) :
                base(definition, ViewType.AllViews, MenuCategories.VisibilitySwitches, BarCategories.Default, 0, 0)
            {
                DisplayName = displayName;
                OrderMajor = DockWndOrderMajorOffset;
                MenuCategory = MenuCategories.Window;
            }
            public bool Equals(WindowToggleCommand other)
            {
                return other != null && DisplayNameWithoutHotkey == other.DisplayNameWithoutHotkey;
            }
            public override bool Equals(object other)
            {
                return Equals(other as WindowToggleCommand);
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
