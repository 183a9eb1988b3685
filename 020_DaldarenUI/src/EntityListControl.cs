/*
 * Provides an abstract user control that pairs a details-view list with a flat toolbar above it.
 * The constructor builds the controls, attaches the main frame's job-tree image list as small
 * icons, and calls virtual hooks for default toolbar images and the list sorter, so derived
 * classes customise setup by overriding them. Column-header clicks drive one shared
 * ListViewColumnSorter. Toolbar buttons are kept in SortedToolBarButton order, with separators
 * between groups of differing OrderMajor, and icons are tracked in an image list plus a parallel
 * name list. Column layout is saved to and restored from program settings keyed by a Type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;

using Daldaren.Shared;

namespace Daldaren.UI
{
    /// <summary>
    /// Summary description for EntityListControl.
    /// </summary>
    public abstract class EntityListControl : System.Windows.Forms.UserControl
    {
        private EntityList_ListView listView;
        private ListViewColumnSorter lvwColumnSorter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ImageList imageListToolBar;
        /// <summary>
        /// Names of toolbar images in the order they were appended to imageListToolBar, so that a
        /// name's index here matches its image index there as long as both lists are appended
        /// together.
        /// </summary>
        private StringCollection imageNames = new StringCollection();

        private MainFrame mainFrm;
        private Font emphasizedFont;
        /// <summary>
        /// Column and display settings: SaveOptions writes them to program settings and
        /// ApplyOptions replaces them from there.
        /// </summary>
        protected EntityListOptions options;

        protected EntityList_ListView ListViewCtrl
        {
            get { return listView; }
        }

        protected ListViewColumnSorter ListSorter
        {
            get { return lvwColumnSorter; }
            // Assigning a new sorter does not install it on the list view; EnableSorting or
            // InitializeListSorter does that.
            set { lvwColumnSorter = value; }
        }

        public System.Windows.Forms.ToolBar ToolBarControl
        {
            get { return toolBar; }
        }

        protected System.Windows.Forms.ImageList ToolbarImages
        {
            get { return imageListToolBar; }
        }

        protected System.Collections.Specialized.StringCollection ToolbarImageNames
        {
            get { return imageNames; }
        }

        protected MainFrame MainFrame
        {
            get { return mainFrm; }
        }

        protected Font EmphasizedFont
        {
            get
            {
                if (emphasizedFont == null)
                {
                    // Created on first use from the list view's current font and then cached, so
                    // later font changes on the list are not picked up.
                    emphasizedFont = new Font(this.ListViewCtrl.Font, FontStyle.Bold);
                }
                return emphasizedFont;
            }
        }

        public EntityListControl(MainFrame parent)
        {
            // Stored before InitializeComponent and Initialize run, because Initialize reads the
            // job tree through MainFrame.
            mainFrm = parent;

            InitializeComponent();

            // Must follow InitializeComponent, which creates listView. The virtual methods called
            // from here run inside this base constructor, so their overrides execute before any
            // derived constructor body and cannot rely on fields that body sets.
            Initialize();
        }

        void Initialize()
        {
            listView.SmallImageList = MainFrame.JobTree.jobTree.imageTracker.ImagesCollection;
            LoadDefaultToolbarImages();
            InitializeListSorter();
        }

        protected virtual void InitializeListSorter()
        {
            // The same sorter instance is kept in lvwColumnSorter, so column clicks and
            // EnableSorting keep its current column and order.
            this.lvwColumnSorter = new ListViewColumnSorter();
            this.ListViewCtrl.ListViewItemSorter = this.lvwColumnSorter;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (this.ToolBarControl != null) this.ToolBarControl.Dispose();
                if (this.EmphasizedFont != null) this.EmphasizedFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView = new EntityList_ListView();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.imageListToolBar = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // listView
            //
            this.listView.AllowColumnReorder = true;
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
           | System.Windows.Forms.AnchorStyles.Left)
           | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.BackColor = System.Drawing.SystemColors.Window;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 28);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(688, 252);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            //
            // toolBar
            //
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.ButtonSize = new System.Drawing.Size(21, 20);
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageListToolBar;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(688, 26);
            this.toolBar.TabIndex = 1;
            //
            // imageListToolBar
            //
            this.imageListToolBar.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListToolBar.TransparentColor = System.Drawing.Color.Transparent;
            //
            // EntityListControl
            //
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.listView);
            this.Name = "EntityListControl";
            this.Size = new System.Drawing.Size(688, 280);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Hook for derived classes. The base adds no images, so without an override the toolbar
        /// starts with an empty image list.
        /// </summary>
        protected virtual void LoadDefaultToolbarImages()
        {
        }

        #region Toolbar Handling
        /// <summary>
        /// Clicking the sorted column flips it between ascending and descending; clicking any other
        /// column sorts that column ascending. For example, clicking column 2 twice sorts it
        /// ascending and then descending, and clicking column 0 next sorts column 0 ascending. This
        /// relies on lvwColumnSorter being set by InitializeListSorter.
        /// </summary>
        private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.SortOrder == SortOrder.Ascending)
                {
                    lvwColumnSorter.SortOrder = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.SortOrder = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.SortOrder = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.ListViewCtrl.Sort();
        }

        protected void DisableSorting()
        {
            // Without a sorter the list view no longer reorders items; EnableSorting restores the
            // same ListViewColumnSorter with its column and order.
            this.ListViewCtrl.ListViewItemSorter = null;
        }

        protected void EnableSorting()
        {
            this.ListViewCtrl.ListViewItemSorter = this.lvwColumnSorter;
        }

        /// <summary>
        /// Hook called by ResetToolBar after the buttons are cleared; the base adds nothing.
        /// </summary>
        protected virtual void LoadDefaultToolbarButtons()
        {
        }

        /// <summary>
        /// A button already in the collection is ignored. The insertion point is just after the
        /// last SortedToolBarButton that the new button compares greater than or equal to, so equal
        /// buttons keep their insertion order; plain buttons and separators are passed over.
        /// Example: with [A, separator, B] and a new C that compares &gt;= A and &lt; B, index ends
        /// at 1, giving [A, C, separator, B] before separators are adjusted.
        /// </summary>
        protected virtual void InsertToolbarButton(SortedToolBarButton newButton)
        {
            if (ToolBarControl.Buttons.Contains(newButton) == false)
            {
                //sort list
                int index = 0;
                for (int i = 0; i < ToolBarControl.Buttons.Count; i++)
                {
                    ToolBarButton tmp = ToolBarControl.Buttons[i];
                    if (tmp is SortedToolBarButton && newButton.CompareTo(tmp as SortedToolBarButton) >= 0)
                        index = i + 1;
                }
                ToolBarControl.Buttons.Insert(index, (ToolBarButton)newButton);
                // A lone button needs no separators.
                if (this.ToolBarControl.Buttons.Count > 1)
                    AddSeparators(ToolBarControl.Buttons, index, newButton.OrderMajor);
            }
        }

        /// <summary>
        /// Adds a separator after the inserted button when the next button belongs to another
        /// group, then one before it when the previous button does. The back side is handled first,
        /// because the later insert at buttonIndex shifts only the new button and what follows it.
        /// Continuing [A, C, separator, B] with C at 1: the next item is already a separator, so
        /// nothing changes there; if A's OrderMajor differs, a separator goes in at 1, giving [A,
        /// separator, C, separator, B].
        /// </summary>
        private void AddSeparators(ToolBar.ToolBarButtonCollection buttons, int buttonIndex, int orderMajor)
        {
            int behindIndex = buttonIndex + 1;
            if (behindIndex < buttons.Count)
            {
                if (false == IsSeparatorButton(buttons[behindIndex]))
                {
                    if (false == IsButtonOfSameGroup(buttons[behindIndex], orderMajor))
                    {
                        InsertSeparatorButton(buttons, behindIndex);
                    }
                }
            }

            int frontIndex = buttonIndex - 1;
            if (frontIndex >= 0 && false == IsSeparatorButton(buttons[frontIndex]))
            {
                if (false == IsButtonOfSameGroup(buttons[frontIndex], orderMajor))
                {
                    InsertSeparatorButton(buttons, buttonIndex);
                }
            }
        }

        private bool IsSeparatorButton(ToolBarButton button)
        {
            return button.Style == ToolBarButtonStyle.Separator;
        }

        /// <summary>
        /// A plain ToolBarButton never counts as the same group, so a separator always splits it
        /// from a sorted neighbour.
        /// </summary>
        private bool IsButtonOfSameGroup(ToolBarButton button, int groupNumber)
        {
            if (button is SortedToolBarButton)
            {
                return (button as SortedToolBarButton).OrderMajor == groupNumber;
            }
            return false;
        }

        private void InsertSeparatorButton(ToolBar.ToolBarButtonCollection buttons, int index)
        {
            ToolBarButton separator = new ToolBarButton();
            separator.Style = ToolBarButtonStyle.Separator;
            buttons.Insert(index, separator);
        }

        /// <summary>
        /// Looks the image up in ImageArchive and, if found, appends it and its name to both lists.
        /// Returns the name's first index, or -1 when the image was not found and the name was
        /// never added. Calling this twice with the same found name appends a second image, but the
        /// returned index still points at the first one.
        /// </summary>
        protected int AddImageToToolbar(string imageName)
        {
            Image image = ImageArchive.GetImage(imageName);
            if (image != null)
            {
                this.ToolbarImages.Images.Add(image);
                ToolbarImageNames.Add(imageName);
            }
            return ToolbarImageNames.IndexOf(imageName);
        }

        /// <summary>
        /// For each sub-command, finds a SortedToolBarButton whose Tag holds that command's ID (a
        /// non-null Tag must be an int) and updates its Enabled state, or otherwise creates and
        /// inserts a new button. The icon is then reused by name or loaded once through
        /// AddImageToToolbar, so repeated updates do not grow the image list.
        /// </summary>
        public void UpdateToolbar(Command cmd)
        {
            ToolBar.ToolBarButtonCollection buttonCollection = this.ToolBarControl.Buttons;

            foreach (Command subCmd in cmd.SubCommands)
            {
                //find button of this command.
                SortedToolBarButton button = null;
                foreach (ToolBarButton tmpButton in buttonCollection)
                {
                    if (tmpButton is SortedToolBarButton && tmpButton.Tag != null && (int)tmpButton.Tag == subCmd.CommandID)
                    {
                        button = tmpButton as SortedToolBarButton;
                        break;
                    }
                }

                if (button == null)
                {
                    button = new SortedToolBarButton(subCmd);
                    // New buttons are sorted and grouped one OrderMajor higher than the value they
                    // were constructed with.
                    button.OrderMajor++;
                    InsertToolbarButton(button);
                }
                else
                    button.Enabled = subCmd.Enabled;

                //set image index 
                int imageIndex = this.ToolbarImageNames.IndexOf(subCmd.CommandIconName);
                // When the icon cannot be found, AddImageToToolbar returns -1 and that value is
                // assigned as the image index.
                if (imageIndex > -1)
                    button.ImageIndex = imageIndex;
                else
                    button.ImageIndex = this.AddImageToToolbar(subCmd.CommandIconName);
            }
        }

        /// <summary>
        /// The method will 
        ///  clean the toolbar 
        ///  load default buttons
        ///  set the toolbar to its default
        /// </summary>
        public void ResetToolBar()
        {
            // clean toolbar but not dispose images
            this.ToolBarControl.Buttons.Clear();
            // Images and their names are left in place, so icons loaded earlier keep their indices
            // for the buttons reloaded here.
            this.LoadDefaultToolbarButtons();
        }
        #endregion

        /// <summary>
        /// The appearance of a JobDocument View can be changed by calling various operations on the 
        /// ListView (for example, via the Format menu). In order for the overridden appearance to 
        /// persist in future sessions, we need to be able to save the 'changed appearance' and apply 
        /// it whenever this view is instantiated. To ensure that some of these operations are logged, 
        /// we must call this method every time these operations are performed. This is sort of a LPITA, 
        /// but something we need to do in order for some kind of persistence of the application's 
        /// appearance preferences to be available through sessions.
        /// </summary>
        protected void SaveOptions(Type type)
        {
            // Current options are written into the stored setting for this type only when that
            // setting implements IOptionsProperties; otherwise nothing is saved.
            LormeNix.DisplayProperties.PropertiesBase item = LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(type);
            IOptionsProperties option = item as IOptionsProperties;
            if (option != null)
            {
                option.Options = this.options;
                LormeNix.DisplayProperties.ProgramSettings.AddProgramSetting(type, item, true);
            }
        }

        /// <summary>
        /// Method to force the preferences to always look the same. </summary>
        protected bool ApplyOptions(Type type)
        {
            IOptionsProperties option =
                LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(type) as IOptionsProperties;
            // Only settings with at least one saved column are applied. Otherwise options keeps
            // its current value and false is returned.
            if (option != null && option.Options.ColumnsData.Count > 0)
            {
                options = option.Options;
                this.options.ApplySettings(this.listView, true);
                return true;
            }
            return false;
        }
    }
}
