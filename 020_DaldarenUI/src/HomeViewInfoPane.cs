/*
 * Builds a start pane with a list of up to ten recent jobs on the left. On the right are buttons
 * that run app commands by GUID, plus one button per template value that starts a template command
 * with that value. UpdateView fetches the recent items, loads their preview images on a background
 * task into a locked dictionary keyed by file location, and rebuilds the list widgets right away.
 * Hovering a recent widget swaps the right-hand panels for a preview box that shows the item's
 * image if it has loaded yet; leaving restores them. The constructor sets visibility by license
 * before assigning icons, because the icon step tests that visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Security;
using Daldaren.UI.LocalCommandHandlers;
using Daldaren.Utilities;
using DevComponents.DotNetBar;
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;

namespace Daldaren.UI
{
    public class HomeViewInfoPane : UserControl
    {
        private HomeView parentView;
        private FlowLayoutPanel newJobLayout;
        private FlowLayoutPanel mruFlowLayout;
        private PictureBox mruPreview;

        /// <summary>
        /// Preview images keyed by the recent item's FileLocation; the task in UpdateView fills it
        /// and MRUWidget_ButtonHover reads it, both under _imageBufferLock.
        /// </summary>
        private Dictionary<string, IModelImage> _imageBuffer;
        /// <summary>
        /// Image of the hovered item, set by the hover lookup and read by DisplayImage; cleared on
        /// leave.
        /// </summary>
        private IModelImage _currentImage;

        private Button openTMDLButton;
        private SplitContainer recentJobsList;
        private Button openMGMTButton;
        private Label getStartedLabel;
        private Button openJobButton;
        private Panel newFilePanel;
        private Label newFileLabel;
        private Panel gettingStartedPanel;
        private Panel newfileFromTempPanel;
        private Panel centerPanel;

        /// <summary>
        /// Guards each access to the preview dictionary, since the loader task writes to it off the
        /// UI thread while hover handlers read it.
        /// </summary>
        private readonly object _imageBufferLock = new object();

        private Dictionary<string, IModelImage> ImageBuffer
        {
            get { return _imageBuffer; }
        }

        private IModelImage CurrentImage
        {
            get { return _currentImage; }
        }

        private bool IsViewer
        {
            get { return SecurityChecker.IsViewerApplication; }
        }

        private bool IsStructure
        {
            get { return SecurityChecker.IsStructure; }
        }

        private bool ManagementLicense
        {
            get { return ApplicationSettings.IsManagementLicensed; }
        }

        /// <summary>
        /// True only when truss integration is supported and the current configuration matches the
        /// truss export one; drives the Open TMDL button's visibility.
        /// </summary>
        private bool TrussOnlyImportLicense
        {
            get
            {
                return ApplicationSettings.ApplicationSupportsTrussIntegration &&
                       ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussExportLormeNix);
            }
        }

        public HomeViewInfoPane(HomeView parent)
        {
            parentView = parent;
            _imageBuffer = new Dictionary<string, IModelImage>();

            // InitializeComponent must run first since every later call touches its controls;
            // SetVisibility must precede SetButtonImages, which loads icons only for buttons left
            // visible.
            InitializeComponent();

            SetVisibility();
            SetButtonImages();
            AddDefaultWidgetControls();
            // The preview stays hidden until a recent widget is hovered.
            mruPreview.Visible = false;
        }

        /// <summary>
        /// Adds one flat button per standard value of the template command's TemplateName
        /// parameter, each tagged with its value and all sharing one 16x16 icon. If the command has
        /// no such parameter, no buttons are made and the layout panel is never added to
        /// newFilePanel.
        /// </summary>
        private void AddDefaultWidgetControls()
        {
            var pngIcon = (Bitmap)Shared.ImageArchiveCustom.GetCommonImage("standard.newfile.ico");
            pngIcon = Shared.DrawingPrimitives.DrawingUtilities.ScaleBitmap(pngIcon, new Size(16, 16));
            newJobLayout = new FlowLayoutPanel();
            newJobLayout.FlowDirection = FlowDirection.LeftToRight;
            newJobLayout.AutoScroll = true;
            newJobLayout.Dock = DockStyle.Top;
            newJobLayout.WrapContents = true;
            newJobLayout.Size = newFilePanel.Size;

            Shared.CommandParameterDefinition param;
            // The same command ID is looked up again in CommandParameterWidget_ButtonClick when
            // one of these buttons is clicked.
            if (parentView.MainFrm.UICommands().AllCommands.FindID(new Guid("9A685D4C-5441-469D-85E1-895C8A3E2723")).Definition.Parameters.TryGetParam("TemplateName", out param))
            {
                foreach (string value in param.StandardValues)
                {
                    var button = new Button
                    {
                        BackColor = newFilePanel.BackColor,
                        Cursor = Cursors.Hand,
                        FlatAppearance = { BorderColor = newFilePanel.BackColor, BorderSize = 0, MouseDownBackColor = Color.White, MouseOverBackColor = Color.FromArgb(55, 66, 135, 245) },
                        FlatStyle = FlatStyle.Flat,
                        Font = new Font("FFDINWebProRegular", 13F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                        ImageAlign = ContentAlignment.MiddleLeft,
                        Tag = value,
                        Text = "   " + value,
                        Image = pngIcon,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        UseVisualStyleBackColor = false,
                        Size = new Size(386, 41),
                        Padding = new Padding(1)
                    };

                    
                    button.BringToFront();
                    button.Click += CommandParameterWidget_ButtonClick;
                    newJobLayout.Controls.Add(button);
                }

                newFilePanel.Controls.Add(newJobLayout);
            }
        }

        /// <summary>
        /// Each call starts a fresh dictionary, so previews from an earlier call are dropped. The
        /// task captures this call's dictionary in buffer; if UpdateView runs again before it
        /// finishes, its results land in the replaced dictionary and are not read. Widgets are
        /// built straight away, so an item hovered before its preview loads shows no image.
        /// </summary>
        internal void UpdateView()
        {
            _imageBuffer = new Dictionary<string, IModelImage>();
            var items = parentView.MainFrm.FileCommandHandler.GetMRUBackstageItems();
            //Async background image loader for MRU buffering
            var buffer = ImageBuffer;
            Task.Run(() =>
            {
                var loaded = new Dictionary<string, IModelImage>();
                // Loads into a local dictionary first so the lock is held only for the short copy,
                // not during the load.
                BackstageUtilities.LoadMRUJobPreviews(items, loaded);
                lock (_imageBufferLock)
                {
                    foreach (var entry in loaded)
                    {
                        buffer[entry.Key] = entry.Value;
                    }
                }
            });
            AddMRUWidgetControls(items);
        }

        /// <summary>
        /// Detaches and disposes the old widgets before adding new ones, then shows at most the
        /// first ten items; with five items, five widgets are made; with none, the list is left
        /// empty.
        /// </summary>
        private void AddMRUWidgetControls(List<MRUBackstageItem> mruBackstageItems)
        {
            var oldWidgets = mruFlowLayout.Controls.Cast<Control>().ToList();
            mruFlowLayout.Controls.Clear();
            foreach (var oldWidget in oldWidgets)
            {
                oldWidget.Dispose();
            }

            for (var i = 0; i < 10; i++)
            {
                if (i >= mruBackstageItems.Count)
                {
                    break;
                }

                var mruBackStageItem = mruBackstageItems[i];

                CreateMRUWidget(mruBackStageItem);
            }
        }

        /// <summary>
        /// Tags the widget with its item so the hover handler can reach the item's FileLocation.
        /// </summary>
        private void CreateMRUWidget(MRUBackstageItem mruBackstageItem)
        {
            var outerItemContainer = new MRUWidget(mruBackstageItem);
            outerItemContainer.ButtonHover += MRUWidget_ButtonHover;
            outerItemContainer.ButtonLeave += MRUWidget_ButtonLeave;
            outerItemContainer.Tag = mruBackstageItem;
            mruFlowLayout.Controls.Add(outerItemContainer);
        }

        /// <summary>
        /// Wraps one item panel filled by BackstageUtilities.CreateMRUItemContainer, which is
        /// handed this widget's hover and leave handlers. Those re-raise ButtonHover and
        /// ButtonLeave with the widget itself as sender, so listeners get the widget and its Tag
        /// rather than the inner control. Width stays between 280 and 312, height fixed at 48.
        /// </summary>
        internal class MRUWidget : UserControl
        {
            public event EventHandler ButtonHover;
            public event EventHandler ButtonLeave;

            public MRUWidget(MRUBackstageItem mruBackstageItem)
            {
                var MRUItemPanel = new ItemPanel();
                MRUItemPanel.Dock = DockStyle.Fill;
                Size s = new Size(1, 1);
                var outerContainer = new ItemContainer();
                outerContainer.LayoutOrientation = eOrientation.Horizontal;
                s = BackstageUtilities.CreateMRUItemContainer(MRUItemPanel, s, mruBackstageItem, ButtonImage_Hover, ButtonImage_Leave);
                MRUItemPanel.Parent = this;
                BorderStyle = BorderStyle.None;
                BackColor = SystemColors.Window;
                AutoSize = true;
                MaximumSize = new Size(312, 48);
                MinimumSize = new Size(280, 48);
            }
            void ButtonImage_Hover(object sender, EventArgs e)
            {
                if (ButtonHover != null)
                {
                    ButtonHover(this, e);
                }
            }
            void ButtonImage_Leave(object sender, EventArgs e)
            {
                if (ButtonLeave != null)
                {
                    ButtonLeave(this, e);
                }

            }
        }

        /// <summary>
        /// Shows the preview box in place of the two right-hand panels even before an image is
        /// found. TryGetValue sets _currentImage to null on a miss, and DisplayImage is then not
        /// called, so the box keeps whatever background it had until leave clears it.
        /// </summary>
        private void MRUWidget_ButtonHover(object sender, EventArgs e)
        {
            var mruWidget = sender as MRUWidget;
            var mruWidgetControl = sender as MRUWidget;
            var mruBackstageItem = (sender is MRUWidget) ? mruWidgetControl.Tag as MRUBackstageItem : null as MRUBackstageItem;

            mruPreview.Visible = true;
            newfileFromTempPanel.Visible = false;
            gettingStartedPanel.Visible = false;
            if (mruWidget != null && mruBackstageItem != null)
            {
                var fileLocation = mruBackstageItem.FileLocation;
                bool found;
                lock (_imageBufferLock)
                {
                    found = ImageBuffer.TryGetValue(fileLocation, out _currentImage);
                }
                if (found)
                {
                    DisplayImage();
                }
            }
        }

        /// <summary>
        /// Clears the preview and current image, then restores the template and open panels the
        /// hover hid.
        /// </summary>
        private void MRUWidget_ButtonLeave(object sender, EventArgs e)
        {
            var previewPanel = mruPreview;
            if (previewPanel != null)
            {
                previewPanel.BackgroundImage = null;
                _currentImage = null;
            }

            mruPreview.Visible = false;
            newfileFromTempPanel.Visible = true;
            gettingStartedPanel.Visible = true;
        }

        /// <summary>
        /// Decodes the current image's bytes and scales them to the preview size, centering the
        /// result. If there is no current image or decoding gives null, the background is cleared;
        /// if scaling returns null, the old background is kept.
        /// </summary>
        private void DisplayImage()
        {
            Image image = (CurrentImage != null) ? BackstageUtilities.ByteArrayToImage(CurrentImage.Image) : null;
            var previewPanel = mruPreview;
            if (image != null)
            {
                //Resize the image before displaying.
                image = BackstageUtilities.ScaleImg(image, previewPanel.Width, previewPanel.Height);
                if (image != null)
                {
                    previewPanel.BackgroundImage = image;
                    previewPanel.BackgroundImageLayout = ImageLayout.Center;
                }
            }
            else
            {
                previewPanel.BackgroundImage = image;
            }
        }

        /// <summary>
        /// The management button follows the management license, the TMDL button the truss setting,
        /// and the template section is hidden in the viewer application.
        /// </summary>
        private void SetVisibility()
        {
            openMGMTButton.Visible = ManagementLicense;
            openTMDLButton.Visible = TrussOnlyImportLicense;

            newFileLabel.Visible = !IsViewer;
            newFilePanel.Visible = !IsViewer;
        }

        /// <summary>
        /// Loads each icon from the common archive and scales it to 16x16; the TMDL and management
        /// buttons get one only when visible.
        /// </summary>
        private void SetButtonImages()
        {
            Bitmap pngIcon;

            if (openTMDLButton.Visible)
            {
                pngIcon = (Bitmap)Shared.ImageArchiveCustom.GetCommonImage("truss.OpenTMDL.ico");
                pngIcon = Shared.DrawingPrimitives.DrawingUtilities.ScaleBitmap(pngIcon, new Size(16, 16));
                openTMDLButton.Image = pngIcon;
            }

            pngIcon = (Bitmap)Shared.ImageArchiveCustom.GetCommonImage("standard.open.ico");
            pngIcon = Shared.DrawingPrimitives.DrawingUtilities.ScaleBitmap(pngIcon, new Size(16, 16));
            openJobButton.Image = pngIcon;

            if (openMGMTButton.Visible)
            {
                pngIcon = (Bitmap)Shared.ImageArchiveCustom.GetCommonImage("SapphireManagement.ico");
                pngIcon = Shared.DrawingPrimitives.DrawingUtilities.ScaleBitmap(pngIcon, new Size(16, 16));
                openMGMTButton.Image = pngIcon;
            }

            pngIcon = (Bitmap)Shared.ImageArchiveCustom.GetCommonImage("standard.newfile.ico");
            pngIcon = Shared.DrawingPrimitives.DrawingUtilities.ScaleBitmap(pngIcon, new Size(16, 16));
        }

        private System.Windows.Forms.Label recentJobLabel;

        /// <summary>
        /// Creates the controls, lays them out inside centerPanel and wires them; the three open
        /// buttons carry command GUIDs in Tag for CommandWidget_ButtonClick. mruPreview overlaps
        /// the area of the two right-hand panels, which the hover handlers toggle.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeViewInfoPane));
            this.openTMDLButton = new System.Windows.Forms.Button();
            this.recentJobLabel = new System.Windows.Forms.Label();
            this.recentJobsList = new System.Windows.Forms.SplitContainer();
            this.mruFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.mruPreview = new System.Windows.Forms.PictureBox();
            this.openMGMTButton = new System.Windows.Forms.Button();
            this.getStartedLabel = new System.Windows.Forms.Label();
            this.openJobButton = new System.Windows.Forms.Button();
            this.newFilePanel = new System.Windows.Forms.Panel();
            this.newFileLabel = new System.Windows.Forms.Label();
            this.gettingStartedPanel = new System.Windows.Forms.Panel();
            this.newfileFromTempPanel = new System.Windows.Forms.Panel();
            this.centerPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.recentJobsList)).BeginInit();
            this.recentJobsList.Panel1.SuspendLayout();
            this.recentJobsList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mruPreview)).BeginInit();
            this.gettingStartedPanel.SuspendLayout();
            this.newfileFromTempPanel.SuspendLayout();
            this.centerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // openTMDLButton
            // 
            this.openTMDLButton.BackColor = System.Drawing.Color.White;
            this.openTMDLButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openTMDLButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.openTMDLButton.FlatAppearance.BorderSize = 0;
            this.openTMDLButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.openTMDLButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.openTMDLButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openTMDLButton.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.openTMDLButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openTMDLButton.Location = new System.Drawing.Point(11, 148);
            this.openTMDLButton.Name = "openTMDLButton";
            this.openTMDLButton.Size = new System.Drawing.Size(386, 41);
            this.openTMDLButton.TabIndex = 3;
            this.openTMDLButton.Tag = new System.Guid("2881d7b7-210b-4c15-8ded-f495d456024c");
            this.openTMDLButton.Text = "   Open TMDL";
            this.openTMDLButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openTMDLButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.openTMDLButton.UseVisualStyleBackColor = false;
            this.openTMDLButton.Click += new System.EventHandler(this.CommandWidget_ButtonClick);
            // 
            // recentJobLabel
            // 
            this.recentJobLabel.Font = new System.Drawing.Font("Segoe UI", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recentJobLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.recentJobLabel.Location = new System.Drawing.Point(23, 30);
            this.recentJobLabel.Name = "recentJobLabel";
            this.recentJobLabel.Size = new System.Drawing.Size(405, 61);
            this.recentJobLabel.TabIndex = 3;
            this.recentJobLabel.Text = "Recent Models";
            this.recentJobLabel.Click += new System.EventHandler(this.recentJobLabel_Click);
            // 
            // recentJobsList
            // 
            this.recentJobsList.Location = new System.Drawing.Point(23, 94);
            this.recentJobsList.Name = "recentJobsList";
            // 
            // recentJobsList.Panel1
            // 
            this.recentJobsList.Panel1.Controls.Add(this.mruFlowLayout);
            this.recentJobsList.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.recentJobsList_Panel1_Paint);
            // 
            // recentJobsList.Panel2
            // 
            this.recentJobsList.Panel2Collapsed = true;
            this.recentJobsList.Size = new System.Drawing.Size(405, 622);
            this.recentJobsList.SplitterDistance = 292;
            this.recentJobsList.TabIndex = 4;
            // 
            // mruFlowLayout
            // 
            this.mruFlowLayout.AutoScroll = true;
            this.mruFlowLayout.AutoSize = true;
            this.mruFlowLayout.Dock = System.Windows.Forms.DockStyle.Top;
            this.mruFlowLayout.Location = new System.Drawing.Point(0, 0);
            this.mruFlowLayout.Name = "mruFlowLayout";
            this.mruFlowLayout.Size = new System.Drawing.Size(405, 0);
            this.mruFlowLayout.TabIndex = 0;
            // 
            // mruPreview
            // 
            this.mruPreview.BackColor = System.Drawing.Color.White;
            this.mruPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mruPreview.Location = new System.Drawing.Point(434, 33);
            this.mruPreview.Name = "mruPreview";
            this.mruPreview.Size = new System.Drawing.Size(481, 683);
            this.mruPreview.TabIndex = 0;
            this.mruPreview.TabStop = false;
            this.mruPreview.Visible = false;
            // 
            // openMGMTButton
            // 
            this.openMGMTButton.BackColor = System.Drawing.Color.White;
            this.openMGMTButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openMGMTButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.openMGMTButton.FlatAppearance.BorderSize = 0;
            this.openMGMTButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.openMGMTButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.openMGMTButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openMGMTButton.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.openMGMTButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openMGMTButton.Location = new System.Drawing.Point(11, 101);
            this.openMGMTButton.Name = "openMGMTButton";
            this.openMGMTButton.Size = new System.Drawing.Size(386, 41);
            this.openMGMTButton.TabIndex = 2;
            this.openMGMTButton.Tag = new System.Guid("3823c668-c680-41ef-b733-c74db38de64e");
            this.openMGMTButton.Text = "   Open Management Job";
            this.openMGMTButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openMGMTButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.openMGMTButton.UseVisualStyleBackColor = false;
            this.openMGMTButton.Click += new System.EventHandler(this.CommandWidget_ButtonClick);
            // 
            // getStartedLabel
            // 
            this.getStartedLabel.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.getStartedLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.getStartedLabel.Location = new System.Drawing.Point(3, 0);
            this.getStartedLabel.Name = "getStartedLabel";
            this.getStartedLabel.Size = new System.Drawing.Size(424, 51);
            this.getStartedLabel.TabIndex = 10;
            this.getStartedLabel.Text = "Open";
            this.getStartedLabel.Click += new System.EventHandler(this.getStartedLabel_Click);
            // 
            // openJobButton
            // 
            this.openJobButton.BackColor = System.Drawing.Color.White;
            this.openJobButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openJobButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.openJobButton.FlatAppearance.BorderSize = 0;
            this.openJobButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.openJobButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.openJobButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openJobButton.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.openJobButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openJobButton.Location = new System.Drawing.Point(11, 54);
            this.openJobButton.Name = "openJobButton";
            this.openJobButton.Size = new System.Drawing.Size(386, 41);
            this.openJobButton.TabIndex = 1;
            this.openJobButton.Tag = new System.Guid("54d3c7eb-bbd3-4b86-8ddf-40c0719f2baf");
            this.openJobButton.Text = "   Open Job";
            this.openJobButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openJobButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.openJobButton.UseVisualStyleBackColor = false;
            this.openJobButton.Click += new System.EventHandler(this.CommandWidget_ButtonClick);
            // 
            // newFilePanel
            // 
            this.newFilePanel.Location = new System.Drawing.Point(3, 50);
            this.newFilePanel.Name = "newFilePanel";
            this.newFilePanel.Size = new System.Drawing.Size(424, 401);
            this.newFilePanel.TabIndex = 11;
            // 
            // newFileLabel
            // 
            this.newFileLabel.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newFileLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.newFileLabel.Location = new System.Drawing.Point(3, 0);
            this.newFileLabel.Name = "newFileLabel";
            this.newFileLabel.Size = new System.Drawing.Size(424, 47);
            this.newFileLabel.TabIndex = 12;
            this.newFileLabel.Text = "New Job From Template";
            // 
            // gettingStartedPanel
            // 
            this.gettingStartedPanel.Controls.Add(this.getStartedLabel);
            this.gettingStartedPanel.Controls.Add(this.openTMDLButton);
            this.gettingStartedPanel.Controls.Add(this.openMGMTButton);
            this.gettingStartedPanel.Controls.Add(this.openJobButton);
            this.gettingStartedPanel.Location = new System.Drawing.Point(485, 33);
            this.gettingStartedPanel.Name = "gettingStartedPanel";
            this.gettingStartedPanel.Size = new System.Drawing.Size(430, 208);
            this.gettingStartedPanel.TabIndex = 13;
            // 
            // newfileFromTempPanel
            // 
            this.newfileFromTempPanel.Controls.Add(this.newFileLabel);
            this.newfileFromTempPanel.Controls.Add(this.newFilePanel);
            this.newfileFromTempPanel.Location = new System.Drawing.Point(485, 262);
            this.newfileFromTempPanel.Name = "newfileFromTempPanel";
            this.newfileFromTempPanel.Size = new System.Drawing.Size(430, 454);
            this.newfileFromTempPanel.TabIndex = 14;
            // 
            // centerPanel
            // 
            this.centerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.centerPanel.BackColor = System.Drawing.Color.White;
            this.centerPanel.Controls.Add(this.recentJobsList);
            this.centerPanel.Controls.Add(this.newfileFromTempPanel);
            this.centerPanel.Controls.Add(this.gettingStartedPanel);
            this.centerPanel.Controls.Add(this.recentJobLabel);
            this.centerPanel.Controls.Add(this.mruPreview);
            this.centerPanel.Location = new System.Drawing.Point(60, 0);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.centerPanel.Size = new System.Drawing.Size(938, 765);
            this.centerPanel.TabIndex = 15;
            // 
            // HomeViewInfoPane
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.centerPanel);
            this.MinimumSize = new System.Drawing.Size(940, 765);
            this.Name = "HomeViewInfoPane";
            this.Size = new System.Drawing.Size(1080, 765);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.centerPanel_Paint);
            this.recentJobsList.Panel1.ResumeLayout(false);
            this.recentJobsList.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.recentJobsList)).EndInit();
            this.recentJobsList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mruPreview)).EndInit();
            this.gettingStartedPanel.ResumeLayout(false);
            this.newfileFromTempPanel.ResumeLayout(false);
            this.centerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs the command whose GUID is in the button's Tag; if the portal finds no command for
        /// it, the click does nothing.
        /// </summary>
        private void CommandWidget_ButtonClick(object sender, EventArgs e)
        {
            var commandButton = (Button)sender;

            Shared.Command command;
            if (Program.AppPortal.TryGetCommandFromGuid((Guid)commandButton.Tag, null, out command))
            {
                Program.AppPortal.DoCommand(command, null);
            }
        }

        /// <summary>
        /// Pushes the clicked button's template value as the TemplateName parameter on the template
        /// command, then starts it through the main form.
        /// </summary>
        private void CommandParameterWidget_ButtonClick(object sender, EventArgs e)
        {
            var parameter = (string)((Button)sender).Tag;
            var command = parentView.MainFrm.UICommands().AllCommands.FindID(new Guid("9A685D4C-5441-469D-85E1-895C8A3E2723"));
            command.Parameters.Push("TemplateName", parameter);
            parentView.MainFrm.StartCommand(command);
        }

        /// <summary>
        /// Hands a fixed target to Process.Start for the shell to open.
        /// </summary>
        private void WhatsNewLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://support.example/SAPPHIRE/SAPPHIRE-for-CMs/Structure/Whats-New/v831/New-Features-in-Version-831/");
        }

        /// <summary>
        /// Attached to the pane's own Paint, so sender is the pane and its Panel children are the
        /// ones framed. For each, draws four vertical lines per side, one pixel apart, fading
        /// outward through alphas 255, 155, 55 and 25. For centerPanel at X 60 and width 938, the
        /// right lines fall at x 999 to 1002 and the left at 59 down to 56, each spanning the
        /// panel's height.
        /// </summary>
        private void centerPanel_Paint(object sender, PaintEventArgs e)
        {
            var control = (Control)sender;

            var colors = new Color[]
            {
                Color.FromArgb(255, 181, 181, 181),
                Color.FromArgb(155, 181, 181, 181),
                Color.FromArgb(55, 181, 181, 181),
                Color.FromArgb(25, 181, 181, 181)
            };
            // One pen is reused with its color changed per step, and the using block disposes it.
            var gradientPen = new Pen(colors[0]);
            using (gradientPen)
            {
                var panelControls = control.Controls.OfType<Panel>();
                foreach (var p in panelControls)
                {
                    var point = p.Location;

                    var offSetX = point.X + p.Width + 1;
                    var x2OffSet = point.X - 1;

                    for (int j = 0; j < 4; j++)
                    {
                        gradientPen.Color = colors[j];
                        e.Graphics.DrawLine(gradientPen, offSetX, point.Y, offSetX, point.Y + p.Height);
                        e.Graphics.DrawLine(gradientPen, x2OffSet, point.Y, x2OffSet, point.Y + p.Height);
                        offSetX += 1;
                        x2OffSet -= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Wired in InitializeComponent to the recent list panel's Paint; it draws nothing.
        /// </summary>
        private void recentJobsList_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void recentJobLabel_Click(object sender, EventArgs e)
        {

        }

        private void getStartedLabel_Click(object sender, EventArgs e)
        {

        }
    }
}
