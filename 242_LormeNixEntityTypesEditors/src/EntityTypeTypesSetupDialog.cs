using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using LormeNix.EntityTypes.UI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LormeNix.EntityTypes.Editors
{
    /// <summary>
    /// A form to facilitate the setup of the allowable Types for a given Usage Category for a specified Entity Type. This dialog
    /// will modify the actual data of the Entity Type objects that have been added to this object.
    /// </summary>
    public partial class EntityTypeTypesSetupDialog : EntityTypeSetupDialogBase, IEntityTypeTypesSetupView
    {
        #region Member variables

        /// <summary>
        /// A flag to indicate whether to respond to calls to types-related event handlers.
        /// </summary>
        private bool _ignoreTypeChanges = false;

        /// <summary>
        /// A flag to indicate whether to respond to calls to usage-related event handlers.
        /// </summary>
        private bool _ignoreUsageCatChanges = false;

        /// <summary>
        /// A flag to indicate whether to respond to calls to image-related event handlers.
        /// </summary>
        private bool _ignoreImageTypeChanges = false;

        /// <summary>
        /// A flag to indicate whether to respond to calls to property-related event handlers.
        /// </summary>
        private bool _ignorePropertyStateChanges = false;

        /// <summary>
        /// Tracks whether the latest in-place edit of the `Name` property of an entity type
        /// was determined to be valid.
        /// </summary>
        private bool _editedNameIsValid = false;

        /// <summary>
        /// Temporarily holds the in-place edits of the `Name` property of an entity type. Once
        /// the editor is hidden, a valid name is passed on to the Presenter and this is cleared.
        /// </summary>
        private string _editedName = string.Empty;

        /// <summary>
        /// Indicates whether this instance is currently handling a call to respond to the `Apply`
        /// button being clicked.
        /// </summary>
        private bool _handlingApplyButtonClick = false;

        /// <summary>
        /// The number of Usage Categories that this dialog has been told about.
        /// </summary>
        private int _numUsageCategories;

        /// <summary>
        /// Cached representation of the visible name of the Usage Category associated with the
        /// tab indicated by the list-index.
        /// </summary>
        private List<string> _usageCatNames;

        /// <summary>
        /// Cached representation of the names of the properties from the sample entity indicated
        /// by the list-index that can be assigned Properties that are applicable for the Usage
        /// Category indicated by the list-index.
        /// </summary>
        private List<List<string>> _usageCatProperties;

        /// <summary>
        /// Cached representation of the Types available for the Entity Types associated with
        /// the Usage Category indicated by the list-index.
        /// </summary>
        private List<List<string>> _usageCatTypes;

        /// <summary>
        /// Cached representation of the groups shich are used to organize the Type Properties
        /// for the Entity Type being viewed at the time.
        /// </summary>
        private Dictionary<string, List<string>> _propertyGroups;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an instance of this type.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Form()"/>
        public EntityTypeTypesSetupDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Retrieves the CreateParams property.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds WS_EX_APPWINDOW to the window's extended style. This gives the dialog a
                // taskbar button when shown, even though the designer sets ShowInTaskbar to false.
                cp.ExStyle |= 0x40000; // WS_EX_APPWINDOW
                return cp;
            }
        }

        #endregion

        #region Dialog Event Handlers

        private void EntityTypeTypesSetupDialog_Load(object sender, EventArgs e)
        {
            // Property tooltips stay off until the "Show Tooltips for Properties" option is
            // checked.
            _propertyToolTipController.Active = false;
            _propertyToolTipController.CloseOnClick = DefaultBoolean.True;
            // 300000 ms keeps a property tooltip up for five minutes, long enough to read long
            // descriptions.
            _propertyToolTipController.AutoPopDelay = 300000;
            _editorSettingsSetupButton.ToolTip = Resources.ETTypesSetup_SettingsButton_Tooltip;
        }
        #endregion

        #region NewTypeButton Event Handlers

        private void NewTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnNewTypeCommand();
        }
        #endregion

        #region CopyTypeButton Event Handlers

        private void CopyTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnCopyTypeCommand();
        }
        #endregion

        #region RenameTypeButton Event Handlers

        private void RenameTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnRenameTypeCommand();
        }

        #endregion

        #region DeleteTypeButton Event Handlers

        private void DeleteTypeButton_Click(object sender, EventArgs e)
        {
            // Delete and Cancel pass extra arguments to the shared guard, unlike the other
            // commands.
            if (ShouldNextCommandBePrevented(_typeNamesGridView, null, true))
            {
                return;
            }

            Presenter.OnDeleteTypeCommand();
        }

        #endregion

        #region MoveTypeUpButton Event Handlers

        private void MoveTypeUpButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnMoveTypeUpCommand();
        }

        #endregion

        #region MoveTypeDownButton Event Handlers

        private void MoveTypeDownButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnMoveTypeDownCommand();
        }

        #endregion

        #region MakeDefaultTypeButton Event Handlers

        private void MakeDefaultTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnSetTypeAsDefaultCommand();
        }

        #endregion

        #region MembersSetupButton Event Handlers

        private void MembersSetupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnEditMemberTypesCommand();
        }
        #endregion

        #region GroupsSetupButton Event Handlers

        private void GroupsSetupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnEditEntityTypeGroupsCommand();
        }
        #endregion

        #region EditorSettingsSetupButton Event Handlers

        private void EditorSettingsSetupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnEditEditorSettingsCommand();
        }
        #endregion

        #region ApplyButton Event Handlers

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            // While this flag is set, Finish returns early so Apply saves without closing the
            // dialog. OK calls the same save command with the flag clear, so that path closes.
            _handlingApplyButtonClick = true;
            Presenter.OnSaveCommand();
            _handlingApplyButtonClick = false;
        }

        #endregion

        #region OKButton EventHandlers

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.OnSaveCommand();
        }
        #endregion

        #region CancelButton Event Handlers

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView, null, true))
            {
                return;
            }

            Presenter.OnCancelCommand();
        }

        #endregion

        #region TypeNamesGridView Event Handlers

        private void TypeNamesGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Row changes are forwarded only when they come from the user and no pending command
            // is blocked.
            if (_ignoreTypeChanges || ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.AfterChangingType();
        }

        private void TypeNamesGridView_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyDownMessage(_typeNamesGridView, e);
        }

        private void TypeNamesGridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                // The row index is used straight against the current category's cached types. The
                // grid's DataSource is that same list, so the two stay aligned.
                string name = _usageCatTypes[UsageCategoryIndex][e.ListSourceRowIndex];
                // The default-type suffix is added only for display. The cached name never carries
                // it, so ShownEditor and HiddenEditor strip it before the user sees or commits the
                // name.
                if (Presenter.IsTypeNameTheDefaultType(name))
                {
                    // Mark this name as being the default Type for this Usage Category
                    name = name + Resources.ETTypesSetup_DefaultTypeIndicator;
                }
                // While an in-place edit is pending, the edited text is returned instead of the
                // cached name. It is cleared in HiddenEditor.
                e.Value = string.IsNullOrWhiteSpace(_editedName) ? name : _editedName;
            }
            else if (e.IsSetData)
            {
                _editedName = (string)e.Value;
            }
        }

        private void TypeNamesGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // An edit already marked invalid by the grid keeps that state. A null value is
            // rejected without consulting the Presenter.
            if (e.Valid)
            {
                string name = e.Value as string;
                if (name == null)
                {
                    e.Valid = false;
                }
                else
                {
                    // Validate the name
                    e.Valid = Presenter.IsTypeNameValid(name);
                    if (!e.Valid)
                    {
                        // Indicate that the name is invalid
                        e.ErrorText = Presenter.InvalidTypeNameReason();
                    }
                }
            }
            _editedNameIsValid = e.Valid;
        }
        
        private void TypeNamesGridView_HiddenEditor(object sender, EventArgs e)
        {
            GridView currentView = sender as GridView;
            // The name column is editable only for the span of a rename started by
            // EditEntityTypeName. It is locked again whether or not the edit was accepted.
            _typeNamesGridView.FocusedColumn.OptionsColumn.AllowEdit = false;

            // Only a name that passed ValidatingEditor is forwarded. Both fields are reset
            // afterwards so the next edit starts clean.
            if (_editedNameIsValid)
            {
                object value = currentView.FocusedValue;
                if (value is string name)
                {
                    // If the suffix were left on, the Presenter would receive the decorated
                    // display text as the new type name.
                    if (name.EndsWith(Resources.ETTypesSetup_DefaultTypeIndicator))
                    {
                        // Trim off the given suffix before giving the updated type name to the Presenter
                        name = name.Remove(name.LastIndexOf(Resources.ETTypesSetup_DefaultTypeIndicator));
                    }
                    Presenter.AfterChangingTypeName(name);
                }
            }

            _editedNameIsValid = false;
            _editedName = string.Empty;
        }

        private void TypeNamesGridView_ShownEditor(object sender, EventArgs e)
        {
            if (_typeNamesGridView.IsEditing)
            {
                TextEdit nameEditor = (TextEdit)_typeNamesGridView.ActiveEditor;
                string currentName = nameEditor.Text;
                if (currentName != null && currentName.EndsWith(Resources.ETTypesSetup_DefaultTypeIndicator))
                {
                    // The suffix is removed from the editor text so the user edits only the bare
                    // name.
                    nameEditor.Text = currentName.Remove(currentName.LastIndexOf(Resources.ETTypesSetup_DefaultTypeIndicator));
                    nameEditor.SelectAll();
                }
            }
        }
        #endregion

        #region UsageCatTabs Event Handlers

        private void UsageCatTabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (_ignoreUsageCatChanges || ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.AfterChangingUsageCategory();
        }

        #endregion

        #region TypeImageControl Event Handlers

        private void ImageComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreImageTypeChanges || ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            Presenter.AfterChangingTypeImage();
        }

        #endregion

        #region Property Controls Event Handlers

        private void PropertyCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (_ignorePropertyStateChanges || ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            CheckEdit checkbox = sender as CheckEdit;
            if (checkbox != null)
            {
                // The caption is the property name itself, so the Presenter receives the name and
                // not a display label.
                Presenter.AfterChangingPropertyValue(checkbox.Properties.Caption);
            }
        }
        
        #endregion

        #region FormClosing Event Handlers

        private void EntityTypeTypesSetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            CheckIfFormCanClose(e);
        }

        #endregion

        #region ShowPropertyToolTipsOption Event Handlers

        private void ShowPropertyToolTipsOption_CheckedChanged(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_typeNamesGridView))
            {
                return;
            }

            // Toggling the controller enables or disables the tooltips on every property checkbox
            // at once, since they all share it.
            _propertyToolTipController.Active = _showPropertyToolTipsOption.Checked;
        }
        #endregion


        #region IEntityTypeTypesSetupView Methods

        /// <summary>
        /// Gets and sets the Presenter associated with this View.
        /// </summary>
        public IEntityTypeTypesSetupPresenter Presenter
        {
            private get
            {
                // The Presenter is stored in the base class as BasePresenter and cast back on each
                // read. Assigning a presenter of another type would make this cast throw.
                return (IEntityTypeTypesSetupPresenter)BasePresenter;
            }
            set
            {
                BasePresenter = value;
            }
        }

        /// <summary>
        ///  Gets and sets the number of Usage Categories that will be offered in this dialog.
        /// </summary>
        public int NumberOfUsageCategories
        {
            set
            {
                // The caches and tabs are rebuilt only when the count actually changes. Setting
                // the same count again keeps the existing names, properties, types and tabs. A
                // second population pass would then be ignored by the count-equals-index checks.
                if (_numUsageCategories != value)
                {
                    _numUsageCategories = value;
                    _usageCatNames = new List<string>(_numUsageCategories);
                    _usageCatProperties = new List<List<string>>(_numUsageCategories);
                    _usageCatTypes = new List<List<string>>(_numUsageCategories);
                    _propertyGroups = new Dictionary<string, List<string>>();
                    _usageCatImageList.Images.Clear();
                    _usageCatTabs.TabPages.Clear();
                }
            }
        }

        /// <summary>
        /// Sets the name and the image representation of entities of the given Usage Category.
        /// </summary>
        /// <param name="usageCat">The list-wise index of the Usage Category to change.</param>
        /// <param name="name">The new name given to the Usage Category.</param>
        /// <param name="imageStream">The new image to associate with Usage Category.</param>
        public void SetUsageCategoryInfo(int usageCat, string name, MemoryStream imageStream)
        {
            if (usageCat < 0 || usageCat >= _numUsageCategories)
            {
                return;
            }

            // A category is cached only when its index equals the number already cached.
            // Categories must therefore be supplied in ascending order from 0. A repeated call for
            // an index already cached is ignored, and so is a call that skips ahead.
            if (_usageCatNames.Count == usageCat)
            {
                // Cache the usage category name for error messages
                _usageCatNames.Add(name);

                // For legacy reasons, every Usage Category is assigned a specific image in the image-list
                Image categoryImage = Image.FromStream(imageStream);
                _usageCatImageList.Images.Add(categoryImage);

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(Resources.ETTypesSetup_UsageCategoryTabDescription, name);

                XtraTabPage usageCategoryTab = new XtraTabPage
                {
                    Name = "usageCatPage" + usageCat.ToString(),
                    Dock = DockStyle.Fill,
                    ImageIndex = usageCat,
                    Text = sb.ToString()
                };

                _usageCatTabs.TabPages.Add(usageCategoryTab);
            }
        }

        /// <summary>
        /// Sets the list of properties that should be offered for editing for the Entity Types
        /// indicated to have the given Usage Category.
        /// </summary>
        /// <param name="usageCat">The list-wise index pointing to the Usage Category to modify.</param>
        /// <param name="properties">The names of the properties that can be assigned on entites
        /// of the given Usage Category.</param>
        public void SetPropertiesForUsageCategory(int usageCat, List<string> properties)
        {
            if (usageCat < 0 || usageCat >= _numUsageCategories)
            {
                return;
            }

            // The same rule as SetUsageCategoryInfo applies here: the index must equal the count,
            // so properties are accepted in order and only once per category.
            if (_usageCatProperties.Count == usageCat)
            {
                // Cache the names of the properties that are appropriate for this Usage Category
                _usageCatProperties.Add(properties);
            }
        }

        /// <summary>
        /// Prepares for the assignment of Properties that should be able to organise other
        /// Properties into logical groups in preparation for visual display.
        /// </summary>
        public List<string> PropertyGroupNames
        {
            set
            {
                if (_propertyGroups == null)
                {
                    _propertyGroups = new Dictionary<string, List<string>>();
                }
                _propertyGroups.Clear();
                foreach (string groupName in value)
                {
                    // Groups start with a null list. A group that never receives a property stays
                    // null and is skipped when the property controls are built.
                    _propertyGroups[groupName] = null;
                }
            }
        }

        /// <summary>
        /// Assigns the given property to the given property group so that they can appear
        /// proximate to each other when being viewed.
        /// </summary>
        /// <param name="property">The name of the property to assign to the group.</param>
        /// <param name="propertyGroup">The name of the group to assign to the property.</param>
        public void AssignPropertyToPropertyGroup(string property, string propertyGroup)
        {
            List<string> propertiesInGroup;
            // A group name not announced through PropertyGroupNames is created on demand here
            // rather than rejected.
            if (!_propertyGroups.TryGetValue(propertyGroup, out propertiesInGroup) || propertiesInGroup == null)
            {
                propertiesInGroup = new List<string>();
            }

            // Duplicate assignments are ignored, so each property appears at most once per group.
            if (!propertiesInGroup.Contains(property))
            {
                propertiesInGroup.Add(property);
            }

            _propertyGroups[propertyGroup] = propertiesInGroup;
        }

        /// <summary>
        /// Sets the list of Entity Types that can be used to define entities of the given
        /// Usage Category.
        /// </summary>
        /// <param name="usageCat">The list-wise index pointing to the Usage Category to
        /// modify.</param>
        /// <param name="types">The available Types for entities of the given
        /// Usage Category.</param>
        public void SetEntityTypesForUsageCategory(int usageCat, List<string> types)
        {
            if (usageCat < 0 || usageCat >= _numUsageCategories)
            {
                return;
            }

            // The same rule applies to types. This list object becomes the grid's DataSource, so
            // inserts, renames, deletes and swaps below edit it in place.
            if (_usageCatTypes.Count == usageCat)
            {
                // Cache the types that can be associated with this Usage Category
                _usageCatTypes.Add(types);
            }
        }

        /// <summary>
        /// Retrieves the Usage Category index for which the wizard is currently editing
        /// entity types.
        /// </summary>
        public int UsageCategoryIndex
        {
            get
            {
                return _usageCatTabs.SelectedTabPageIndex;
            }
        }

        /// <summary>
        /// Gets and sets the currently selected index into the Entity Type Names list box.
        /// </summary>
        public int EntityTypeIndex
        {
            get
            {
                return _typeNamesGridView.FocusedRowHandle;
            }
            set
            {
                // Indexing into the Types newly-assigned to the current Usage Category presumes
                // that the control that displays the Types has already been refreshed.
                if (value >= -1 && value < _usageCatTypes[UsageCategoryIndex].Count)
                {
                    // Moving focus programmatically would otherwise raise FocusedRowChanged and
                    // call back into the Presenter.
                    _ignoreTypeChanges = true;
                    if (value != -1)
                    {
                        _typeNamesGridView.FocusedRowHandle = value;
                    }
                    _ignoreTypeChanges = false;

                    UpdateTypeDefinitionTitle(value);
                }
            }
        }

        /// <summary>
        /// Updates the text of the Title of the Type Definition Control to reflect the name of
        /// the Type at the currently selected index. If the index does not reference a valid
        /// Type, then the title is removed. Presumes that the given index is in range of the
        /// types present in the Types collection for the current Usage Category. If the given
        /// index is out-of-range, then this method sets the title to be empty.
        /// </summary>
        /// <param name="currentIndex">The index into the current Usage Category Types
        /// collection.</param>
        private void UpdateTypeDefinitionTitle(int currentIndex)
        {
            // -1 or an index past the end of the current category's types blanks the title instead
            // of throwing.
            if (currentIndex == -1 || currentIndex >= _usageCatTypes[UsageCategoryIndex].Count)
            {
                _typeDefinitionGroupControl.Text = "";
                return;
            }

            string groupName = string.Format(Resources.ETTypesSetup_TypeDefinitionTitle,
                       _usageCatTypes[UsageCategoryIndex][currentIndex]);

            _typeDefinitionGroupControl.Text = groupName;
        }

        /// <summary> 
        /// Gets and sets the Image Type associated with the entities of this Usage Category.
        /// </summary>
        public int ImageType
        {
            get
            {
                // EditValue must hold a boxed int. An empty combo, whose EditValue is null, would
                // make this cast throw.
                return (int)_imageComboBoxEdit.EditValue;
            }
            set
            {
                _imageComboBoxEdit.EditValue = value;
            }
        }

        /// <summary>
        /// Clears the list of available images for defining entities.
        /// </summary>
        public void EmptyImageCollection()
        {
            // Clearing the items would otherwise raise SelectedIndexChanged and report a spurious
            // image change to the Presenter.
            _ignoreImageTypeChanges = true;
            _imagesImageList.Images.Clear();
            _imageComboBoxEdit.Properties.Items.Clear();
            _ignoreImageTypeChanges = false;
        }

        /// <summary>
        /// Adds the given image to the collection of available Images for defining entities
        /// to the in-memory type definition.
        /// </summary>
        /// <param name="imageStream">The image data for defining entities.</param>
        /// <param name="imageType">The image type associated with the given image.</param>
        public void AddImageToImageCollection(MemoryStream imageStream, int imageType)
        {
            Image image = Image.FromStream(imageStream);
            _imagesImageList.Images.Add(image);

            _ignoreImageTypeChanges = true;
            // The item's value is the image type and its image index is the slot just appended.
            // The combo order therefore mirrors the order of AddImageToImageCollection calls, not
            // the image-type numbers.
            _imageComboBoxEdit.Properties.Items.Add(new ImageComboBoxItem("", imageType,
                _imagesImageList.Images.Count - 1));
            _ignoreImageTypeChanges = false;
        }

        /// <summary>
        /// Sets the value for a particular property.
        /// </summary>
        /// <param name="property">The name of the property to set.</param>
        /// <param name="value">The value to set it to.</param>
        public void SetPropertyValue(string property, int value)
        {
            // Construct the name of the control that contains the property
            CheckEdit propertyCheckBox = FindPropertyCheckbox(property);
            if (propertyCheckBox != null)
            {
                // Set its value, ignoring all events
                _ignorePropertyStateChanges = true;
                // The value must be 0 (included), 1 (excluded) or 2 (ignored/grayed), matching
                // ValueChecked, ValueUnchecked and ValueGrayed set in CreatePropertyControls. The
                // ignore flag keeps this programmatic change from being reported back as a user
                // edit.
                propertyCheckBox.EditValue = value;
                _ignorePropertyStateChanges = false;
            }
        }

        /// <summary>
        /// Gets the value from a particular property.
        /// </summary>
        /// <param name="property">The name of the property to get.</param>
        /// <param name="defaultValue">The value to default to if the property can't be retrieved.</param>
        /// <returns>The value for the given property, or the default value if the value couldn't be
        /// retrieved.</returns>
        public int GetPropertyValue(string property, int defaultValue)
        {
            int returnValue = defaultValue;

            // Construct the name of the control that contains the property
            CheckEdit propertyCheckBox = FindPropertyCheckbox(property);
            if (propertyCheckBox != null)
            {
                // EditValue holds one of the int values 0, 1 or 2 assigned in
                // CreatePropertyControls, so it is read back as an int.
                returnValue = (int)propertyCheckBox.EditValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Enables or disables the control associated with the given property.
        /// </summary>
        /// <param name="property">The property whose control should be enabled or disabled.</param>
        /// <param name="enable">true if it should be enabled.</param>
        public void EnableProperty(string property, bool enable)
        {
            // Construct the name of the control that contains the property
            CheckEdit propertyCheckBox = FindPropertyCheckbox(property);
            if (propertyCheckBox != null)
            {
                propertyCheckBox.Enabled = enable;
            }
        }

        /// <summary>
        /// Finds the CheckEdit that is associated with the given Property name.
        /// </summary>
        /// <param name="property">The name of the Property for which to find the CheckEdit.</param>
        /// <returns>The CheckEdit associated with the given property, or null if not found.</returns>
        private CheckEdit FindPropertyCheckbox(string property)
        {
            // Construct the name of the control that contains the property
            string propertyCheckBoxName = property + "CheckBox";

            // Look through all the children of the Type Definition Property Container and
            // retrieve the one with the required name
            Control[] foundChildren =
                _typeDefinitionPropertyContainer.Controls.Find(propertyCheckBoxName, true);

            // The search covers nested group panels. Exactly one match is required; no match or
            // several controls sharing the name both yield null.
            if (foundChildren.Length == 1)
            {
                return (CheckEdit)foundChildren[0];
            }

            return null;
        }

        #endregion

        #region IEntityTypeSetupView Methods

        /// <summary>
        /// Prepares the view for initialization by pausing any event handling or updating.
        /// </summary>
        public override void BeginInitialization()
        {
            base.BeginInitialization();
            // Every view-to-Presenter handler checks one of these flags. Setting them all stops
            // population calls from being echoed back as user edits.
            _ignoreTypeChanges = true;
            _ignoreUsageCatChanges = true;
            _ignoreImageTypeChanges = true;
            _ignorePropertyStateChanges = true;
        }

        /// <summary>
        /// Prepares the view to begin usage after all intialization has been conducted.
        /// </summary>
        public override void FinishInitialization()
        {
            // With no Presenter assigned, this returns before clearing the ignore flags set in
            // BeginInitialization. All event handlers then stay suppressed.
            if (!HasPresenterBeenAssigned())
            {
                return;
            }

            base.FinishInitialization();
            _ignoreTypeChanges = false;
            _ignoreUsageCatChanges = false;
            _ignoreImageTypeChanges = false;
            _ignorePropertyStateChanges = false;
        }

        /// <summary>
        /// Prepares the view to be displayed by preparing to accept user input.
        /// </summary>
        public override void Finish()
        {
            // Do not allow this dialog to be closed if control has been issued from the Apply button
            if (_handlingApplyButtonClick)
            {
                return;
            }

            base.Finish();
        }
        #endregion

        #region IEntityTypeMemberTypesSetupView Methods

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowEditEditorSettings
        {
            set
            {
                _editorSettingsSetupButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowEditMemberTypes
        {
            set
            {
                _membersSetupButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowEditEntityTypeGroups
        {
            set
            {
                _groupsSetupButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowNewType
        {
            set
            {
                _newTypeButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowCopyType
        {
            set
            {
                _copyTypeButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowRenameType
        {
            set
            {
                _renameTypeButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowDeleteType
        {
            set
            {
                _deleteTypeButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowMoveTypeUp
        {
            set
            {
                _moveTypeUpButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowMoveTypeDown
        {
            set
            {
                _moveTypeDownButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowSetAsDefault
        {
            set
            {
                _makeDefaultTypeButton.Enabled = value;
            }
        }

        /// <summary>
        /// Sets properties that control which commands to allow in this View.
        /// </summary>
        public bool AllowSelectImage
        {
            set
            {
                _imageComboLabel.Enabled = value;
                _imageComboBoxEdit.Enabled = value;
            }
        }

        /// <summary>
        /// Switches the usage cagegory of the Types being offered to various commands.
        /// </summary>
        /// <param name="newUsageCategoryIndex">The index of the new current Usage Category.</param>
        public void ChangeUsageCategoryIndex(int newUsageCategoryIndex)
        {
            if (newUsageCategoryIndex < 0 || newUsageCategoryIndex >= _numUsageCategories)
            {
                return;
            }

            // Selecting the tab in code would otherwise raise SelectedPageChanged and re-notify
            // the Presenter. UsageCategoryIndex now reads the new tab, so the steps below use the
            // new category.
            _ignoreUsageCatChanges = true;
            _usageCatTabs.SelectedTabPageIndex = newUsageCategoryIndex;
            _ignoreUsageCatChanges = false;

            // Create the property controls for the newly-indicated Usage Category
            CreatePropertyControls(_usageCatProperties[newUsageCategoryIndex]);

            // Make sure the Type list is updated based on this Usage Category
            RefreshTypesList();
        }

        /// <summary>
        /// Creates the checkboxes on a new tab page that must enable or disable a given property.
        /// </summary>
        /// <param name="properties">The names of the properties that only apply to the current
        /// Usage Category.</param>
        private void CreatePropertyControls(List<string> properties)
        {
            _typeDefinitionPropertyContainer.SuspendLayout();
            // The container is hidden and suspended while it is rebuilt, so controls are not laid
            // out one by one. Show and ResumeLayout at the end must stay paired with this.
            _typeDefinitionPropertyContainer.Hide();
            // Clearing removes the old checkboxes, so FindPropertyCheckbox only ever sees the
            // current category's controls.
            var oldControls = new Control[_typeDefinitionPropertyContainer.Controls.Count];
            _typeDefinitionPropertyContainer.Controls.CopyTo(oldControls, 0);
            _typeDefinitionPropertyContainer.Controls.Clear();
            foreach (Control oldControl in oldControls)
            {
                oldControl.Dispose();
            }

            int tabIndex = 0, propertyTabIndex = 0, maxPropertyCheckBoxWidth = 0;
            bool addedChildren;
            foreach (KeyValuePair<string, List<string>> propertyGroup in _propertyGroups)
            {
                addedChildren = false;
                List<string> groupProperties = propertyGroup.Value;
                if (groupProperties != null)
                {
                    GroupControl propertyGroupControl = null;
                    FlowLayoutPanel propertyFlowPanel = null;
                    foreach (string property in groupProperties)
                    {
                        // Only properties that belong both to the group and to the current
                        // category's list get a checkbox. A group left with none is not added at
                        // all.
                        if (properties.Contains(property))
                        {
                            addedChildren = true;
                            if (propertyGroupControl == null)
                            {
                                propertyGroupControl = new GroupControl();
                                ((ISupportInitialize)propertyGroupControl).BeginInit();
                                propertyGroupControl.Name = propertyGroup.Key + "GroupControl";
                                propertyGroupControl.Text = propertyGroup.Key;
                                propertyGroupControl.AlwaysScrollActiveControlIntoView = false;
                                propertyGroupControl.AutoSize = true;
                                propertyGroupControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                                propertyGroupControl.TabIndex = tabIndex++;
                                ((ISupportInitialize)propertyGroupControl).EndInit();
                                propertyGroupControl.SuspendLayout();

                                propertyFlowPanel = new FlowLayoutPanel();
                                propertyFlowPanel.Name = propertyGroup.Key + "FlowPanel";
                                propertyFlowPanel.AutoSize = true;
                                propertyFlowPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                                propertyFlowPanel.Dock = DockStyle.Fill;
                                propertyFlowPanel.FlowDirection = FlowDirection.TopDown;
                                propertyFlowPanel.TabIndex = 0;
                                propertyFlowPanel.SuspendLayout();

                                // Tab order restarts at 0 inside each group. Groups themselves are
                                // numbered with tabIndex across the container.
                                propertyTabIndex = 0;
                            }

                            CheckEdit propertyCheckBox = new CheckEdit();
                            // BeginUpdate is paired with EndUpdate in the width-equalising loop
                            // below. That loop runs for every checkbox created, because any
                            // creation sets addedChildren.
                            propertyCheckBox.Properties.BeginUpdate();
                            // This name is the key FindPropertyCheckbox rebuilds from the property
                            // name. The two must stay in step.
                            propertyCheckBox.Name = property + "CheckBox";
                            propertyCheckBox.Properties.AllowGrayed = true;
                            propertyCheckBox.Properties.Caption = property;
                            propertyCheckBox.Properties.CheckStyle = CheckStyles.Style14;
                            propertyCheckBox.Properties.GlyphAlignment = HorzAlignment.Near;
                            // The image indexes follow the image list key order: 0
                            // IncludedProperty, 1 ExcludedProperty, 2 IgnoredProperty. The values
                            // use the same numbers, so a value and its image always agree.
                            propertyCheckBox.Properties.ImageIndexChecked = 0;
                            propertyCheckBox.Properties.ImageIndexGrayed = 2;
                            propertyCheckBox.Properties.ImageIndexUnchecked = 1;
                            propertyCheckBox.Properties.ValueChecked = 0;
                            propertyCheckBox.Properties.ValueGrayed = 2;
                            propertyCheckBox.Properties.ValueUnchecked = 1;
                            propertyCheckBox.Properties.Images = _propertyCheckBoxImageList;
                            propertyCheckBox.Properties.AutoWidth = true;
                            propertyCheckBox.ToolTipController = _propertyToolTipController;
                            propertyCheckBox.ToolTipTitle = property;
                            propertyCheckBox.ToolTip = Presenter.GetPropertyDescription(property);
                            Padding m= propertyCheckBox.Margin;
                            m.Bottom += 2;
                            propertyCheckBox.Margin = m;
                            propertyCheckBox.TabIndex = propertyTabIndex++;
                            propertyCheckBox.CheckStateChanged +=
                                new EventHandler(PropertyCheckBox_CheckStateChanged);
                            propertyFlowPanel.Controls.Add(propertyCheckBox);
                        }
                    }
                    // Resize all the checkboxes to be conformal to each other to tightly align them, if any
                    // where added.
                    if (addedChildren)
                    {
                        maxPropertyCheckBoxWidth = 0;
                        // Every control in the flow panel is a CheckEdit created above, so the
                        // typed foreach cast holds.
                        foreach (CheckEdit checkbox in propertyFlowPanel.Controls)
                        {
                            // All checkboxes in a group take the widest best size. For example,
                            // best widths 90, 140 and 110 all become 140, so the glyphs line up in
                            // one column.
                            maxPropertyCheckBoxWidth = Math.Max(maxPropertyCheckBoxWidth,
                                checkbox.CalcBestSize().Width);
                        }
                        foreach (CheckEdit checkbox in propertyFlowPanel.Controls)
                        {
                            checkbox.Properties.AutoWidth = false;
                            checkbox.Width = maxPropertyCheckBoxWidth;
                            checkbox.Properties.EndUpdate();
                        }

                        propertyFlowPanel.ResumeLayout(true);
                        propertyGroupControl.Controls.Add(propertyFlowPanel);
                        propertyGroupControl.ResumeLayout(true);
                        _typeDefinitionPropertyContainer.Controls.Add(propertyGroupControl);
                    }
                }
            }

            // Next try and enforce a certain standard width (say the max width required) for all
            // the groups that have been added
            maxPropertyCheckBoxWidth = 0;
            // A group's width is the larger of its caption width plus the skin's caption margins
            // and its preferred width. For example, caption 120 plus margin 16 gives 136; with a
            // preferred width of 180 the group needs 180. The widest group then sets the width for
            // all of them.
            foreach (GroupControl group in _typeDefinitionPropertyContainer.Controls)
            {
                var gInfo = new GraphicsInfo();
                gInfo.AddGraphics(null);
                int captionWidth = (int)group.AppearanceCaption.CalcTextSize(gInfo.Cache,
                    group.Text, 1000).Width;
                gInfo.ReleaseGraphics();
                Skin s = CommonSkins.GetSkin(group.LookAndFeel);
                string cProp = CommonSkins.SkinGroupPanelCaptionTop;
                int captionMargin = s[cProp].ContentMargins.Width;
                int minGroupWidth = captionWidth + captionMargin;

                int preferredGroupWidth = group.PreferredSize.Width;
                int actualGroupWidth = Math.Max(minGroupWidth, preferredGroupWidth);

                maxPropertyCheckBoxWidth = Math.Max(maxPropertyCheckBoxWidth, actualGroupWidth);
            }

            // Distribute the new width to all the groups
            foreach (Control control in _typeDefinitionPropertyContainer.Controls)
            {
                GroupControl group = (GroupControl)control;
                // AutoSize must be off, or the fixed width would be overridden. The height is
                // taken after the width is set, so it reflects the new width.
                group.AutoSize = false;
                group.Width = maxPropertyCheckBoxWidth;
                int preferredHeight = group.PreferredSize.Height;
                group.Height = preferredHeight;
            }

            _typeDefinitionPropertyContainer.Show();
            _typeDefinitionPropertyContainer.ResumeLayout(true);
        }

        public void EnsureTypeIsVisible(int indexToMakeVisible)
        {
            // Out-of-range indexes are ignored instead of passed to the grid.
            if (indexToMakeVisible >= 0 && indexToMakeVisible < _usageCatTypes[UsageCategoryIndex].Count)
            {
                _typeNamesGridView.MakeRowVisible(indexToMakeVisible, false);
            }
        }

        /// <summary>
        /// Inserts a new entity type into the Usage Category's type list
        /// </summary>
        /// <param name="indexToInsertAt">The index in the type list to insert the new type. 
        /// Must be less than or equal to the size of the collection.</param>
        /// <param name="newType">The name of the new entity type</param>
        public void InsertEntityType(int indexToInsertAt, string newType)
        {
            // Inserting at Count appends the type to the end of the list.
            if (indexToInsertAt >= 0 && indexToInsertAt <= _usageCatTypes[UsageCategoryIndex].Count)
            {
                _usageCatTypes[UsageCategoryIndex].Insert(indexToInsertAt, newType);
                RefreshTypesList();
            }
        }

        /// <summary>
        /// Refreshes the available types from the Usage Category.
        /// </summary>
        private void RefreshTypesList()
        {
            // Swapping the DataSource moves the focused row, and the resulting FocusedRowChanged
            // must not reach the Presenter. RefreshDataSource re-runs CustomUnboundColumnData,
            // which also redraws the default-type suffix.
            _ignoreTypeChanges = true;
            _entityTypesGridControl.DataSource = _usageCatTypes[UsageCategoryIndex];
            _entityTypesGridControl.RefreshDataSource();
            _ignoreTypeChanges = false;
        }

        /// <summary>
        /// Renames the given type in the Usage Category's type list
        /// </summary>
        /// <param name="indexToRename">The index in the type list of the type to rename.
        /// Must be less than the size of the collection.</param>
        /// <param name="newName">The new name of the type</param>
        public void RenameEntityType(int indexToRename, string newName)
        {
            if (indexToRename >= 0 && indexToRename < _usageCatTypes[UsageCategoryIndex].Count)
            {
                _usageCatTypes[UsageCategoryIndex][indexToRename] = newName;
                RefreshTypesList();
            }

            // Make sure to update the Properties as well
            if (indexToRename == EntityTypeIndex)
            {
                UpdateTypeDefinitionTitle(indexToRename);
            }
        }

        /// <summary>
        /// Initiates editing the name of the given type.
        /// </summary>
        /// <param name="indexToEdit">The index in the type list to edit. Must be less than the
        /// size of the collection.</param>
        public void EditEntityTypeName(int indexToEdit)
        {
            // Assume success when starting the edit operation
            _editedNameIsValid = true;
            // Validity is assumed at the start. If the editor closes without ValidatingEditor
            // running, HiddenEditor still forwards the name.
            _typeNamesGridView.FocusedColumn.OptionsColumn.AllowEdit = true;
            _typeNamesGridView.ShowEditor();
        }

        /// <summary>
        /// Requests a confirmation from the View that the user wants to delete the type at
        /// the given index.
        /// </summary>
        /// <param name="indexToConfirm">The index of the type whose deletion requires confirmation.</param>
        /// <returns>True if the command to delete the type should continue.</returns>
        public bool ConfirmOKToDeleteType(int indexToConfirm)
        {
            // An out-of-range index returns false without asking. Button2 makes "No" the default,
            // so pressing Enter does not delete.
            DialogResult confirmDeleteResult = DialogResult.No;
            if (indexToConfirm >= 0 && indexToConfirm < _usageCatTypes[UsageCategoryIndex].Count)
            {
                StringBuilder textBuilder = new StringBuilder();
                textBuilder.AppendFormat(Resources.ETTypesSetup_OKToDeleteType_Message,
                    _usageCatTypes[UsageCategoryIndex][indexToConfirm]);

                StringBuilder captionBuilder = new StringBuilder();
                // The caption uses the cached category name for the current tab, which requires
                // SetUsageCategoryInfo to have run for it.
                captionBuilder.AppendFormat(Resources.ETTypesSetup_OKToDeleteType_Caption,
                    _usageCatNames[UsageCategoryIndex]);

                // Ask confirmation style Yes/No to confirm that something should be deleted
                confirmDeleteResult = XtraMessageBox.Show(textBuilder.ToString(), captionBuilder.ToString(),
                                                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            return (confirmDeleteResult == DialogResult.Yes);
        }

        /// <summary>
        /// Removes the given type from the include-list of valid types for entities of the
        /// Usage Category.
        /// </summary>
        /// <param name="indexToRemove">The index of the included type to remove from the list.</param>
        public void DeleteEntityType(int indexToRemove)
        {
            if (indexToRemove >= 0 && indexToRemove < _usageCatTypes[UsageCategoryIndex].Count)
            {
                _usageCatTypes[UsageCategoryIndex].RemoveAt(indexToRemove);
                RefreshTypesList();
            }
        }

        /// <summary>
        /// Swaps the types at one list position to another. Both positions must lie within 
        /// the range of indices that is currently in use.
        /// </summary>
        /// <param name="index1">The index of an entity type to swap.</param>
        /// <param name="index2">The index of an entity type to swap.</param>
        public void SwapEntityTypePositions(int index1, int index2)
        {
            if (index1 >= 0 && index1 < _usageCatTypes[UsageCategoryIndex].Count &&
                index2 >= 0 && index2 < _usageCatTypes[UsageCategoryIndex].Count)
            {
                // The swap edits the cached list in place. The refresh then shows the new order
                // because the grid is bound to that list.
                string temp = _usageCatTypes[UsageCategoryIndex][index1];
                _usageCatTypes[UsageCategoryIndex][index1] = _usageCatTypes[UsageCategoryIndex][index2];
                _usageCatTypes[UsageCategoryIndex][index2] = temp;
                RefreshTypesList();
            }
        }

        /// <summary>
        /// Makes the indicated type the default for the current Usage Category. Assumes
        /// that the given index refers to a type in the list of Types defined for the
        /// current Usage Category.
        /// </summary>
        /// <param name="indexToSetAsDefault">The index of the Type to set as the default
        /// for the current Usage Category.</param>
        public void SetTypeAsDefaultType(int indexToSetAsDefault)
        {
            if (indexToSetAsDefault >= 0 && indexToSetAsDefault < _usageCatTypes[UsageCategoryIndex].Count)
            {
                // Nothing in the list changes here. The refresh only re-queries the Presenter for
                // which name is the default, so the suffix moves.
                RefreshTypesList();
            }
        }

        /// <summary>
        /// Requests that the view indicate to the user that it is necessary to edit the
        /// Groups used to include or exclude certain Types from Selection.
        /// </summary>
        public void IndicateEntityTypeGroupsNeedEditing()
        {
            XtraMessageBox.Show(Resources.ETTypesSetup_GroupsNeedEditing_Message,
                Resources.ETTypesSetup_GroupsNeedEditing_Caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Requests that the view indicate to the user that their entity types did not save
        /// acknowledging that they have not selected to save the entity types to the database.
        /// </summary>
        public void IndicateProblemSavingEntityTypes()
        {
            XtraMessageBox.Show(Resources.ETTypesSetup_ErrorSavingData_Message,
                Resources.ETTypesSetup_ErrorSavingData_Caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion
    }
}
