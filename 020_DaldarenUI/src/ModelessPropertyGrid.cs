using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Filters;
using LormeNix.Foundation.Encoding;
using LormeNix.UI.Grids;

using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Favorites;


namespace Daldaren.UI
{
    public partial class ModelessPropertyGrid : PropertyGridSingleList
    {
        #region Private Variables
        private MainFrame mainFrame;
        private RadialPropertiesEditor radialEditor;

        // Toolbar Buttons
        private System.Windows.Forms.ToolStripButton dlgButton;
        private ToolStripButton propManagerButton;
        private ToolStripButton savePropertiesSetButton;

        private Form dialog;
        private bool inputting;
        private bool returnSingleObject;

        static private SortedList<string, string> listOfViewedDisplayProps = new SortedList<string, string>();
        bool resetDisplayDesignedDialog = false;
        #endregion

        #region Non-Client Property Getters/Setters

        internal bool ResetDisplayDesignedDialog
        {
            get { return resetDisplayDesignedDialog; }
            set { resetDisplayDesignedDialog = value; }
        }

        private PropertyGridSingleListStyle nullStyle
        {
            get
            {
                return new PropertyGridSingleListStyle("Properties",
                    new PropertyGridListContainer(), "ListName");
            }
        }

        #endregion // Non-Client Property Getters/Setters

        private bool filterChangedUpdateNeeded = false;
        private int previousSelectedIndex = 0;

        #region Constructor
        public ModelessPropertyGrid(MainFrame parentFrame, PropertyGridSingleListStyle style)
            : base(style)
        {
            stampValues = false;

            mainFrame = parentFrame;
            base.AdvancedButtonInitialState = (!ApplicationFrame.UISettings.AdvancedPropertiesEnabled);
            base.MaintainExpandableGridEntryStates = true;

            grid.PropertyValueChanged += ModelessChangeHandler;
            this.Resize += ResizeHandler;
        }
        #endregion

        #region Customization Functions

        private void RemoveControl(Control ctl)
        {
            if (Controls.Contains(ctl))
            {
                this.Controls.Remove(ctl);
            }
        }

        protected override void InitializeForm()
        {
            base.InitializeForm();

            marginLeft = 0;
            marginRight = 0;
            marginBottom = 0;

            RemoveControl(lblHeader);

            headerExists = false;
            headerOrigin = new System.Drawing.Point(0, 0);
            headerSize = new Size(0, 0);

            String [] iconCollectionNames = new String[]
            {
                "general.dialogBox.ico",
                "AnnotationTool.Filter.ico"
            };
            int[] indices = new int[iconCollectionNames.Length];
            for (int i = 0; i < iconCollectionNames.Length; i++)
            {
                Image icon = ImageArchive.GetImage(iconCollectionNames[i]);
                if (icon != null)
                {
                    indices[i] = imageListToolBar.Images.Count;
                    imageListToolBar.Images.Add(icon);
                }
            }

            dlgButton.ImageIndex = indices[0];
            propManagerButton.Image = Daldaren.Shared.ImageArchiveCustom.GetCommonImage("PropertiesManager.ico");
        }

        internal void ShowRadialPropertiesEditor()
        {
            radialEditor = new RadialPropertiesEditor();
            radialEditor.PropertyValueChanged += PropertiesRadialEditor_PropertyValueChanged;
            radialEditor.DisplayProperties = GetRadialProperties();
            radialEditor.Show(mainFrame.Bounds);
        }
        #endregion

        #region Show Properties Override
        protected override void ShowProperties(IDisplayProperties displayProps)
        {
            DisplayPropertiesBase dp = displayProps as DisplayPropertiesBase;
            if (grid == null || dp == null)
                return;

            SetSelectedGridObject(dp);

            // may still need this, haven't run into the problem since we 
            // sorted out how to use it
            if (dialog != null)
            {
                if (dialog.Visible)
                {
                    // An open dialog bound to a different display-properties type than the new
                    // selection is closed and disposed. A dialog is reopened only when the new
                    // root is the same type as the first merged child and supports a designed
                    // dialog.
                    if (propertyForm.AttachedDisplayProperties.GetType()
                        != dp.GetType())
                    {
                        dialog.Close();
                        dialog.Dispose();
                        dialog = null;
                        DisplayPropertiesBase dpTemp = dp;
                        if (dp is MergedDisplayPropertiesContainer)
                        {
                            dpTemp = (dp as MergedDisplayPropertiesContainer)[0] as DisplayPropertiesBase;
                        }

                        DisplayPropertiesBase rootProps;
                        // The return value of this call is ignored here. Only the root object is
                        // needed, and it is expected to be non-null at this point.
                        GetRootDisplayProperties(out rootProps);
                        if (rootProps.GetType() == dpTemp.GetType()
                            && dpTemp is ISupportDesignedDialog)
                        {
                            DisplayDesignedDialog();
                        }
                    }
                }
            }

            // determine if ProgCustomProps is active for this DP
            bool hasDlgButton = false;
            DisplayPropertiesBase rootProps2;
            GetRootDisplayProperties(out rootProps2);
            if (rootProps2 != null && rootProps2 is ISupportDesignedDialog)
                hasDlgButton = true;

            // update the custom toolbar with needed buttons
            UpdateCustomToolbar(hasDlgButton);

            // BEGIN of leftover remainder of original ShowProperties funcion
            if (dropListPopulated)
            {
                this.SuspendLayout();
                CalculateDynamicCtrlSizes(dp);
                PositionDynamicCtrls(dp);
                SetSize();
                ResetAnchorStyles();
                DialogButtonEnabled();
                this.ResumeLayout(true);
            }
            // END leftover remainder
            ResetToolbar();
        }

        protected override void ResetToolbar()
        {
            base.ResetToolbar();
            UpdateSavePropertiesButton();
        }

        /// <summary>
        /// Performs post controls layout clean up.
        /// </summary>
        protected override void AfterSetSelectedGridObject()
        {
            /* Prevent exceptions two times for this object type */
            /* because we need state to be set apart from creating the grid */
            /*
             * This sure looks like a hack... 
             * Originally modeless wasn't saving modified state, so the function
             * chosen was to see if the first time the object is viewed
             */

            if (grid.PropertySort == PropertySort.Alphabetical)
                return; //less flicker to not do this when not categorized

            DisplayPropertiesBase rootProps;
            GetRootDisplayProperties(out rootProps);
            if (rootProps == null)
                return;
            string objectPropertyName = rootProps.GetType().Name;
            if (listOfViewedDisplayProps.ContainsKey(objectPropertyName))
                return;

            GridItem categoryItemParent = grid.SelectedGridItem;
            if (categoryItemParent == null)
                return;
            // Climbs from the selected item to the root so that all top-level categories are
            // visited.
            while (categoryItemParent.Parent != null)
                categoryItemParent = categoryItemParent.Parent;

            foreach (GridItem category in categoryItemParent.GridItems)
            {
                if (category.GridItemType == GridItemType.Category)
                {
                    string saveExpandState = category.Label.Trim();
                    category.Expanded = !ProgramSettings.ViewProperties.IsCategoryCollapsed(objectPropertyName, saveExpandState);
                }
            }
            // Added only after the loop, so a return above leaves the type eligible to try again
            // on the next selection.
            listOfViewedDisplayProps.Add(objectPropertyName, objectPropertyName);
        }
        #endregion // Show Properties Override

        // takes care of sorting property list
        public override void InitializeComponentControls()
        {
            base.InitializeComponentControls();

            #region toolbar 
            dlgButton = new System.Windows.Forms.ToolStripButton();
            dlgButton.ToolTipText = "Launch Dialog";
            dlgButton.Click += new System.EventHandler(this.toolbarDialogButtonHandler);

            if (SecurityChecker.IsViewerApplication)
            {
                dlgButton.Visible = false;
            }

            propManagerButton = new ToolStripButton();
            propManagerButton.Visible = false;
            propManagerButton.Enabled = false;
            propManagerButton.ToolTipText = Strings.Text(Strings.ID.ManageProperties);
            propManagerButton.Click += new EventHandler(this.propManagerButton_Click);

            toolBarGrid.Items.Insert(0, propManagerButton);

            savePropertiesSetButton = new ToolStripButton();
            savePropertiesSetButton.Enabled = false;
            savePropertiesSetButton.Visible = false;
            savePropertiesSetButton.Click += new EventHandler(this.savePropertiesSetButton_Click);
            toolBarGrid.Items.Add(savePropertiesSetButton);
            #endregion // toolbar
        }

        #region Object Filter Related Methods

        List<DisplayPropertiesBase> masterComboBoxItems;

        /// <summary>
        /// The grid is rebuilt from masterComboBoxItems, the unfiltered snapshot taken in
        /// SelectedObject, so switching filters never narrows an already filtered list. The flag
        /// makes the next SetSelectedGridObject save category state under previousSelectedIndex.
        /// </summary>
        protected override void filterList_SelectedIndexChanged(object sender, EventArgs e)
        {
            filterChangedUpdateNeeded = true;
            PropertyGridListContainer propColl = new PropertyGridListContainer();
            foreach (DisplayPropertiesBase dp in masterComboBoxItems)
            {
                propColl.Add(dp);
            }

            // Index 0 is the "no filter" entry. Choosing it strips any FavoritePropertyFilter from
            // the children of merged containers before the full list is shown again.
            if (displayModifierList.SelectedIndex > 0)
            {
                if (displayModifierList.Items[displayModifierList.SelectedIndex] is FilterDropDownItem)
                {
                    // Filtering is Active
                    SelectedObject(propColl);
                }
            }
            else
            {
                // Turning off filtering
                // Remove the favorite filtering

                foreach (IDisplayProperties dp in propColl)
                {
                    MergedDisplayPropertiesContainer dpMerged = dp as MergedDisplayPropertiesContainer;
                    if (dpMerged != null)
                    {
                        foreach (object childProps in dpMerged.MergedProperties)
                        {
                            if (childProps is DisplayPropertiesBase)
                            {
                                DisplayPropertiesBase childPropsBase = (DisplayPropertiesBase)childProps;
                                FavoritePropertyFilter favoriteFilter = childPropsBase.Filters.OfType<FavoritePropertyFilter>().FirstOrDefault();

                                // Favorites Never really had a clear filter usage encased in the 
                                // Modeless Property Grid
                                if (favoriteFilter != null)
                                {
                                    childPropsBase.Filters.Remove(favoriteFilter);
                                }
                            }
                        }
                    }
                }

                //----- No selected filter show all items -----
                SelectedObject(propColl);

            }

            RefreshGrid();
            // Recorded last, so it still holds the old index while SelectedObject and RefreshGrid
            // run above.
            previousSelectedIndex = displayModifierList.SelectedIndex;
        }

        #endregion // Object Filter Related Methods

        #region Toolbar Related Methods

        private void savePropertiesSetButton_Click(object sender, EventArgs e)
        {
            // The button Tag holds a command id, and -1 means no command. An unset Tag would make
            // this cast throw.
            int NewCommandToSave = (int)savePropertiesSetButton.Tag;
            if (NewCommandToSave != -1)
            {
                mainFrame.DoCommand(NewCommandToSave);
            }
        }

        private void UpdateSavePropertiesButton()
        {
            savePropertiesSetButton.Enabled = (grid != null &&
                grid.SelectedObject is IDisplaySavablePropertiesTemplate);
            savePropertiesSetButton.Visible = (savePropertiesSetButton.Enabled);
        }

        private void propManagerButton_Click(object sender, EventArgs e)
        {
            int i = (int)propManagerButton.Tag;
            if (i != -1)
            {
                // Category state is saved under the current filter before the selection is reset
                // to "no filter" and the properties manager command runs. The filter-change flag
                // is cleared afterwards, because setting SelectedIndex re-enters the filter
                // handler and sets it.
                SaveGridCategoryExpandedState(displayModifierList.SelectedIndex);
                displayModifierList.SelectedIndex = 0;
                mainFrame.DoCommand(i);
                filterChangedUpdateNeeded = false;
            }
        }

        public void EnableFavoriteButton(bool enable)
        {
            propManagerButton.Enabled = enable;
            displayModifierList.Enabled = enable;
        }

        protected override void toolBarButtonCustomHandler(object sender, EventArgs e)
        {
            SortedToolStripButton btn = sender as SortedToolStripButton;
            if (btn != null)
            {
                // Custom toolbar commands run only when a real property row is selected, never the
                // root item.
                if (grid.SelectedGridItem != null
                    && grid.SelectedGridItem.GridItemType != GridItemType.Root)
                {
                    int i = (int)btn.Tag;
                    if (i != -1)
                    {
                        mainFrame.DoCommand(i);
                    }
                }
            }
        }

        protected void toolbarDialogButtonHandler(object sender, System.EventArgs e)
        {
            // if dialog is already running switch focus to it...
            if (dialog == null)
            {
                // The search box is reset before the modal dialog opens, so the grid is not left
                // filtered behind it.
                UpdateSearchForPrompt(true);      // clear search field
                DisplayDesignedDialog(); // move forward with new dialog
            }
            else
            {
                dialog.Focus();
            }
        }

        //we don't appear to want the standard ChangeHandler, we want 
        // certain cases to just do ModelessChangeHandler()
        protected override void toolBarButtonPasteHandler(object sender, EventArgs e)
        {
            base.toolBarButtonPasteHandler(sender, e);
            ModelessChangeHandler();
        }
        #endregion

        #region Change Handler Related Methods
        private void PropertiesRadialEditor_PropertyValueChanged(IDisplayProperties container)
        {
            ModelessChangeHandler();
        }

        /// <summary>
        /// The handler for processing the changes made to
        /// a modeless display properties.
        /// </summary>
        private void ModelessChangeHandler(object s, PropertyValueChangedEventArgs e)
        {
            // Walks up from the changed item to the nearest grid item whose value is an
            // IDisplayProperties, to report its type name. The walk stops after 50 parents so a
            // cyclic or very deep item chain cannot loop forever. The type name stays null if no
            // such parent is found.
            GridItem item = e.ChangedItem;
            string name = item.PropertyDescriptor.DisplayName.Trim();
            string category = item.PropertyDescriptor.Category.Trim();

            IDisplayProperties dpPropertiesContainer = null;
            GridItem parentGridItem = item.Parent;
            int numParentsIterated = 0;
            while (parentGridItem != null && numParentsIterated < 50)
            {
                IDisplayProperties foundPropsContainer = parentGridItem.Value as IDisplayProperties;
                if (foundPropsContainer != null)
                {
                    dpPropertiesContainer = foundPropsContainer;
                    break;
                }
                parentGridItem = parentGridItem.Parent;
                numParentsIterated++;
            }

            string dpPropertiesContainerTypeName = null;
            if (dpPropertiesContainer != null)
            {
                dpPropertiesContainerTypeName = dpPropertiesContainer.DisplayPropertyTypeName;
            }

            // The change is raised to the portal first, then the undoable command is built by the
            // parameterless overload.
            Program.AppPortal.RaisePropertyValueChanged(name, category, dpPropertiesContainerTypeName, item.Value);

            ModelessChangeHandler();
        }

        // version of modeless change handler that was modified
        // to perform format cleanup
        public void ModelessChangeHandler()
        {
            // This flag is what makes SetGridStyle defer its work, so it must be set before
            // ProcessPropertyValueChange. The finally block clears it even when command processing
            // throws, otherwise every later style change would be queued.
            this.InsideModelessChangeHandler = true;
            try
            {
                Type curSelectedObjType = GetSelectedGridObject().GetType();
                PropertyGridStyleBase currentStyle = base.GridStyle;
                DisplayPropertiesBase propList = currentStyle.Properties;
                // Reset all the MergedDisplayPropertiesContainers - Legacy code just tripped us out
                foreach (IDisplayProperties p in propList)
                {
                    MergedDisplayPropertiesContainer container = p as MergedDisplayPropertiesContainer;

                    // Only merged containers of the selected object's type that are not already
                    // ModifiedDirty are marked ModifiedUndirty, so a pending dirty state is never
                    // downgraded. The Length check guards the [0] access on an empty merge.
                    bool validData = (container != null && container.MergedProperties.Length != 0 && container.MergedProperties[0].GetType() == curSelectedObjType
                        && container.PropertyState != DisplayPropertiesState.Modified);

                    if (validData)
                    {
                        container.PropertyState = DisplayPropertiesState.ModifiedUndirty;
                    }
                }

                CommandStep commandStep = new CommandStep();
                commandStep.ModelessGridStyle = currentStyle;

                // When a single non-list object was selected, the command gets a single-object
                // style wrapping Properties[0] in place of the list style that was built around
                // it.
                if (returnSingleObject)
                {
                    // Perform this step regardless to resolve a problem
                    // that is actually with the PropertyGridSingleListStyle
                    // but this suite didn't need to go into LormeNix.UI.Grid.dll
                    // to repair this
                    commandStep.ModelessGridStyle = new PropertyGridSingleObjectStyle(currentStyle.CaptionText,
                        currentStyle.Properties[0] as DisplayPropertiesBase);
                }
                Program.AppPortal.ProcessPropertyValueChange(commandStep,
                    mainFrame.ActiveViewRouter);
            }
            finally
            {
                this.InsideModelessChangeHandler = false;
            }
        }
        #endregion

        #region Designed Dialog Methods
        /// <summary>
        /// Inside the change handler for Mode is it?
        /// </summary>
        private bool InsideModelessChangeHandler { get; set; }
        /// <summary>
        /// The return value is true only when the root came from a single, unmerged selection.
        /// "inputting" controls both the dialog's close button and how the result is committed.
        /// </summary>
        internal void DisplayDesignedDialog()
        {
            DisplayPropertiesBase rootProps = null;
            inputting = GetRootDisplayProperties(out rootProps);
            if (rootProps != null && rootProps is ISupportDesignedDialog)
            {
                ISupportDesignedDialog iDesignedDialogProps = (rootProps as ISupportDesignedDialog);
                if (iDesignedDialogProps.DialogType == null) return;

                // The dialog's internal change events are routed through
                // DesignedDialogChangeHandler while it is open, so merged siblings receive the
                // same edits.
                rootProps.DisplayPropertiesChangedInternal -= DisplayPropertiesChangedInternalHandler;
                rootProps.DisplayPropertiesChangedInternal += DisplayPropertiesChangedInternalHandler;
                mainFrame.SetViewedAsDesignedDialog(rootProps, true);

                Object[] objArray = { rootProps };

                // The dialog type must have a constructor taking the root properties as its single
                // argument. Any type that is not a Form leaves dialog null, and nothing is shown.
                dialog = Activator.CreateInstance(iDesignedDialogProps.DialogType, objArray) as Form;

                #region Set Properties on the Form
                if (dialog != null)
                {
                    dialog.Text = GridStyle.CaptionText;
                    DialogFormBase dialogFormBase = dialog as DialogFormBase;

                    if (dialogFormBase != null)
                    {
                        dialogFormBase.AutoDisplayCheckBoxVisibility = true;
                        dialogFormBase.AutomaticallyDisplayDialog = mainFrame.GetShowDialogFlag(rootProps);

                        if (!inputting)
                            dialogFormBase.UseCloseButton();
                    }

                    Type dialogType = dialog.GetType();

                    // ShowDialog blocks. While it runs, ShowProperties can close and null the
                    // dialog if the selection changes to another type. That is why dialog is
                    // checked again below.
                    DialogResult dr = dialog.ShowDialog(this.mainFrame);
                    rootProps.DisplayPropertiesChangedInternal -= DisplayPropertiesChangedInternalHandler;

                    if (dialog != null)
                    {
                        // The properties are read back from the dialog after it closes, because
                        // the dialog may have swapped in a different instance.
                        rootProps = this.propertyForm.AttachedDisplayProperties;

                        if (dialogFormBase != null && dialogFormBase.OverrideAutoDisplay)
                        {
                            if (dialogFormBase.AutomaticallyDisplayDialog)
                            {
                                mainFrame.RemoveDialogFromHideList(rootProps);
                            }
                            else
                            {
                                mainFrame.AddDialogToHideList(rootProps);
                            }
                        }

                        dialog.Dispose();
                        dialog = null;
                    }
                    else
                    {
                        //assume this is a result of grid re-order state that affects only the grid on the dialog
                        dr = DialogResult.OK;
                    }

                    CommandStep commandStep = new CommandStep();

                    //revert changes while inspecting the Designed Dialog
                    if (dr != DialogResult.OK)
                    {
                        if (inputting)
                            commandStep.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.Yes;
                    }
                    else
                    {
                        if (inputting)
                        {
                            PropertyGridStyleBase tempStyle = new PropertyGridDesignedFormStyle(GridStyle.CaptionText, rootProps, dialogType);
                            commandStep.ModelessGridStyle = tempStyle;
                            commandStep.ModalGridStyle = null;
                        }
                        else
                        {
                            PropertyGridStyleBase tempStyle = null;

                            commandStep.ModalGridStyle = null;
                            if (returnSingleObject)
                            {
                                tempStyle = new PropertyGridSingleObjectStyle(GridStyle.CaptionText, rootProps);
                            }
                            else
                            {
                                tempStyle = base.GridStyle;
                            }
                            commandStep.ModelessGridStyle = tempStyle;

                            if (dialogFormBase == null)
                                DesignedDialogChangeHandler(rootProps, null, null);
                        }

                        if (dr == DialogResult.OK)
                        {
                            commandStep.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.No;
                        }
                    }

                    // The "viewed as designed dialog" marking is always cleared before the command
                    // is processed, whether the dialog was accepted or cancelled.
                    if (dr != DialogResult.OK)
                    {
                        mainFrame.SetViewedAsDesignedDialog(rootProps, false);
                    }
                    else
                    {
                        if (commandStep.ModelessGridStyle != null
                            && commandStep.ModelessGridStyle.Properties != null)
                        {
                            mainFrame.SetViewedAsDesignedDialog(commandStep.ModelessGridStyle.Properties, false);
                        }
                    }
                    Program.AppPortal.ProcessPropertyValueChange(commandStep,
                        mainFrame.ActiveViewRouter);
                }
                #endregion
            }
        }

        private IPropertyForm propertyForm
        {
            get
            {
                return dialog as IPropertyForm;
            }
        }

        public void PropertyValueChangedDesignedDialogHandler(IDisplayProperties container)
        {
            DesignedDialogChangeHandler(container as DisplayPropertiesBase, null, null);
        }

        /// <summary>
        /// Handles the InsideDialog version of DPChanged
        /// </summary>
        /// <param name="container"></param>
        /// <param name="component"></param>
        /// <param name="propDescr"></param>
        private void DisplayPropertiesChangedInternalHandler(DisplayPropertiesBase container, object component, PropertyDescriptor propDescr)
        {
            DesignedDialogChangeHandler(container, component, propDescr);
        }

        /// <summary>
        /// The handler for the processing of changes while the Designed Dialog is opened.
        /// </summary>
        private void DesignedDialogChangeHandler(DisplayPropertiesBase container, object component, PropertyDescriptor propDescr)
        {
            // The properties are marked as viewed in the dialog while the change is processed,
            // then unmarked afterwards.
            mainFrame.SetViewedAsDesignedDialog(base.GridStyle.Properties, true);

            // Get the type of selected object
            Type curSelectedObjType = GetSelectedGridObject().GetType();

            // Reset all the MergedDisplayPropertiesContainers
            foreach (IDisplayProperties p in base.GridStyle.Properties)
            {
                MergedDisplayPropertiesContainer container2 = p as MergedDisplayPropertiesContainer;
                // Only a merge of two or more objects is touched. Element 0 is the edited object,
                // and elements 1 onward receive its value.
                if (container2 != null && container2.MergedProperties.Length > 1
                    && container2.MergedProperties[0].GetType() == curSelectedObjType)
                {
                    // With a single changed property, only that value is copied to each sibling.
                    // Otherwise each sibling takes a full paste through DoPaste.
                    if (component != null && propDescr != null)
                    {
                        // specific property changes are handled like a Favorites change
                        object val = propDescr.GetValue(component);
                        for (int i = 1; i < container2.MergedProperties.Length; i++)
                        {
                            DisplayPropertiesBase pasteProps = container2.MergedProperties[i] as DisplayPropertiesBase;
                            propDescr.SetValue(pasteProps, val);
                        }
                    }
                    else
                    {
                        for (int i = 1; i < container2.MergedProperties.Length; i++)
                        {
                            DisplayPropertiesBase pasteProps = container2.MergedProperties[i] as DisplayPropertiesBase;
                            pasteProps.DoPaste();
                        }
                    }
                    break;
                }
            }
            // allow normal processing of ModelessChangeHandler
            ModelessChangeHandler();

            mainFrame.SetViewedAsDesignedDialog(base.GridStyle.Properties, false);

            base.RefreshGrid();
        }

        /// <summary>
        /// Gets the root display props
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        internal bool GetRootDisplayProperties(out DisplayPropertiesBase props)
        {
            // The function returns true only when the style has a single, unmerged item. With
            // several objects in the combo, the selected index picks the item, and falls back to 0
            // when the index is out of range. A merged container resolves to its first child.
            bool isAll = true;
            DisplayPropertiesBase rootProps = GridStyle.Properties.GetItem(0) as DisplayPropertiesBase;

            if (cbxObjectList.Items.Count > 1 && GridStyle.Properties.Count > 1)
            {
                int idx = 0;
                if (cbxObjectList.SelectedIndex >= 0 && cbxObjectList.SelectedIndex < GridStyle.Properties.Count)
                {
                    idx = cbxObjectList.SelectedIndex;
                }
                rootProps = GridStyle.Properties[idx] as DisplayPropertiesBase;
                isAll = false;
            }
            if (rootProps != null && rootProps is MergedDisplayPropertiesContainer)
            {
                isAll = false;
                rootProps = (rootProps as MergedDisplayPropertiesContainer).MergedProperties[0] as DisplayPropertiesBase;
            }
            props = rootProps;
            return isAll;
        }

        internal void SetRootDisplayProperties(DisplayPropertiesBase copyProps)
        {
            DisplayPropertiesBase rootProps = GridStyle.Properties[0] as DisplayPropertiesBase;

            if (cbxObjectList.Items.Count > 1 && GridStyle.Properties.Count > 1)
            {
                int idx = 0;
                // Unlike the getter, the index is not checked against Properties.Count here. Only
                // a merged root is updated, by replacing its first child.
                if (cbxObjectList.SelectedIndex >= 0)
                {
                    idx = cbxObjectList.SelectedIndex;
                }
                rootProps = GridStyle.Properties[idx] as DisplayPropertiesBase;
            }
            if (rootProps != null && rootProps is MergedDisplayPropertiesContainer)
            {
                (rootProps as MergedDisplayPropertiesContainer)[0] = copyProps;
            }
        }
        #endregion

        #region Drawing / Resizing
        void ResizeHandler(object sender, EventArgs e)
        {
        }
        #endregion

        private void PopulateDropdownListFiltered(PropertyGridListContainer container)
        {
            FilterDropDownItem theFilter = displayModifierList.Items[displayModifierList.SelectedIndex] as FilterDropDownItem;

            if (theFilter != null)
            {
                // The current entity's text is remembered so that the same entry can be reselected
                // after the list is rebuilt. The search runs from the end, and -1 means no match
                // was found.
                FavoriteEntityCollection surrogateCollection = new FavoriteEntityCollection(container, (FavoriteFilterCollection)theFilter.Filter);

                string currentlySelectedEntityText = "";
                if (cbxObjectList.SelectedIndex > -1)
                    currentlySelectedEntityText = cbxObjectList.Items[cbxObjectList.SelectedIndex].ToString();

                cbxObjectList.BeginUpdate();
                cbxObjectList.Items.Clear();
                this.dropListPopulated = false;
                if (surrogateCollection.WrapperCollection.Count > 0)    // There are items to show, so reveal the box
                {
                    foreach (MergedDisplayPropertiesContainer mdpCont in surrogateCollection.WrapperCollection)
                    {
                        cbxObjectList.Items.Add(mdpCont);
                    }
                    if (cbxObjectList.Items.Count <= 1)
                    {
                        // Don't require an object selection if there is only one.
                        cbxObjectList.Enabled = false;
                    }
                    else
                    {
                        cbxObjectList.Enabled = true;
                    }
                    dropListPopulated = true;

                    // This required flag is because we may have 
                    // several entity types in a Modeless dialog
                    // and should continue to refresh until all
                    // entity types are exhausted - clearing the bool
                    PropertiesNotShown = true;
                    base.GridStyle.Properties = (DisplayPropertiesBase)surrogateCollection.DisplaySetting;

                    ShowProperties((IDisplayProperties)surrogateCollection.WrapperCollection[0]);

                    if (cbxObjectList.Items.Count > 1)
                    {
                        int index = cbxObjectList.Items.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (cbxObjectList.Items[index].ToString() == currentlySelectedEntityText)
                                break;
                        }
                        cbxObjectList.SelectedIndex = index;
                    }
                    else
                        cbxObjectList.SelectedIndex = 0;
                }
                else   // There are no Design Entities to show, so close the drop-down box and the toolbar buttons
                {
                    cbxObjectList.Enabled = false;
                    base.GridStyle.Properties = container;
                    ShowProperties(new PropertyGridListContainer());
                }
                cbxObjectList.EndUpdate();
            }
        }

        // This only looked at zero existance of an object in the property grid
        public void SelectedObject(DisplayPropertiesBase obj)
        {
            UpdateSearchForPrompt(true);

            returnSingleObject = false;

            DisplayPropertiesBase rootProps = null;
            bool hasDlgButton = false;
            // A null selection closes any open dialogs, installs an empty "Properties" style and
            // disables the filter list.
            if (obj == null)
            {
                CloseDialog();
                SetSelectedGridObject(null);
                base.Style = nullStyle;

                displayModifierList.Enabled = false;
                PopulateDropList();
                return;
            }

            PropertyGridListContainer container = obj as PropertyGridListContainer;
            bool showListArrow = container != null && container.Count > 0;
            // Only narrows an enabled filter list. Once it has been disabled, it is not re-enabled
            // here.
            if (displayModifierList.Enabled)
            {
                displayModifierList.Enabled = showListArrow && !SecurityChecker.IsViewerApplication;
            }

            displayModifierList.UpdateDropDownItems(GridStyle.DisplayPropertyModifiers);

            if (displayModifierList.Items.Count > 1 && displayModifierList.SelectedIndex > 0 && showListArrow)
            {
                // Filtering is on - run this way to populate all entity types in
                // the dropdown and its respective drop list.  This is how modeless
                // works when it populates.
                masterComboBoxItems = new List<DisplayPropertiesBase>();
                foreach (object item in container)
                {
                    masterComboBoxItems.Add(item as DisplayPropertiesBase);
                }
                PopulateDropdownListFiltered(container);
            }
            else
            {
                // Filtering is off - run this way when no list is present and to
                // populate the dropdown and its respective drop list with all entity types
                //------- Leave this part for now, ex. when change to text tag on a modal dp -------
                if (container == null)
                {
                    // obj is not a PropertyGridListContainer, but rest of code
                    // was written to assume it is a PropertyGridListContainer
                    // so we'll dump the item into that structor and finish this off.
                    container = new PropertyGridListContainer();
                    container.Add(obj);

                    // this is a return under normal return from that Windows
                    // Form stuff, so it'll require us to specialize a differnt
                    // PropertyGridStyle for the object to get us there.
                    returnSingleObject = true;

                    if (obj is ISupportDesignedDialog)
                    {
                        hasDlgButton = true;     // determine if ProgCustomProps is active for this DP
                        rootProps = obj;
                    }
                }
                //-------

                if (container.Count == 0)
                {
                    CloseDialog();
                    SetSelectedGridObject(null);
                }
                GridStyle.Properties = container;
                // Taken from the full selection, so filter switching and clearing the search
                // later start from it.
                UpdateMasterDropDownList();

                PopulateDropList();

                if (returnSingleObject == false)
                {
                    GetRootDisplayProperties(out rootProps);
                    if (rootProps is ISupportDesignedDialog)
                    {
                        hasDlgButton = true;     // determine if ProgCustomProps is active for this DP
                    }
                }

                // We don't want to run this at all for dataDirectPropGrid,
                // as the toolbar always exists for that grid
                // in modeless, I want to dynamically display additional buttons that often go with and object
                if (hasDlgButton && rootProps != null)
                    UpdateDialogProperties(rootProps);

                // update the custom toolbar with needed buttons
                UpdateCustomToolbar(hasDlgButton);
            }

            // update the radial if it's been popped up
            if (radialEditor != null && radialEditor.Visible)
                radialEditor.DisplayProperties = GetRadialProperties();
        }

        private DisplayPropertiesBase GetRadialProperties()
        {
            IDisplayProperties props = base.SelectedGridProperties;

            // toolbar buttons will show up ok while in plan or mixed if the
            // selected DP matches the other active DPs for the active view...
            // otherwise, need selection in plan view to be of same type
            
            FavoriteProperties fp = ((FavoriteSettingContainer)ProgramSettings.GetProgramSetting(typeof(FavoriteSettingContainer))).EntityFavorites.QuickProperties;
            if (fp != null)
            {
                PropertyGridListContainer displayedEntities = new PropertyGridListContainer();
                displayedEntities.Add(props);
                FavoriteEntityCollection surrogateCollection = new FavoriteEntityCollection(displayedEntities, fp.FavoriteFilterDictionary);
                if (surrogateCollection.WrapperCollection.Any())
                {
                    props = surrogateCollection.WrapperCollection[0];
                }
            }
            return (DisplayPropertiesBase)props;
        }

        private void UpdateDialogProperties(DisplayPropertiesBase props)
        {
            if (props != null && dialog != null && dialog.Visible == true)
            {
                // Update the highlighting of the Dialog properties
                mainFrame.SetViewedAsDesignedDialog(props, true);
                propertyForm.AttachedDisplayProperties = props;

                // Don't add to multiple eventhandlers
                if (props.DisplayPropertiesChangedInternalHandler == null)
                    props.DisplayPropertiesChangedInternalHandler += DisplayPropertiesChangedInternalHandler;
            }
        }

        private void CloseDialog()
        {
            if (dialog != null)
                dialog.Close();

            if (radialEditor != null)
                radialEditor.Close();
        }

        private void ShowDialogButton(bool show)
        {
            if (show)
            {
                if (!toolBarGrid.Items.Contains(dlgButton))
                {
                    ToolStripItem item = dlgButton;
                    // Inserted at position 1, after the properties manager button that was put at
                    // index 0.
                    toolBarGrid.Items.Insert(1, item);
                }
                DialogButtonEnabled();
            }
            else
            {
                if (toolBarGrid.Items.Contains(dlgButton))
                {
                    toolBarGrid.Items.Remove(dlgButton);
                }
            }
        }

        // This adds the ability to have buttons on the custom toolbar when they serve a purpose
        // at the moment, we only have custom dialog button on that toolbar

        /// <summary>
        /// Disables / Enables the dialog button based on whether it can
        /// find the dialog and its props.
        /// </summary>
        private void DialogButtonEnabled()
        {
            DisplayPropertiesBase rootProps = null;
            GetRootDisplayProperties(out rootProps);

            ISupportDesignedDialog dialogSeeker = rootProps as ISupportDesignedDialog;
            dlgButton.Enabled = (dialogSeeker != null && dialogSeeker.DialogType != null);
        }
        
        /// <summary>
        /// Updates the toolbar with its associated buttons (based on 
        /// which ones the properties indicate are valid).
        /// </summary>
        /// <param name="hasDialogButton"></param>
        private void UpdateCustomToolbar(bool hasDialogButton)
        {
            ShowDialogButton(hasDialogButton);

            // we want to prompt showing of toolbar so that custom toolbar will show 
            // if necessary even if it doesn't meet minimum needed for normal button catagories  
            showToolbar = MinimumPropertyCountToShowToolbar; 
            if (toolBarGrid.Visible != (showToolbar || hasDialogButton))
            {
                toolBarGrid.Visible = (showToolbar || hasDialogButton);

                // Size control adjustments to account for showing Custom Toolbar...
                LayoutFormWithoutRepopulating();
            }
        }

        // Since DrawingInterface displays a toolbar (always) the modeless is first 
        // in line to always display a custom toolbar
        // New for Interface project... New Function to support additional width layout
        // for single threaded customized UIs to match property grid to the UI but
        // showed an issue where the properties are repopulated after each click.

        /// <summary>
        /// Layouts the property grid form W/O repopulating 
        /// the drop down list of entity types.
        /// </summary>
        private void LayoutFormWithoutRepopulating()
        {
            // but we do want to redo ctl sizes and layout of remaining ctls
            if (rootListContainer != null)
            {
                this.SuspendLayout();
                CalculateCtrlSizes(rootListContainer, false);
                PositionCtrls(rootListContainer, false);
                SetSize();
                ResetAnchorStyles();
                this.ResumeLayout(true);
            }
        }

        // public getter overload
        public override Size MinimumSize
        {
            get
            {
                // An empty minimum size lets the panel shrink to any size within its host.
                return System.Drawing.Size.Empty;
            }
            set
            {
            }
        }

        #region Setter Related Methods
        /// <summary>
        /// Overridden to control the Setting of the grid style. The Header also needs to be set to single item.
        /// Once the correct header/grid style is set the SelectedObject method is called
        /// </summary>
        /// <param name="pgStylBase"></param>
        public sealed override void SetGridStyle(PropertyGridStyleBase pgStylBase)
        {
            // While the change handler runs, applying a new style is posted to the main frame's
            // message queue instead of run inline. The model's command processing can call back
            // into SetGridStyle, and repopulating the grid in the middle of ModelessChangeHandler
            // would replace the style and containers it is still reading.
            if (this.InsideModelessChangeHandler)
            {
                Action a = () =>
                    {
                        SetGridStyle_Internal(pgStylBase);
                    };
                // Offload the call to the next Idle message.  Execution will hang
                // in there until the property grid's thread is free to do it...
                // Fixes Defect 14994
                mainFrame.BeginInvoke(a);
            }
            else
            {
                SetGridStyle_Internal(pgStylBase);
            }
        }

        private void SetGridStyle_Internal(PropertyGridStyleBase pgStylBase)
        {
            // Set the correct Header for this type of grid
            PropertyGridSingleListHeaderStyle style = PropertyGridSingleListHeaderStyle.None;
            if (pgStylBase is PropertyGridSingleListStyle)
            {
                style = PropertyGridSingleListHeaderStyle.Info | PropertyGridSingleListHeaderStyle.Warning | PropertyGridSingleListHeaderStyle.Error;
                ((PropertyGridSingleListStyle)pgStylBase).HeaderStyle = style;
            }

            // Only a non-empty style replaces the base style. An empty one only updates the header
            // flags before SelectedObject clears the grid.
            if (pgStylBase.Properties != null && pgStylBase.Properties.Count > 0)
            {
                base.SetGridStyle(pgStylBase);
            }
            else if (style != PropertyGridSingleListHeaderStyle.None)
            {
                this.GridStyle.HeaderStyle = style;
            }

            // Setting the selected object will handle the actual grid style
            SelectedObject(pgStylBase.Properties);

            if (pgStylBase is PropertyGridSingleListStyle && !string.IsNullOrWhiteSpace(((PropertyGridSingleListStyle)pgStylBase).PreferredSelectionProperty))
                SetFocus(((PropertyGridSingleListStyle)pgStylBase).PreferredSelectionProperty);
        }

        /// <summary>
        /// Overridden to allow keeping track of which if any categories are expanded.
        /// </summary>
        /// <param name="obj"></param>
        public override void SetSelectedGridObject(IDisplayProperties obj)
        {
            //If we are returning from a filtering operation don't update
            //the master grid as the grid style is the master grid.
            //Instead set it to the saved value.
            int index = displayModifierList.SelectedIndex;
            // After a filter change the grid still shows the previous filter's categories, so
            // their expanded state is saved under the previous index, not the new one. The flag is
            // consumed so this happens once per filter change.
            if (filterChangedUpdateNeeded)
            {
                index = previousSelectedIndex;
                filterChangedUpdateNeeded = false;
            }

            // The expanded state must be saved before the base call replaces the grid items, and
            // restored after it.
            SaveGridCategoryExpandedState(index);

            string searchText = string.Empty;
            // The search text is passed on only when the box holds real input. The prompt string
            // shown in the prompt colour counts as empty, while the same text typed in another
            // colour still counts as a search.
            if (toolBarSearchText.Text != SearchPromptString || toolBarSearchText.ForeColor != base.SearchPromptColor)
                searchText = toolBarSearchText.Text;

            base.SetSelectedGridObject(obj, searchText);

            RestoreGridCategoryExpandedState();
        }

        /// <summary>
        /// Order matters here. Each filter's category state is gathered after the caller has
        /// updated it, and only then is the callback handed the whole list. Index 0 is the "no
        /// filter" entry and is skipped.
        /// </summary>
        private void SavePropertyGridFilterList()
        {
            //If we change the filter we must first save the new filter state and then go back
            //and set the filter indexes of all the entities in the dropdown list to 0
            //otherwise they won't be found when we try to restore_category state below
            //in SelectObject.
            //In otherwords the order of operations in this method are important.
            List<IDisplayPropertyModifierSetting> settingsList = new List<IDisplayPropertyModifierSetting>();

            for (int i = 1; i < displayModifierList.Items.Count; i++)
            {
                FilterDropDownItem filterDropDownItem = displayModifierList.Items[i] as FilterDropDownItem;
                if (filterDropDownItem != null)
                {
                    settingsList.Add(filterDropDownItem.ContainedProps);
                }
            }

            if (GridStyle.PropertyModifierChangedCallback != null)
                GridStyle.PropertyModifierChangedCallback(settingsList);
        }

        /// <summary>
        /// Keeps track of which categories are expanded.
        /// </summary>
        /// <param name="index"></param>
        private void SaveGridCategoryExpandedState(int index)
        {
            // Index 0 means no filter is active, and there is nothing to save for it. The upper
            // bound protects against a stale previousSelectedIndex after the drop-down items were
            // rebuilt.
            if (index > 0 && index < displayModifierList.Items.Count)
            {
                DisplayPropertiesBase displayPropertiesCollection = ((PropertyGridControl)grid).SelectedObject as DisplayPropertiesBase;
                FilterDropDownItem filterDropDownItem = displayModifierList.Items[index] as FilterDropDownItem;

                if (filterDropDownItem != null && filterDropDownItem.Filter != null && displayPropertiesCollection != null)
                {
                    GridItemCollection gridItemCollection = GetCurrentGridItemCollection();

                    if (gridItemCollection != null)
                    {
                        for (int i = 0; i < gridItemCollection.Count; i++)
                        {
                            if (gridItemCollection[i].GridItemType == GridItemType.Category)
                            {
                                // Category labels are trimmed so that padding added for sort order
                                // does not split one category into several saved keys.
                                filterDropDownItem.Filter.UpdateCategoryList(displayPropertiesCollection, gridItemCollection[i].Label.Trim(), gridItemCollection[i].Expanded);


                            }
                        }
                    }
                    SavePropertyGridFilterList();
                }
            }
        }

        /// <summary>
        /// Expands categories that the user had expanded previously.
        /// </summary>
        private void RestoreGridCategoryExpandedState()
        {
            // Restore saved filtered group expanded state
            if (displayModifierList.SelectedIndex > 0)
            {
                // Update the GridData in the filter object
                DisplayPropertiesBase displayPropertiesCollection = ((PropertyGridControl)grid).SelectedObject as DisplayPropertiesBase;
                // Restore uses the currently selected filter, unlike save, which may use the
                // previous one.
                FilterDropDownItem filterDropDownItem = displayModifierList.Items[displayModifierList.SelectedIndex] as FilterDropDownItem;
                if (filterDropDownItem != null && filterDropDownItem.Filter != null && displayPropertiesCollection != null)
                {
                    GridItemCollection gridItemCollection = GetCurrentGridItemCollection();
                    if (gridItemCollection != null)
                    {
                        for (int i = 0; i < gridItemCollection.Count; i++)
                        {
                            if (gridItemCollection[i].GridItemType == GridItemType.Category)
                            {
                                gridItemCollection[i].Expanded = filterDropDownItem.Filter.IsCategoryExpanded(displayPropertiesCollection, gridItemCollection[i].Label.Trim());
                            }
                        }
                    }
                }
            }
        }

        private void UpdateMasterDropDownList()
        {
            if (masterComboBoxItems == null)
            {
                masterComboBoxItems = new List<DisplayPropertiesBase>();
            }
            else
            {
                masterComboBoxItems.Clear();
            }
            for (int i = 0; i < GridStyle.Properties.Count; i++)
            {
                masterComboBoxItems.Add(GridStyle.Properties[i] as DisplayPropertiesBase);
            }
        }
        #endregion

        #region Complex Search Methods
        protected override void PropertyGridSearchTextChanged(string text)
        {
            base.PropertyGridSearchTextChanged(text);

            //if search text is empty then repopulate grid with 
            //original items in grid
            if (text.Length <= 0)
            {
                // We are removed filtering so list all the items in the grid
                if (this.displayModifierList.SelectedIndex < 1)
                {
                    PropertyGridListContainer propColl = new PropertyGridListContainer();
                    foreach (DisplayPropertiesBase dp in masterComboBoxItems)
                    {
                        propColl.Add(dp);
                    }

                    //apply original grid items
                    base.PopulateDropList(propColl, false);

                    //don't wait for anymore updates
                    Parent.UseWaitCursor = false;
                    base.OnSearchEnded();
                }
                else
                {
                    PropertyGridListContainer propColl = new PropertyGridListContainer();
                    foreach (DisplayPropertiesBase dp in masterComboBoxItems)
                    {
                        propColl.Add(dp);
                    }

                    PopulateDropdownListFiltered(propColl);
                }

            }
        }
        #endregion


        #region Window Events
        protected override void SearchThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Tuple<string, List<DisplayPropertiesBase>> result = e.Result as Tuple<string, List<DisplayPropertiesBase>>;

            if (result != null && result.Item2 != null && !e.Cancelled && Parent != null)
            {
                // The result is applied only if the box still holds the text it was searched for.
                // Otherwise it is stale, and a new search for the current text starts once this
                // worker reference is cleared.
                if (result.Item1 == toolBarSearchText.Text)
                {
                    //apply filtered node to grid
                    PropertyGridListContainer propColl = new PropertyGridListContainer();
                    foreach (DisplayPropertiesBase dp in result.Item2)
                    {
                        propColl.Add(dp);
                    }

                    base.PopulateDropList(propColl, false);

                    //don't wait for anymore updates
                    Parent.UseWaitCursor = false;

                    //tell the grid we are no longer searching
                    base.OnSearchEnded();
                }
            }

            //remove the reference to this thread so we can rebuild this thread again later
            this.SearchThread = null;

            //run search again if text has changed...
            if (result != null && Parent != null && result.Item1 != toolBarSearchText.Text)
            {
                PropertyGridSearchTextChanged(toolBarSearchText.Text);
            }
        }

        protected override void SearchThread_DoSearch(object objToRunOn, System.ComponentModel.DoWorkEventArgs args)
        {
            System.ComponentModel.BackgroundWorker thread = this.SearchThread;
            PropertyGridControl.PropertyFilteringOptions options = (PropertyGridControl.PropertyFilteringOptions)args.Argument;

            string filterText = options.FilterText;
            List<DisplayPropertiesBase> filteredList = new List<DisplayPropertiesBase>();

            //cancel operation if not necessary
            if (!thread.CancellationPending)
            {
                PropertyGridListContainer container = new PropertyGridListContainer();
                // Copies the combo items on the UI thread. The tree is walked depth-first,
                // cancellation is checked at each node, and a merged container's children are not
                // visited.
                this.Invoke(new Action(() =>
                {
                    foreach (object obj in cbxObjectList.Items)
                    {
                        DisplayPropertiesBase dp = obj as DisplayPropertiesBase;
                        if (dp != null)
                        {
                            container.Add(dp);
                        }
                    }
                }));
                this.FilterTreeNodesAsync(filteredList, container, options, thread);

            }

            if (thread.CancellationPending)
            {
                // A cancelled search returns a null list, and the completion handler then treats
                // it as no result.
                args.Result = new Tuple<string, List<DisplayPropertiesBase>>(filterText, null);
            }
            else
            {
                args.Result = new Tuple<string, List<DisplayPropertiesBase>>(filterText, filteredList);
            }

            return;
        }


        private void FilterTreeNodesAsync(List<DisplayPropertiesBase> filteredList, DisplayPropertiesBase propertiesNode, PropertyGridControl.PropertyFilteringOptions filterOptions, System.ComponentModel.BackgroundWorker curThread)
        {
            //cancel operation if not necessary
            if (curThread.CancellationPending)
            {
                return;
            }

            //check if this node belongs in the filtered list
            if (PropertyGridControl.ContainsProperties(propertiesNode, filterOptions))
            {
                filteredList.Add(propertiesNode);
            }

            //check any children that match great
            if (propertiesNode.Count > 0 && !(propertiesNode is IMergedPropertiesDisplay))
            {
                foreach (DisplayPropertiesBase childNode in propertiesNode)
                {
                    this.FilterTreeNodesAsync(filteredList, childNode, filterOptions, curThread);
                }
            }
        }
        #endregion
    }
}
