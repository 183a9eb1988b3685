/*
 * Builds and runs the Backstage view that opens from the Ribbon File button: a SuperTabControl
 * whose tabs and panels are rebuilt from the command tree each time it becomes visible and torn
 * down again when it is hidden. MakeSuperTab configures the control and the button and subscribes
 * to VisibleChanged. The handler then calls BuildSuperTab, which turns each backstage command
 * group into a left-side button or a tab with a panel of buttons, with dedicated builders for the
 * help/about group and the recent-files group. Hovering a recent-file entry loads its snapshot on
 * a BackgroundWorker, scales it to the preview panel and caches it per file, and only the latest
 * hover's worker may show its result. ClearSuperTab removes and disposes the generated tabs,
 * panels and cached images, keeping the tab strip and the controls with the reserved backstage
 * names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;
using LormeNix.UI;
using LormeNix.Utilities.Threading;
using Daldaren.LocalizedStrings;
using Daldaren.RegData;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.SuiteHelpers;
using Daldaren.Shared;
using Daldaren.SuiteHelpers.Utilities;
using Daldaren.UI.BackstageArchive;
using ProgramConfiguration = Daldaren.Utilities.ProgramConfiguration;
using Rectangle = System.Drawing.Rectangle;

namespace Daldaren.UI
{
    // The Backstage combines the application (File) button of the Ribbon Bar with a SuperTabControl.
    public class Backstage
    {

        /// <summary>
        /// Cache of scaled preview images keyed by recent-file location, storing the inner preview
        /// size each image was scaled for so that a resized panel forces a reload. Entries are
        /// written from worker threads in AddImageBufferElement and read and cleared on the UI
        /// thread. The cache owns its images, which ClearImageBuffer disposes.
        /// </summary>
        private readonly ConcurrentDictionary<string, (int width, int height, Image image)> _imageBuffer;
        private IModelImage _currentImage;
        private readonly ApplicationButton _startButton;
        private readonly SuperTabControl _superTabControl;
        
        private readonly object _imageBufferLock = new object();
        /// <summary>
        /// The worker started by the most recent hover that needed a fresh image. WorkFinished
        /// ignores every other worker, and hovering a cached entry, leaving an entry or clearing
        /// the tabs set this to null so that a late result is dropped.
        /// </summary>
        private BackgroundWorker _pendingWorker;

        private ConcurrentDictionary<string, (int width, int height, Image image)> ImageBuffer => _imageBuffer;
        private IModelImage CurrentImage => _currentImage;
        public ApplicationButton StartButton => _startButton;
        public SuperTabControl SuperTab => _superTabControl;
        /// <summary>
        /// Null while the tab control is not parented to a MainFrame; the visibility handler checks
        /// for that, but the build helpers use it without a check.
        /// </summary>
        public MainFrame ParentFrame => _superTabControl.Parent as MainFrame;

        /// <summary>
        /// Only creates the controls; all their settings are applied later by MakeSuperTab.
        /// </summary>
        public Backstage()
        {
            _startButton = new ApplicationButton();
            _superTabControl = new SuperTabControl();
            _imageBuffer = new ConcurrentDictionary<string, (int, int, Image)>();
        }

        /// <summary>
        /// Starts both a layout suspension and an ISupportInitialize batch, which must be closed by
        /// ResumeLayout. BuildSuperTab and OnClearMRU wrap their changes in this pair.
        /// </summary>
        public void SuspendLayout()
        {
            _superTabControl.SuspendLayout();
            ((ISupportInitialize)_superTabControl).BeginInit();
        }

        /// <summary>
        /// Ends the batch in reverse order, and ResumeLayout(true) runs the pending layout at once.
        /// </summary>
        public void ResumeLayout()
        {
            ((ISupportInitialize)_superTabControl).EndInit();
            _superTabControl.ResumeLayout(true);
        }

        /// <summary>
        /// Applies fixed visual settings to the tab control and the File button and links them
        /// through BackstageTab, inside one layout suspension. Each call adds another
        /// VisibleChanged subscription, so a second call would make every opening build the tabs
        /// twice.
        /// </summary>
        public void MakeSuperTab(CommandInterface commandInterface)
        {
            SuspendLayout();

            _superTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _superTabControl.ControlBox.CloseBox.Name = "";
            _superTabControl.ControlBox.MenuBox.Name = "";
            _superTabControl.ControlBox.Name = "";
            // The menu and close boxes become sub items of the control box, which is hidden right
            // after.
            _superTabControl.ControlBox.SubItems.AddRange(new BaseItem[]
                {
                    _superTabControl.ControlBox.MenuBox,
                    _superTabControl.ControlBox.CloseBox
                });
            _superTabControl.ControlBox.Visible = false;
            _superTabControl.ItemPadding.Left = 6;
            _superTabControl.ItemPadding.Right = 4;
            _superTabControl.ItemPadding.Top = 4;
            _superTabControl.Location = new Point(1, 1);
            _superTabControl.Name = "_superTabControl";
            _superTabControl.ReorderTabsEnabled = false;
            _superTabControl.SelectedTabFont = new Font("Segoe UI", 9.75F);
            _superTabControl.SelectedTabIndex = 0;
            _superTabControl.Size = new Size(774, 498);
            _superTabControl.TabAlignment = eTabStripAlignment.Top;
            _superTabControl.TabFont = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _superTabControl.TabHorizontalSpacing = 16;
            _superTabControl.TabIndex = 14;
            // Tab and bar styles come from the current UIStyle theme, so they follow whatever
            // theme is active when this runs.
            _superTabControl.TabStyle = UIStyle.CurrentSuperTabStyle;
            _superTabControl.TabVerticalSpacing = 8;
            // Visibility is the only trigger for building and clearing the backstage content.
            _superTabControl.VisibleChanged += SuperTabControl_VisibleChanged;

            _startButton.AutoExpandOnClick = true;
            // Pointing the button at the tab control, together with BackstageTabEnabled below,
            // makes clicking File show this control as the backstage.
            _startButton.BackstageTab = _superTabControl;
            _startButton.CanCustomize = false;
            _startButton.HotTrackingStyle = eHotTrackingStyle.Image;
            _startButton.Style = UIStyle.CurrentBarStyle;
            _startButton.ColorTable = UIStyle.CurrentStartButtonStyle;
            _startButton.Image = RuntimeResourceManager.GetImage("app.ico");
            _startButton.ImageFixedSize = new Size(16, 16);
            _startButton.ImagePaddingHorizontal = 0;
            _startButton.ImagePaddingVertical = 1;
            _startButton.Name = "_startButton";
            _startButton.ShowSubItems = false;
            _startButton.Text = "File";
            _startButton.BackstageTabEnabled = true;

            ResumeLayout();
        }

        /// <summary>
        /// On opening, the tabs are rebuilt from the current CommandTree.Backstage page, so hidden,
        /// visible and enabled states are read at that moment. If the frame or tree is missing,
        /// nothing is built and the control stays empty from the last close. On closing, everything
        /// is cleared and keyboard focus goes back to the active view through a Win32 SetFocus on
        /// its handle.
        /// </summary>
        private void SuperTabControl_VisibleChanged(object sender, EventArgs args)
        {
            if (_superTabControl.Visible)
            {
                if (ParentFrame != null && ParentFrame.CommandUI.CommandTree != null &&
                    ParentFrame.CommandUI.CommandTree.Backstage != null)
                {
                    this.BuildSuperTab(ParentFrame.CommandUI.CommandTree.Backstage);
                }
            }
            else
            {
                ClearSuperTab();

                // Make sure to focus the view when Backstage closes
                if (ParentFrame != null && ParentFrame.ActiveView != null)
                {
                    Daldaren.Shared.UI.Win32Helper.SetFocus(ParentFrame.ActiveView.Handle);
                }
            }
        }

        /// <summary>
        /// Returns a new Bitmap scaled to the given size, which the caller owns. The source is left
        /// alone, so CreateHelpGroup disposes its temporary icon bitmap itself.
        /// </summary>
        public Image ResizeImage(Image imgToResize, Size size)
        {
            Bitmap b = new Bitmap(imgToResize, size);
            return b;
        }

        /// <summary>
        /// Collects panels and left-strip items into two lists first and only then swaps them in,
        /// so the old content is removed only once the new content exists. Groups hidden by
        /// CommandUI are skipped. Help-style groups go to the help or recent-files builder by
        /// GroupID, and help-style groups with any other ID are ignored. A one-item group becomes a
        /// plain button, and a larger group becomes a tab holding the buttons of its qualifying
        /// items. For example, a group of three items with one disabled yields a tab with two
        /// buttons, and a group whose items all fail the checks yields nothing.
        /// </summary>
        private void BuildSuperTab(CommandTabPage tabPageX)
        {
            SuspendLayout();

            // Old cached previews were scaled for panels that are about to be replaced, so they
            // are disposed before anything is built.
            ClearImageBuffer();

            SuperTabItem mruTab = null;
            // The full command list is handed to the help builder, which looks commands up by
            // fixed IDs.
            CommandArray allCommands = ParentFrame.UICommands().AllCommands;
            List<SuperTabControlPanel> superTabControlPanels = new List<SuperTabControlPanel>();
            // Tab items and plain buttons share this list and appear in the strip in the order the
            // groups are visited.
            List<BaseItem> leftItems = new List<BaseItem>();
            foreach (CommandGroup groupX in tabPageX)
            {
                if (!this.ParentFrame.CommandUI.IsUICommandHidden(groupX))
                {
                    if (groupX.Style == CommandTree.GroupStyle.HelpGroup)
                    {
                        if (groupX.GroupID == CommandTree.HelpCommandID)
                        {
                            this.CreateHelpGroup(allCommands, superTabControlPanels, leftItems, groupX);
                        }
                        else if (groupX.GroupID == CommandTree.RecentCommandID)
                        {
                            mruTab = this.CreateMRUGroup(allCommands, superTabControlPanels, leftItems, groupX);
                        }
                    }
                    else if (groupX.Count() == 1)
                    {
                        CommandItem commandItemX = groupX.First();
                        // A button is made only for an item that is not hidden, is visible and
                        // enabled, and has a Command, the same test used for multi-item groups.
                        if (!this.ParentFrame.CommandUI.IsUICommandHidden(commandItemX) && commandItemX.Visible && commandItemX.Enabled && commandItemX.Command != null)
                        {
                            ButtonItem buttonItem = CreateButtonItem(commandItemX,false);
                            // The tag is built from the command item by CommandInterface and
                            // travels with the button to the click handler wired in
                            // CreateButtonItem.
                            buttonItem.Tag = CommandInterface.GenerateCmdTagWithSubItems(commandItemX);
                            leftItems.Add(buttonItem);
                        }
                    }
                    else
                    {
                        List<BaseItem> groupItems = new List<BaseItem>();
                        foreach (CommandItem commandItemX in groupX)
                        {
                            if (!ParentFrame.CommandUI.IsUICommandHidden(commandItemX) && commandItemX.Visible && commandItemX.Enabled && commandItemX.Command != null)
                            {
                                ButtonItem buttonItem = CreateButtonItem(commandItemX,false);
                                buttonItem.Tag = CommandInterface.GenerateCmdTagWithSubItems(commandItemX);
                                groupItems.Add(buttonItem);
                            }
                        }
                        if (groupItems.Any())
                        {
                            // The upper-cased ribbon ID is only used as a suffix for control
                            // names.
                            string groupID = groupX.RibbonID.ToString().ToUpper();
                            SuperTabItem superTabItem = new SuperTabItem();
                            leftItems.Add(superTabItem);
                            SuperTabControlPanel superTabControlPanel = new SuperTabControlPanel();
                            superTabControlPanels.Add(superTabControlPanel);
                            ItemPanel itemPanel = new ItemPanel();
                            // SetUpItemPanel must run before CreatePanelEx, because CreatePanelEx
                            // with setSizeByItemPanel true sizes the outer panel from this item
                            // panel.
                            SetUpItemPanel(groupID, itemPanel);
                            itemPanel.Items.AddRange(groupItems.ToArray());

                            LabelX labelX = new LabelX();
                            PanelEx panelEx = new PanelEx();
                            CreatePanelLabel(groupX.Label, groupID, labelX);
                            CreatePanelEx(groupX.Label, groupID, itemPanel, labelX, panelEx, true);
                            SetUpSuperTabControl(groupID, superTabItem, superTabControlPanel, panelEx);
                            SetUpSuperTabItem(groupX, groupID, superTabItem, superTabControlPanel);
                        }
                    }
                }
            }

            //Now ready to add these to the supertabcontrol
            ClearSuperTab();
            Control.ControlCollection superTabcontrolCollection = _superTabControl.Controls;

            superTabcontrolCollection.AddRange(superTabControlPanels.ToArray());
            _superTabControl.Tabs.AddRange(leftItems.ToArray());
            ResumeLayout();

            // The recent-files tab, when one was built, is selected after layout resumes, so the
            // backstage opens on it.
            if (mruTab != null)
            {
                _superTabControl.SelectedTab = mruTab;
            }
        }

        /// <summary>
        /// Always adds a tab item and a panel to the lists. With no recent files the panel stays
        /// empty, and only SetUpSuperTabItem links the two. Otherwise the panel holds a preview
        /// area and a list of entries followed by a separator and a clear button. The returned tab
        /// is the one BuildSuperTab selects.
        /// </summary>
        private SuperTabItem CreateMRUGroup(CommandArray allCommands, List<SuperTabControlPanel> superTabControlPanels, List<BaseItem> leftItems, CommandGroup groupX)
        {
            string groupID = groupX.RibbonID.ToString().ToUpper();
            SuperTabItem superTabItem = new SuperTabItem();
            leftItems.Add(superTabItem);
            SuperTabControlPanel superTabControlPanel = new SuperTabControlPanel();
            superTabControlPanels.Add(superTabControlPanel);
            List<LocalCommandHandlers.MRUBackstageItem> mruBackstageItems = ParentFrame.FileCommandHandler.GetMRUBackstageItems();
            if (mruBackstageItems.Count > 0)
            {
                ItemPanel mruItemPanel = new ItemPanel();
                LabelX labelX = new LabelX();
                PanelEx panelEx = new PanelEx();
                LabelX previewLabelX = new LabelX();
                PanelEx previewPanel = new PanelEx();

                SetUpItemPanel(groupID, mruItemPanel);

                if (mruBackstageItems.Count > 0)
                {
                    // Starts at 1×1, and each CreateMRUItemContainer call returns the updated
                    // size, which later sets the list's size.
                    var container = new Size(1, 1);
                    foreach (LocalCommandHandlers.MRUBackstageItem mruBackstageItem in mruBackstageItems)
                    {
                        // Each entry gets the hover and leave handlers that drive the preview
                        // below.
                        container = BackstageUtilities.CreateMRUItemContainer(mruItemPanel, container, mruBackstageItem, this.OnMouseHover,this.OnMouseLeave);
                    }
             
                    Separator separator = new Separator();
                    mruItemPanel.Items.Add(separator);
                    separator.Orientation = eOrientation.Vertical;

                    ButtonItem clearMRUButtonItem = new ButtonItem();
                    // Button text is the localized clear label followed by the group's label.
                    clearMRUButtonItem.Text = string.Format("{0} {1}", Strings.Text(Strings.ID.BackstageClearMRUButtonLabel), groupX.Label);
                    clearMRUButtonItem.Click += new EventHandler(this.OnClearMRU);
                    mruItemPanel.Items.Add(clearMRUButtonItem);
                    // Width is capped at 400: an accumulated width of 620 gives a 400-wide list,
                    // while the height follows the entries.
                    mruItemPanel.Size = new Size(Math.Min(container.Width, 400), container.Height + 0);

                    string previewLabel = Strings.Text(Strings.ID.BackstageMRU_PreviewBoxHeader);
                    CreatePanelLabel(previewLabel, groupID, previewLabelX);
                    // This panel's Text is the localized preview header. FindPreviewPanel looks
                    // for a child whose Text is that same header.
                    CreatePanelEx(previewLabel, previewLabel, previewLabelX, previewPanel);
                    // The preview panel goes straight into the tab panel, ahead of the list panel
                    // that SetUpSuperTabControl adds.
                    superTabControlPanel.Controls.Add(previewPanel);

                    CreatePanelLabel(groupX.Label, groupID, labelX);
                    CreatePanelEx(groupX.Label, groupID, mruItemPanel, labelX, panelEx, true);
                    SetUpSuperTabControl(groupID, superTabItem, superTabControlPanel, panelEx);
                }
            }

            SetUpSuperTabItem(groupX, groupID, superTabItem, superTabControlPanel);

            return superTabItem;
        }

        private SuperTabItem CreateHelpGroup(CommandArray allCommands,List<SuperTabControlPanel> superTabControlPanels, List<BaseItem> leftItems, CommandGroup groupX)
        {
            // Fixed command IDs looked up in allCommands. A lookup that finds nothing adds null to
            // a list, and AddHelpButtonItems skips nulls.
            Guid aboutCommandID = new Guid("473033EC-0956-4640-9EF0-DB9724C159D6");
            Guid cadHelpCommandID = new Guid("92CC6E3F-659C-4B31-A5A2-FA0843E76824");
            Guid onlineHelpCommandID = new Guid("0E98F2D8-550D-4BF3-8A10-A35954ab72c0");
            Guid lormenixSupportCommandID = new Guid("7C23F4AB-6FFB-4E7F-8667-52DEA33E63A2");
            Guid sendDebugCommandID = new Guid("5B2E37B1-FAAB-4A0C-9185-A1EA7114E5C1");
            Guid suiteDataManagerCommandID = new Guid("3ABF5838-86AD-499F-BA19-BDF00865A67D");
            Guid deviceSupportListCommandID = new Guid("33BBCBA7-C422-40B8-B355-EF09D1E24FF9");
            Guid openExternalDBCommandID = new Guid("B9C9A741-CCFD-44fc-9FE9-9356C567D020");
            Guid databaseMaintenanceCommandID = new Guid("3E656BD7-1962-4312-884B-AFBF565ADE57");
            Guid optionsCommandID = new Guid("01A97555-7DAE-4113-9C86-316C1E4906A5");
            Guid lormeNixRestrictedCommandID = new Guid("EE28C1BE-447D-47cc-87DF-A2D4226726F4");
            Guid sendFeedbackToLormeNixCommandID = new Guid("56399a0d-49d3-4102-8de3-6e36abd6e9d3");

            // Mixed lists: BaseItem entries are placed as they are, and Command entries are turned
            // into buttons by AddHelpButtonItems.
            List<object> documentationSupportItems = new List<object>();
            List<object> generalSupportItems = new List<object>();
            List<object> externalCustomizationItems = new List<object>();
            List<object> suiteConfigurationItems = new List<object>();
            List<object> aboutItems = new List<object>();

            PanelEx documentationPanelEx = new PanelEx();
            PanelEx generalPanelEx = new PanelEx();

            ItemPanel documentationPanel = new ItemPanel();
            ItemPanel aboutPanel = new ItemPanel();

            ItemContainer externalCustomizationContainer = new ItemContainer();
            externalCustomizationContainer.LayoutOrientation = eOrientation.Vertical;
            LabelX warningX = new LabelX();
            SuperTabItem superTabItemHelpAbout = new SuperTabItem();
            leftItems.Add(superTabItemHelpAbout);
            SuperTabControlPanel superTabControlPanelHelpAbout = new SuperTabControlPanel();
            superTabControlPanels.Add(superTabControlPanelHelpAbout);

            #region About

            string versionString = GetVersionLabel();

            warningX = new LabelX();
            int beginCopyrightOnYear = 1992;
            // Header text is "About" plus the product name from GetProductType.
            string productLabelText = "About " + GetProductType();

            SetUpItemPanel(string.Empty, aboutPanel);
            aboutPanel.AutoScroll = false;

            LabelItem aboutItem;
            LabelItem aboutVersion;

            aboutItem = SetDefaultLabelItemSettings(productLabelText);
            aboutItems.Add(aboutItem);

            //use application icon
            Icon applicationIcon;
            if (SecurityChecker.IsMiveLor)
            {
                applicationIcon = ImageArchive.GetIcon("app.Dordatix.MiveLor.ico");
                beginCopyrightOnYear = 1998;
            }
            else
            {
                applicationIcon = ImageArchive.GetIcon("app.LormeNix.ico");
            }

            string copyrightStatement = LormeNix.Foundation.UI.Copyright.GetCopyrightStatement(beginCopyrightOnYear);
            // ResizeImage makes an independent 32×32 copy, so the temporary bitmap from the icon
            // can be disposed right away.
            using (Bitmap iconBitmap = applicationIcon.ToBitmap())
            {
                aboutItem.Image = ResizeImage(iconBitmap,new System.Drawing.Size(32,32));
            }
            aboutItem.ImagePosition = eImagePosition.Right;
            aboutItem.PaddingRight = 900;
            aboutItem.Size = new System.Drawing.Size(50, 23);

            aboutVersion = new LabelItem("versionLabel", versionString);
            aboutItems.Add(aboutVersion);
            aboutVersion.PaddingTop = 5;
            aboutVersion.ForeColor = System.Drawing.Color.DimGray;

            // Database and SQL Server lines are added only outside the viewer application, and
            // only when a default connection string exists.
            if (!SecurityChecker.IsViewerApplication)
            {
	            if (GetDatabaseLabelText(out string databaseLabelText,out string SQLServerLabelText))
	            {
		            LabelItem databaseLabel = new LabelItem("databaseLabel", databaseLabelText);
		            aboutItems.Add(databaseLabel);
		            databaseLabel.PaddingTop = 5;
		            databaseLabel.ForeColor = System.Drawing.Color.DimGray;

                    LabelItem sqlServerLabel = new LabelItem("SQLServerLabel", SQLServerLabelText);
                    aboutItems.Add(sqlServerLabel);
                    sqlServerLabel.PaddingTop = 5;
                    sqlServerLabel.ForeColor = System.Drawing.Color.DimGray;
	            }
            }

            LabelItem copyrightItem = new LabelItem("Copyright Label", copyrightStatement);
            aboutItems.Add(copyrightItem);
            copyrightItem.ForeColor = System.Drawing.Color.DimGray;
            copyrightItem.PaddingTop = 20; //space all the text down a bit

            // The options command is listed among the about lines and, like every command in this
            // panel, becomes a text-only link.
            aboutItems.Add(allCommands.FindID(optionsCommandID));
            Command restrictedItem = allCommands.FindID(lormeNixRestrictedCommandID);
            // The restricted command adds a warning line and its own button only when it exists in
            // allCommands.
            if (restrictedItem != null)
            {
                LabelItem restrictedWarningItem = new LabelItem("Warning Label", Strings.Text(Strings.ID.LormeNixRestrictedLabelText));
                aboutItems.Add(restrictedWarningItem);
                restrictedWarningItem.PaddingTop = 20;
                restrictedWarningItem.ForeColor = System.Drawing.Color.DimGray;
                aboutItems.Add(restrictedItem);
            }

            // Passing true renders the commands in this panel as underlined text-only links
            // instead of image buttons.
            AddHelpButtonItems(aboutPanel, aboutItems, true);

            #endregion

            #region About Controls

            // Here the label acts as the about panel's header, with empty text, a height of 120 to
            // fit the logo and no bottom border.
            CreatePanelLabel(string.Empty, string.Empty, warningX);
            warningX.Size = new System.Drawing.Size(warningX.Size.Width, 120); //extra space for image
            warningX.BackgroundStyle.BorderBottom = eStyleBorderType.None;

            //Company Logo
            Image imageLogo;
            if (SecurityChecker.IsMiveLor)
                imageLogo = RuntimeResourceManager.GetImage("logoAbout.Dordatix.png");
            else
                imageLogo = RuntimeResourceManager.GetImage("logo_lormenixSapphireBTBB_213x60.png");
            warningX.Image = imageLogo;

            // Sized from the about item panel, then docked Fill, which overrides the Left dock
            // CreatePanelEx chose.
            CreatePanelEx(string.Empty, string.Empty, aboutPanel, warningX, generalPanelEx, true);
            generalPanelEx.Dock = DockStyle.Fill;

            // Empty name, so this call names the tab panel just "Panel"; the second call below
            // renames it.
            SetUpSuperTabControl(string.Empty, superTabItemHelpAbout, superTabControlPanelHelpAbout, generalPanelEx);

            #endregion

            #region Documentation Support

            // Localized group names serve both as header text and as control name suffixes.
            string documentationSupportID = Strings.Text(Strings.ID.DocumentationSupportGroupName);
            string generalSupportID = Strings.Text(Strings.ID.GeneralSupportGroupName);
            string suiteConfigurationID = Strings.Text(Strings.ID.SuiteConfigurationGroupName);

            documentationSupportItems.Add(allCommands.FindID(aboutCommandID));

            // The CAD help command is listed only when the application supports truss integration.
            if (ApplicationSettings.ApplicationSupportsTrussIntegration)
            {
                documentationSupportItems.Add(allCommands.FindID(cadHelpCommandID));
            }

            documentationSupportItems.Add(allCommands.FindID(onlineHelpCommandID));
            documentationSupportItems.Add(allCommands.FindID(lormenixSupportCommandID));
            documentationSupportItems.Add(allCommands.FindID(sendDebugCommandID));
            documentationSupportItems.Add(allCommands.FindID(suiteDataManagerCommandID));
            documentationSupportItems.Add(allCommands.FindID(sendFeedbackToLormeNixCommandID));

            warningX = new LabelX();

            // Every remaining section goes into this one item panel in order, each starting with
            // its bold header label.
            SetUpItemPanel(documentationSupportID, documentationPanel);
            AddHelpButtonItems(documentationPanel, documentationSupportItems, false);
            documentationPanel.Items.Add(externalCustomizationContainer);

            #endregion

            #region General Support

            // This header and its two commands are only added outside the viewer application.
            LabelItem externalCustomizationLabelItem = SetDefaultLabelItemSettings(generalSupportID);

            //Do not allow openExternalDB for Viewer
            if (!SecurityChecker.IsViewerApplication)
            {
                externalCustomizationItems.Add(externalCustomizationLabelItem);
                externalCustomizationItems.Add(allCommands.FindID(deviceSupportListCommandID));
                externalCustomizationItems.Add(allCommands.FindID(openExternalDBCommandID));
            }

            AddHelpButtonItems(documentationPanel, externalCustomizationItems, false);

            #endregion

            #region Suite Configuration Section

            // The database maintenance section appears only in the truss configuration.
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Truss))
            {
                LabelItem configurationLabelItem = SetDefaultLabelItemSettings(suiteConfigurationID);
                suiteConfigurationItems.Add(configurationLabelItem);
                suiteConfigurationItems.Add(allCommands.FindID(databaseMaintenanceCommandID));
                AddHelpButtonItems(documentationPanel, suiteConfigurationItems, false);
            }

            CreatePanelLabel(documentationSupportID, documentationSupportID, warningX);

            CreatePanelEx(documentationSupportID, documentationSupportID, documentationPanel, warningX,
                documentationPanelEx, true);
            // Second call on the same tab panel: it adds the documentation panel next to the about
            // panel and reapplies the other settings, so the panel's name now ends with the
            // documentation group name.
            SetUpSuperTabControl(documentationSupportID, superTabItemHelpAbout, superTabControlPanelHelpAbout,
                documentationPanelEx);

            #endregion

            // The help group's own items are appended under a support header. The header is added
            // only in front of the first qualifying item, so a group whose items are all hidden or
            // disabled adds no empty heading.
            if (groupX.Any())
            {
                warningX = new LabelX();
                documentationSupportID = Strings.Text(Strings.ID.SupportHeaderText);
                LabelItem latestVersionLabelItem = SetDefaultLabelItemSettings(documentationSupportID);

                bool firstItem = true;
                foreach (CommandItem commandItemX in groupX)
                {
                    if (!this.ParentFrame.CommandUI.IsUICommandHidden(commandItemX) && commandItemX.Visible && commandItemX.Enabled && commandItemX.Command != null)
                    {
                        if (firstItem)
                        {
                            generalSupportItems.Add(latestVersionLabelItem);
                            firstItem = false;
                        }
                        generalSupportItems.Add(commandItemX.Command);
                    }
                }

                AddHelpButtonItems(documentationPanel, generalSupportItems, false);
            }
            // The tab takes its text and GroupID tag from the group, with the fixed name
            // "ItemLatest Version".
            SetUpSuperTabItem(groupX, "Latest Version", superTabItemHelpAbout, superTabControlPanelHelpAbout);

            return superTabItemHelpAbout;
        }

        /// <summary>
        /// Returns false with both outputs empty when the default connection string is empty.
        /// Otherwise it takes the server and database names from the connection string via
        /// SqlConnectionStringBuilder, queries system info for the database version, size and SQL
        /// Server details, and fills two localized format strings. Nothing is caught here, so a
        /// failing query propagates out through CreateHelpGroup and BuildSuperTab.
        /// </summary>
        private bool GetDatabaseLabelText(out string databaseLabelText,out string SQLServerLabelText)
        {
            LormeNix.Infrastructure.DAC.DatabaseFactoryWrapper.GetConnectionString(LormeNix.Infrastructure.Entity.DataContextMode.UseDefault, out string connectionString);
            if (String.IsNullOrEmpty(connectionString))
            {
                databaseLabelText = SQLServerLabelText = "";
                return false;
            }
            System.Data.SqlClient.SqlConnectionStringBuilder sqlConnectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString);
            LormeNix.Infrastructure.Entity.SysInfo sysInfo = LormeNix.Infrastructure.ManagerBC.SysInfoManagerBC.GetSysInfo(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);

            databaseLabelText = string.Format(Strings.Text(Strings.ID.DatabaseLabelText), sqlConnectionStringBuilder.DataSource, sqlConnectionStringBuilder.InitialCatalog, sysInfo.DBVersion, sysInfo.DatabaseSize);
            SQLServerLabelText = string.Format(Strings.Text(Strings.ID.SQLServerLabelText), sysInfo.SQLVersion, sysInfo.SQLProductLevel, sysInfo.SQLServerEdition, sysInfo.SQLVersionProp);
            return true;
        }

        /// <summary>
        /// Fills the localized version template with two fields of a new BuildInfo.
        /// </summary>
        private string GetVersionLabel()
        {
            BuildInfo packageInfo = new BuildInfo();
            
            return string.Format(Strings.Text(Strings.ID.VersionLabelText), packageInfo.MISHD, packageInfo.BuildDate);
        }

        /// <summary>
        /// One product variant uses its localized title; all others use the application's fully
        /// qualified name.
        /// </summary>
        private string GetProductType()
        {
            if (SecurityChecker.IsMiveLor)
            {
                return Strings.Text(Strings.ID.MiveLorTitle);
            }

            return SecurityChecker.FullyQualifiedApplicationName;
        }

        /// <summary>
        /// Creates a bold section header with a double-line bottom border and a fixed 290×23 size,
        /// using the given text as both Text and Name.
        /// </summary>
        private static DevComponents.DotNetBar.LabelItem SetDefaultLabelItemSettings(string versionString)
        {
            DevComponents.DotNetBar.LabelItem aboutItem;
            aboutItem = new DevComponents.DotNetBar.LabelItem();
            aboutItem.Text = versionString;
            aboutItem.Name = versionString;
            aboutItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            aboutItem.BorderType = DevComponents.DotNetBar.eBorderType.DoubleLine;
            aboutItem.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold | FontStyle.Bold, GraphicsUnit.Point, 0);
            aboutItem.ForeColor = System.Drawing.Color.DimGray;
            aboutItem.Size = new Size(290, 23);
            return aboutItem;
        }

        /// <summary>
        /// Adds entries to the panel in list order. A BaseItem is added as it is, and a Command is
        /// wrapped in an ExtraLargeButton CommandItem and turned into a button. Nulls and other
        /// objects are dropped. The index passed to CommandItem counts only commands, so [header,
        /// null, commandA, commandB] adds the header and then buttons with indexes 0 and 1.
        /// </summary>
        private void AddHelpButtonItems(ItemPanel generalSupportItemControl, List<object> commandArray,bool buttonStyleToTextOnly)
        {
            int count =0;
            foreach(object o in commandArray)
            {
                BaseItem item = o as BaseItem;

                if (item == null)
                {
                    Command command = o as Command;

                    if (command != null)
                    {
                        CommandItem commandItem = new CommandItem(CommandTree.ItemStyle.ExtraLargeButton, false, new Tip(command.DisplayNameID), command.UniqueID, command, count++, null, false, false);
                        ButtonItem commandButton = CreateButtonItem(commandItem,buttonStyleToTextOnly);

                        // The button is used only when the wrapping item carries a command.
                        if (commandItem.Command != null)
                        {
                            commandButton.Tag = CommandInterface.GenerateCmdTagWithSubItems(commandItem);
                            item = commandButton;
                        }
                    }
                }

                if (item != null)
                {
                    generalSupportItemControl.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Links the tab to its panel and tags it with the group's GroupID; FindPreviewPanel
        /// compares that tag with RecentCommandID to find the recent-files tab. Every tab gets the
        /// key tip "R".
        /// </summary>
        private void SetUpSuperTabItem(CommandGroup groupX, string name, SuperTabItem superTabItem, SuperTabControlPanel superTabControlPanel)
        {
            superTabItem.AttachedControl = superTabControlPanel;
            superTabItem.GlobalItem = false;
            superTabItem.KeyTips = "R";
            superTabItem.Name = "Item" + name;
            superTabItem.Text = groupX.Label;
            superTabItem.Tag = groupX.GroupID;
        }

        /// <summary>
        /// Adds the given outer panel and fixed settings to the tab panel. The location and size
        /// are then overridden by the Fill dock, and ResumeLayout(false) leaves layout to the
        /// parent's later resume.
        /// </summary>
        private void SetUpSuperTabControl(string name, SuperTabItem superTabItem , SuperTabControlPanel superTabControlPanel,  PanelEx panelEx)
        {
            superTabControlPanel.SuspendLayout();
            superTabControlPanel.BackgroundImage = RuntimeResourceManager.GetImage("app.ico");
            superTabControlPanel.BackgroundImagePosition = eStyleBackgroundImage.Center;
            superTabControlPanel.Controls.Add(panelEx);
            superTabControlPanel.Location = new Point(226, 0);
            superTabControlPanel.Size = new Size(671, 441);
            superTabControlPanel.Dock = DockStyle.Fill;
            superTabControlPanel.Name = "Panel" + name;
            superTabControlPanel.TabIndex = 1;
            superTabControlPanel.TabItem = superTabItem;
            superTabControlPanel.ResumeLayout(false);
        }

        /// <summary>
        /// The fixed 800×394 size is what CreatePanelEx uses when sizing from the item panel unless
        /// the caller resizes it, as CreateMRUGroup does for the recent-files list.
        /// </summary>
        private void SetUpItemPanel(string name, ItemPanel itemPanel)
        {
            itemPanel.AutoScroll = true;
            itemPanel.ContainerControlProcessDialogKey = true;
            itemPanel.Dock = DockStyle.Fill;
            itemPanel.LayoutOrientation = eOrientation.Vertical;
            itemPanel.Location = new Point(12, 35);
            itemPanel.Name = "ItemPanel" + name;
            itemPanel.Size = new Size(800, 394);
            itemPanel.TabIndex = 1;
            itemPanel.FadeEffect = false;
        }

        /// <summary>
        /// Label-only variant: with no item panel the outer panel fills its parent and gets the
        /// fixed 400×441 size.
        /// </summary>
        private void CreatePanelEx(string label, string name, LabelX labelX, PanelEx panelEx)
        {
            CreatePanelEx(label, name, null, labelX, panelEx, false);
        }

        /// <summary>
        /// With an item panel, the outer panel docks Left next to its siblings; without one it
        /// fills. When setSizeByItemPanel is true, the width is the item panel's width plus the
        /// horizontal padding, so an 800-wide item panel gives 800 + 24 = 824, and the height
        /// matches. That branch needs a non-null itemPanel.
        /// </summary>
        private void CreatePanelEx(string label, string name, ItemPanel itemPanel, LabelX labelX, PanelEx panelEx, bool setSizeByItemPanel)
        {
            panelEx.SuspendLayout();
            panelEx.CanvasColor = System.Drawing.SystemColors.Control;
            panelEx.ColorSchemeStyle = eDotNetBarStyle.Office2010;
            if (itemPanel != null)
            {
                panelEx.Controls.Add(itemPanel);
                panelEx.Dock = DockStyle.Left;
            }
            else
            {
                panelEx.Dock = DockStyle.Fill;
            }

            // The label docks Top inside the padded panel, above the item panel.
            panelEx.Controls.Add(labelX);
            panelEx.Location = new Point(0, 0);
            panelEx.Name = "Ex" + name;
            panelEx.Padding = new Padding(12);
            if (setSizeByItemPanel)
            {
                panelEx.Size = new Size(itemPanel.Width + panelEx.Padding.Size.Width, itemPanel.Height);
            }
            else
            {
                panelEx.Size = new Size(400, 441);
            }

            panelEx.Style.Alignment = StringAlignment.Center;
            panelEx.Style.BackColor1.Color = Color.Transparent;
            panelEx.Style.Border = eBorderType.Default;
            panelEx.Style.BorderSide = eBorderSide.Right;
            panelEx.Style.GradientAngle = 90;
            panelEx.TabIndex = 0;
            // For the preview panel this Text is the header string that FindPreviewPanel matches.
            panelEx.Text = label;
            panelEx.ResumeLayout(false);
        }

        /// <summary>
        /// Styles a bold Top-docked header with a one-pixel gray bottom line; the name argument
        /// only sets the control name suffix.
        /// </summary>
        private void CreatePanelLabel(string label, string name, LabelX labelX)
        {
            labelX.BackgroundStyle.BorderBottom = eStyleBorderType.Solid;
            labelX.BackgroundStyle.BorderBottomColor = Color.Gray;
            labelX.BackgroundStyle.BorderBottomWidth = 1;
            labelX.BackgroundStyle.Class = "";
            labelX.BackgroundStyle.CornerType = eCornerType.Square;
            labelX.Dock = DockStyle.Top;
            labelX.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point,0);
            labelX.ForeColor = System.Drawing.Color.DimGray;
            labelX.Location = new Point(12, 12);
            labelX.Name = "LabelX" + name;
            labelX.Size = new Size(290, 23);
            labelX.TabIndex = 0;
            labelX.Text = label;
        }

        /// <summary>
        /// Text-only mode gives an underlined gray link. Otherwise the image size follows the item
        /// style, 32 px for ExtraLargeButton and 16 px for any other. Every command
        /// AddHelpButtonItems wraps is ExtraLargeButton, so its image buttons get 32 px. The click
        /// goes to the parent frame's CommandUI.OnButtonClick, so ParentFrame must be set when this
        /// runs.
        /// </summary>
        private ButtonItem CreateButtonItem(CommandItem commandItem, bool buttonStyleToTextOnly)
        {
            ButtonItem buttonMenuItemX = new ButtonItem(commandItem.RibbonID.ToString(), commandItem.DisplayName);
            buttonMenuItemX.Style = LormeNix.UI.UIStyle.CurrentBarStyle;
            if (buttonStyleToTextOnly)
            {
                buttonMenuItemX.ButtonStyle = eButtonStyle.TextOnlyAlways;
                buttonMenuItemX.FontUnderline = true;
                buttonMenuItemX.HotFontUnderline = true;
                buttonMenuItemX.ForeColor = System.Drawing.Color.DimGray;
            }
            else
            {
                buttonMenuItemX.ButtonStyle = eButtonStyle.ImageAndText;
                if (commandItem.Style == CommandTree.ItemStyle.ExtraLargeButton)
                {
                    buttonMenuItemX.UseSmallImage = false;
                    buttonMenuItemX.ImageFixedSize = new Size(32, 32);
                }
                else
                {
                    buttonMenuItemX.UseSmallImage = true;
                    buttonMenuItemX.ImageFixedSize = new Size(16, 16);
                }
            }

            buttonMenuItemX.ImagePaddingHorizontal = 18;
            buttonMenuItemX.ImagePaddingVertical = 10;
            buttonMenuItemX.Icon = RuntimeResourceManager.GetIcon(commandItem.DisplayImage);
            buttonMenuItemX.Image = RuntimeResourceManager.GetImage(commandItem.DisplayImage);
            buttonMenuItemX.ImagePosition = eImagePosition.Left;
            buttonMenuItemX.Stretch = true;
            buttonMenuItemX.Visible = true;
            buttonMenuItemX.Enabled = true;
            buttonMenuItemX.Click += new EventHandler(ParentFrame.CommandUI.OnButtonClick);
            return buttonMenuItemX;
        }

        /// <summary>
        /// Empties the stored recent-file list, then disposes every control of the selected panel.
        /// This assumes the recent-files tab is selected, which holds while its own clear button is
        /// being clicked. Disposing a control removes it from its parent's collection, so the loop
        /// runs from the end to keep indexes valid. The tab stays empty until the next opening
        /// rebuilds it.
        /// </summary>
        private void OnClearMRU(object sender, EventArgs e)
        {
            ApplicationFrame.UISettings.MRUJobNames = new MruObject[0];
            this.SuspendLayout();
            for (int i = _superTabControl.SelectedPanel.Controls.Count - 1; i >= 0; i--)
            {
                _superTabControl.SelectedPanel.Controls[i].Dispose();
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Reacts only to items tagged with a recent-file entry. A cached image whose stored size
        /// matches the panel's current inner size is shown at once, and any pending worker is
        /// dropped. Otherwise a new worker becomes the pending one. For example, an image cached at
        /// 350×391 is reused while the panel stays 400×441, but after the panel grows to 500×441
        /// the inner size becomes 450×391 and the image is reloaded.
        /// </summary>
        private void OnMouseHover(object sender, EventArgs e)
        {
            BaseItem eventItem = sender as BaseItem;

            if (eventItem != null && eventItem.Tag is LocalCommandHandlers.MRUBackstageItem)
            {
                string fileLocation = ((LocalCommandHandlers.MRUBackstageItem)eventItem.Tag).FileLocation;
                if (!ImageBuffer.TryGetValue(fileLocation, out var imageTuple) ||
                    PreviewPanelSizeChanged(FindPreviewPanel(), imageTuple.width, imageTuple.height))
                {
                    BackgroundWorker workerThread = new BackgroundWorker();
                    //Subscribe to events
                    workerThread.DoWork += DoWork;
                    workerThread.RunWorkerCompleted += WorkFinished;

                    _pendingWorker = workerThread;
                    workerThread.RunWorkerAsync(eventItem);
                }
                else
                {
                    _pendingWorker = null;
                    DisplayImage(imageTuple.image);
                }
            }
        }

        private bool PreviewPanelSizeChanged(PanelEx previewPanel, int previousWidth, int previousHeight)
        {
            (int width, int height) = PreviewPanelWithoutBuffer(previewPanel);
            return width != previousWidth || height != previousHeight;
        }
        
        /// <summary>
        /// The inner size keeps a 50-pixel margin in each dimension: a 400×441 panel gives 350×391.
        /// </summary>
        private (int width, int height) PreviewPanelWithoutBuffer(PanelEx panel) => (panel.Width - 50, panel.Height - 50);
        
        /// <summary>
        /// Dropping the pending worker here stops a load that finishes after the pointer has left
        /// from reappearing.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            _pendingWorker = null;
            var previewPanel = FindPreviewPanel();
            if (previewPanel != null)
            {
                previewPanel.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The result is the scaled image, or null when none could be
        /// produced.
        /// </summary>
        private void DoWork(object sender,DoWorkEventArgs e)
        {
            var workerThread = (BackgroundWorker)sender;
            var backstageItem = (BaseItem)e.Argument;
            string fileLocation = ((LocalCommandHandlers.MRUBackstageItem)backstageItem.Tag).FileLocation;
            e.Result = AddImageBufferElement(backstageItem, fileLocation);
        }

        /// <summary>
        /// Runs on the worker thread and reads the preview panel's size on the UI thread. It returns null,
        /// and caches nothing, when the file has no catalog image or no preview panel exists.
        /// </summary>
        private Image AddImageBufferElement(BaseItem item, string filePath)
        {
            Image returnImage = null;
            // Only the first snapshot image stored for the file is used.
            IModelImage selectedImage = ((IImageReader)SuiteHelpers.ModelPersistence.PersistenceAPI).ReadImages(filePath, ImageUsages.Snapshot).FirstOrDefault();
            if (selectedImage != null)
            {
                PanelEx previewPanel = null;
                (int width, int height) panelSize = (0, 0);
                // Invoke blocks the worker until the UI thread has looked up the panel and its
                // size, since controls may only be touched on the thread that created them.
                _superTabControl.Invoke(new Action(() =>
                {
                    previewPanel = FindPreviewPanel();
                    if (previewPanel != null)
                    {
                        panelSize = PreviewPanelWithoutBuffer(previewPanel);
                    }
                }));
                if (previewPanel != null)
                {
                    // The decoded full-size image is disposed after scaling. The scaled copy is
                    // both cached and returned, so the displayed image and the cache entry are the
                    // same instance.
                    using (Image img = BackstageUtilities.ByteArrayToImage(selectedImage.Image))
                    {
                        returnImage = BackstageUtilities.ScaleImg(img, panelSize.width, panelSize.height);
                        var element = (width: panelSize.width, height: panelSize.height, image: returnImage);

                        // A reload for the same file replaces the earlier entry.
                        ImageBuffer.AddOrUpdate(filePath, element, (k, v) => element);
                    }
                }
            }
            return returnImage;
        }

        private void WorkFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the thread that started the worker, so the panel can be updated here. A null
            // result clears the preview. Only the worker of the current hover shows its result.
            if (sender != _pendingWorker)
            {
                return;
            }
            _pendingWorker = null;
            DisplayImage(e.Result as Image);
        }

        /// <summary>
        /// Clears the background before setting the new one, and a null argument leaves the preview
        /// blank. The previous image is not disposed here because the cache owns it.
        /// </summary>
        private void DisplayImage(Image modelImage)
        {
            PanelEx previewPanel = FindPreviewPanel();
            if (previewPanel != null)
            {
                previewPanel.BackgroundImage = null;
                previewPanel.BackgroundImage = modelImage;
                previewPanel.BackgroundImageLayout = ImageLayout.Center;
            }
        }

        /// <summary>
        /// Searches the tab panels for the one whose tab is tagged RecentCommandID, then that
        /// panel's children for the control whose Text equals the localized preview header. Returns
        /// null when the recent-files tab or its preview panel does not exist, as with an empty
        /// recent-file list.
        /// </summary>
        private PanelEx FindPreviewPanel()
        {
            foreach (Control control in _superTabControl.Controls)
            {
                SuperTabControlPanel panel = control as SuperTabControlPanel;
                if (panel != null && panel.TabItem.Tag is Guid && (Guid)panel.TabItem.Tag == CommandTree.RecentCommandID)
                {
                    foreach (Control panelControl in panel.Controls)
                    {
                        if (panelControl.Text == Strings.Text(Strings.ID.BackstageMRU_PreviewBoxHeader))
                        {
                            return panelControl as PanelEx;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes every control except the one named sys_backstage_panel and every tab except
        /// sys_backstage_back_button, walking backwards so RemoveAt keeps indexes valid. Removed
        /// controls are disposed only after removal, except the tab strip, which is re-added at the
        /// end so the control keeps it. Also empties the image cache and resets the pending worker
        /// and current image. Runs when the backstage closes and in the middle of every build.
        /// </summary>
        private void ClearSuperTab()
        {
            string backStageBack = "sys_backstage_back_button";
            string backStagePanel = "sys_backstage_panel";
            SuperTabStrip stripToRetain = _superTabControl.TabStrip;

            List<Control> removedControls = new List<Control>();
            for (int i = _superTabControl.Controls.Count - 1; i >= 0; i--)
            {
                if (_superTabControl.Controls[i].Name != backStagePanel)
                {
                    removedControls.Add(_superTabControl.Controls[i]);
                    _superTabControl.Controls.RemoveAt(i);
                }
            }

            for (int i = _superTabControl.Tabs.Count - 1; i >= 0; i--)
            {
                if (_superTabControl.Tabs[i].Name != backStageBack)
                {
                    _superTabControl.Tabs.RemoveAt(i);
                }
            }

            foreach (Control removedControl in removedControls)
            {
                if (removedControl != stripToRetain)
                {
                    removedControl.Dispose();
                }
            }

            ClearImageBuffer();
            _pendingWorker = null;
            _currentImage = null;
            _superTabControl.Controls.Add(stripToRetain);
        }

        /// <summary>
        /// Disposes every cached image before emptying the dictionary, since the cache is their
        /// only owner.
        /// </summary>
        private void ClearImageBuffer()
        {
            foreach (var entry in ImageBuffer.Values)
            {
                entry.image?.Dispose();
            }
            ImageBuffer.Clear();
        }
    }
}
