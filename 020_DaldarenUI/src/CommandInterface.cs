using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Ribbon;
using DevComponents.DotNetBar.Rendering;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Settings;
using LormeNix.UI;
using OfsCommon;
using Daldaren.Contracts;
using Daldaren.Interfaces.Commands;
using Daldaren.LocalizedStrings;
using Daldaren.Macros;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Strings = Daldaren.LocalizedStrings.Strings;
using Command = Daldaren.Shared.Command;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI
{
    /// <summary>
    /// An instance owns the bar manager, dock sites, ribbon, tab strip and search box of the
    /// MainFrame passed to its constructor. Everything is created in the constructor, but ribbon
    /// tabs and buttons only exist after the first CreateRibbon call, which comes from
    /// Application_Idle or the customize dialog.
    /// </summary>
    public class CommandInterface
    {
        private const int defaultDocWindowLength = 300;
        /// <summary>
        /// Auto-hide and auto-show timeouts for the three HoverExpandSpeed settings, applied in
        /// ApplyUIProgramSettings to the docked auto-hide panels and to the ribbon. In each pair
        /// hiding takes longer than showing; for example, Medium hides after 500 and shows after
        /// 100.
        /// </summary>
        const int DockedHideTimeoutSlow = 800;
        const int DockedShowTimeoutSlow = 300;
        const int DockedHideTimeoutMedium = 500;
        const int DockedShowTimeoutMedium = 100;
        const int DockedHideTimeoutFast = 100;
        const int DockedShowTimeoutFast = 10;

         
        #region Fields...

        private MainFrame            mainFrm;
        private StatusBar            statusBar;
        private LormeNixTabStrip        tabStrip1;
        private DockSite             barLeftDockSite;
        private DockSite             barRightDockSite;
        private DockSite             barTopDockSite;
        private DockSite             barBottomDockSite;
        private DockSite             toolbarLeftDockSite;
        private DockSite             toolbarRightDockSite;
        private DockSite             toolbarTopDockSite;
        private DockSite             toolbarBottomDockSite;
        private LormeNixRibbonControl   ribbonControlMain;
        private LormeNixDotNetBarManager    dotNetBarManager;
        /// <summary>
        /// Set by each instance's InitBarManager, so the static ShowShortcutKeysInToolTips reads
        /// and writes the manager of the most recently constructed CommandInterface. It stays null
        /// until one has been constructed.
        /// </summary>
        private static DotNetBarManager  staticDotNetBarManager;

        /// <summary>
        /// Copy of the last value given to ShowToolTips. CreateRibbon_SetToolTip reads this field,
        /// not the manager, so rich tooltips are attached only to ribbon buttons built after the
        /// setter ran with true.
        /// </summary>
        private bool              showToolTips;
        /// <summary>
        /// Backing field for RibbonsLayoutSettings. It is null until first read; after that, the
        /// same instance is edited and saved by the customize dialog, restore-defaults and QAT
        /// handlers.
        /// </summary>
        private RibbonsLayoutDetailSettings        _ribbonsLayoutSettings;
        
        /// <summary>
        /// Dirty flags consumed by Application_Idle. UpdateUI requests a refresh on the next idle
        /// pass, and RebuildUI widens the toolbar part of that refresh from the changed commands to
        /// all commands. Both are cleared after the pass.
        /// </summary>
        private bool              updateUI        = false;
        private bool              rebuildUI       = false;
        /// <summary>
        /// Name of the XML attribute that dotNetBarManager_SerializeItem writes on every dock
        /// container item and dotNetBarManager_DeserializeItem reads back, to spot windows that
        /// were placeholders when the layout was saved.
        /// </summary>
        static string             ValidWindowAttributeName   = "ValidWindow";
        /// <summary>
        /// Shared name for placeholder controls from CreateDummyControl and for dock items restored
        /// as invalid. Both ContainerLoadControl and SerializeItem test for this exact string.
        /// </summary>
        static string             dummyControlName = "TempDockControl";
        
        /// <summary>
        /// Net count of bar manager popups currently open. PopupOpen events raise it and PopupClose
        /// events lower it, never below zero; the PopupOpen property and CmdKeyHandler read it.
        /// </summary>
        private int               popupOpen;
        /// <summary>
        /// Nesting depth of SuspendBarLayout calls. The bar manager's layout resumes only when
        /// ResumeBarLayout brings this back to zero.
        /// </summary>
        private int               barSuspendedCount;
        #endregion Fields

        #region Public Properties...
        internal MainFrame MainFrame
        {
            get
            {
                return mainFrm;
            }
        }

        public StatusBar   StatusBar                 { get { return statusBar; } }
        internal LormeNixTabStrip TabStrip                      { get { return tabStrip1; } }
        public LormeNixDotNetBarManager  BarManager                   { get { return dotNetBarManager; } }

        /// <summary>
        /// Guards the bar lookups and Application_Idle. It is false while the frame is disposing
        /// and also while the manager holds no bars at all, for example before the status bar or
        /// any dockable window has been added.
        /// </summary>
        private bool ValidDotNetBarManager           { get { return ((mainFrm.Disposing == false) &&
                                                                    (dotNetBarManager != null) &&
                                                                    (dotNetBarManager.Bars != null) &&
                                                                    (dotNetBarManager.Bars.Count > 0)); } }

        /// <summary>
        /// Static because the OfsMenuItem constructor reads it. It goes through
        /// staticDotNetBarManager, so a CommandInterface must have been constructed before any
        /// OfsMenuItem is built or this property is used.
        /// </summary>
        internal static bool ShowShortcutKeysInToolTips
        {
            get { return staticDotNetBarManager.ShowShortcutKeysInToolTips; }
            set { staticDotNetBarManager.ShowShortcutKeysInToolTips = value; }
        }

        internal bool AlwaysShowFullMenus
        {
            get { return dotNetBarManager.AlwaysShowFullMenus; }
            set { dotNetBarManager.AlwaysShowFullMenus = value; }
        }

        /// <summary>
        /// Gets or sets the show full menus on hover.
        /// </summary>
        /// <value>The show full menus on hover.</value>
        internal bool ShowFullMenusOnHover
        {
            get
            {
                return this.dotNetBarManager.ShowFullMenusOnHover;
            }
            set
            {
                this.dotNetBarManager.ShowFullMenusOnHover = value;
            }
        }

        /// <summary>
        /// The setter writes both the manager flag and the showToolTips field. Changing
        /// dotNetBarManager.ShowToolTips directly leaves the field, and with it the creation of
        /// ribbon tooltips, at the old value.
        /// </summary>
        internal bool ShowToolTips
        {
            get 
            { 
                return dotNetBarManager.ShowToolTips; 
            } 
            set 
            { 
                dotNetBarManager.ShowToolTips = value;
                this.showToolTips = value;
            }
        }

        /// <summary>
        /// Fetched anew from the program defaults on every read, keyed by a fixed Guid. The as-cast
        /// yields null when the stored default is absent or of another type; callers use its Stream
        /// as the baseline layout.
        /// </summary>
        internal RibbonsLayoutDetailSettings DefaultRibbonsLayoutSettings
        {
            get 
            { 
                return Program.Services.GetLormeNixDefaults(new Guid("DC013896-6778-49F9-B503-D5BFE7F3CFA1")) as RibbonsLayoutDetailSettings;
            }
        }

        /// <summary>
        /// Loaded once and then cached. Every reader shares the same object, so edits made by the
        /// customize dialog or the QAT handlers are seen by later reads whether or not they have
        /// been saved yet.
        /// </summary>
        internal RibbonsLayoutDetailSettings RibbonsLayoutSettings
        {
            get
            {
                if (this._ribbonsLayoutSettings == null)
                {
                    this._ribbonsLayoutSettings = Program.Services.GetProgramSetting<RibbonsLayoutDetailSettings>();
                    // A layout saved with another default layout than the program's (the one kept
                    // with it as the main window closed) gives way to the program's, whose
                    // commands it may not place.
                    byte[] defaultLayout = DefaultRibbonsLayoutSettings?.Stream;
                    // A stored layout with no recorded default stream is compared as an empty
                    // array. If the program's default is also empty, they match and the stored
                    // layout is kept; any non-empty default replaces it instead.
                    if (defaultLayout != null && !defaultLayout.SequenceEqual(this._ribbonsLayoutSettings.LormeNixDefaultStream ?? new byte[0]))
                    {
                        // ToArray gives the settings their own array, so later edits to this
                        // layout's Stream do not share the defaults' buffer.
                        this._ribbonsLayoutSettings.Stream = defaultLayout.ToArray();
                    }
                }
                return this._ribbonsLayoutSettings;
            }
        }

        /// <summary>
        /// Not cached: each read goes back to the program settings service, so
        /// CreateRibbon_UpdateVisibility sees a newly saved quick input layout on its next pass.
        /// </summary>
        public QuickInputLayoutProperties QuickInputProperties
        {
            get 
            { 
                return Program.Services.GetProgramSetting<QuickInputLayoutProperties>();
            }
        }

        /// <summary>
        /// Save time of the quick input layout last applied to the accordion. MinValue means none
        /// has been applied yet, so the first pass with saved data always differs from it and
        /// rebuilds the quick commands.
        /// </summary>
        private DateTime _quickInputTimeStampForLastUpdate = DateTime.MinValue;

        public DateTime QuickInputTimeStampForLastUpdate
        {
            get 
            {
                return this._quickInputTimeStampForLastUpdate;
            }

            set
            {
                _quickInputTimeStampForLastUpdate = value;
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Pushes the frame's ViewProperties onto the bar manager's four auto-hide panels, onto
        /// every bar present now, onto the ribbon and onto the dialog centering flag. It can be
        /// called again after settings change; bars added later do not get the per-bar settings
        /// from here.
        /// </summary>
        internal void ApplyUIProgramSettings()
        {
        	LormeNix.DisplayProperties.ViewProperties viewProperties = this.MainFrame.ViewProperties;
			DevComponents.DotNetBar.IOwnerAutoHideSupport parent = this.dotNetBarManager;
			if (parent != null)
			{
				foreach (DevComponents.DotNetBar.AutoHidePanel item in new DevComponents.DotNetBar.AutoHidePanel[] { parent.LeftAutoHidePanel, parent.RightAutoHidePanel, parent.TopAutoHidePanel, parent.BottomAutoHidePanel })
				{
					if (item != null)
					{
						item.EnableHoverExpand = viewProperties.DockedWindowHoverExpand;
						// Focus collapse follows hover expand: a panel that opens on hover also
						// closes when it loses focus, and neither happens when hover expand is
						// off.
						item.EnableFocusCollapse = item.EnableHoverExpand;
						// Slow and Fast pick their own pairs. Medium and any other value fall to
						// the default pair of 500 to hide and 100 to show.
						switch (viewProperties.DockedWindowExpandSpeed)
						{
							case Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Slow:
								item.AutoHideTimeout = DockedHideTimeoutSlow;
								item.AutoShowTimeout = DockedShowTimeoutSlow;
								break;
							case Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Fast:
								item.AutoHideTimeout = DockedHideTimeoutFast;
								item.AutoShowTimeout = DockedShowTimeoutFast;
								break;
							default:
								item.AutoHideTimeout = DockedHideTimeoutMedium;
								item.AutoShowTimeout = DockedShowTimeoutMedium;
								break;
						}
					}
				}
				// Only bars that exist at this moment are touched. MakeDefaultDockableWindow sets
				// its own animation time of 0, and CloseSingleTab, on bars it creates later.
				foreach (DevComponents.DotNetBar.Bar bars in this.dotNetBarManager.Bars)
				{
					bars.AutoHideAnimationTime = 1;
					bars.CloseSingleTab = true;
				}
			}
			if (this.ribbonControlMain != null)
			{
				// The ribbon uses its own hover setting and speed but the same three timeout pairs
				// as the docked panels.
				this.ribbonControlMain.EnableHoverExpand = viewProperties.RibbonHoverExpand;
				switch (viewProperties.RibbonExpandSpeed)
				{
					case Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Slow:
						this.ribbonControlMain.AutoHideTimeout = DockedHideTimeoutSlow;
						this.ribbonControlMain.AutoShowTimeout = DockedShowTimeoutSlow;
						break;
					case Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Fast:
						this.ribbonControlMain.AutoHideTimeout = DockedHideTimeoutFast;
						this.ribbonControlMain.AutoShowTimeout = DockedShowTimeoutFast;
						break;
					default:
						this.ribbonControlMain.AutoHideTimeout = DockedHideTimeoutMedium;
						this.ribbonControlMain.AutoShowTimeout = DockedShowTimeoutMedium;
						break;
				}
				this.ribbonControlMain.MouseWheelTabScrollEnabled = viewProperties.MouseWheelRibbonTabScrolling;
			}
			// WindowSaver.CenterOnActiveFrame is static, so this setting applies to dialogs opened
			// anywhere after this call.
			Daldaren.Utilities.WindowSaver.CenterOnActiveFrame = viewProperties.DialogDisplaySetting == DialogDisplaySetting.CenterOnFrame;
        }

        /// <summary>
        /// Only the empty string is skipped; any other value replaces the ribbon caption and forces
        /// an immediate repaint.
        /// </summary>
        public void UpdateRibbonText(string text)
        {
            if (this.ribbonControlMain != null)
            {
                if (text != "")
                {
                    this.ribbonControlMain.TitleText = text;
                    this.ribbonControlMain.Refresh();
                }
            }
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, and changes renderer
        /// state for the whole process. ChangeStyle runs first so GlobalManager.Renderer reflects
        /// the chosen style before its color table is edited. The cast assumes that renderer is an
        /// Office2007Renderer.
        /// </summary>
        static CommandInterface()
        {
            StyleManager.ChangeStyle(UIStyle.CurrentWindowsStyle, Color.Empty);

            StyleManager.MetroColorGeneratorParameters = UIStyle.MetroTheme;
            Office2007Renderer renderer2007 = (Office2007Renderer)GlobalManager.Renderer;
            // Inactive caption backgrounds are set to the active ones, so the title bar looks the
            // same whether or not the frame has focus.
            renderer2007.ColorTable.Form.Inactive.CaptionTopBackground = renderer2007.ColorTable.Form.Active.CaptionTopBackground;
            renderer2007.ColorTable.Form.Inactive.CaptionBottomBackground = renderer2007.ColorTable.Form.Active.CaptionBottomBackground;

            // Slot 0 takes the color entry picked by UIStyle.RibbonTabItemColor and is renamed
            // Default, so the lookups by that name just below reach it. Its mouse-over and
            // selected-mouse-over colors are then set to its selected color.
            renderer2007.ColorTable.RibbonTabItemColors[0] = renderer2007.ColorTable.RibbonTabItemColors[UIStyle.RibbonTabItemColor];
            renderer2007.ColorTable.RibbonTabItemColors[0].Name = "Default";
            renderer2007.ColorTable.RibbonTabItemColors["Default"].MouseOver = renderer2007.ColorTable.RibbonTabItemColors["Default"].Selected;
            renderer2007.ColorTable.RibbonTabItemColors["Default"].SelectedMouseOver = renderer2007.ColorTable.RibbonTabItemColors["Default"].Selected;
        }

        /// <summary>
        /// Builds every fixed control at once; the ribbon stays empty until CreateRibbon runs.
        /// </summary>
        public CommandInterface(MainFrame mainFrame)
        {
            this.mainFrm = mainFrame;
            InitializeDotNetComponents();
        }

        #region Initialize UI controls...
        /// <summary>
        /// The order of these calls matters. InitBarManager creates the DockSite objects that
        /// InitDockSites configures and InitOtherFixedControls adds to the frame, and ApplyUiStyles
        /// needs the tab strip and ribbon that InitOtherFixedControls creates. The frame's layout
        /// is suspended across all four so it lays out once at the end.
        /// </summary>
        private void InitializeDotNetComponents()
        {
            mainFrm.SuspendLayout_Custom();
            InitBarManager();
            InitDockSites();
            InitOtherFixedControls();
            ApplyUiStyles();
            mainFrm.ResumeLayout_Custom();
        }

        /// <summary>
        /// Under the Metro style, replaces the fonts set in InitOtherFixedControls with Segoe UI;
        /// other styles keep those fonts.
        /// </summary>
        private void ApplyUiStyles()
        {
            if (UIStyle.IsMetroStyle)
            {
                tabStrip1.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                tabStrip1.SelectedTabFont = new Font("Segoe UI", 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                this.ribbonControlMain.CaptionFont = new Font("Segoe UI", 8f);
                this.ribbonControlMain.KeyTipsFont = new Font("Segoe UI", 7f);
                this.ribbonControlMain.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            }
        }
          
        /// <summary>
        /// Creates the tab strip, help button, ribbon and search box, wires the ribbon's QAT and
        /// customize events, and adds the fixed controls to the frame. The help button and search
        /// box are only built here; CreateRibbon adds them to the ribbon and QAT each time it
        /// rebuilds.
        /// </summary>
        private void InitOtherFixedControls()
        {
            tabStrip1               = new LormeNixTabStrip();
            tabStrip1.CanReorderTabs = true;
            tabStrip1.CloseButtonVisible= true;
            tabStrip1.CloseButtonOnTabsVisible = true;
            // Docked to the bottom of the frame as the MDI document tab bar. Its MdiForm is set at
            // the end of this method, after the strip has been added to the frame.
            tabStrip1.Dock          = System.Windows.Forms.DockStyle.Bottom;
            tabStrip1.Location      = new System.Drawing.Point(0, 356);
            tabStrip1.MdiAutoHide   = false;
            tabStrip1.MdiTabbedDocuments= true;
            tabStrip1.Name          = "tabStrip1";
            tabStrip1.SelectedTab   = null;
            tabStrip1.Size          = new System.Drawing.Size(800, 24);
            tabStrip1.ShowMdiChildIcon = true;
            tabStrip1.Style         = UIStyle.CurrentTabStripStyle;
            tabStrip1.TabIndex      = 10;
            tabStrip1.Text          = "tabStrip1";
            

            _buttonHelp = new ButtonItem();
            _buttonHelp.ItemAlignment = eItemAlignment.Far;
            _buttonHelp.Click += new EventHandler(OnButtonClick);
            _buttonHelp.Image = RuntimeResourceManager.GetImage("general.help.ico");
            _buttonHelp.Text = _buttonHelp.Name = Strings.Text(Strings.ID.Help);
            // An int tag: a click goes through TagClicked and GetCommandIDFromTag to
            // mainFrm.DoCommand with this number.
            _buttonHelp.Tag = 132;

            ribbonControlMain = new LormeNixRibbonControl();
            ribbonControlMain.SuspendLayout();
            ribbonControlMain.CanCustomize = true;

            ribbonControlMain.CaptionVisible = true;
            this.ribbonControlMain.TitleText = mainFrm.Title;
            this.ribbonControlMain.CaptionFont = new Font("Microsoft Sans Serif", 8f);

            ribbonControlMain.Dock  = System.Windows.Forms.DockStyle.Top;
            this.ribbonControlMain.KeyTipsFont = new System.Drawing.Font("Tahoma", 7f);
            ribbonControlMain.Location = new System.Drawing.Point(0, 0);
            ribbonControlMain.Name = "ribbonControlMain";
            ribbonControlMain.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            ribbonControlMain.Style = UIStyle.CurrentBarStyle;
            ribbonControlMain.TabGroupHeight = 12;
            ribbonControlMain.TabIndex = 0;

            ribbonControlMain.Text = "ribbonControlMain";
            // The QAT customize events are rerouted. The built-in dialog is replaced by
            // OnCustomizeRibbon, and adds, removes and position changes are written into the
            // command tree and saved to the ribbon layout.
            ribbonControlMain.BeforeQatCustomizeDialog += OnBeforeQatCustomizeDialog;
            ribbonControlMain.BeforeCustomizeMenuPopup += OnBeforeCustomizeMenuPopup;
            ribbonControlMain.AfterQatDialogChangesApplied += OnAfterQatCustomizeDialog;
            ribbonControlMain.QatPlacementChanged += OnQATPositionChanged;
            ribbonControlMain.BeforeAddItemToQuickAccessToolbar += OnBeforeAddItemToQuickAccessToolbar;
            ribbonControlMain.AfterAddItemToQuickAccessToolbar += AfterAddItemToQuickAccessToolbar;
            ribbonControlMain.BeforeRemoveItemFromQuickAccessToolbar += OnBeforeRemoveItemFromQuickAccessToolbar;

            ribbonControlMain.ResumeLayout();
            // Adds the ribbon, the tab strip, the four bar dock sites and the bottom toolbar dock
            // site to the frame. Sending the ribbon to the back of the z-order makes WinForms dock
            // it first, so it holds the outermost top edge, above the top dock site.
            mainFrm.Controls.AddRange(new Control[] { ribbonControlMain, tabStrip1, barBottomDockSite, barLeftDockSite, barRightDockSite, barTopDockSite, toolbarBottomDockSite });
            ribbonControlMain.SendToBack();
            // A control added to the frame later would otherwise be docked before the ribbon.
            // Sending the ribbon to the back again on each addition keeps it outermost.
            mainFrm.ControlAdded += new ControlEventHandler(OnControlAddedToMainFrame);

            // The search box filters the ribbon. Each text change requests a UI update, in which
            // CreateRibbon_UpdateCommand hides buttons whose name does not match the text read as
            // a regular expression.
            _searchRibbonBox = new TextBoxItem("searchBox");
            _searchRibbonBox.Visible = true;
            _searchRibbonBox.ItemAlignment = eItemAlignment.Center;
            _searchRibbonBox.TextBoxWidth = 90;
            _searchRibbonBox.TextChanged += new EventHandler(SearchRibbonBox_TextChanged);
            _searchRibbonBox.TextBox.GotFocus += new EventHandler(SearchRibbonBox_GotFocus);
            _searchRibbonBox.WatermarkText = Strings.Text(Strings.ID.FindInRibbonText);
            _searchRibbonBox.WatermarkBehavior = eWatermarkBehavior.HideOnFocus;
            _searchRibbonBox.WatermarkColor = Color.Gray;
            _searchRibbonBox.WatermarkFont = new Font(_searchRibbonBox.TextBox.Font, FontStyle.Italic);
            // The custom button clears the search. SearchRibbonBox_TextChanged shows it only while
            // the box holds text.
            _searchRibbonBox.ButtonCustom.Visible = false;
            _searchRibbonBox.ButtonCustom.Image = ImageArchiveCustom.GetCommonImage("general.delete.ico");
            // Clearing the text raises TextChanged, which brings back the unfiltered ribbon; focus
            // is then put back into the box.
            _searchRibbonBox.ButtonCustomClick += (o, e) =>
            {
                _searchRibbonBox.Text = string.Empty;
                Daldaren.Shared.UI.Win32Helper.SetFocus(_searchRibbonBox.TextBox.Handle);
            };

            tabStrip1.MdiForm = mainFrm;
        }

         
        void OnControlAddedToMainFrame(object sender, ControlEventArgs e)
        {
            if (ribbonControlMain != null)
            {
                ribbonControlMain.SendToBack();
            }
        }
                    
        /// <summary>
        /// Creates the bar manager and all eight dock sites, which InitDockSites configures
        /// afterwards. The manager is also stored in the static field used by
        /// ShowShortcutKeysInToolTips.
        /// </summary>
        private void InitBarManager()
        {
            dotNetBarManager                    = new LormeNixDotNetBarManager(mainFrm);
            staticDotNetBarManager              = dotNetBarManager;
                                                  
            barBottomDockSite                   = new DockSite();
            barLeftDockSite                     = new DockSite();
            barRightDockSite                    = new DockSite();
            barTopDockSite                      = new DockSite();
            toolbarBottomDockSite               = new DockSite();
            toolbarLeftDockSite                 = new DockSite();
            toolbarRightDockSite                = new DockSite();
            toolbarTopDockSite                  = new DockSite();
                                                  
            dotNetBarManager.GlobalContextMenuBar = new ContextMenuBar();
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.F1);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.CtrlC);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.CtrlA);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.CtrlV);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.CtrlX);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.CtrlZ);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.Del);
            dotNetBarManager.AutoDispatchShortcuts.Add(eShortcut.Ins);
                                                  
                                                  
            dotNetBarManager.ParentForm         = mainFrm;
            dotNetBarManager.Style              = UIStyle.CurrentBarStyle;
            dotNetBarManager.ShowResetButton    = true;
            dotNetBarManager.DefinitionName     = "";
            dotNetBarManager.MdiSystemItemVisible      = true;
            dotNetBarManager.BottomDockSite  = barBottomDockSite;
            dotNetBarManager.LeftDockSite    = barLeftDockSite;
            dotNetBarManager.RightDockSite   = barRightDockSite;
            dotNetBarManager.TopDockSite     = barTopDockSite;
            dotNetBarManager.ToolbarBottomDockSite  = toolbarBottomDockSite;
            dotNetBarManager.ToolbarLeftDockSite    = toolbarLeftDockSite;
            dotNetBarManager.ToolbarRightDockSite   = toolbarRightDockSite;
            dotNetBarManager.ToolbarTopDockSite     = toolbarTopDockSite;
                                                  
            // Layout persistence hooks. SerializeItem and DeserializeItem mark placeholder windows
            // in the saved XML, ContainerLoadControl reattaches real controls when a layout loads,
            // and DefinitionLoaded adds the status bar.
            dotNetBarManager.SerializeItem      += new SerializeItemEventHandler(dotNetBarManager_SerializeItem);
            dotNetBarManager.DeserializeItem    += new SerializeItemEventHandler(dotNetBarManager_DeserializeItem);
            dotNetBarManager.ContainerLoadControl += new EventHandler(dotNetBarManager_ContainerLoadControl);
            // BarClosing hides, rather than destroys, bars that should be reopenable.
            // DockTabChange keeps bar captions in step with the selected tab, and the popup events
            // feed the popupOpen count.
            dotNetBarManager.BarClosing         += new DotNetBarManager.BarClosingEventHandler(dotNetBarManager_BarClosing);
            dotNetBarManager.DockTabChange      += new DotNetBarManager.DockTabChangeEventHandler(dotNetBarManager_DockTabChanged);
            dotNetBarManager.DefinitionLoaded   += new EventHandler(dotNetBarManager_DefinitionLoaded);
            dotNetBarManager.PopupOpen          += new DotNetBarManager.PopupOpenEventHandler(dotNetBarManager_PopupOpen);
            dotNetBarManager.PopupClose         += new System.EventHandler(dotNetBarManager_PopupClose);

        }

        /// <summary>
        /// The four bar sites get a DocumentDockContainer so docked windows can be arranged in
        /// them; the four toolbar sites get none. Each site starts with zero thickness across its
        /// edge, except the bottom toolbar site, which is 27 high.
        /// </summary>
        private void InitDockSites()
        {
            // 
            // barBottomDockSite
            // 
            this.barBottomDockSite.AccessibleRole   = System.Windows.Forms.AccessibleRole.Window;
            this.barBottomDockSite.Dock             = System.Windows.Forms.DockStyle.Bottom;
            this.barBottomDockSite.DocumentDockContainer= new DevComponents.DotNetBar.DocumentDockContainer();
            this.barBottomDockSite.Location         = new System.Drawing.Point(0, 334);
            this.barBottomDockSite.Name             = "barBottomDockSite";
            this.barBottomDockSite.Size             = new System.Drawing.Size(408, 0);
            this.barBottomDockSite.TabIndex         = 3;
            this.barBottomDockSite.TabStop          = false;
            // 
            // barLeftDockSite
            // 
            this.barLeftDockSite.AccessibleRole     = System.Windows.Forms.AccessibleRole.Window;
            this.barLeftDockSite.Dock               = System.Windows.Forms.DockStyle.Left;
            this.barLeftDockSite.DocumentDockContainer= new DevComponents.DotNetBar.DocumentDockContainer();
            this.barLeftDockSite.Name               = "barLeftDockSite";
            this.barLeftDockSite.Size               = new System.Drawing.Size(0, 334);
            this.barLeftDockSite.TabIndex           = 0;
            this.barLeftDockSite.TabStop            = false;
            // 
            // barRightDockSite
            // 
            this.barRightDockSite.AccessibleRole    = System.Windows.Forms.AccessibleRole.Window;
            this.barRightDockSite.Dock              = System.Windows.Forms.DockStyle.Right;
            this.barRightDockSite.DocumentDockContainer= new DevComponents.DotNetBar.DocumentDockContainer();
            this.barRightDockSite.Location          = new System.Drawing.Point(408, 0);
            this.barRightDockSite.Name              = "barRightDockSite";
            this.barRightDockSite.Size              = new System.Drawing.Size(0, 334);
            this.barRightDockSite.TabIndex          = 1;
            this.barRightDockSite.TabStop           = false;
            // 
            // barTopDockSite
            // 
            this.barTopDockSite.AccessibleRole      = System.Windows.Forms.AccessibleRole.Window;
            this.barTopDockSite.Dock                = System.Windows.Forms.DockStyle.Top;
            this.barTopDockSite.DocumentDockContainer= new DevComponents.DotNetBar.DocumentDockContainer();
            this.barTopDockSite.Name                = "barTopDockSite";
            this.barTopDockSite.Size                = new System.Drawing.Size(408, 0);
            this.barTopDockSite.TabIndex            = 2;
            this.barTopDockSite.TabStop             = false;
            // 
            // toolbarLeftDockSite
            // 
            this.toolbarLeftDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.toolbarLeftDockSite.Dock           = System.Windows.Forms.DockStyle.Left;
            this.toolbarLeftDockSite.Name           = "dockSite1";
            this.toolbarLeftDockSite.Size           = new System.Drawing.Size(0, 334);
            this.toolbarLeftDockSite.TabIndex       = 4;
            this.toolbarLeftDockSite.TabStop        = false;
            // 
            // toolbarRightDockSite
            // 
            this.toolbarRightDockSite.AccessibleRole= System.Windows.Forms.AccessibleRole.Window;
            this.toolbarRightDockSite.Dock          = System.Windows.Forms.DockStyle.Right;
            this.toolbarRightDockSite.Location      = new System.Drawing.Point(408, 0);
            this.toolbarRightDockSite.Name          = "dockSite2";
            this.toolbarRightDockSite.Size          = new System.Drawing.Size(0, 334);
            this.toolbarRightDockSite.TabIndex      = 5;
            this.toolbarRightDockSite.TabStop       = false;
            // 
            // toolbarTopDockSite
            // 
            this.toolbarTopDockSite.AccessibleRole  = System.Windows.Forms.AccessibleRole.Window;
            this.toolbarTopDockSite.Dock            = System.Windows.Forms.DockStyle.Top;
            this.toolbarTopDockSite.Name            = "dockSite3";
            this.toolbarTopDockSite.Size            = new System.Drawing.Size(408, 0);
            this.toolbarTopDockSite.TabIndex        = 6;
            this.toolbarTopDockSite.TabStop         = false;
            // 
            // toolbarBottomDockSite
            // 
            this.toolbarBottomDockSite.AccessibleRole= System.Windows.Forms.AccessibleRole.Window;
            this.toolbarBottomDockSite.Dock         = System.Windows.Forms.DockStyle.Bottom;
            this.toolbarBottomDockSite.Location     = new System.Drawing.Point(0, 334);
            this.toolbarBottomDockSite.Name         = "dockSite4";
            this.toolbarBottomDockSite.Size        = new System.Drawing.Size(408, 27);
            this.toolbarBottomDockSite.TabIndex    = 7;
            this.toolbarBottomDockSite.TabStop     = false;
        }
        

          
        #endregion Initialize UI controls
          
        #region Other controls...

        /// <summary>
        /// Set by TagClicked, by the search box and by QAT position changes; Application_Idle
        /// clears it after the refresh it triggers.
        /// </summary>
        internal bool UpdateUI
        {
            get { return updateUI; }
            set { updateUI = value; }
        }

        internal bool RebuildUI
        {
            get { return rebuildUI; }
            set { rebuildUI = value; }
        }

        /// <summary>
        /// Merges one command into a menu item collection and returns its item, or null. A command
        /// whose current order is zero or more is located by name, id or ordering keys, then either
        /// updated in place or created and inserted at its sorted place; its state, subcommands and
        /// parameter values are then synced. A negative order withdraws the command: an existing
        /// item with the same id is disabled, hidden and unchecked, but not removed.
        /// </summary>
        private OfsMenuItem LoadMenuItem(SubItemsCollection items, Command cmd)
        {
            OfsMenuItem found = null;
            bool insert = false;
            int location = -1;
            // The item is built from a copy of the command, so the copy's CommandOrder can be set
            // without touching the caller's command.
            Command newCommand = cmd.Copy();
            if (newCommand != null)
            {
                int order = cmd.GetCurrentCommandOrder();
                newCommand.CommandOrder = order;
                if (order >= 0)
                {
                    // find the insertion point
                    location = FindMenu(items, cmd.GenerateItemName(), cmd.CommandID, cmd.OrderMajor, cmd.OrderMinor, out found);

                    // FindMenu returns the index of a same-named item, an insertion index in front
                    // of the first item that sorts after this command, or -1 when neither exists.
                    // It sets found when an item with the same name, id or ordering keys is
                    // already present.
                    if (found == null)
                    {
                        found = new OfsMenuItem(newCommand);
                        // Tools entries become personalized items that show only when recently
                        // used, in both personalized modes. File entries only get the
                        // recently-used visibility.
                        if ((cmd.MenuCategory == MenuCategories.Tools) )
                        {
                            found.MenuVisibility = eMenuVisibility.VisibleIfRecentlyUsed;
                            found.PersonalizedMenus = ePersonalizedMenus.Both;
                        }
                        else if (cmd.MenuCategory == MenuCategories.File)
                        {
                            found.MenuVisibility = eMenuVisibility.VisibleIfRecentlyUsed;
                        }
                        // Only leaf, non-popup items run a command on click; parents just open
                        // their submenus.
                        if (cmd.SubCommands.Count == 0 && cmd.IsPopup == false)
                        {
                            found.Click += new EventHandler(OnButtonClick);
                        }

                        // Example: with existing keys (1,0), (2,0) and (3,0), a new (2,5) passes
                        // the first two items and stops at (3,0). The location is then 2, and the
                        // item lands between (2,0) and (3,0).
                        if (location != -1)
                        {
                            if (location >= items.Count)
                            {
                                items.Add(found);
                            }
                            else
                            {
                                items.Insert(location, found);
                            }
                        }
                        else
                        {
                            // check if the last item is a menu item
                            OfsMenuItem menuItem = null;
                            if (items.Count > 0)
                            {
                                menuItem = items[items.Count - 1] as OfsMenuItem;
                            }
                            // With no sorted position, the item goes at the end, unless the last
                            // entry is not an OfsMenuItem; in that case it is placed in front of
                            // that last entry.
                            if (menuItem == null)
                            {
                                items.Insert(items.Count - 1, found);
                            }
                            else
                            {
                                items.Add(found);
                            }
                        }
                    }
                    else
                    {
                        // An existing item keeps its place. Only its text is rebuilt from the
                        // command, with the shortcut appended in the same form the OfsMenuItem
                        // constructor uses; for example, a shortcut Ctrl+S gives a tab, then
                        // (Ctrl+S ) with a space before the closing parenthesis.
                        insert = true;
                        found.ShortcutsText = cmd.ShortcutText;
                        found.Text = cmd.DisplayName;
                        if (!string.IsNullOrEmpty(found.ShortcutsText))
                        {
                            found.Text += " \t(" + found.ShortcutsText + " )";
                        }
                    }

                    // Each state is written only when it differs, so an unchanged item is left
                    // untouched. Checked is synced only on items without subitems.
                    if (found.Enabled != cmd.Enabled)
                    {
                        found.Enabled = cmd.Enabled;
                    }

                    if (found.SubItems.Count == 0 && found.Checked != cmd.Checked)
                    {
                        found.Checked = cmd.Checked;
                    }

                    if (found.Visible != cmd.Visible)
                    {
                        found.Visible = cmd.Visible;
                    }

                    // Subcommands are merged into this item's own subitems by the same rules, to
                    // any depth.
                    foreach (Command subCmd in cmd.SubCommands)
                    {
                        // this process is recursive
                        LoadMenuItem(found.SubItems, subCmd);
                    }

                    // Each parameter with standard values adds one extra subitem per value; see
                    // AutoExpandMenuCommandParameters.
                    if (cmd.Definition.HasParameters)
                    {
                        AutoExpandMenuCommandParameters(cmd, found);
                    }
                }
                else
                {
                    // This Blindly iterates through the menus to find the command.  
                    // OrderMinor does not contain enough information to find its menu siblings 
                    foreach (OfsMenuItem item in items)
                    {
                        // An id of -1 never matches, so commands without an id are not found here.
                        // The loop casts every entry to OfsMenuItem, so items must hold only
                        // those. A match is kept as a hidden, disabled, unchecked item with the
                        // negative order recorded.
                        if (item.ID == newCommand.CommandID && newCommand.CommandID != -1)
                        {
                            insert = true;
                            found = item;
                            break;
                        }
                    }

                    if (insert)
                    {
                        if (found.Enabled)
                        {
                            found.Enabled = false;
                        }
                        if (found.Visible)
                        {
                            found.Visible = false;
                        }
                        if (found.Checked)
                        {
                            found.Checked = false;
                        }
                        found.CommandOrder = order;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// For each parameter with standard values, adds one subitem per value. Each subitem is a
        /// copy of the parent command whose DefaultParamString carries that value and whose Tag is
        /// the Command itself, so a click goes through TagClicked to mainFrm.StartCommand with the
        /// parameter preset. Values listed in SelectedValues show checked. If any parameter
        /// produced items, AutoExpandOnClick makes the parent open its submenu instead of running,
        /// because OnButtonClick ignores auto-expanding items.
        /// </summary>
        private void AutoExpandMenuCommandParameters(Command parentCommand, OfsMenuItem parentMenuItem)
        {
            if (!parentCommand.Definition.HasParameters)
                return;

            bool autoExpand = false;

            foreach (CommandParameterDefinition parameter in parentCommand.Definition.Parameters.Values)
            {
                if (parameter.StandardValues != null && parameter.StandardValues.Any())
                {
                    autoExpand = true;

                    foreach (string paramValue in parameter.StandardValues)
                    {
                        Command newCommand = parentCommand.Copy();

                        newCommand.DisplayName = paramValue;
                        newCommand.DefaultParamString = CommandParameterConverter.FormatParamString(parameter.Name, paramValue);
                        // Value entries show text only; the icon name is cleared on the copy.
                        newCommand.CommandIconName = null;

                        OfsMenuItem item = new OfsMenuItem(newCommand);
                        item.Tag = newCommand;
                        item.Checked = (parameter.SelectedValues != null) && parameter.SelectedValues.Contains(paramValue);
                        parentMenuItem.SubItems.Add(item);

                        item.Click += new EventHandler(OnButtonClick);
                    }
                }
            }

            parentMenuItem.AutoExpandOnClick = autoExpand;
        }

        /// <summary>
        /// Same lookup as the other FindMenu overload, but keyed by an existing item and ordered
        /// with OfsMenuItem.Compare. It returns the index of a same-named entry, or the number of
        /// OfsMenuItems passed before the first one that sorts after tempItem, or -1. oldItem
        /// receives a same-named, same-id or equal-keyed item.
        /// </summary>
        private static int FindMenu(SubItemsCollection items, OfsMenuItem tempItem, out OfsMenuItem oldItem)
        {
            oldItem = null;
            int compareValue = -1;
            int insertAfter = 0;

            int index = items.IndexOf(tempItem.Name);
            if (index != -1)
            {
                oldItem = (OfsMenuItem)items[index];
            }
            else
            {
                // Only OfsMenuItem entries advance insertAfter, so the returned position equals a
                // collection index when every earlier entry is an OfsMenuItem.
                foreach (BaseItem baseItem in items)
                {
                    OfsMenuItem testItem = baseItem as OfsMenuItem;
                    if (testItem != null)
                    {
                        // if the ID's are the same then we found it.  If they don't match then continue on
                        if (testItem.ID == tempItem.ID && tempItem.ID != -1)
                        {
                            oldItem = testItem;
                            break;
                        }
                        // compare different types of commands at the same level.    a -1 return means to insert the command and break out of the FindMenu fuction
                        compareValue = testItem.Compare(testItem, tempItem);
                        if (compareValue == 0)
                        {
                            //we found part of the command
                            oldItem = testItem;
                            break;
                        }
                        else if (compareValue > 0)
                        {
                            //we found the insertion point
                            index = insertAfter;
                            break;
                        }
                        insertAfter++;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Finds a command's slot by name, then by id, then by ordering on (OrderMajor, OrderMinor,
        /// Tag id). It returns the index of the item named menuName if there is one. Otherwise it
        /// scans in order and stops either at an item with the same id or equal keys, setting
        /// oldItem with result -1, or at the first item that sorts after the command, returning the
        /// number of OfsMenuItems passed. When no item sorts after, -1 tells the caller to append.
        /// </summary>
        private static int FindMenu(SubItemsCollection items, string menuName, int menuID, int menuOrderMajor, int menuOrderMinor, out OfsMenuItem oldItem)
        {
            oldItem = null;

            int index = items.IndexOf(menuName);
            if (index != -1)
            {
                oldItem = (OfsMenuItem)items[index];
            }
            else
            {
                int insertAfter = 0;

                foreach (BaseItem baseItem in items)
                {
                    OfsMenuItem testItem = baseItem as OfsMenuItem;
                    if (testItem != null)
                    {
                        if (testItem.ID == menuID && menuID != -1)
                        {
                            oldItem = testItem;
                            break;
                        }

                        int compareValue = testItem.OrderMajor.CompareTo(menuOrderMajor);
                        if (compareValue == 0)
                        {
                            compareValue = testItem.OrderMinor.CompareTo(menuOrderMinor);

                            if (compareValue == 0)
                            {
                                // Final tie-break on the command id stored in the int Tag, so two
                                // commands with equal order keys still get a fixed order; equal
                                // ids mean the same command.
                                compareValue = ((int)testItem.Tag).CompareTo(menuID);
                            }
                        }

                        if (compareValue == 0)
                        {
                            oldItem = testItem;
                            break;
                        }
                        else if (compareValue > 0)
                        {
                            index = insertAfter;
                            break;
                        }

                        insertAfter++;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Builds and shows a context menu for cntrl from viewCommands. Plain context commands go
        /// straight in. Commands with ContextCommands are either grouped under a submenu or
        /// exploded into buttonMenu, which is merged in after the loop. The result is flattened
        /// when it holds a single popup and split into groups by order. It is shown only when a
        /// view is active and PlayerStack.IsPlaying is false. screenPoint is in cntrl's client
        /// coordinates and is converted with PointToScreen before showing.
        /// </summary>
        internal void CreatePopupMenuFromCommands(Point screenPoint, Control cntrl, CommandArray viewCommands)
        {
            // Types of the selected objects in the active job. A command whose type invariant
            // matches one of them may add its disabled context-file subcommands too, through
            // foundInProperties.
            ArrayList selectedTypes = ViewRouterExtensions.JobPortal(mainFrm.ActiveViewRouter).SelectedItemManagerTypes;
            ArrayList list;
            if (viewCommands == null || cntrl == null)
                return;

            bool onlyShowSubItems = false;
            
            // items is the menu being built. buttonMenu is a loose collection on a throwaway
            // button that gathers exploded entries from every command until the end.
            ButtonItem contextMenu = new ButtonItem("ContextMenu");
            contextMenu.Style = UIStyle.CurrentBarStyle;
            SubItemsCollection items = contextMenu.SubItems;
            SubItemsCollection buttonMenu = new ButtonItem("AsstMenu").SubItems;

            foreach (Command cmd in viewCommands)
            {
                if (cmd.Visible)
                {
                    // The split uses the high 16 bits of CommandID. For example, CommandID
                    // 0x00050012 gives 5, which is below 10000; any value of 10000 or more takes
                    // the explode path further down.
                    int SEP = 10000;
                    int assy = (int)((cmd.CommandID >> 16) & 0xffff);
                    string invariant = cmd.GetTypeFromInvariant();
                    bool foundInProperties = false;
                    foreach (Type objType in selectedTypes)
                    {
                        if (objType.ToString().Equals(invariant))
                        {
                            foundInProperties = true;
                            break;
                        }
                    }
                    // Commands with no context commands are added only when they are enabled and
                    // in one of the two context categories.
                    if (cmd.ContextCommands.Count == 0)
                    {
                        if ((cmd.MenuCategory == MenuCategories.ContextFile ||
                            cmd.MenuCategory == MenuCategories.ContextAssist) &&
                            cmd.Enabled)
                        {
                            PopupItem item = LoadMenuItem(items, cmd);
                            if (item != null)
                            {
                                item.PopupType = ePopupType.Menu;
                            }
                        }
                    }
                    else
                    {
                        // subItems collects this command's context-file entries; they are promoted
                        // or wrapped after the loop below.
                        SubItemsCollection subItems = new ButtonItem("ContextMenu").SubItems;
                        SubItemsCollection place = null;

                        if (assy < SEP)
                        {
                            // Grouping path: taken when the selection is not exactly one type, or
                            // when the command does not ask to explode its context commands.
                            if (selectedTypes.Count != 1 || cmd.ContextCommandsExplode == false)
                            {
                                #region Add menu (types match)
                                foreach (Command subCmd in cmd.ContextCommands)
                                {
                                    if (subCmd.Enabled || foundInProperties)
                                    {
                                        if (subCmd.MenuCategory == MenuCategories.ContextFile)
                                        {
                                            place = subItems;
                                        }
                                        else if (subCmd.MenuCategory == MenuCategories.ContextAssist)
                                        {
                                            if (subCmd.Enabled == false)
                                                continue;

                                            // Enabled context-assist entries go straight into the
                                            // top menu. onlyShowSubItems then switches the final
                                            // merge of buttonMenu to ordered insertion.
                                            onlyShowSubItems = true;
                                            place = items;
                                        }
                                        if (place != null)
                                        {
                                            PopupItem item = LoadMenuItem(place, subCmd);
                                            item.PopupType = ePopupType.Menu;
                                        }
                                    }
                                }
                                #endregion Add menu (types match)

                                #region Sub Assistant
                                // A single collected entry is promoted to the top menu as it is.
                                // Two or more go under a submenu built from the parent command,
                                // which keeps only the visible ones and is placed by order.
                                if (subItems.Count > 0)
                                {
                                    if (subItems.Count == 1)
                                    {
                                        items.Add(subItems[0]);
                                    }
                                    else
                                    {
                                        OfsMenuItem menuItem = new OfsMenuItem(cmd);
                                        {
                                            menuItem.PopupType = ePopupType.Menu;

                                            ArrayList temp = new ArrayList(subItems);
                                            foreach (OfsMenuItem subMenuItem in temp)
                                            {
                                                if (subMenuItem.Visible)
                                                {
                                                    menuItem.SubItems.Add(subMenuItem);
                                                }
                                            }
                                        }

                                        if (menuItem.SubItems.Count > 0)
                                        {
                                            InsertItemInContextMenu(items, menuItem);
                                        }
                                    }
                                }
                                #endregion Sub Assistant

                            }
                            else
                            {
                                #region Add menu (explode the options)
                                // Explode path: enabled context entries of either kind go into
                                // buttonMenu and appear as top-level items after the loop.
                                foreach (Command subCmd in cmd.ContextCommands)
                                {
                                    if (subCmd.MenuCategory == MenuCategories.ContextFile ||
                                        subCmd.MenuCategory == MenuCategories.ContextAssist)
                                    {
                                        if (subCmd.Enabled)
                                        {
                                            PopupItem item = LoadMenuItem(buttonMenu, subCmd);
                                            item.PopupType = ePopupType.Menu;
                                        }
                                    }
                                }
                                #endregion Add menu (explode the options)
                            }
                        }
                        else
                        {
                            foreach (Command subCmd in cmd.ContextCommands)
                            {
                                if (subCmd.MenuCategory == MenuCategories.ContextFile ||
                                    subCmd.MenuCategory == MenuCategories.ContextAssist)
                                {
                                    if (subCmd.Enabled)
                                    {
                                        PopupItem item = LoadMenuItem(buttonMenu, subCmd);
                                        item.PopupType = ePopupType.Menu;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Exploded entries are merged into the top menu in sorted order when any
            // context-assist entry was added above; otherwise they are appended in collection
            // order.
            list = new ArrayList(buttonMenu);
            if (list.Count > 0)
            {
                foreach (OfsMenuItem item in list)
                {
                    if (onlyShowSubItems)
                    {
                        InsertItemInContextMenu(items, item);
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
            }

            // the top level menu item can be removed if there is only 1 popup menu (other than separators)
            if (items.Count == 1 && items[0].SubItems.Count > 0)
            {
                list = new ArrayList(items[0].SubItems);
                items.Clear();
                foreach (BaseItem menuItem in list)
                {
                    items.Add(menuItem);
                }
            }

            if (items.Count > 0)
            {
                // Separators are added after all merging, so the groups reflect the final order of
                // the menu.
                AddSeparatorsBetweenCommandTypes(items);

                if (mainFrm.ActiveView != null && PlayerStack.IsPlaying == false)
                {
                    dotNetBarManager.RegisterPopup(contextMenu);
                    Point p = cntrl.PointToScreen(screenPoint);
                    contextMenu.PopupMenu(p);
                }
            }
        }

        /// <summary>
        /// Places a menu at its sorted position. If an entry with the same name is already present,
        /// the new menu is inserted in front of it. A same-id or equal-keyed entry, or no entry
        /// that sorts later, means the menu is appended, or inserted before a trailing entry that
        /// is not an OfsMenuItem.
        /// </summary>
        private void InsertItemInContextMenu(SubItemsCollection items, OfsMenuItem menu)
        {
            OfsMenuItem old;
            int index = FindMenu(items, menu, out old);
            if (index != -1)
            {
                items.Insert(index, menu);
            }
            else
            {
                OfsMenuItem manageViewsMenuItem = null;
                if (items.Count > 0)
                {
                    manageViewsMenuItem = items[items.Count - 1] as OfsMenuItem;
                }
                if (manageViewsMenuItem == null)
                {
                    items.Insert(items.Count - 1, menu);
                }
                else
                {
                    items.Add(menu);
                }
            }
        }

        /// <summary>
        /// Walks items in order and sets BeginGroup, which draws a separator above, on each
        /// sortable button whose OrderMajor differs from the previous one, or, for an OfsMenuItem,
        /// whose ContextMenuGroupingType differs. It then recurses into that button's subitems.
        /// Entries that are not ISortedButton ButtonItems are skipped and do not reset the
        /// comparison. Example: OrderMajor values 1, 1, 2 mark only the third item.
        /// </summary>
        protected void AddSeparatorsBetweenCommandTypes(SubItemsCollection items)
        {
            if (items != null && items.Count > 0)
            {
                ISortedButton previousButton = null;

                foreach (BaseItem baseItem in items)
                {
                    ISortedButton button = baseItem as ISortedButton;
                    ButtonItem buttonItem = baseItem as ButtonItem;
                    if (button != null && buttonItem != null)
                    {
                        bool isOfsMenuItem = baseItem is OfsMenuItem;
                        if (previousButton != null)
                        {
                            if (previousButton.OrderMajor != button.OrderMajor ||
                                (isOfsMenuItem && ((OfsMenuItem)previousButton).ContextMenuGroupingType != ((OfsMenuItem)button).ContextMenuGroupingType))
                            {
                                buttonItem.BeginGroup = true;
                            }
                        }
                        previousButton = button;

                        this.AddSeparatorsBetweenCommandTypes(buttonItem.SubItems);
                    }
                }
            }
        }

        #region UI Controls Lookups
        /// <summary>
        /// Searches the top-level items of every bar for the first T whose ContextName (for dock
        /// container items) or Text equals itemName. A dock container item whose ContextName
        /// differs can still match by Text. Returns null when the manager has no bars or is
        /// disposing.
        /// </summary>
        public T FindBarItem<T>(string itemName)
            where T : class
        {
            if (ValidDotNetBarManager == false)
            {
                return null;
            }

            foreach (Bar bar in BarManager.Bars)
            {
                foreach (BaseItem item in bar.Items)
                {
                    if (item is T)
                    {
                        DockContainerItem docContainer = item as DockContainerItem;
                        if (docContainer != null && docContainer.ContextName == itemName)
                        {
                            return (item as T);
                        }
                        else if (item.Text == itemName)
                        {
                            return (item as T);
                        }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns the first dock container item that hosts exactly this control instance,
        /// searching the bars' top-level items. Null when there is none or the manager is not
        /// usable.
        /// </summary>
        public DockContainerItem FindBarItem(Control control)
        {
            if (ValidDotNetBarManager == true)
            {
                foreach (Bar bar in BarManager.Bars)
                {
                    foreach (BaseItem item in bar.Items)
                    {
                        DockContainerItem docContainer = item as DockContainerItem;
                        if (docContainer != null && docContainer.Control == control)
                        {
                            return docContainer;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as FindBarItem(Control), but returns the bar holding the item.
        /// </summary>
        public Bar FindBar(Control control)
        {
            if (ValidDotNetBarManager == true)
            {
                foreach (Bar bar in BarManager.Bars)
                {
                    foreach (BaseItem item in bar.Items)
                    {
                        DockContainerItem docContainer = item as DockContainerItem;
                        if (docContainer != null && docContainer.Control == control)
                        {
                            return bar;
                        }
                    }
                }
            }
            return null;
        }

        #endregion UI Controls Lookups

        #region General Event Handlers
        /// <summary>
        /// Runs the command behind a clicked item's tag, in a set order: the command tree is told
        /// which ribbon entry was clicked; focus is moved off the tool palette, quick input control
        /// or search box onto the active view; the backstage is closed; and only then does the
        /// command start. A Command tag is started directly, and any other tag is turned into an
        /// int or Guid id by GetCommandIDFromTag. UpdateUI is set so the next idle pass refreshes
        /// the ribbon.
        /// </summary>
        internal void TagClicked(object tagObject)
        {
            ICommandTag tag = tagObject as ICommandTag;
            if (tag != null)
            {
                if (this.CommandTree != null)
                    this.CommandTree.TreeItemClicked(tag.RibbonID);                
            }

            if ((mainFrm.ActiveControl != null) && (mainFrm.ActiveView != null))
            {
                if( (mainFrm.ActiveControl is ToolPaletteControl) || (mainFrm.ActiveControl is Controls.QuickInputControl) || this.SearchRibbonBox.TextBox.Focused)
                {
                    Daldaren.Shared.UI.Win32Helper.SetFocus(mainFrm.ActiveView.Handle);
                }
            }
            CloseBackstage();
            // Command tags come from parameter value items made by
            // AutoExpandMenuCommandParameters. Other OfsMenuItems carry int ids, and ribbon and
            // QAT CmdTags give their UniqueID Guid.
            Command command = tagObject as Command;
            if (command != null)
            {
                command.InitializeExecutionState(null);
                mainFrm.StartCommand(command);
            }
            else
            {
                object commandID = GetCommandIDFromTag(tagObject);
                if (commandID is int)
                {
                    mainFrm.DoCommand((int)commandID);
                }
                else if (commandID is Guid)
                {
                    mainFrm.DoCommand((Guid)commandID);
                }
            }
            this.UpdateUI = true;
        }

        /// <summary>
        /// Shared Click handler for every generated button. Idle time is reset first; buttons set
        /// to expand on click only open their submenu and run nothing.
        /// </summary>
        internal void OnButtonClick(object sender, EventArgs e)
        {
            mainFrm.ResetIdle();

            ButtonItem buttonItem = sender as ButtonItem;
            if (buttonItem != null)
            {
                if (buttonItem.AutoExpandOnClick == false)
                {
                    this.TagClicked(buttonItem.Tag);
                }
            }
        }

        /// <summary>
        /// Collapses the backstage if it exists and is open; otherwise does nothing.
        /// </summary>
        internal void CloseBackstage()
        {
            if (this._backstage != null)
            {
                if (this._backstage.StartButton.Expanded)
                {
                    this._backstage.StartButton.Expanded = false;
                }
            }
        }

        /// <summary>
        /// Returns a boxed int or Guid. A string tag is parsed as an int, so the string 42 gives 42
        /// and abc gives -1. An ICommandTag gives its UniqueID, which is Guid.Empty for a GroupTag.
        /// An int passes through unchanged, and anything else, including null, gives -1.
        /// </summary>
        private object GetCommandIDFromTag(object tag)
        {
            object commandID = -1;

            string svalue = tag as string;
            if (svalue != null)
            {
                int ivalue;
                if (int.TryParse(svalue, out ivalue) == true)
                {
                    commandID = ivalue;
                }
            }
            else
            {
                ICommandTag itag = tag as ICommandTag;
                if (itag != null)
                {
                    commandID = itag.UniqueID;
                }
                else if (tag is int)
                {
                    int ivalue = (int)tag;
                    commandID = ivalue;
                }
            }
            return commandID;
        }
        #endregion General Event Handlers

        #region DotNetBar Event Handlers
        private void dotNetBarManager_DefinitionLoaded(object sender, EventArgs e)
        {
            // event is called for each bar..so we need to suspend layout until all bars are created...

            SuspendBarLayout();

            

            // Creates a new status bar and docks it at the bottom, then loads the frame's custom
            // dialog options, all while bar layout is suspended. The statusBar field is replaced
            // each time this handler runs.
            statusBar = new StatusBar();
            statusBar.Initialize(mainFrm);
            statusBar.DockOrientation = eOrientation.Horizontal;
            statusBar.DockSide = DevComponents.DotNetBar.eDockSide.Bottom;
            dotNetBarManager.Bars.Add(statusBar);
            dotNetBarManager.Dock(statusBar, DevComponents.DotNetBar.eDockSide.Bottom);

            mainFrm.LoadCustomDialogOptions();

            ResumeBarLayout();
        }


        /// <summary>
        /// If the user has had their layout saved and then renamed View->Windows->Errors to "Error List" or  View > WindowsView -> "Plate List" to "Grouped Plate List", this function can find the 
        /// renamed window.
        /// </summary>
        private Control LookForRenamedControl(ref DockContainerItem dcItem)
        {
            // Only two old titles are recognised. For either one, the item's Text, and for the
            // Profile window also its bar's caption, is switched to the current title only when a
            // control with that title is found. The Profile branch assumes the item sits in a Bar.
            // Any other title returns null and leaves the item unchanged.
            Control control = null;
            if (dcItem.Text == "Errors")
            {
                string alternativeWindowTitle = Strings.Text(Strings.ID.validationList);
                control = FindDockItemControl(alternativeWindowTitle);
                if (control != null)
                {
                    dcItem.Text = alternativeWindowTitle;
                }
            }
            else if (dcItem.Text == "Profile")
            {
                string text = Strings.Text(Strings.ID.bulkPlateProfileText);
                control = FindDockItemControl(text);
                if (control != null)
                {
                    dcItem.Text = 
                    ((Bar)dcItem.ContainerControl).Text = text;
                }

            }

            return control;
        }

        private void dotNetBarManager_SerializeItem(object sender, SerializeItemEventArgs e)
        {
            // add a custom attribute that will be used on save/restore to determine the owner of the action.
            DockContainerItem item = e.Item as DockContainerItem;
            // Writes True or False onto each dock container item's XML: False when the item holds
            // no control or holds a placeholder. The next load can then drop windows that had no
            // real content. Other kinds of items get no attribute.
            if (item != null)
            {
                bool validWindow = true;
                if (item.Control == null || item.Control.Name == dummyControlName)
                {
                    validWindow = false;
                }

                e.CustomXmlElement.SetAttribute(ValidWindowAttributeName, validWindow.ToString());
            }
        }

        private void dotNetBarManager_DeserializeItem(object sender, SerializeItemEventArgs e)
        {
            // Reads the marker back. An item saved as False is renamed to the placeholder name,
            // which ContainerLoadControl treats as a window to hide. Items without the attribute
            // keep their name, and bool.Parse accepts only True or False in any letter case.
            if (e.CustomXmlElement.HasAttribute(ValidWindowAttributeName))
            {
                bool validWindow = bool.Parse(e.CustomXmlElement.GetAttribute(ValidWindowAttributeName));
                if (!validWindow)
                {
                    e.Item.Name = dummyControlName;
                }
            }
        }

        private void dotNetBarManager_ContainerLoadControl(object sender, EventArgs e)
        {
            // Called for each dock container item when a saved layout loads, to attach a real
            // control. Some items get a hidden placeholder: those restored as placeholders, the
            // control bar when its license option is off, the Production Notes, HTML viewer and
            // error list windows, and the error list dock in the viewer application. The first and
            // third kinds are also taken out of their bar. Any other named item gets the control
            // whose title matches its text, tries the renamed-window lookup next, and falls back
            // to a placeholder with its bar hidden.
            DockContainerItem docContainer = sender as DockContainerItem;
            if (ValidDotNetBarManager == true && docContainer != null)
            {
                Bar bar = docContainer.ContainerControl as Bar;

                // Windows are identified by their localized title text, so these checks match only
                // when the saved item text equals the current Strings value.
                bool isControlBar = docContainer.Text == Strings.Text(Strings.ID.controlbar);
                bool isHTMLViewerBar = docContainer.Text == Strings.Text(Strings.ID.HTMLViewerBarText);
                bool isErrorListBar = docContainer.Text == Strings.Text(Strings.ID.validationList);
                bool requiredNotFoundToEliminateWindow = false;
                bool previouslyDynamicContext = false;

                if( docContainer.Name == dummyControlName)
                {
                    requiredNotFoundToEliminateWindow = previouslyDynamicContext = true;
                }
                else if (((SecurityChecker.IsOptionSelected(LicenseCategory.OptiChat)) == false) && isControlBar)
                {
                    requiredNotFoundToEliminateWindow = true;
                }
                else if (docContainer.Text == "Production Notes" ||
                        isHTMLViewerBar ||
                        isErrorListBar)
                {
                    requiredNotFoundToEliminateWindow = true;
                    previouslyDynamicContext = true;
                }
                else if( SecurityChecker.IsViewerApplication == true && ( docContainer.Text == Strings.Text( Strings.ID.dockErrorList ) ))
                {
                    requiredNotFoundToEliminateWindow = true;
                }

                if (requiredNotFoundToEliminateWindow == true)
                {
                    docContainer.Control = this.CreateDummyControl();
                    docContainer.Visible = false;

                    // A bar holding only this item is hidden and can no longer auto-hide. A shared
                    // bar that had this item selected switches to the first other dock container
                    // item, so it does not open on a hidden tab.
                    if (bar != null)
                    {
                        if (bar.Items.Count == 1)
                        {
                            bar.Visible = bar.AutoHide = bar.CanAutoHide = false;
                        }
                        else if (bar.SelectedDockContainerItem == docContainer)
                        {
                            foreach (BaseItem baseitem in bar.Items)
                            {
                                DockContainerItem tempItem = baseitem as DockContainerItem;
                                if (tempItem != null)
                                {
                                    if (tempItem != docContainer)
                                    {
                                        bar.SelectedDockContainerItem = tempItem;
                                        break;
                                    }
                                }
                            }
                        }

                        if (previouslyDynamicContext)
                        {
                            bar.Items.Remove(docContainer);
                        }
                    }
                }
                else if (docContainer.Name.Length > 0)
                {
                    Control control = FindDockItemControl(docContainer.Text);
                    if( control == null )
                    {
                        control = LookForRenamedControl( ref docContainer );
                    }
                    if( control == null)
                    {
                        // Replace it with a placeholder control
                        control = CreateDummyControl();
                        docContainer.Control = control;
                        if (bar != null)
                        {
                            bar.Hide();
                        }
                    }
                    else
                    {
                        // Clearing MinimumSize stops the control's own minimum from limiting how
                        // small the docked window can be made.
                        control.MinimumSize = Size.Empty;
                        
                        docContainer.Control = control;
                    }
                    // With CausesValidation false, moving focus into a docked window does not
                    // raise validation on the control that loses focus.
                    docContainer.Control.Parent.CausesValidation = false;
                    docContainer.Control.CausesValidation = false;
                    if (bar != null)
                    {
                        // Only dock-container bars get the tab close handlers. These decide
                        // whether a closing view's tab is removed, and close the view afterwards.
                        if (bar.LayoutType == eLayoutType.DockContainer)
                        {
                            bar.DockTabClosing += new DockTabClosingEventHandler(bar_DockTabClosing);
                            bar.DockTabClosed += new DockTabClosingEventHandler(bar_DockTabClosed);
                        }
                        bar.CanCustomize = false;
                    }
                }

                
                
            }
        }

        internal UserControl CreateDummyControl()
        {
            // Placeholder for a window whose content could not be found: a blank, white 300 by 300
            // control whose Name and Text equal dummyControlName, which is how SerializeItem
            // recognises it on the next save.
            UserControl template = new UserControl() { BackColor = Color.White, Size = new Size(300, 300) };
            template.Name = template.Text = dummyControlName;
            return template;
        }

        private Control FindDockItemControl(string text)
        {
            // Returns the first dock control from the frame's VisibilityManager whose Text equals
            // text exactly. Returns null when text, the frame, its VisibilityManager or the
            // control list is null, or when nothing matches.
            Control control = null;
            if (text != null)
            {
                if (mainFrm != null && mainFrm.VisibilityManager != null)
                {
                    if (mainFrm.VisibilityManager.DockControls != null)
                    {
                        return (from ctrl in mainFrm.VisibilityManager.DockControls
                                where ctrl.Text == text
                                select ctrl).FirstOrDefault();
                    }
                }
            }
            return control;
        }
                
                

        private void dotNetBarManager_BarClosing(object sender, BarClosingEventArgs e)
        {
            // Bar being hidden is of interest so we can toggle window using
            // menu or for window toolbars so we can hide them using Close button
            Bar bar = sender as Bar;
            if (bar != null && bar.LayoutType == eLayoutType.DockContainer)
            {
                SuspendBarLayout();

                if (bar.SelectedDockContainerItem == null)
                {
                    dotNetBarManager.RemoveBar(bar);
                }
                else
                {
                    if( ApplicationModeSettings.CurrentInputMode.ContainsModeBits( InputMode.Standard ) == true )
                        mainFrm.VisibilityManager.RemoveDockableViewsFromBar(bar);

                    if (dotNetBarManager.Bars.Contains(bar))
                    {
                        e.Cancel = true;
                        if (bar.SelectedDockContainerItem != null &&
                            bar.SelectedDockContainerItem.Control != null &&
                            mainFrm.VisibilityManager.IsDockableView(bar.SelectedDockContainerItem.Control) &&
                            bar.SelectedDockContainerItem.Control == mainFrm.ActiveView)
                        {
                            DeactivateDockableView(bar);
                        }
                        bar.Hide();
                    }
                }
                ResumeBarLayout();
            }
        }

        private void DeactivateDockableView(Bar bar)
        {
            // Moves activation away from a dockable view that is being hidden, through the MDI
            // child's ChangeActiveView, but only when the frame does not hold focus; when it does,
            // nothing changes here.
            if (bar.SelectedDockContainerItem != null && 
                bar.SelectedDockContainerItem.Control != null && 
                mainFrm.VisibilityManager.IsDockableView(bar.SelectedDockContainerItem.Control) && 
                bar.SelectedDockContainerItem.Control == mainFrm.ActiveView)
            {
                IOwner owner = bar.Owner as IOwner;
                if (owner.ParentForm != null && owner.ParentForm.ContainsFocus == false)
                {
                    (owner.ParentForm.ActiveMdiChild as BaseView).ChangeActiveView();
                }
            }
        }

        private void dotNetBarManager_DockTabChanged(object sender, DockTabChangeEventArgs e)
        {
            // Keeps the bar caption equal to the selected tab's text. Auto-hidden bars also get
            // AutoSyncBarCaption, so the library keeps the caption in step itself.
            Bar bar = sender as Bar;
            DockContainerItem containerButton = e.NewTab as DockContainerItem;
            if (bar != null && containerButton != null)
            {
                bar.Text = containerButton.Text;
                if( bar.AutoHide == true )
                {
                    bar.AutoSyncBarCaption = true;
                }
            }
        }

        internal void bar_DockTabClosing(object sender, DockTabClosingEventArgs e)
        {
            // Decides RemoveDockTab for tabs hosting a BaseView that is closing or is a
            // DrawingView. Such tabs are removed in every input mode except Panel_Stacking, where
            // Elevview and ProjectionView tabs are kept. Tabs hosting other controls keep the
            // event's default. The frame's UI commands are refreshed in every case.
            if (e.DockContainerItem.Control != null)
            {
                Control control = e.DockContainerItem.Control;
                BaseView baseView = control as BaseView;
                {
                    if (baseView != null)
                    {
                        if (baseView.IsClosing || baseView is DrawingView)
                        {
                            if (this.mainFrm.ActiveViewRouter.CurrentInputMode == StructureInputMode.Panel_Stacking)
                            {
                                if ((baseView is Elevview) || (baseView is ProjectionView))
                                {
                                    e.RemoveDockTab = false;
                                }
                                else
                                {
                                    e.RemoveDockTab = true;
                                }
                            }
                            else
                            {
                                e.RemoveDockTab = true;
                            }
                        }
                    }
                }
            }

            this.MainFrame.UpdateUICommands();
        }

        //for docked elevations, the dock control is removed from memory upon closing.
        //calling close on the data frame closes the manager.
        internal void bar_DockTabClosed(object sender, DockTabClosingEventArgs e)
        {            
            // Closes the view only when its tab was really removed and the view is not already
            // closing, so a view already being closed elsewhere is not closed a second time.
            BaseView baseView = e.DockContainerItem.Control as BaseView;
            if (baseView != null && e.RemoveDockTab)
            {
                if (!baseView.IsClosing)
                {
                    baseView.Close();
                }
            }
        }

        private void dotNetBarManager_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            popupOpen++;
        }

        void dotNetBarManager_PopupClose(object sender, EventArgs e)
        {

            // The count never goes below zero, even if more close events arrive than open events.
            if (popupOpen > 0)
            {
                popupOpen--;
            }
        }

        public bool PopupOpen
        {
            get
            {
                // True while any bar manager popup is open; CmdKeyHandler then cancels every key.
                return popupOpen > 0;
            }
        }

        internal void SuspendBarLayout()
        {
            // Nestable: each call adds one level and keeps the manager suspended. When there is no
            // manager, nothing happens, not even the counting.
            if (dotNetBarManager != null)
            {
                ++barSuspendedCount;
                dotNetBarManager.SuspendLayout = true;
            }
        }

        internal void ResumeBarLayout()
        {
            // Undoes one SuspendBarLayout level and resumes the manager's layout only when the
            // count reaches zero. Example: Suspend, Suspend, Resume stays suspended at depth 1; a
            // second Resume resumes layout, and a third keeps the count clamped at 0. Any
            // exception here is caught and dropped, so the caller's following code still runs.
            try
            {
                if (dotNetBarManager != null)
                {
                    --barSuspendedCount;
                    if (barSuspendedCount <= 0)
                    {
                        dotNetBarManager.SuspendLayout = false;
                        barSuspendedCount = 0;
                    }
                }
            }
            catch (Exception)
            {
            };
        }
        #endregion DotNetBar Event Handlers

        #region Update Commands...

        private void UpdateToolbars(CommandArray changedCommands)
        {
            // Forwards only commands that have subcommands in two bar categories: truss view
            // toolbar commands go to TrussSync, and truss member query commands go to
            // PropertiesPaneGrid, each skipped when its target is null. All other commands are
            // ignored here.
            SuspendBarLayout();

            // Update toolbars
            foreach (Command cmd in changedCommands)
            {
                if (cmd.BarCategory == BarCategories.TrussViewToolbar && cmd.SubCommands.Count > 0)
                {
                    if (this.MainFrame.TrussSync != null)
                    {
                        this.MainFrame.TrussSync.UpdateToolbar(cmd);
                    }
                }
                else if (cmd.BarCategory == BarCategories.TrussMemberQueryBarCategory && cmd.SubCommands.Count > 0)
                {
                    if (this.MainFrame.PropertiesPaneGrid != null)
                    {
                        this.MainFrame.PropertiesPaneGrid.UpdateToolbar(cmd);
                    }
                }
            }

            ResumeBarLayout();
        }

        internal void Application_Idle()
        {
            // Idle-time refresh, which does nothing unless UpdateUI is set and the bar manager is
            // usable. The toolbars get the changed commands, or all commands when RebuildUI is
            // set, while the ribbon always gets all commands. Both flags are then cleared.
            if (ValidDotNetBarManager == false)
            {
                return;
            }

            if (UpdateUI)
            {
                UICommandArgs args = mainFrm.UICommands();
                CommandArray changedCommands = args.ChangedCommands;
                if (RebuildUI)
                {
                    changedCommands = args.AllCommands;
                }

                UpdateToolbars(changedCommands);
                CreateRibbon(args.AllCommands);
                UpdateUI = false;
                RebuildUI = false;
            }
        }

        #endregion Update Commands

        #region Keyboard shortcuts

        public bool CmdKeyHandler(int keyTag, Keys keyData)
        {
            // Returns true to cancel a key. While any popup is open, every key is cancelled.
            // Otherwise, key tag 68 with Alt held, while the search box is visible, moves focus
            // into the search box and selects its text. Other keys pass through.
            bool cancelKey = false;
            if (this.PopupOpen)
            {
                cancelKey = true;
            }
            else
                if (this.SearchRibbonBoxVisible && keyTag == 68 && ((Control.ModifierKeys & Keys.Alt) == Keys.Alt))
                {
                    Daldaren.Shared.UI.Win32Helper.SetFocus(this.SearchRibbonBox.TextBox.Handle);
                    this.SearchRibbonBox.TextBox.SelectAll();
                    cancelKey = true;
                }

            return cancelKey;
        }

        #endregion Keyboard shortcuts

        #region Public Helper Functions

        internal Bar MakeDefaultDockableWindow(Control ctl, DockSite dockSite, int width, int height, Point location)
        {
            // Wraps ctl in a new dock-container bar named after it and registers the bar with the
            // manager. It then docks the bar through the dock site's document manager, or leaves
            // it floating at location when dockSite is null. The bar's animation time of 0 differs
            // from the 1 that ApplyUIProgramSettings gives existing bars, and the item's name
            // comes from VisibilityManager.
            Bar bar = new Bar(ctl.Text);
            bar.AutoHideAnimationTime = 0;
            bar.AutoSyncBarCaption = true;
            bar.CanCustomize = false;
            bar.CanHide = true;
            bar.GrabHandleStyle = eGrabHandleStyle.ResizeHandle;
            bar.HideFloatingInactive = false;
            bar.InitalFloatLocation = location;
            bar.LayoutType = eLayoutType.DockContainer;
            bar.Location = location;
            bar.Name = ctl.Name;
            bar.Size = new Size(width, height);
            bar.Stretch = true;
            bar.CloseSingleTab = true;

            DockContainerItem item = MakeDefaultDockContainer(width, height, mainFrm.VisibilityManager.CreateDockContainerItemName(ctl), ctl.Text);
            item.Control = ctl;
            bar.Items.Add(item);

            dotNetBarManager.Bars.Add(bar);

            if (dockSite != null)
            {
                dockSite.GetDocumentUIManager().Dock(bar);
            }
            else
            {
                bar.DockSide = eDockSide.None;
            }

            return bar;
        }

        // Utility function that creates a default DockContainerItem
        internal DockContainerItem MakeDefaultDockContainer(int width, int height, string name, string text)
        {
            // The same size serves as the item's docked size and as its default floating size.
            DockContainerItem containerButton = new DockContainerItem(name, text);
            containerButton.Size = new Size(width, height);
            containerButton.DefaultFloatingSize = new Size(width, height);
            return containerButton;
        }

        public void UpdateNonActivePlanviewVisibility(bool updatedVisibility)
        {
            // Shows or hides every unselected MDI tab; the selected tab itself is never hidden
            // here. When showing, the selected tab whose view displays an IJob is looked up first
            // and activated after the other tabs have been made visible.
            BaseView singleVisibleView = null;
            if (updatedVisibility == true)
            {
                foreach (TabItem item in tabStrip1.Tabs)
                {
                    BaseView view = item.AttachedControl as BaseView;
                    if (view != null && view.ViewRouter.ViewedEntity is IJob && item.IsSelected == true)
                    {
                        singleVisibleView = view;
                        break;
                    }
                }
            }

            

            foreach (TabItem item in tabStrip1.Tabs)
            {
                if (item.IsSelected == false)
                {
                    item.Visible = updatedVisibility;
                }
            }

            if (updatedVisibility == true)
            {
                if (singleVisibleView != null)
                {
                    singleVisibleView.Activate();
                }
            }
        }

        #endregion Public Helper Functions

        #region ribbon

        /// <summary>
        /// Property exposed so functions that add commands to the UI can know if this 
        /// path should be taken.  
        /// </summary>
        public bool CustomizeCommandIsUsed
        {
            // Reset at the start of each full rebuild. Set again when the customize command is
            // found in the backstage, on a ribbon button or in the QAT, which decides whether
            // CreateRibbon_CreateQAT adds its own customize button.
            get { return _customizeCommandIsUsed; }
            set { _customizeCommandIsUsed = value; }
        }
        public CommandTree CommandTree
        {
            // Null until the first CreateRibbon and again after the customize dialog saves.
            // CreateRibbon rebuilds every ribbon item whenever it finds this null.
            get { return _commandTree; }
        }

        internal bool RibbonExpanded
        {
            get 
            { 
                return (this.ribbonControlMain != null && this.ribbonControlMain.ExpandedWhenTabsAreVisible);
            }

            set
            {
                if (this.ribbonControlMain != null)
                    this.ribbonControlMain.ExpandedWhenTabsAreVisible = value;
            }
        }

        private TextBoxItem SearchRibbonBox
        {
            get { return this._searchRibbonBox; }
        }

        internal bool SearchRibbonBoxVisible
        {
            // Showing or hiding the box recomputes the ribbon layout at once, because the box sits
            // in the QAT.
            get { return this._searchRibbonBox.Visible; }
            set
            {
                this._searchRibbonBox.Visible = value;

                this.ribbonControlMain.RecalcLayout();
            }
        }

        internal bool SearchRibbonBoxHasFocus
        {
            // True when either the item or its inner text box has focus.
            // CreateRibbon_UpdateVisibility uses this to close a dropdown that is about to go
            // stale.
            get { return (_searchRibbonBox != null && (_searchRibbonBox.Focused || _searchRibbonBox.TextBox.Focused)); }
        }

        internal bool SearchRibbonDropdownVisible
        {
            // The user's choice from the toggle in the QAT customize menu. The dropdown appears
            // only when this setting and the search box are both visible.
            get { return _searchRibbonDropdownVisible; }
            set { _searchRibbonDropdownVisible = value; }
        }

        #region Private Fields

        private CommandTree _commandTree;
        /// <summary>
        /// Recreated on each full rebuild; the old super tab is removed from the frame and disposed
        /// first.
        /// </summary>
        private Backstage _backstage;
        private ButtonItem _buttonHelp;
        /// <summary>
        /// Created lazily by CreateRibbon_SetToolTip and disposed in CreateRibbon_CleanupResources.
        /// </summary>
        private SuperTooltip _superTooltip;
        private bool _customizeCommandIsUsed = false;
        private TextBoxItem _searchRibbonBox;
        private bool _searchRibbonDropdownVisible;
        /// <summary>
        /// Search dropdown matches keyed by CommandID, so each command appears once. Filled by
        /// CreateRibbon_UpdateCommand and cleared at the start of each visibility pass.
        /// </summary>
        private Dictionary<int, ButtonItem> _searchRibbonDropdownCommands = new Dictionary<int, ButtonItem>();

        #endregion 

        #region Events

        public void OnCustomizeRibbon(object sender, System.EventArgs e)
        {
            // Opens the ribbon customization dialog over all commands, filtered to those that may
            // show on the ribbon. The system-trace flag acts as a debug switch: errors are shown
            // in message boxes, and the reference tree is built from the user's layout instead of
            // the defaults. On OK the dialog's tree is saved; on restore-defaults the default
            // stream is copied in, even when the dialog was not closed with OK. In both cases the
            // cached tree is dropped and the ribbon is rebuilt at once.
            bool debugBuild = SecurityChecker.IsSystemTrace;
            try
            {
                bool isRibbonControl = false;

                // A sender that is a RibbonControl tells the dialog it was opened from the ribbon
                // itself.
                if (sender as RibbonControl != null)
                {
                    isRibbonControl = true;
                }

                CommandArray allCommands = Program.Services.UIServices.GetAllCommands();
                Dictionary<Guid, Command> lookupCommands = new Dictionary<Guid, Command>();
                BuildRibbonLookupTable(allCommands, lookupCommands, true);

                CommandTree commandTree = null;
                CommandTree systemTree = null;
                try
                {
                    commandTree = CommandTree.BuildFromXml(lookupCommands, CommandTree.GetXML(RibbonsLayoutSettings), false);
                    if (debugBuild)
                    {
                        systemTree = CommandTree.BuildSystemTreeFromXml(lookupCommands, CommandTree.GetXML(RibbonsLayoutSettings), false);
                    }
                    else
                    {
                        systemTree = CommandTree.BuildSystemTreeFromXml(lookupCommands, CommandTree.GetXML(DefaultRibbonsLayoutSettings), false);
                    }
                }
                catch (Exception ex)
                {
                    if (debugBuild)
                        MessageBox.Show(ex.Message);
                    commandTree = null;
                }

                if (commandTree == null)
                {
                    // Something went wrong with loading the command tree.  Exit without allowing resetting.
                    return;
                }

                Daldaren.UI.ScreenLayouts.FormCustomizeRibbon dialog = new Daldaren.UI.ScreenLayouts.FormCustomizeRibbon(lookupCommands, commandTree, systemTree, debugBuild, mainFrm, isRibbonControl);
                if (dialog.ShowDialog() == DialogResult.OK || dialog.RestoreDefaults)
                {
                    if (dialog.RestoreDefaults)
                    {
                        RibbonsLayoutSettings.Stream = DefaultRibbonsLayoutSettings.Stream.ToArray();
                        Program.Services.SetProgramSetting<RibbonsLayoutDetailSettings>(RibbonsLayoutSettings);
                    }
                    else
                    {
                        dialog.CommandTree.Save(RibbonsLayoutSettings);
                        Program.Services.SetProgramSetting<RibbonsLayoutDetailSettings>(RibbonsLayoutSettings);
                    }
                    // Clearing the cached tree makes CreateRibbon rebuild every item from the
                    // saved layout instead of only refreshing visibility.
                    this._commandTree = null;
                    CommandArray allCommand = this.MainFrame.UICommands().AllCommands;
                    CreateRibbon(allCommand);
                }
            }
            catch (Exception ex)
            {
                // Outside trace mode, a failure anywhere above leaves the ribbon as it was and
                // shows no message.
                if (debugBuild)
                    MessageBox.Show(ex.Message);
            }

        }

        #endregion

        #region Create Ribbon

        private void CreateRibbon(CommandArray currentCommands)
        {
            // Works in two phases. When _commandTree is null, all ribbon items are thrown away and
            // rebuilt: the tree is read from the ribbon layout against the full, unfiltered
            // command list, then the tool palette, the still-empty tab pages, the QAT, the help
            // button and the MDI caption are created. On every call, CreateRibbon_UpdateVisibility
            // then matches the built items to currentCommands, and tab panels are filled there the
            // first time a tab shows. Returns at once before the ribbon exists or while the frame
            // is closing.
            if (ribbonControlMain == null || mainFrm.IsClosing)
            {
                return;
            }

            ribbonControlMain.SuspendLayout();

            bool createItems = (_commandTree == null);
            if (createItems)
            {
                CustomizeCommandIsUsed = false;

                CreateRibbon_CleanupResources();

                CommandArray allCommands = Program.Services.UIServices.GetAllCommands();
                Dictionary<Guid, Command> lookupCommands = new Dictionary<Guid, Command>();
                BuildRibbonLookupTable(allCommands, lookupCommands, false);

                CommandTree commandTree = CommandTree.BuildFromXml(lookupCommands, CommandTree.GetXML(RibbonsLayoutSettings), false);
                this._commandTree = commandTree;
                CreateRibbon_CreateToolPalette();
                // CreateRibbon_CreateTabPages can add generated commands for user-defined tabs to
                // currentCommands, so it must run before CreateRibbon_UpdateVisibility builds its
                // lookup from that array.
                CreateRibbon_CreateTabPages(currentCommands);
                CreateRibbon_CreateQAT(lookupCommands);

                ribbonControlMain.Items.Add(_buttonHelp);
                ribbonControlMain.CreateMDICaption();
            }
            CreateRibbon_UpdateVisibility(currentCommands);
            ribbonControlMain.RecalcLayout();
            
            ribbonControlMain.ResumeLayout(true);

            if (createItems)
            {
                // The saved QAT position is applied only on a rebuild, after layout resumes;
                // OnQATPositionChanged writes it back when the user moves the QAT.
                ribbonControlMain.QatPositionedBelowRibbon = CommandTree.QAT.OnBottom;
            }
            ribbonControlMain.FinishUpdate();
        }

        private void CreateRibbon_CleanupResources()
        {
            // Frees everything the previous build made, so the rebuild starts empty. This covers
            // tooltip keys that are disposable and then the tooltip component; the child controls
            // of the ribbon strips, except the search box's text box, which survives every
            // rebuild; every other ribbon control except the QAT toolbar; and every tab with its
            // panel. The items and the frequent-commands list are then cleared.
            if (this._superTooltip != null)
            {
                foreach (object key in this._superTooltip.SuperTooltipInfoTable.Keys)
                {
                    IDisposable dispose = key as IDisposable;
                    if (dispose != null)
                    {
                        dispose.Dispose();
                    }
                }
                this._superTooltip.Dispose();
                this._superTooltip = null;
            }
            // Non-strip controls are collected during the loop and removed from the ribbon only
            // after the loop ends.
            List<Control> removeList = new List<Control>();
            foreach (Control control in this.ribbonControlMain.Controls)
            {
                RibbonStrip strip = control as RibbonStrip;

                if (!(control is DevComponents.DotNetBar.Ribbon.QatToolbar))
                {
                    if (strip != null)
                    {
                        foreach (Control childControl in strip.Controls)
                        {
                            if (childControl != this._searchRibbonBox.TextBox)
                                childControl.Dispose();
                        }
                        strip.Controls.Clear();
                    }
                    else
                    {
                        control.Dispose();
                        removeList.Add(control);
                    }
                }
            }
            foreach (Control control in removeList)
            {
                ribbonControlMain.Controls.Remove(control);
            }
            for (int i = ribbonControlMain.Items.Count - 1; i >= 0; i--)
            {
                RibbonTabItem tab = ribbonControlMain.Items[i] as RibbonTabItem;
                if (tab != null)
                {
                    tab.Panel.Dispose();
                    tab.Dispose();
                }
            }
            ribbonControlMain.Items.Clear();
            ribbonControlMain.QatFrequentCommands.Clear();
        }

        public bool IsJobModeFlagsSupported(JobModeFlags commandStyleFlags)
        {
            // With no active view, every job mode counts as supported; otherwise the active view
            // router decides. All visibility and enable checks on layout entries come through
            // here.
            bool showCommand;
            if (mainFrm.ActiveView != null)
            {
                showCommand = mainFrm.ActiveViewRouter.DoesJobSupportJobMode(commandStyleFlags);
            }
            else
            {
                showCommand = true;
            }
            return showCommand;
        }

        public bool IsUICommandVisible(UICommandBase commandWrapper)
        {
            return IsJobModeFlagsSupported(commandWrapper.VisibilityStyle);
        }

        public bool IsUICommandEnabled(UICommandBase commandWrapper)
        {
            return IsJobModeFlagsSupported(commandWrapper.EnabledModes);
        }

        public bool IsUICommandHidden(UICommandBase commandWrapper)
        {
            // Hide is the layout entry's own flag and, unlike the two checks above, does not
            // depend on job modes.
            return commandWrapper.Hide;
        }

        private void CreateRibbon_CreateTabPages(CommandArray currentCommands)
        {
            #region CheckBackstageForCustomizeCommand

            foreach (CommandGroup g in _commandTree.Backstage)
            {
                foreach (CommandItem i in g)
                {
                    // Compared as an upper-case string against a fixed id. Finding it stops
                    // CreateRibbon_CreateQAT from adding the separate CustomizeRibbon button.
                    if (i.Command.UniqueID.ToString().ToUpper() == "A4DD5234-36B1-470E-BDCE-73EC38236AF8")
                        CustomizeCommandIsUsed = true;
                }
            }

            #endregion
            #region CreateBackstage

            if (_commandTree.Backstage != null)
            {
                if (_backstage != null)
                {
                    mainFrm.Controls.Remove(_backstage.SuperTab);
                    _backstage.SuperTab.Dispose();
                }
                _backstage = new Backstage();
                _backstage.MakeSuperTab(this);
                ribbonControlMain.Items.Add(_backstage.StartButton);
                mainFrm.Controls.Add(_backstage.SuperTab);
            }

            #endregion

            #region CreateTabPagesAndBars

            foreach (var tabPage in _commandTree.TabSet)
            {
                if (tabPage.Command == null)
                {
                    Command cmd = mainFrm.WindowCommandHandler.GenerateUserDefinedTabCommand(tabPage.CommandID, tabPage.Views, tabPage.Label, tabPage.Index);
                    cmd.CommandIconName = tabPage.DisplayImage;

                    // Example: a tab whose mode has both Panel_Stacking and PlateEditor gets both
                    // input modes OR-ed into the command's SupportedInputModes.
                    if (tabPage.mode.HasFlag(TabMode.Panel_Stacking))
                    {
                        cmd.SupportedInputModes |= StructureInputMode.Panel_Stacking;
                    }
                    if (tabPage.mode.HasFlag(TabMode.PlateEditor))
                    {
                        cmd.SupportedInputModes |= StructureInputMode.PlateEditor;
                    }
                    if (tabPage.mode.HasFlag(TabMode.RakeElevation))
                    {
                        cmd.SupportedInputModes |= StructureInputMode.RakeElevation;
                    }
                    tabPage.Command = cmd;
                    currentCommands.Add(cmd);
                }
                if (IsUICommandHidden(tabPage) == false)
                {
                    CreateRibbon_CreateTabPage(tabPage);
                }
            }

            #endregion
        }

        private void CreateRibbon_CreateTabPage(CommandTabPage tabPage)
        {
            // Creates an empty ribbon tab for a page that has at least one non-hidden group with
            // items. Its panel is filled later by CreateRibbon_BuildTabPage, when the tab first
            // becomes visible. The TabPageTag carries the page's RibbonID, which the visibility
            // pass uses to find the page again.
            bool hasVisibleItem = false;
            foreach (CommandGroup group in tabPage)
            {
                if (IsUICommandHidden(group) == false)
                {
                    if (group.HasItems)
                    {
                        hasVisibleItem = true;
                        break;
                    }
                }
            }

            if (hasVisibleItem)
            {
                // Create ribbon page
                RibbonTabItem tab = ribbonControlMain.CreateRibbonTab(tabPage.DisplayName, tabPage.RibbonID.ToString());
                tab.Style = UIStyle.CurrentBarStyle;
                tab.Tag = new TabPageTag(tabPage);

                RibbonPanel panel = tab.Panel;
                panel.Name = tab.Text;
                ribbonControlMain.SetRibbonPanelStyle(panel);
                ribbonControlMain.Controls.Add(panel);
                ribbonControlMain.Items.Add(tab);

                // A page without a resolvable image keeps a text-only tab.
                Image image = RuntimeResourceManager.GetImage(tabPage.DisplayImage);
                if (image != null)
                {
                    tab.ButtonStyle = eButtonStyle.ImageAndText;
                    tab.Image = image;
                    tab.ImageFixedSize = new Size(16, 16);
                    tab.UseSmallImage = true;
                }
            }
        }

        private void CreateRibbon_BuildTabPage(CommandTabPage tabPage, RibbonTabItem tab)
        {
            // Fills a tab panel with one RibbonBar per non-hidden group. Within a group,
            // consecutive items whose styles fit together share an ItemContainer, and a change of
            // style starts a new one. Example: Large, Large, Small, Small, Large gives three
            // containers: two large buttons side by side, a column of two small ones, then one
            // large button. Child items and items without a command are skipped, and empty
            // containers are dropped.
            foreach (CommandGroup group in tabPage)
            {
                if (IsUICommandHidden(group) == false)
                {
                    if (group.HasItems)
                    {
                        CommandItem prevItem = null;
                        ItemContainer itemConainer = null;

                        List<ItemContainer> containers = new List<ItemContainer>();

                        foreach (CommandItem cmdItem in group)
                        {
                            if (IsUICommandHidden(cmdItem) == false)
                            {
                                if (cmdItem.IsChild == false && cmdItem.Command != null)
                                {
                                    // prevItem is set whenever itemConainer is, so the style
                                    // comparison only happens once a container exists.
                                    if (itemConainer == null || CreateRibbon_StartNewContainer(cmdItem.Style, prevItem.Style))
                                    {
                                        if (itemConainer != null && itemConainer.SubItems.Count > 0)
                                        {
                                            containers.Add(itemConainer);
                                        }
                                        itemConainer = new ItemContainer();
                                    }

                                    switch (cmdItem.Style)
                                    {
                                        case CommandTree.ItemStyle.Large:
                                            CreateRibbon_CreateCommandItem_Large(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.Small:
                                            CreateRibbon_CreateCommandItem_Small(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.ImageOnly:
                                            CreateRibbon_CreateCommandItem_ImageOnly(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.ImageAndPullDown:
                                        case CommandTree.ItemStyle.ImageAndSplitButton:
                                            CreateRibbon_CreateCommandItem_Menu(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.SmallAndPullDown:
                                            CreateRibbon_CreateCommandItem_SmallMenu(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.ImageOnlyAndPullDown:
                                            CreateRibbon_CreateCommandItem_ImageMenu(cmdItem, itemConainer);
                                            break;

                                        case CommandTree.ItemStyle.Gallery:
                                            CreateRibbon_CreateCommandItem_Gallery(cmdItem, itemConainer);
                                            break;
                                    }
                                    prevItem = cmdItem;
                                }
                            }
                        }

                        // The last container of a group is pushed here, after the loop.
                        if (itemConainer != null && itemConainer.SubItems.Count > 0)
                        {
                            containers.Add(itemConainer);
                        }

                        // A group none of whose commands is offered here (a job's, before its
                        // views open) gets no bar: a panel left without one is built when its
                        // tab next shows.
                        if (containers.Count == 0)
                        {
                            continue;
                        }

                        // Create bar
                        RibbonBar bar = new RibbonBar();
                        bar.Dock = DockStyle.Left;
                        bar.Text = group.Label;
                        bar.Items.AddRange(containers.ToArray());
                        bar.Style = eDotNetBarStyle.StyleManagerControlled;

                        // The tab order follows the group index. The GroupTag's RibbonID is what
                        // CreateRibbon_UpdateGroups uses to find this bar's group again.
                        bar.TabIndex = group.Index;
                        bar.Tag = new GroupTag(group.Index, group.Label, group.RibbonID);
                        bar.AutoOverflowEnabled = false;
                        bar.Font = UIStyle.DialogFont;
                        // OnBarSizeChanged widens the bar whenever its caption would not fit.
                        bar.SizeChanged += OnBarSizeChanged;
                        int height = bar.GetAutoSizeHeight();
                        // The ribbon's maximum bar height only grows, up to the tallest bar built
                        // so far on any tab.
                        ribbonControlMain.MaxRibbonBarHeight = Math.Max(ribbonControlMain.MaxRibbonBarHeight, height);
                        tab.Panel.Controls.Add(bar);
                    }
                }
            }
        }

        private void CreateRibbon_CreateCommandItem_Large(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Large: a 32-pixel image above the text in a horizontal container, so successive
            // large buttons sit side by side.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.ImageAndText;
                newButton.UseSmallImage = false;
                newButton.ImageFixedSize = new Size(32, 32);
                newButton.ImagePosition = eImagePosition.Top;
                newButton.ImagePaddingVertical = 6;
                itemConainer.LayoutOrientation = eOrientation.Horizontal;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);
        }

        private void CreateRibbon_CreateCommandItem_Small(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Small: a 16-pixel image left of the text in a vertical multi-line container, so
            // successive small buttons stack in columns.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.ImageAndText;
                newButton.UseSmallImage = true;
                newButton.ImageFixedSize = new Size(16, 16);
                newButton.ImagePaddingVertical = 4;
                newButton.Orientation = eOrientation.Horizontal;
                newButton.ImagePosition = eImagePosition.Left;
                itemConainer.LayoutOrientation = eOrientation.Vertical;
                itemConainer.MultiLine =  true;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);
        }

        private void CreateRibbon_CreateCommandItem_ImageOnly(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Image only: default button style with a 16-pixel image, stacked the same way as
            // small buttons.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.Default;
                newButton.UseSmallImage = true;
                newButton.ImageFixedSize = new Size(16, 16);
                newButton.ImagePaddingVertical = 4;
                itemConainer.LayoutOrientation = eOrientation.Vertical;
                itemConainer.MultiLine = true;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);
        }

        private void CreateRibbon_CreateCommandItem_Menu(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Split button with a 32-pixel image. Only ImageAndPullDown gets its children from the
            // layout here; ImageAndSplitButton children are built from the command's subcommands
            // by CreateRibbon_AddSubcommands on each visibility pass.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.ImageAndText;
                newButton.SplitButton = true;
                newButton.SubItemsExpandWidth = 6;
                newButton.UseSmallImage = false;
                newButton.ImageFixedSize = new Size(32, 32);
                newButton.ImagePosition = eImagePosition.Top;
                newButton.ImagePaddingVertical = 5;
                // With AutoExpandOnClick false, a click on the main part runs the command.
                // CreateRibbon_UpdateCommand flips this later when the command is disabled.
                newButton.AutoExpandOnClick = false;
                itemConainer.LayoutOrientation = eOrientation.Horizontal;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);

            // Create SubItems
            if (commandItem.Style == CommandTree.ItemStyle.ImageAndPullDown)
            {
                CreateRibbon_AddChildItems(commandItem, newButton.SubItems);
            }
        }

        private void CreateRibbon_CreateCommandItem_SmallMenu(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Small button with a submenu built from the layout's children.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.ImageAndText;
                newButton.UseSmallImage = true;
                newButton.ImageFixedSize = new Size(16, 16);
                newButton.ImagePaddingVertical = 4;
                newButton.AutoExpandOnClick = false;
                itemConainer.LayoutOrientation = eOrientation.Vertical;
                itemConainer.MultiLine = true;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);

            // Create SubItems
            CreateRibbon_AddChildItems(commandItem, newButton.SubItems);
        }

        private void CreateRibbon_CreateCommandItem_ImageMenu(CommandItem commandItem, ItemContainer itemConainer)
        {
            // Image-only button with a submenu built from the layout's children.
            ButtonItem newButton = new ButtonItem();
            {
                newButton.ButtonStyle = eButtonStyle.Default;
                newButton.UseSmallImage = true;
                newButton.ImageFixedSize = new Size(16, 16);
                newButton.ImagePaddingVertical = 4;
                newButton.AutoExpandOnClick = false;
                itemConainer.LayoutOrientation = eOrientation.Vertical;
                itemConainer.MultiLine = true;
            }
            CreateRibbon_SetSharedProperties(newButton, itemConainer.SubItems, commandItem);

            // Create SubItems
            CreateRibbon_AddChildItems(commandItem, newButton.SubItems);
        }

        private void CreateRibbon_CreateCommandItem_Gallery(CommandItem commandItem, ItemContainer itemConainer)
        {
            // A gallery container with a CmdTag but no buttons yet. CreateRibbon_UpdateCommands
            // fills it from the command's subcommands, using 32-pixel images with text.
            GalleryContainer gallery = new GalleryContainer();
            {
                gallery.BackgroundStyle.Class = "RibbonGalleryContainer";
                gallery.DefaultSize = new Size(400, 60);
                gallery.Text = commandItem.DisplayName;
                gallery.Tag = new CmdTag(commandItem);
                itemConainer.LayoutOrientation = eOrientation.Horizontal;
            }
            itemConainer.SubItems.Add(gallery);
        }

        private static bool CreateRibbon_StartNewContainer(CommandTree.ItemStyle currentStyle, CommandTree.ItemStyle previousStyle)
        {
            // True when an item of currentStyle cannot share a container with the previous one.
            // Styles fall into three sharing families: Large with the two image pull-down styles,
            // Small with SmallAndPullDown, and ImageOnly with ImageOnlyAndPullDown. Gallery and
            // any unlisted style always start a new container. Example: Small after
            // SmallAndPullDown stays in the same container, while Large after Small starts a new
            // one.
            switch (currentStyle)
            {
                case CommandTree.ItemStyle.Large:
                    {
                        switch (previousStyle)
                        {
                            case CommandTree.ItemStyle.Large:
                            case CommandTree.ItemStyle.ImageAndSplitButton:
                            case CommandTree.ItemStyle.ImageAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.Small:
                    {
                        switch (previousStyle)
                        {
                            case CommandTree.ItemStyle.Small:
                            case CommandTree.ItemStyle.SmallAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.ImageOnly:
                    {
                        switch (previousStyle)
                        {
                            case CommandTree.ItemStyle.ImageOnly:
                            case CommandTree.ItemStyle.ImageOnlyAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.ImageAndPullDown:
                case CommandTree.ItemStyle.ImageAndSplitButton:
                    {
                        switch (previousStyle)
                        {
                            case CommandTree.ItemStyle.Large:
                            case CommandTree.ItemStyle.ImageAndSplitButton:
                            case CommandTree.ItemStyle.ImageAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.SmallAndPullDown:
                    {
                        switch( previousStyle )
                        {
                            case CommandTree.ItemStyle.Small:
                            case CommandTree.ItemStyle.SmallAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.ImageOnlyAndPullDown:
                    {
                        switch (previousStyle)
                        {
                            case CommandTree.ItemStyle.ImageOnly:
                            case CommandTree.ItemStyle.ImageOnlyAndPullDown:
                                return false;

                            default:
                                return true;
                        }
                    }

                case CommandTree.ItemStyle.Gallery:
                    {
                        // always start a new container
                        return true;
                    }

            }

            return true;
        }

        private void CreateRibbon_CreateToolPalette()
        {
            // Rebuilds the tool palette from the layout's ToolPalette groups: one container per
            // non-hidden group with items, holding a 16-pixel button for each non-hidden top-level
            // item, with separators between containers. Nothing happens when the frame has no
            // palette; CreateRibbon_UpdateVisibility sets visibility later.
            if (mainFrm.ToolPaletteControl == null)
            {
                return;
            }

            mainFrm.ToolPaletteControl.SuspendLayout();
            mainFrm.ToolPaletteControl.Items.Clear();

            List<ItemContainer> containers = new List<ItemContainer>();
            foreach (CommandGroup group in _commandTree.ToolPalette)
            {
                if (!IsUICommandHidden(group) && group.HasItems)
                {
                    ItemContainer container = new ItemContainer();
                    {
                        container.BeginGroup = true;
                        container.Visible = true;
                        container.Enabled = true;
                        container.Style = eDotNetBarStyle.Custom;
                        container.MultiLine = true;
                        container.Stretch = true;
                    }
                    foreach (CommandItem cmdItem in group)
                    {
                        if( !IsUICommandHidden( cmdItem ) && !cmdItem.IsChild )
                        {
                            ButtonItem newButton = new ButtonItem();
                            {
                                newButton.ImageFixedSize = new Size( 16, 16 );
                                newButton.ButtonStyle = eButtonStyle.Default;
                                newButton.UseSmallImage = false;
                                newButton.Orientation = eOrientation.Horizontal;
                                newButton.ImagePosition = eImagePosition.Left;
                                CreateRibbon_SetSharedProperties( newButton, container.SubItems, cmdItem );
                            }
                        }
                    }
                    if (container.SubItems.Count > 0)
                    {
                        containers.Add(container);
                    }
                }
            }

            if (containers.Count > 0)
            {
                mainFrm.ToolPaletteControl.LayoutOrientation = eOrientation.Vertical;
                foreach (ItemContainer container in containers)
                {
                    // A separator goes before every container except the first.
                    if (mainFrm.ToolPaletteControl.Items.Count > 0)
                    {
                        Separator separator = new Separator("Separator");
                        mainFrm.ToolPaletteControl.Items.Add(separator);
                        separator.Orientation = mainFrm.ToolPaletteControl.LayoutOrientation;
                    }
                    mainFrm.ToolPaletteControl.Items.Add(container);
                }
            }
            mainFrm.ToolPaletteControl.RecalcLayout();
            mainFrm.ToolPaletteControl.ResumeLayout(true);
        }

        /// <summary>
        /// Populates all the various properties of a ribbon button
        /// </summary>
        private void CreateRibbon_SetSharedProperties(ButtonItem newButton, IList container, CommandItem item)
        {
            // Enabled requires both the layout entry's Visible and Enabled. An embedded image sets
            // only Icon; otherwise both Icon and Image come from the resource name. The CmdTag
            // links the button to its command and layout entry for later visibility passes, and
            // the tooltip is attached last.
            if (item.Command.UniqueID.ToString().ToUpper() == "A4DD5234-36B1-470E-BDCE-73EC38236AF8")
                CustomizeCommandIsUsed = true;

            newButton.Style = UIStyle.CurrentBarStyle;
            if (item.Command.EmbeddedImage == null)
            {
                newButton.Icon = RuntimeResourceManager.GetIcon(item.DisplayImage);
                newButton.Image = RuntimeResourceManager.GetImage(item.DisplayImage);
            }
            else
            {
                newButton.Icon = item.Command.EmbeddedImage;
            }
            newButton.Enabled = (item.Visible && item.Enabled);
            newButton.Checked = item.Checked;
            newButton.Click += OnButtonClick;
            newButton.Tag = new CmdTag(item);
            newButton.Text = item.DisplayName;
            newButton.Name = item.DisplayName;
            CreateRibbon_SetToolTip(newButton, item);
            container.Add(newButton);
        }

        private void CreateRibbon_SetToolTip(ButtonItem newUIItem, CommandItem itemX)
        {
            // Attaches a rich tooltip only when tooltips were on at that time; without one,
            // CreateRibbon_UpdateCommand falls back to the plain Tooltip property holding the
            // display name. The SuperTooltip component is created on first use and shared by all
            // buttons, with a fixed width of 225.
            if (this.showToolTips == false)
                return;

            string toolTipText = this.GetToolTipCommandNameText(itemX.Command);

            if (string.IsNullOrEmpty(toolTipText))
                toolTipText = itemX.DisplayName;

            LormeNixDotNetBarSuperTooltipInfo tooltipInfo = new LormeNixDotNetBarSuperTooltipInfo(toolTipText, itemX.CommandID);
            tooltipInfo.CustomSize = new Size(225, 0);
            if (this._superTooltip == null)
            {
                this._superTooltip = new SuperTooltip();
                this._superTooltip.ShowTooltipImmediately = true;
                this._superTooltip.MarkupLinkClick += ToolTip_MarkupLinkClick;
            }

            this._superTooltip.SetSuperTooltip(newUIItem, tooltipInfo);
        }

        private void ToolTip_MarkupLinkClick(object sender, DevComponents.DotNetBar.MarkupLinkClickEventArgs e)
        {
            // A link clicked in a tooltip opens a support address built from the product's update
            // URL, the link target and the dataset, handed to Process.Start.
            Process.Start(new ProcessStartInfo(OnlineHelpClient.GetAuthorizedSupportLink(LormeNixProductInformation.Instance.UpdateURL, e.HRef, (byte)LormeNixProductInformation.Instance.Dataset)));
        }

        private string GetToolTipCommandNameText(Command command)
        {
            // Builds tooltip markup from the command. With no quick-toggle text, shortcut or help
            // text, the result is the display name alone. Otherwise the name is made bold and
            // followed by those parts, with the help text on its own line. Example: name Move with
            // shortcut Ctrl+M and nothing else gives bold Move followed by two spaces and
            // (Ctrl+M). A null command gives an empty string, which the caller replaces with the
            // display name.
            if (command == null)
                return string.Empty;

            string toolTipCommandName = command.DisplayName;
            string toolTipText = string.Empty;
            if (!string.IsNullOrEmpty(command.Definition.QuickToggleText))
            {
                toolTipText += command.Definition.QuickToggleText;
            }
            if (!string.IsNullOrEmpty(command.ShortcutText))
            {
                toolTipText += "  (" + command.ShortcutText + ")";
            }
            if (!string.IsNullOrEmpty(command.HelpText))
            {
                toolTipText += "<br>" + command.HelpText + "</br>";
            }
            if (!string.IsNullOrEmpty(toolTipText))
            {
                toolTipCommandName = "<b>" + toolTipCommandName + "</b>" + toolTipText;
            }

            return toolTipCommandName;
        }

        private void CreateRibbon_AddChildItems(CommandItem parentItem, IList container)
        {
            // Recursively adds a button for each child of parentItem. Each button takes
            // AutoCollapseOnClick from its parent's AutoCollapse and BeginGroup from its own
            // entry.
            foreach (CommandItem item in parentItem)
            {
                ButtonItem newButton = new ButtonItem();
                {
                    newButton.ButtonStyle = eButtonStyle.Default;
                    newButton.ImagePosition = eImagePosition.Left;
                    newButton.AutoCollapseOnClick = parentItem.AutoCollapse;
                    newButton.BeginGroup = item.BeginGroup;
                }
                CreateRibbon_SetSharedProperties(newButton, container, item);

                // Create SubItems
                if (item.HasItems)
                {
                    CreateRibbon_AddChildItems(item, newButton.SubItems);
                }
            }
        }

        private bool CreateRibbon_AddSubcommands(Command cmd, IList parentContainer, bool isGallery, bool autoCollapse)
        {
            // Builds or refreshes buttons for a command's subcommands, sorted by OrderMajor * 100
            // + OrderMinor: for example, (1,5) gives 105 and comes before (2,0) at 200. Returns
            // true when any button, at any depth, ends up visible.
            bool visible = false;

            var subCommands = cmd.SubCommands.ToList();
            subCommands.Sort((x, y) => (x.OrderMajor * 100 + x.OrderMinor).CompareTo(y.OrderMajor * 100 + y.OrderMinor));

            // We try to update the existing menu instead of recreating it.  This function can be called hundreds of times
            // and there can be hundreds of menu items.    Since it is called so often, I've made it more performant but
            // maintenance can be more difficult.
            if (parentContainer.Count == subCommands.Count)
            {
                // When the count matches, buttons are rebound by position without any identity
                // check. A subcommand with its own subcommands is filtered by the search text only
                // when none of its children is visible.
                for (int i = 0; i < subCommands.Count; i++)
                {
                    ButtonItem newButton = (ButtonItem)parentContainer[i];
                    Command subCmd = subCommands[i];

                    if (subCmd.SubCommands.Count > 0)
                    {
                        bool di = !CreateRibbon_AddSubcommands(subCmd, newButton.SubItems, isGallery, autoCollapse);
                        visible |= CreateRibbon_UpdateCommand(newButton, subCmd, di);
                    }
                    else
                    {
                        visible |= CreateRibbon_UpdateCommand(newButton, subCmd, true);
                    }
                }
            }
            else
            {
                // Otherwise all old buttons are disposed and new ones built. BeginGroup is set
                // whenever OrderMajor changes from the previous subcommand's.
                foreach (BaseItem item in parentContainer)
                {
                    item.Dispose();
                }
                parentContainer.Clear();

                Command lastCmd = null;
                foreach (Command subCmd in subCommands)
                {
                    ButtonItem newButton = new ButtonItem();
                    {
                        newButton.ButtonStyle = isGallery ? eButtonStyle.ImageAndText : eButtonStyle.Default;
                        newButton.ImagePosition = eImagePosition.Left;
                        if (subCmd.EmbeddedImage == null)
                        {
                            newButton.Icon = RuntimeResourceManager.GetIcon(subCmd.CommandIconName);
                            newButton.Image = RuntimeResourceManager.GetImage(subCmd.CommandIconName);
                        }
                        else
                        {
                            newButton.Icon = subCmd.EmbeddedImage;
                            newButton.Image = null;

                        }
                        newButton.UseSmallImage = true;
                        newButton.ImageFixedSize = isGallery ? new Size(32, 32) : new Size(16, 16);
                        // The tag gets an empty RibbonID, since these subcommand buttons have no
                        // layout entry of their own.
                        newButton.Tag = GenerateCmdTag(subCmd, Guid.Empty);
                        newButton.Visible = subCmd.Visible;
                        newButton.Enabled = subCmd.Enabled;
                        newButton.Checked = subCmd.Checked;
                        newButton.Click += OnButtonClick;
                        newButton.Text = subCmd.DisplayName;
                        newButton.AutoCollapseOnClick = autoCollapse;
                        if( lastCmd != null )
                            newButton.BeginGroup = ( lastCmd.OrderMajor != subCmd.OrderMajor );
                        
                        lastCmd = subCmd;
                    }
                    parentContainer.Add(newButton);

                    visible |= newButton.Visible;

                    if (subCmd.SubCommands.Count > 0)
                    {
                        visible |= CreateRibbon_AddSubcommands(subCmd, newButton.SubItems, isGallery, autoCollapse);
                    }
                }
            }

            return visible;
        }

        public static void BuildRibbonLookupTable(CommandArray commands, Dictionary<Guid, Command> lookupCommands, bool filtered = true)
        {
            // Flattens commands and all nested subcommands into lookupCommands by UniqueID. The
            // first command seen for a Guid is kept, and Guid.Empty is never added. With filtered,
            // commands in the standard toolbar or truss member query categories, commands not
            // allowed to be displayed, and commands with blank names are left out, but their
            // subcommands are still visited.
            foreach (Command command in commands)
            {
                bool include = true;
                if (filtered)
                {
                    BarCategories category = command.BarCategory;
                    if (category == BarCategories.StandardToolbar || category == BarCategories.TrussMemberQueryBarCategory)
                    {
                        include = false;
                    }
                    if (command.MenuCategory == MenuCategories.ContextFile && command.MenuCategory == MenuCategories.ContextAssist)
                    {
                        include = false;
                    }
                    if ((command.AllowCommandToBeDisplayed == false) || (string.IsNullOrWhiteSpace(command.DisplayName)))
                    {
                        include = false;
                    }
                }

                if (include)
                {
                    if (command.UniqueID != Guid.Empty)
                    {
                        Command lookupCommand;
                        if (lookupCommands.TryGetValue(command.UniqueID, out lookupCommand) == false)
                        {
                            lookupCommands.Add(command.UniqueID, command);
                        }
                    }
                }

                BuildRibbonLookupTable(command.SubCommands, lookupCommands, filtered);
            }
        }

        private void CreateRibbon_UpdateVisibility(CommandArray currentCommands)
        {
            // Refreshes every built ribbon item against currentCommands. It rebuilds the lookup
            // from those commands and refreshes the tree. Then, for each tab, it applies view and
            // mode rules, fills the panel the first time the tab shows, and shows the tab only if
            // some group has a visible command. With child views open, the tool palette, quick
            // input accordion and search box are refreshed and enabled; with none, they are hidden
            // and the search text cleared. The QAT is refreshed last.
            if (mainFrm.QuickCommandWrapper?.QuickInputControl.Visible == true)
                mainFrm.ActiveViewRouter?.CreateAllSchemedCommands();

            Dictionary<Guid, Command> lookupCommands = new Dictionary<Guid, Command>();
            BuildRibbonLookupTable(currentCommands, lookupCommands, false);
            _commandTree.UpdateCommands(lookupCommands);

            if (_backstage != null)
            {
                _backstage.StartButton.Visible = (mainFrm is ApplicationFrame);
            }

            // Dropdown matches are collected again during this pass, so the old ones are cleared
            // and any open popup is closed while the search box has focus.
            if (_searchRibbonDropdownCommands.Any())
            {
                _searchRibbonDropdownCommands.Clear();
                if (SearchRibbonBoxHasFocus)
                {
                    ((IOwnerMenuSupport)dotNetBarManager).ClosePopups();
                }
            }

            foreach (var item in ribbonControlMain.Items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null)
                {
                    TabPageTag tabTag = tab.Tag as TabPageTag;
                    if (tabTag != null)
                    {
                        // Each tab finds its page again by the RibbonID in its tag. The tag is
                        // then replaced, so its Hide flag reflects the current command state.
                        CommandTabPage tabPage = _commandTree.TabSet.First(t => tabTag.RibbonID == t.RibbonID);
                        tabTag = new TabPageTag(tabPage);
                        tab.Tag = tabTag;

                        ApplyViewAndModeToTab(tabPage);

                        if (tabPage.Visible)
                        {
                            tab.SuspendLayout = true;
                            tab.Panel.SuspendLayout();
                            tab.Text = tabPage.DisplayName;
                            Image image = RuntimeResourceManager.GetImage(tabPage.DisplayImage);
                            if (image != null)
                            {
                                tab.ButtonStyle = eButtonStyle.ImageAndText;
                                tab.Image = image;
                                tab.ImageFixedSize = new Size(16, 16);
                                tab.UseSmallImage = true;
                            }
                            else
                            {
                                tab.ButtonStyle = eButtonStyle.TextOnlyAlways;
                                tab.Image = null;
                            }
                            // A panel with no controls has not been built yet; a tab is filled
                            // here the first time it is visible.
                            if (tab.Panel.Controls.Count == 0)
                            {
                                CreateRibbon_BuildTabPage(tabPage, tab);
                            }
                            // The tab shows only when CreateRibbon_UpdateGroups finds a visible
                            // bar in it.
                            tab.Visible = CreateRibbon_UpdateGroups(tab.Panel, tabPage);
                            tab.RecalcSize();
                            tab.SuspendLayout = false;
                            tab.Panel.ResumeLayout(true);
                            tab.Panel.LayoutRibbons();

                        }
                        else
                        {
                            tab.Visible = false;
                        }
                    }
                }
            }

            if( mainFrm.ChildViews.Any() )
            {
                ribbonControlMain.GetMDICaption().Visible = true;

                if (mainFrm.ToolPaletteControl != null)
                {
                    // A separator's visibility depends on the entry before it, which this in-order
                    // loop has already set, so a separator shows only after a visible container.
                    // Each container shows when any of its buttons is visible after the search
                    // filter.
                    for (int i = 0; i < mainFrm.ToolPaletteControl.Items.Count; i++)
                    {
                        BaseItem iter = mainFrm.ToolPaletteControl.Items[i];
                        Separator separator = iter as Separator;
                        if (separator != null)
                        {
                            separator.Visible = (i > 0) && mainFrm.ToolPaletteControl.Items[i - 1].Visible;
                        }
                        else
                        {
                            bool visible = false;
                            foreach (BaseItem button in iter.SubItems)
                            {
                                visible |= CreateRibbon_UpdateCommand(button, lookupCommands, true);
                            }
                            iter.Visible = visible;
                        }
                    }
                    mainFrm.ToolPaletteControl.Visible = true;
                    mainFrm.ToolPaletteControl.RecalcLayout();
                }


                if (mainFrm.QuickCommandWrapper != null)
                {
                    // Without saved quick input data, quick commands are rebuilt in alphabetical
                    // order on every pass. With saved data, they are rebuilt from it only when its
                    // save time differs from the last one applied, so the first pass and each
                    // later save trigger a rebuild. The accordion is updated on every pass either
                    // way.
                    if (QuickInputProperties.Stream == null)
                    {
                        CommandTree.BuildQuickCommands(lookupCommands, true);
                        mainFrm.QuickCommandWrapper.Options.KeepInAlphaOrder = true;
                    }
                    else if (DateTime.Compare(QuickInputProperties.TimeStampOfSaveChanges, this.QuickInputTimeStampForLastUpdate) != 0)
                    {
                        mainFrm.QuickCommandWrapper.Options.KeepInAlphaOrder = false;
                        CommandTree.BuildQuickCommandsFromSavedData(this.mainFrm.CommandUI.QuickInputProperties.Stream, lookupCommands);
                        mainFrm.QuickCommandWrapper.InitializeAccordion(CommandTree.QuickCommand);
                        this.QuickInputTimeStampForLastUpdate = QuickInputProperties.TimeStampOfSaveChanges;
                    }

                    mainFrm.QuickCommandWrapper.UpdateAccordion(CommandTree.QuickCommand);
                }

                _searchRibbonBox.Enabled = true;
                CreateSearchRibbonPopup();
            }
            else
            {
                ribbonControlMain.GetMDICaption().Visible = false;

                if (mainFrm.ToolPaletteControl != null)
                {
                    foreach (BaseItem iter in mainFrm.ToolPaletteControl.Items)
                    {
                        iter.Visible = false;
                    }
                    mainFrm.ToolPaletteControl.Visible = false;
                    mainFrm.ToolPaletteControl.RecalcLayout();
                }

                if (mainFrm.QuickCommandWrapper != null)
                {
                    mainFrm.QuickCommandWrapper.HideAll();
                }

                // With no child view, the search text is cleared and the box disabled.
                _searchRibbonBox.Text = string.Empty;
                _searchRibbonBox.Enabled = false;
            }
        

            if (_superTooltip != null)
            {
                // Tooltips use a hide delay of 500 when expanded hover is on, and none otherwise.
                _superTooltip.DelayTooltipHideDuration = ProgramSettings.ViewProperties.UseExpandedHoverOver ? 500 : 0;
            }

            // The QAT goes through the same matching as the ribbon bars, so its buttons follow
            // command visibility and the search filter.
            CommandTree.QAT.UpdateCommands(lookupCommands);
            CreateRibbon_UpdateCommands(ribbonControlMain.QuickToolbarItems, CommandTree.QAT.QATGroup);
        }

        private void ApplyViewAndModeToTab( CommandTabPage page )
        {
            // Sets the visibility and enabled modes of a tab page's command. Pages with a
            // non-Standard mode show when their view flags include the active view type (None
            // without a view), or when their mode flag matches the current input mode. With a view
            // active, an entity restriction, a non-default visibility style and differing enabled
            // modes then override or narrow that result, in this order. Pages without a command
            // are left alone.
            Command command = page.Command;

            if (command != null)
            {
                if (page.mode != TabMode.Standard)
                {
                    var view = (mainFrm.ActiveView == null) ? ViewType.None : mainFrm.ActiveView.ViewType;
                    if (page.Views.HasFlag(view))
                    {
                        command.Visible = true;
                    }
                    else if (page.mode.HasFlag(TabMode.Panel_Stacking) &&
                        ApplicationModeSettings.CurrentInputMode.ContainsModeBits(StructureInputMode.Panel_Stacking))
                    {
                        command.Visible = true;
                    }
                    else if (page.mode.HasFlag(TabMode.PlateEditor) &&
                        ApplicationModeSettings.CurrentInputMode.ContainsModeBits(StructureInputMode.PlateEditor))
                    {
                        command.Visible = true;
                    }
                    else if (page.mode.HasFlag(TabMode.RakeElevation) &&
                        ApplicationModeSettings.CurrentInputMode.ContainsModeBits(StructureInputMode.RakeElevation))
                    {
                        command.Visible = true;
                    }
                    else
                    {
                        command.Visible = false;
                    }
                }

                if (mainFrm.ActiveView != null)
                {
                    if (page.ViewEntity != ViewTypeEntity.NotSet && page.Views.HasFlag(mainFrm.ActiveView.ViewType) && mainFrm.ActiveViewRouter.ViewedEntity != null)
                    {
                        ViewTypeEntity entityType = mainFrm.ActiveViewRouter.GetViewTypeEntity(mainFrm.ActiveViewRouter.ViewedEntity);
                        command.Visible = page.ViewEntity == entityType;
                    }

                    // The full Standard, Inactive, Editable and Universe combination counts as the
                    // default and leaves visibility as decided above; any other combination goes
                    // through the job mode check.
                    if (page.VisibilityStyle != (JobModeFlags.Standard | JobModeFlags.Inactive | JobModeFlags.Editable | JobModeFlags.Universe))
                    {
                        command.Visible = IsUICommandVisible(page);
                    }
                    if (command.EnabledModes != page.EnabledModes)
                    {
                        command.EnabledModes = page.EnabledModes;
                        // &= can only turn Enabled off, never back on.
                        command.Enabled &= IsUICommandEnabled(page);
                    }
                }
            }
        }

        private bool CreateRibbon_UpdateGroups(RibbonPanel panel, IEnumerable<CommandGroup> groups)
        {
            // Updates each RibbonBar in the panel from the group with the same RibbonID. A bar
            // shows only when its group passes the job mode check and at least one of its commands
            // is visible, and its caption follows the group label. Returns true when any bar
            // shows, which decides the tab's visibility.
            bool showTab = false;
            foreach (object item in panel.Controls)
            {
                RibbonBar bar = item as RibbonBar;
                if (bar != null)
                {
                    object tag = bar.Tag;
                    GroupTag groupTag = tag as GroupTag;
                    if (groupTag != null)
                    {
                        bar.BeginUpdate();

                        bool foundGroup = false;
                        // If several groups share a RibbonID, the last one decides the bar's
                        // state.
                        foreach (CommandGroup cmdGroup in groups.Where(g => groupTag.RibbonID == g.RibbonID))
                        {
                            groupTag = new GroupTag(cmdGroup.Index, cmdGroup.Label, cmdGroup.RibbonID);
                            bar.Tag = groupTag;

                            foundGroup = IsUICommandVisible(cmdGroup);
                            if (foundGroup)
                            {
                                bar.Visible = true;
                                bar.Enabled = IsUICommandEnabled(cmdGroup);

                                foundGroup = CreateRibbon_UpdateCommands(bar.Items, cmdGroup);
                                if (foundGroup)
                                {
                                    showTab = true;
                                    bar.Text = cmdGroup.Label;
                                }
                            }
                        }

                        if (foundGroup == false)
                        {
                            bar.Visible = false;
                        }
                        bar.EndUpdate();
                    }
                }
            }
            return showTab;
        }

        private static void OnBarSizeChanged(object sender, EventArgs e)
        {
            // Widens a ribbon bar so its caption fits, measuring the text with a Graphics made
            // from a 1 by 1 bitmap; bars are never narrowed here.
            using (Bitmap img = new Bitmap(1, 1))
            using (Graphics gfx = Graphics.FromImage(img))
            {
                RibbonBar bar = sender as RibbonBar;
                SizeF stringSize = gfx.MeasureString(bar.Text, bar.Font);
                if (stringSize.Width > bar.Width)
                {
                    bar.Size = new Size((int)stringSize.Width, bar.Height);
                }
            }
        }

        private bool CreateRibbon_UpdateCommands(SubItemsCollection barItems, IEnumerable<CommandItem> commandItems)
        {
            // Walks bar items recursively and updates each tagged one from every layout entry with
            // the same RibbonID. Split buttons and galleries take their children from the
            // command's subcommands, items that already have subitems recurse into the entry's
            // children, and plain buttons also pass the job mode check. A parent is filtered by
            // the search text only when none of its children is visible, so a matching child keeps
            // its parent showing. Untagged containers are searched with the same entries. Returns
            // true when any item is visible.
            bool visible = false;
            foreach (BaseItem barItem in barItems)
            {
                object tag = barItem.Tag;
                CmdTag qatTag = tag as CmdTag;
                if (qatTag != null)
                {
                    foreach (CommandItem cmdItem in commandItems.Where(i => qatTag.RibbonID == i.RibbonID))
                    {
                        Command command = cmdItem.Command;
                        // A layout entry whose command is not present now hides its item.
                        if (command == null)
                        {
                            barItem.Visible = false;
                        }
                        else
                        {
                            // Enabled is recomputed only when the entry's enabled modes differ
                            // from the command's.
                            if (command.EnabledModes != cmdItem.EnabledModes)
                            {
                                command.EnabledModes = cmdItem.EnabledModes;
                                command.Enabled = IsUICommandEnabled(cmdItem);
                            }
                            if (cmdItem.Style == CommandTree.ItemStyle.ImageAndSplitButton ||
                                cmdItem.Style == CommandTree.ItemStyle.Gallery)
                            {
                                bool isGallery = (cmdItem.Style == CommandTree.ItemStyle.Gallery);
                                bool displayImage = !CreateRibbon_AddSubcommands(command, barItem.SubItems, isGallery, cmdItem.AutoCollapse);
                                CreateRibbon_UpdateCommand(barItem, command, displayImage);
                            }
                            else
                            {
                                if (barItem.SubItems.Count > 0)
                                {
                                    bool displayImage = !CreateRibbon_UpdateCommands(barItem.SubItems, cmdItem);
                                    CreateRibbon_UpdateCommand(barItem, command, displayImage);
                                }
                                else
                                {
                                    command.Visible &= IsUICommandVisible(cmdItem);
                                    CreateRibbon_UpdateCommand(barItem, command, true);
                                }
                            }
                        }
                        if (barItem.Visible)
                        {
                            visible = true;
                        }
                    }
                }
                else if (barItem.SubItems.Count > 0)
                {
                    if (CreateRibbon_UpdateCommands(barItem.SubItems, commandItems))
                    {
                        visible = true;
                    }
                }
            }
            return visible;
        }

        private bool CreateRibbon_UpdateCommand(BaseItem item, Command command, bool applySearchFilter)
        {
            // Binds an item to command and applies its state; items passed here must carry a
            // CmdTag. Visibility starts from the command. When the search box has text, the
            // display name is tested against it as a case-insensitive regular expression, and with
            // applySearchFilter a visible item is hidden unless it matches. An invalid pattern
            // counts as no match. Returns the final visibility, and a true result from Update is
            // what triggers an icon refresh below.
            bool commandChanged = ((CmdTag)item.Tag).Update(command);

            bool visible = command.Visible;

            bool matchesSearchRibbonBoxFilter = false;
            if (visible && !string.IsNullOrEmpty(this._searchRibbonBox.Text))
            {
                try
                {
                    matchesSearchRibbonBoxFilter = Regex.IsMatch(command.DisplayName, this._searchRibbonBox.Text, RegexOptions.IgnoreCase);
                }
                catch (ArgumentException)
                {
                }

                if (applySearchFilter)
                {
                    visible = matchesSearchRibbonBoxFilter;
                }
            }

            item.Visible = visible;

            ButtonItem buttonItem = item as ButtonItem;
            if (buttonItem != null && buttonItem.Visible)
            {
                buttonItem.Checked = command.Checked;
                // Matching parts of the name are wrapped in a red font markup element; for
                // example, searching ro in Rotate colors its first two letters.
                if (matchesSearchRibbonBoxFilter)
                {
                    MatchEvaluator evaluator = match => { return string.Format("<font color=\"red\">{0}</font>", match.Value); };
                    buttonItem.Text = Regex.Replace(command.DisplayName, _searchRibbonBox.Text, evaluator, RegexOptions.IgnoreCase);
                }
                else
                {
                    buttonItem.Text = command.DisplayName;
                }
                // A button with a submenu stays enabled, so its submenu can always open. A
                // disabled command instead makes a click only expand the menu, and shows a
                // disabled icon.
                if (buttonItem.SubItems.Count > 0)
                {
                    buttonItem.Enabled = true;

                    // buttonItem.AutoExpandOnClick tells if the command is expanding
                    // command.Enabled tells if it is allowed to expand

                    bool update = commandChanged;

                    // special case for bar category 808, which is flyout commmands only
                    if ( command.BarCategory == BarCategories.FlyoutButtonsBarCategory )
                    {
                        buttonItem.AutoExpandOnClick = true;
                    }
                    else
                    {
                        // update becomes true when the expand setting is about to flip. For
                        // example, if AutoExpandOnClick is false and the command is now disabled,
                        // false equals false, so the icon is redrawn as disabled.
                        update |= buttonItem.AutoExpandOnClick == command.Enabled;
                        buttonItem.AutoExpandOnClick = !command.Enabled;
                    }

                    if (update)
                    {
                        CreateRibbon_UpdateCommandImage(buttonItem, command, !command.Enabled);
                    }
                }
                else
                {
                    buttonItem.Enabled = command.Enabled;
                    if (commandChanged)
                    {
                        CreateRibbon_UpdateCommandImage(buttonItem, command, false);
                    }
                }

                // Adds a dropdown entry for a match when the dropdown is on, at least two
                // characters are typed, the button is enabled and runs on click, and the command
                // is not listed yet. The entry shares the button's tag, so its click runs the same
                // command after clearing the search.
                if (matchesSearchRibbonBoxFilter && EnableSearchRibbonPopup() && _searchRibbonBox.Text.Length >= 2 && buttonItem.Enabled && 
                    buttonItem.AutoExpandOnClick == false && !_searchRibbonDropdownCommands.ContainsKey(command.CommandID))
                {
                    ButtonItem dropdownItem = new ButtonItem(buttonItem.Text, buttonItem.Text);
                    dropdownItem.Tag = buttonItem.Tag;
                    dropdownItem.Icon = buttonItem.Icon;
                    dropdownItem.ImageFixedSize = new System.Drawing.Size(16, 16);
                    dropdownItem.Checked = buttonItem.Checked;
                    dropdownItem.Click += (o,e) =>
                    {
                        _searchRibbonBox.Text = String.Empty;
                        OnButtonClick(o,e);
                    };
                    _searchRibbonDropdownCommands.Add(command.CommandID, dropdownItem);
                    
                }
            }

            SuperTooltipInfo tooltip = null;
            if (_superTooltip != null)
            {
                tooltip = _superTooltip.GetSuperTooltip(item);
            }
            // A rich tooltip gets fresh markup from the command; items without one get the plain
            // display name.
            if (tooltip != null)
            {
                string toolTipCommandName = this.GetToolTipCommandNameText(command);
                LormeNixDotNetBarSuperTooltipInfo lormeNixToolTip = tooltip as LormeNixDotNetBarSuperTooltipInfo;
                if (lormeNixToolTip != null)
                {
                    lormeNixToolTip.DefaultText = toolTipCommandName;
                }
                else
                {
                    tooltip.BodyText = toolTipCommandName;
                }
            }
            else
            {
                item.Tooltip = command.DisplayName;
            }

            return visible;
        }

        private void CreateRibbon_UpdateCommandImage(ButtonItem buttonItem, Command command, bool useDisabledIcon)
        {
            // Picks the embedded icon, or the one named by CommandIconName, and, when asked for
            // the disabled look, a grayed copy made by BarFunctions. When no icon is found, the
            // button keeps its current one.
            Icon icon;
            if (command.EmbeddedImage == null)
            {
                icon = RuntimeResourceManager.GetIcon(command.CommandIconName);
            }
            else
            {
                icon = command.EmbeddedImage;
            }
            if (icon != null)
            {
                if (useDisabledIcon)
                {
                    buttonItem.Icon = BarFunctions.CreateDisabledIcon(icon);
                }
                else
                {
                    buttonItem.Icon = icon;
                }
            }
        }

        private bool CreateRibbon_UpdateCommand(BaseItem item, Dictionary<Guid, Command> currentLookupCommands, bool applySearchFilter)
        {
            // Looks up the item's command by its tag's UniqueID. An item with no CmdTag is left
            // unchanged, and a command that is not in the lookup hides and disables the item.
            // Returns the visibility from the other overload, or false.
            bool matchesSearchRibbonBoxFilter = false;
            
            CmdTag cmdTag = item.Tag as CmdTag;
            if(cmdTag != null)
            {
                Command command;
                if (currentLookupCommands.TryGetValue(cmdTag.UniqueID, out command))
                {
                    matchesSearchRibbonBoxFilter = CreateRibbon_UpdateCommand(item, command, applySearchFilter);
                }
                else
                {
                    item.Visible = item.Enabled = false;
                }
            }
            return matchesSearchRibbonBoxFilter;
        }

        private void CreateRibbon_CreateQAT(Dictionary<Guid, Command> lookupCommands)
        {
            // Rebuilds the QAT. The CustomizeRibbon button and the search box are removed first,
            // so a rebuild does not add them twice. The customize button is added back only when
            // the customize command is not placed elsewhere and this is not the viewer
            // application, and the search box always goes last.
            DeleteQatItemByName("CustomizeRibbon");
            DeleteQatItemByName("searchBox");

            CreateQuickAccessToolbar(lookupCommands);

            // By this point the backstage scan and CreateQuickAccessToolbar have had the chance to
            // set CustomizeCommandIsUsed.
            if( CustomizeCommandIsUsed == false && SecurityChecker.IsViewerApplication == false )
            {
                ButtonItem newButton = new ButtonItem("CustomizeRibbon");
                {
                    newButton.Name = "CustomizeRibbon";
                    newButton.CanCustomize = false;
                    newButton.Style = UIStyle.CurrentBarStyle;
                    newButton.ButtonStyle = eButtonStyle.Default;
                    newButton.Image = RuntimeResourceManager.GetImage("CustomizeRibbon.ico"); 
                    newButton.UseSmallImage = true;
                    newButton.ImageFixedSize = new Size(16, 16);
                    newButton.Click += OnCustomizeRibbon;
                    newButton.Enabled = true;
                    newButton.Visible = true;
                    newButton.Tag = null;
                    newButton.Tooltip = "Customize Ribbon";
                }
                ribbonControlMain.QuickToolbarItems.Add(newButton);
            }
            ribbonControlMain.QuickToolbarItems.Add(SearchRibbonBox);
        }

        void SearchRibbonBox_TextChanged(object sender, EventArgs e)
        {
            // Shows the clear button only while there is text, and requests both a frame command
            // update and a ribbon refresh, so the filter is applied on the next idle pass.
            mainFrm.ResetIdle();

            this.SearchRibbonBox.ButtonCustom.Visible = (SearchRibbonBox.Text != String.Empty);

            this.MainFrame.UpdateUICommands();
            this.UpdateUI = true;
        }

        void SearchRibbonBox_GotFocus(object sender, EventArgs e)
        {
            // Focusing the box reopens the dropdown with the matches collected in the last pass.
            mainFrm.ResetIdle();
            CreateSearchRibbonPopup();
        }
        
        private bool EnableSearchRibbonPopup()
        {
            if (this.SearchRibbonDropdownVisible && this.SearchRibbonBoxVisible)
            {
                return true;
            }
            return false;
        }

        private void CreateSearchRibbonPopup()
        {
            // Shows the collected matches in a popup under the search box, but only when the
            // dropdown is enabled, there are matches and the text box has focus. Entries are
            // sorted by where the typed text first occurs in their text, ignoring case, and the
            // first entry is made the hot item.
            if (!EnableSearchRibbonPopup())
            {
                return;
            }

            if (_searchRibbonDropdownCommands.Count == 0 || !SearchRibbonBox.TextBox.Focused)
            {
                return;
            }

            var dropdownItems = _searchRibbonDropdownCommands.Values.OrderBy((ButtonItem b) => b.Text.IndexOf(SearchRibbonBox.Text, StringComparison.InvariantCultureIgnoreCase));
            var popupMenu = new ButtonItem();
            popupMenu.Style = eDotNetBarStyle.Custom;
            foreach (var item in dropdownItems)
            {
                popupMenu.SubItems.Add(item);
            }

            // The bottom-left corner of the box is converted to screen coordinates through the
            // text box's parent.
            Rectangle bounds = this.SearchRibbonBox.Bounds;
            Point searchBoxLocation = this.SearchRibbonBox.TextBox.Parent.PointToScreen(new Point(bounds.Left, bounds.Bottom));
            dotNetBarManager.RegisterPopup(popupMenu);
            popupMenu.PopupMenu(searchBoxLocation.X, searchBoxLocation.Y, false);
            ((MenuPanel)popupMenu.PopupControl).HotSubItem = popupMenu.SubItems[0];
        }

        private void CreateQuickAccessToolbar(Dictionary<Guid, Command> lookupCommands)
        {
            // Removes every QAT button with a CmdTag, walking backwards so the remaining indexes
            // stay valid. It then adds a button for each entry of the layout's QAT group that
            // still has a command, and replaces the QatCustomizeItem. Outside the viewer
            // application, that item adds the search toggles when its popup opens.
            for (int i = ribbonControlMain.QuickToolbarItems.Count - 1; i >= 0; i--)
            {
                ButtonItem button = ribbonControlMain.QuickToolbarItems[i] as ButtonItem;
                if ((button != null) && (button.Tag is CmdTag))
                {
                    ribbonControlMain.QuickToolbarItems.RemoveAt(i);
                }
            }

            // Create new buttons
            CommandGroup qatGroup = CommandTree.QAT.QATGroup;
            if (IsUICommandHidden(qatGroup) == false)
            {
                foreach (CommandItem commandItem in qatGroup)
                {
                    CmdTag cmdTag = new CmdTag(commandItem);
                    cmdTag.BeginGroup = commandItem.BeginGroup;
                    // CreateAndAddQATButton returns null when the command is missing from the
                    // lookup, and such a command is skipped.
                    ButtonItem qatButton = CreateAndAddQATButton(lookupCommands, cmdTag);
                    if (qatButton != null)
                    {
                        ribbonControlMain.QuickToolbarItems.Add(qatButton);
                    }
                    // Also flags the customize command when it sits in the QAT, so
                    // CreateRibbon_CreateQAT does not add a second customize button.
                    if (cmdTag.UniqueID.ToString().ToUpper() == "A4DD5234-36B1-470E-BDCE-73EC38236AF8")
                        CustomizeCommandIsUsed = true;
                }
            }

            DeleteQatItemByName("QatCustomizeItem");
            
            if (!SecurityChecker.IsViewerApplication)
            {
                var customizeQatSubmenu = new QatCustomizeItem();
                customizeQatSubmenu.BeginGroup = true;
                customizeQatSubmenu.Name = "QatCustomizeItem";
                customizeQatSubmenu.PopupOpen += (o, a) =>
                {
                    var toggleSearchRibbonBox = CreateToggleRibbonSearchButton();
                    customizeQatSubmenu.SubItems.Add(toggleSearchRibbonBox);

                    if (SearchRibbonBoxVisible)
                    {
                        var toggleSearchDropdown = CreateToggleRibbonSearchDropdownButton();
                        customizeQatSubmenu.SubItems.Add(toggleSearchDropdown);
                    }
                };
                ribbonControlMain.QuickToolbarItems.Add(customizeQatSubmenu);

            }
        }

        private ButtonItem CreateAndAddQATButton(Dictionary<Guid, Command> lookupCommands, CmdTag cmdTag)
        {
            // Builds a QAT button for the tag's command, with its sub tags as nested buttons.
            // Returns null when the command is not in the lookup, and children whose commands are
            // missing are skipped. The button is always visible but is disabled when the command
            // is hidden or disabled.
            Command command;
            if (lookupCommands.TryGetValue(cmdTag.UniqueID, out command))
            {
                ButtonItem newButton = new ButtonItem();
                newButton.Text = command.DisplayName;
                newButton.Name = command.DisplayName;
                newButton.CanCustomize = true;
                newButton.Style = UIStyle.CurrentBarStyle;
                newButton.ButtonStyle = eButtonStyle.Default;
                if (command.EmbeddedImage == null)
                {
                    newButton.Icon = RuntimeResourceManager.GetIcon(command.CommandIconName);
                }
                else
                {
                    newButton.Icon = command.EmbeddedImage;
                }
                newButton.UseSmallImage = true;
                newButton.ImageFixedSize = new Size(16, 16);
                newButton.Click += OnButtonClick;
                newButton.Enabled = (command.Enabled && command.Visible);
                newButton.Visible = true;
                newButton.Tag = cmdTag;
                newButton.Tooltip = newButton.Text;
                newButton.BeginGroup = cmdTag.BeginGroup;
                foreach (CmdTag itemtag in cmdTag.CommandTagSubItems)
                {
                    ButtonItem subButton = CreateAndAddQATButton(lookupCommands, itemtag);
                    if (subButton != null)
                    {
                        newButton.SubItems.Add(subButton);
                    }
                }
                return newButton;
            }
            return null;
        }

        private void OnQATPositionChanged(object sender, EventArgs e)
        {
            // change the QAT location, save to ribbons layout.
            // the position will be saved immeadiately so it makes sense to be associated with the RibbonLayout and not the program settings.
            this._commandTree.QAT.OnBottom = ribbonControlMain.QatPositionedBelowRibbon;
            this._commandTree.Save(this.RibbonsLayoutSettings);
            this.MainFrame.UpdateUICommands();
            this.UpdateUI = true;
        }

        private void OnBeforeCustomizeMenuPopup(object sender, RibbonCustomizeEventArgs e)
        {
            // Adjusts the ribbon's customize context menu. The first entry is disabled unless the
            // menu is for a button. The menu is cancelled for buttons inside the QAT customize
            // item and for labels; otherwise the search box toggle is appended, and the dropdown
            // toggle too when the box is visible.
            ButtonItem button = e.ContextObject as ButtonItem;
            LabelItem label = e.ContextObject as LabelItem;

            if (button == null)
            {
                e.PopupMenu.SubItems[0].Enabled = false;
            }

            if (button != null)
            {
                // Don't allow this menu to show in the QAT.
                if (button.Parent is QatCustomizeItem)
                {
                    e.Cancel = true;
                }
            }
            else if (label != null)
            {
                e.Cancel = true;
            }

            if (e.Cancel == false)
            {
                {
                    var toggleSearchRibbonBox = CreateToggleRibbonSearchButton();
                    e.PopupMenu.SubItems.Add(toggleSearchRibbonBox);
                    
                    if (SearchRibbonBoxVisible)
                    {
                        var toggleSearchRibbonDropdown = CreateToggleRibbonSearchDropdownButton();
                        e.PopupMenu.SubItems.Add(toggleSearchRibbonDropdown);
                    }
                }
            }
        }

        private ButtonItem CreateToggleRibbonSearchButton()
        {
            // Creates a menu entry checked with the current search box visibility; a click flips
            // that setting and collapses the open menus.
            var toggleSearchRibbonBox = new ButtonItem("toggleSearch", Strings.Text(Strings.ID.FindInRibbonText));
            toggleSearchRibbonBox.Checked = SearchRibbonBoxVisible;
            toggleSearchRibbonBox.Click += (o, a) =>
            {
                SearchRibbonBoxVisible = !SearchRibbonBoxVisible;
                BaseItem.CollapseAll(toggleSearchRibbonBox);
            };
            return toggleSearchRibbonBox;
        }

        private ButtonItem CreateToggleRibbonSearchDropdownButton()
        {
            // Same as CreateToggleRibbonSearchButton, for the search dropdown setting.
            var toggleSearchDropdown = new ButtonItem("toggleSearchDropdown", Strings.Text(Strings.ID.FindInRibbonDropdownText));
            toggleSearchDropdown.Checked = SearchRibbonDropdownVisible;
            toggleSearchDropdown.Click += (o, a) =>
            {
                SearchRibbonDropdownVisible = !SearchRibbonDropdownVisible;
                BaseItem.CollapseAll(toggleSearchDropdown);
            };
            return toggleSearchDropdown;
        }

        private void OnBeforeQatCustomizeDialog(object sender, QatCustomizeDialogEventArgs args)
        {
            // Cancels the built-in QAT customize dialog and opens OnCustomizeRibbon instead.
            args.Cancel = true;
            args.Dialog = null;
            OnCustomizeRibbon(sender, new System.EventArgs());
        }

        private void OnBeforeRemoveItemFromQuickAccessToolbar(object sender, RibbonCustomizeEventArgs e)
        {
            // Builds a new QAT group without every entry whose CommandID equals the removed
            // button's UniqueID. It then builds a new tree that shares the other parts and keeps
            // the QAT label and position, and saves it to the ribbon layout.
            CmdTag newTag = (CmdTag)((ButtonItem)e.ContextObject).Tag;

            var commandItems = new List<CommandItem>();
            foreach (var commandItem in _commandTree.QAT.QATGroup)
            {
                if (commandItem.CommandID != newTag.UniqueID)
                {
                    commandItems.Add(commandItem);
                }
            }

            CommandGroup qatGroup = _commandTree.QAT.QATGroup;
            var newQatGroup = new CommandGroup(qatGroup.Label, qatGroup.Style, qatGroup.Tip, qatGroup.Index, commandItems, qatGroup.GroupID);
            newQatGroup.VisibilityStyle = qatGroup.VisibilityStyle;

            var newToolBar = new QatToolBar(_commandTree.QAT.Label, newQatGroup, _commandTree.QAT.OnBottom);
            _commandTree = new CommandTree(_commandTree.Backstage, _commandTree.TabSet, _commandTree.ToolPalette, newToolBar);
            _commandTree.Save(this.RibbonsLayoutSettings);
        }

        private void OnBeforeAddItemToQuickAccessToolbar(object sender, RibbonCustomizeEventArgs e)
        {
            // Appends a copy of the layout entry found by the button tag's RibbonID, searched in
            // the backstage first and then the tab pages. If none is found, the tree is still
            // rebuilt and saved unchanged.
            CmdTag newTag = (CmdTag)((ButtonItem)e.ContextObject).Tag;

            List<CommandItem> commandItems = new List<CommandItem>();
            foreach (CommandItem cItem in this._commandTree.QAT.QATGroup)
            {
                commandItems.Add(cItem);
            }

            CommandItem newItem = FindExistingCommandItem(newTag);
            if (newItem != null)
            {
                commandItems.Add(newItem);
            }

            CommandGroup qatGroup = _commandTree.QAT.QATGroup;
            var newQatGroup = new CommandGroup(qatGroup.Label, qatGroup.Style, qatGroup.Tip, qatGroup.Index, commandItems, qatGroup.GroupID);
            newQatGroup.VisibilityStyle = qatGroup.VisibilityStyle;

            var newToolBar = new QatToolBar(_commandTree.QAT.Label, newQatGroup, _commandTree.QAT.OnBottom);
            this._commandTree = new CommandTree(this._commandTree.Backstage, this._commandTree.TabSet, this._commandTree.ToolPalette, newToolBar);
            this._commandTree.Save(this.RibbonsLayoutSettings);
        }

        private void AfterAddItemToQuickAccessToolbar(object sender, EventArgs e)
        {
            // Moves the search box back to the end after the library adds an item to the QAT.
            this.ribbonControlMain.QuickToolbarItems.Remove(this.SearchRibbonBox);
            this.ribbonControlMain.QuickToolbarItems.Add(this.SearchRibbonBox);
        }

        private CommandItem FindExistingCommandItem(CmdTag tag)
        {
            // Searches the backstage, then each tab page in order, for an entry with the tag's
            // RibbonID. Once an entry is found, later pages return it straight away, so the first
            // match wins.
            CommandItem foundItem = null;

            foundItem = SearchTabPage(_commandTree.Backstage, foundItem, tag);

            if (foundItem == null)
            {
                foreach (CommandTabPage tabPage in _commandTree.TabSet)
                {
                    foundItem = SearchTabPage(tabPage, foundItem, tag);
                }
            }
            return foundItem;
        }

        private CommandItem SearchTabPage(CommandTabPage tabPage, CommandItem foundItem, CmdTag tag)
        {
            // Checks each entry of each group, descending into children, and returns as soon as it
            // holds a match or an item already found.
            foreach (var group in tabPage)
            {
                foreach (var item in group)
                {
                    foundItem = CheckItem(tag, foundItem, item);
                    if (foundItem != null)
                    {
                        return foundItem;
                    }
                    if (item.HasItems)
                    {
                        foundItem = recurseSubItems(tag, foundItem, item);
                        if (foundItem != null)
                        {
                            return foundItem;
                        }
                    }
                }
            }
            return foundItem;
        }

        private CommandItem recurseSubItems(CmdTag tag, CommandItem foundItem, CommandItem item)
        {
            foreach (var subitem in item)
            {
                foundItem = CheckItem(tag, foundItem, subitem);

                if (foundItem == null && item.HasItems == true)
                {
                    foundItem = recurseSubItems(tag, foundItem, subitem);
                }
            }
            return foundItem;
        }

        private CommandItem CheckItem(CmdTag tag, CommandItem foundItem, CommandItem item)
        {
            // Returns a copy made by CommandItem's copy constructor when the RibbonID matches;
            // otherwise returns the foundItem passed in.
            if (item.RibbonID == tag.RibbonID)
                foundItem = new CommandItem(item);
            return foundItem;
        }

        private void OnAfterQatCustomizeDialog(object sender, EventArgs e)
        {
            // After the QAT dialog, drops the CustomizeRibbon button when the customize command is
            // placed elsewhere.
            if (CustomizeCommandIsUsed)
                DeleteQatItemByName("CustomizeRibbon");
        }

        private void DeleteQatItemByName(string itemName)
        {
            //This function is going to loop through the ribbonControlMain.QuickToolbarItems checking the names at each step.
            //It can't delete it during execution, so we need to store the item in a temp variable to check it later and remove it.
            BaseItem itemToDelete = null;
            // Only the first QAT item with this name is removed.
            foreach (BaseItem item in ribbonControlMain.QuickToolbarItems)
            {
                if (item.Name == itemName)
                {
                    itemToDelete = item;
                    break;
                }
            }

            if (itemToDelete != null)
            {
                ribbonControlMain.QuickToolbarItems.Remove(itemToDelete);
            }
        }

        public static ICommandTag GenerateCmdTag(Command command, Guid ribbonID)
        {
            // Public factories for the internal CmdTag. The Guid overload serves buttons that have
            // no layout entry.
            return new CmdTag(command, ribbonID);
        }

        public static ICommandTag GenerateCmdTagWithSubItems(CommandItem commandItem)
        {
            return new CmdTag(commandItem);
        }

        #endregion

        #region Sub-classed Controls

        /// <summary>
        /// Tag on ribbon, QAT and gallery items. It links each item to a command by UniqueID, which
        /// Update can rebind, and to its layout entry by RibbonID, which never changes.
        /// CommandTagSubItems mirrors the entry's children for QAT submenus.
        /// </summary>
        internal class CmdTag : ICommandTag
        {
            public CmdTag(Command command, Guid ribbonID)
            {
                _uniqueID = command.UniqueID;
                _ribbonID = ribbonID;

            }

            public CmdTag(CommandItem commandItem)
                : this(commandItem.Command, commandItem.RibbonID)
            {
                if(commandItem.Items != null)
                {
                    CommandTagSubItems = commandItem.Items.Select(i => new CmdTag(i)).ToList();
                }
            }

            public bool Update(Command command)
            {
                // Rebinds to command and reports whether the Guid changed;
                // CreateRibbon_UpdateCommand uses the result to refresh icons only when needed.
                bool modified = (_uniqueID != command.UniqueID);
                _uniqueID = command.UniqueID;
                return modified;
            }
            public bool BeginGroup
            {
                get => _beginGroup;
                set => _beginGroup = value;
            }
            public List<CmdTag> CommandTagSubItems
            {
                get => _commandTagSubItems;
                set => _commandTagSubItems = value;
            }
            public bool HasSubCommands
            {
                get => _commandTagSubItems.Count > 0;
            }
            private bool _beginGroup;
            private Guid _uniqueID;
            private Guid _ribbonID;
            private List<CmdTag> _commandTagSubItems = new List<CmdTag>();

            public Guid UniqueID { get { return _uniqueID; } }
            public Guid RibbonID { get { return _ribbonID; } }
        }

        /// <summary>
        /// Tag on each RibbonBar; its RibbonID lets CreateRibbon_UpdateGroups find the bar's group
        /// again. UniqueID is always Guid.Empty, so a group tag passed to GetCommandIDFromTag
        /// yields Guid.Empty.
        /// </summary>
        private class GroupTag : ICommandTag
        {
            public GroupTag(int index, string displayName, Guid ribbonID)
            {
                _index = index;
                _displayName = displayName;
                _ribbonID = ribbonID;
            }

            private readonly int _index;
            private readonly string _displayName;
            private readonly Guid _ribbonID;

            public Guid UniqueID { get { return Guid.Empty; } }
            public int Index { get { return _index; } }
            public string DisplayName { get { return _displayName; } }
            public Guid RibbonID { get { return _ribbonID; } }
        }

        /// <summary>
        /// Tag on each ribbon tab, built from its page. Hide records whether the page's command was
        /// hidden at construction time, which is why CreateRibbon_UpdateVisibility replaces the tag
        /// on every pass.
        /// </summary>
        private class TabPageTag : ICommandTag
        {
            public TabPageTag(CommandTabPage tabPage)
            {
                if( tabPage.Command != null )
                {
                    this._uniqueID = tabPage.Command.UniqueID;
                }
                else
                {
                    this._uniqueID = Guid.Empty;
                }
                this._ribbonID = tabPage.RibbonID;
                this._hide = (tabPage.Command != null && !tabPage.Command.Visible);
                this._tabMode = tabPage.mode;
            }

            private readonly Guid _uniqueID;
            private readonly Guid _ribbonID;
            private bool _hide;
            private readonly TabMode _tabMode;

            public Guid UniqueID { get { return _uniqueID; } }
            public Guid RibbonID { get { return _ribbonID; } }
            public bool Hide
            {
                get { return _hide; }
                set { _hide = value; }
            }
            public TabMode TabMode { get { return _tabMode; } }
        }

        /// <summary>
        /// Menu item carrying the ordering keys used by FindMenu and
        /// AddSeparatorsBetweenCommandTypes. Its Tag holds the command's int id, read back through
        /// ID. Its text gets the shortcut appended, and its tooltip is the bold name plus shortcut
        /// and help text when there are any.
        /// </summary>
        private class OfsMenuItem : ButtonItem, ISortedButton, IComparable, IComparer
        {
            public OfsMenuItem(Command cmd)
            {
                this.CanCustomize = false;

                this.orderMajor = cmd.OrderMajor;
                this.orderMinor = cmd.OrderMinor;
                this.commandInvariant = cmd.Invariant;
                this.contextMenuGroupingType = cmd.ContextMenuGroupingType;
                // commandOrder starts as OrderMajor; LoadMenuItem replaces it with the current
                // order when it withdraws an item.
                this.commandOrder = cmd.OrderMajor;
                this.commandName = cmd.CommandName;
                this.Tag = cmd.CommandID;
                this.Text = cmd.DisplayName;
                this.Name = cmd.GenerateItemName();
                this.Visible = cmd.Visible;
                this.shortcuts = cmd.ShortcutText;
                bool hasShortcuts = (shortcuts != null && shortcuts.Length > 0);
                if (hasShortcuts)
                {
                    Text = Text + " \t(" + shortcuts + " )";
                }
                // Shortcut text joins the tooltip only when the shared ShowShortcutKeysInToolTips
                // setting is on.
                if ((string.IsNullOrEmpty(cmd.HelpText) == false) || (ShowShortcutKeysInToolTips && hasShortcuts))
                {
                    Tooltip = "<b>" + cmd.DisplayNameWithoutHotkey + "</b>";
                    if (ShowShortcutKeysInToolTips && hasShortcuts)
                    {
                        Tooltip += "<br>(" + shortcuts + ")</br>";
                    }
                    if (string.IsNullOrEmpty(cmd.HelpText) == false)
                    {
                        Tooltip += "<br>" + cmd.HelpText + "</br>";
                    }
                }
                else
                {
                    Tooltip = cmd.DisplayNameWithoutHotkey;
                }
                // An embedded image takes precedence over resource images and gets no disabled
                // image; a resource name supplies both a normal image and a grayed one.
                if (cmd.EmbeddedImage != null)
                {
                    this.Image = cmd.EmbeddedImage.ToBitmap();
                }
                else
                {
                    Image image = RuntimeResourceManager.GetImage(cmd.CommandIconName);
                    if (image != null)
                    {
                        this.Image = image;
                    }
                    image = RuntimeResourceManager.GetImageGrayed(cmd.CommandIconName);
                    if (image != null)
                    {
                        this.DisabledImage = image;
                    }
                }
            }

            public override void OnImageChanged()
            {
                // Replaces any image that is not 16 by 16 with a 16 by 16 rescaled copy; since the
                // replacement already has that size, a further pass through this check leaves it
                // alone.
                base.OnImageChanged();
                if (Image != null)
                {
                    // to keep all items at 16x16, resize all icons that are not 16x16.
                    if ((Image.Width != 16) || (Image.Height != 16))
                    {
                        Image = new Bitmap(Image, new Size(16, 16));
                    }
                }
            }

            /// <summary>
            /// Hides the base Image so that null is ignored: once an image is set, this property
            /// cannot clear it. Code that holds the item as a ButtonItem reaches the base property
            /// instead.
            /// </summary>
            public new Image Image
            {
                get
                {
                    return base.Image;
                }

                set
                {
                    if (value != null)
                    {
                        base.Image = value;
                    }
                }
            }

            public int ID
            {
                // Valid only while Tag holds an int.
                get { return (int)this.Tag; }
                set { this.Tag = value; }
            }

            public int CommandOrder
            {
                get { return commandOrder; }
                set { commandOrder = value; }
            }

            public int OrderMajor
            {
                get { return orderMajor; }
                set { orderMajor = value; }
            }

            public int OrderMinor
            {
                get { return orderMinor; }
                set { orderMinor = value; }
            }

            public string CommandInvariant
            {
                get { return commandInvariant; }
                set { commandInvariant = value; }
            }

            public string ContextMenuGroupingType
            {
                get { return contextMenuGroupingType; }
                set { contextMenuGroupingType = value; }
            }

            public string CommandName
            {
                get { return commandName; }
                set { commandName = value; }
            }

            public bool Active
            {
                get { return active; }
                set { active = value; }
            }

            public string ShortcutsText
            {
                get { return shortcuts; }
                set { shortcuts = value; }
            }

            public int CompareTo(object obj)
            {
                // Orders by OrderMajor, then OrderMinor, then the int id in Tag. A null argument
                // makes this item greater, and any other type throws. Example: keys (2,1) with id
                // 40 against (2,1) with id 35 gives 1.
                int compareValue = 1;
                if (obj != null)
                {
                    OfsMenuItem objAsOfsMenuItem = obj as OfsMenuItem;
                    if (objAsOfsMenuItem != null)
                    {
                        compareValue = OrderMajor.CompareTo(objAsOfsMenuItem.OrderMajor);
                        if (compareValue == 0)
                        {
                            compareValue = OrderMinor.CompareTo(objAsOfsMenuItem.OrderMinor);

                            if (compareValue == 0)
                            {
                                compareValue = ((int)Tag).CompareTo((int)objAsOfsMenuItem.Tag);
                            }
                        }
                    }
                    else
                    {
                        throw new ArgumentException("obj is not OfsMenuItem type.");
                    }
                }
                return compareValue;
            }

            public int Compare(object x, object y)
            {
                // Both arguments must be OfsMenuItems. FindMenu calls this as
                // testItem.Compare(testItem, tempItem), so a positive result means the existing
                // item sorts after the new one.
                int compareValue = 0;
                OfsMenuItem xAsOfsMenuItem = x as OfsMenuItem;
                OfsMenuItem yAsOfsMenuItem = y as OfsMenuItem;
                if ((xAsOfsMenuItem != null) && (yAsOfsMenuItem != null))
                {
                    compareValue = xAsOfsMenuItem.CompareTo(yAsOfsMenuItem);
                }
                else
                {
                    throw new ArgumentException();
                }
                return compareValue;
            }

            private int commandOrder;
            private int orderMajor;
            private int orderMinor;
            private string commandInvariant;
            private string contextMenuGroupingType;
            private string commandName;
            private string shortcuts = "";
            private bool active;
        }

        #endregion

        #endregion

        #endregion
    }
}
