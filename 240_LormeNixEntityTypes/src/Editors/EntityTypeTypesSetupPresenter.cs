namespace LormeNix.EntityTypes.Editors
{
    using System.Collections.Generic;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.EntityTypes.Utility;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Implements the presenter behavior for the <see cref="IEntityTypeTypesSetupView"/>. 
    /// </summary>
    internal class EntityTypeTypesSetupPresenter : IEntityTypeTypesSetupPresenter, IEntityTypeSetupPresenterBase
    {
        #region Fields (8)

        /// <summary>
        /// Holds our list of currently available entity type images for the current usage category.
        /// </summary>
        private readonly List<EntityTypeImageType> _currentImageTypes = new List<EntityTypeImageType>();
        /// <summary>
        /// Collaborator views other than the types view may be null; each null one disables its
        /// command in SetupTypesView rather than being checked at call time.
        /// </summary>
        private readonly IDataContext _context;
        private readonly IEntityTypeTypesSetupView _typesView;
        private readonly IEntityTypeMembersSetupView _membersView;
        private readonly IEntityTypeGroupsSetupView _groupsView;
        private readonly IEntityTypeEditorSettingsSetupView _editorSettingsView;
        private readonly EntityTypeTypesSetupModel _model;
        /// <summary>
        /// Set by CreateNewType just before the rename prompt opens, so the next name change is
        /// treated as naming a freshly created type; cleared after one use.
        /// </summary>
        private bool _creatingNewEntityType;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeTypesSetupPresenter"/> class.
        /// </summary>
        /// <param name="typesSetupView">
        /// The view for the presenter.
        /// </param>
        /// <param name="membersSetupView">
        /// The member types view, or null if this view should not be supported.
        /// </param>
        /// <param name="groupsSetupView">
        /// The groups view, or null if this view should not be supported.
        /// </param>
        /// <param name="editorSettingsSetupView">
        /// The editor settings view, or null if this view should not be supported.
        /// </param>
        /// <param name="context">
        /// The context to use.
        /// </param>
        internal EntityTypeTypesSetupPresenter(
                IEntityTypeTypesSetupView typesSetupView,
                IEntityTypeMembersSetupView membersSetupView,
                IEntityTypeGroupsSetupView groupsSetupView,
                IEntityTypeEditorSettingsSetupView editorSettingsSetupView,
                IDataContext context)
        {
            // Context is checked before the view so a missing context reports the more specific
            // message.
            if (null == context)
            {
                throw new System.ArgumentNullException(
                        "context",
                        "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
            }

            if (null == typesSetupView)
            {
                throw new System.ArgumentNullException("typesSetupView");
            }

            // The model is built in this constructor and may take a while; the previous cursor is
            // restored afterwards. An exception from the model constructor would leave the wait
            // cursor showing.
            Cursor current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            _typesView = typesSetupView;
            _membersView = membersSetupView;
            _groupsView = groupsSetupView;
            _editorSettingsView = editorSettingsSetupView;
            _context = context;
            _model = new EntityTypeTypesSetupModel(_context);

            Cursor.Current = current;
        }

        #endregion Constructors

        #region Methods (35)
        // Public Methods (23) 

        /// <summary>
        /// Performs processing after the user changes the usage category.
        /// </summary>
        public void AfterChangingUsageCategory()
        {
            // save off this stuff first, then switch
            GetCurrentTypePropertySettings();

            // The model's usage is switched first so that the view's change handler and
            // UpdateControls read the new category's types and properties.
            int newIndex = _typesView.UsageCategoryIndex;
            _model.CurrentUsage = newIndex;
            _typesView.ChangeUsageCategoryIndex(newIndex);

            // An out-of-range category, such as -1 with nothing selected, leaves no current type,
            // and UpdateControls then returns early.
            if (0 <= newIndex && newIndex < _model.NumberOfUsages)
            {
                _model.CurrentEntityType = 0;
                _typesView.EntityTypeIndex = 0;
            }
            else
            {
                _model.CurrentEntityType = -1;
                _typesView.EntityTypeIndex = -1;
            }

            UpdateControls();
        }

        /// <summary>
        /// Performs processing after the user changes their type selection.
        /// </summary>
        public void AfterChangingType()
        {
            // Settings shown in the grid still belong to the previously selected type and must be
            // stored before UpdateControls overwrites the grid with the new type's values.
            GetCurrentTypePropertySettings();
            UpdateControls();
        }

        /// <summary>
        /// Performs processing after the user changes the type image.
        /// </summary>
        public void AfterChangingTypeImage()
        {
            _model.CurrentTypeImageType = (EntityTypeImageType)_typesView.ImageType;
        }

        /// <summary>
        /// Performs processing after the user changes the type name.
        /// </summary>
        /// <param name="name">
        /// The new name string.
        /// </param>
        public void AfterChangingTypeName(string name)
        {
            // A blank name is ignored, so the type keeps its old (or generated) name and the
            // new-type flag stays set until a real name is entered.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            name = name.Trim();

            // Must run before the flag is cleared, because the model is told whether this is the
            // first naming of a new type.
            _model.SetCurrentTypeName(name, _creatingNewEntityType);
            _creatingNewEntityType = false;

            _typesView.RenameEntityType(_typesView.EntityTypeIndex, name);
        }
        
        /// <summary>
        /// Performs processing after the user changes a propery setting.
        /// </summary>
        /// <param name="property">
        /// The property name.
        /// </param>
        public void AfterChangingPropertyValue(string property)
        {
            // The 2 passed here is the same fallback value UpdateControls uses to fill disabled
            // properties.
            PropertySetting value = (PropertySetting)_typesView.GetPropertyValue(property, 2);
            _model.SetPropertySetting(property, value);

            // A property change can turn the type into a girder or gable, which selects a
            // different image list.
            UpdateImageListSettings();
        }

        /// <summary>
        /// Returns <c>true</c> if the given name is able to be used as the name of an entity type.  This is based
        /// on validity and uniqueness considerations.
        /// </summary>
        /// <param name="name">
        /// The proposed name.
        /// </param>
        /// <returns>
        /// <c>true</c> if the proposed name is acceptable; <c>false</c> if not.
        /// </returns>
        public bool IsTypeNameValid(string name)
        {
            return _model.IsTypeNameValid(name);
        }

        /// <summary>
        /// Returns a human-reading string explaining why the given proposed name is not acceptable as the name
        /// of an entity type.
        /// </summary>
        /// <returns>
        /// The reason, or an empty strign if the name is valid.
        /// </returns>
        public string InvalidTypeNameReason()
        {
            return _model.InvalidTypeNameReason;
        }

        /// <summary>
        /// Returns <c>true</c> if the given name is the name of a default entity type, of if the name is an empty string..
        /// </summary>
        /// <param name="name">
        /// The proposed name.
        /// </param>
        /// <returns>
        /// <c>true</c> if the proposed name is a default entity type  or an empty string; <c>false</c> if not.
        /// </returns>
        public bool IsTypeNameTheDefaultType(string name)
        {
            return _model.IsTypeNameTheDefaultType(name);
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that creates a new type.
        /// </summary>
        public void OnNewTypeCommand()
        {
            CreateNewType(-1);
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that copies the existing current type.
        /// </summary>
        public void OnCopyTypeCommand()
        {
            CreateNewType(_typesView.EntityTypeIndex);
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that renames the existing current type.
        /// </summary>
        public void OnRenameTypeCommand()
        {
            _typesView.EditEntityTypeName(_typesView.EntityTypeIndex);
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that deletes the existing current type.
        /// </summary>
        public void OnDeleteTypeCommand()
        {
            int index = _typesView.EntityTypeIndex;

            if (_typesView.ConfirmOKToDeleteType(index))
            {
                // The view row is removed first; the same index is then reselected so the item
                // that slid into that position becomes current.
                _typesView.DeleteEntityType(index);

                _model.DeleteEntityType(index);

                _typesView.EntityTypeIndex = index;
                _model.CurrentEntityType = index;

                UpdateControls();
            }
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that moves the existing current type up one.
        /// </summary>
        public void OnMoveTypeUpCommand()
        {
            int index = _typesView.EntityTypeIndex;
            int toIndex = index - 1;

            // No bounds check here; these commands rely on UpdateControls having disabled Move Up
            // at index 0 and Move Down just above the special type.
            _typesView.SwapEntityTypePositions(index, toIndex);
            _model.SwapEntityTypePositions(index, toIndex);

            _typesView.EntityTypeIndex = toIndex;
            _model.CurrentEntityType = toIndex;

            UpdateControls();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that moves the existing current type down one.
        /// </summary>
        public void OnMoveTypeDownCommand()
        {
            int index = _typesView.EntityTypeIndex;
            int toIndex = index + 1;

            _typesView.SwapEntityTypePositions(index, toIndex);
            _model.SwapEntityTypePositions(index, toIndex);

            _typesView.EntityTypeIndex = toIndex;
            _model.CurrentEntityType = toIndex;

            UpdateControls();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that set the existing current type as the default type.
        /// </summary>
        public void OnSetTypeAsDefaultCommand()
        {
            _model.SetCurrentTypeAsDefaultType();
            _typesView.SetTypeAsDefaultType(_typesView.EntityTypeIndex);
            UpdateControls();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that edits the entity type editor settings.
        /// </summary>
        public void OnEditEditorSettingsCommand()
        {
            // A new presenter is created on every invocation; with a null settings view the
            // command is disabled by SetupTypesView.
            EntityTypeEditorSettingsSetupPresenter p = new EntityTypeEditorSettingsSetupPresenter(_editorSettingsView, _context);
            p.Start();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that edits the entity type groups.
        /// </summary>
        public void OnEditEntityTypeGroupsCommand()
        {
            EntityTypeGroupsSetupPresenter p = new EntityTypeGroupsSetupPresenter(_groupsView, _model, _context);
            p.Start();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command that edits the member types.
        /// </summary>
        public void OnEditMemberTypesCommand()
        {
            EntityTypeMembersSetupPresenter p = new EntityTypeMembersSetupPresenter(_membersView, _model, _context);
            p.Start();
        }

        /// <summary>
        /// Performs the processing when the user invokes the command to save setup data; 
        /// or perhaps possibly when the presenter needs to save the data some other way.
        /// </summary>
        public void OnSaveCommand()
        {
            // Pending grid edits for the current type are stored first so they are included in the
            // save.
            GetCurrentTypePropertySettings();

            // Invalid group structures block the save. When there is a groups view, the groups
            // editor is opened instead; without one nothing happens and the form stays open.
            if (_model.GroupStructuresAreValid())
            {
                if (_model.SaveEntityTypes())
                {
                    _typesView.Finish();
                }
                else
                {
                    _typesView.IndicateProblemSavingEntityTypes();
                }
            }
            else if (_groupsView != null)
            {
                _typesView.IndicateEntityTypeGroupsNeedEditing();
                OnEditEntityTypeGroupsCommand();
            }
        }

        /// <summary>
        /// Performs the processing when the user invokes the command to cancel making any changes.
        /// </summary>
        public void OnCancelCommand()
        {
            // save off this stuff
            GetCurrentTypePropertySettings();

            // do we need to check to see if the user wants to cancel their changes
            bool okToCancel = true;
            // The user is prompted only when there are unsaved changes; otherwise the form closes
            // at once.
            if (_model.AreTypesDirty)
            {
                okToCancel = _typesView.ConfirmOKToCancelChanges();
            }

            if (okToCancel)
            {
                _typesView.Finish();
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the user is willing to let the form close.  The user may be prompted
        /// to make a decision.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the form is allowed to close.
        /// </returns>
        public bool CanUserCloseForm()
        {
            // save off this stuff
            GetCurrentTypePropertySettings();

            // do we need to check to see if the user wants to cancel their changes
            bool okToCancel = true;
            // Same check as OnCancelCommand, but the decision is returned to the caller instead of
            // closing the view.
            if (_model.AreTypesDirty)
            {
                okToCancel = _typesView.ConfirmOKToCancelChanges();
            }

            return okToCancel;
        }

        /// <summary>
        /// Returns the description for the given property name.
        /// </summary>
        /// <param name="propName">
        /// The property name.
        /// </param>
        /// <returns>
        /// The description, or null if there is no description available.
        /// </returns>
        public string GetPropertyDescription(string propName)
        {
            return _model.GetPropertyDescription(propName);
        }
        // Private Methods (12) 

        /// <summary>
        /// Set up the types view and get it ready to start its AJAX-like processing.
        /// </summary>
        private void SetupTypesView()
        {
            // All category, type and property data is pushed between Begin and
            // FinishInitialization; the current selection is set only after initialization
            // finishes.
            _typesView.BeginInitialization();

            // set the presenter
            _typesView.Presenter = this;

            // we need a list of property group names (a.k.a. categories) from the Model to tell the View; 
            // these are the particular sets of properties, such as Attic Properties, that the user can see and select
            _typesView.PropertyGroupNames = _model.GetPropertyGroupNames();

            _typesView.NumberOfUsageCategories = _model.NumberOfUsages;

            // for each usage category, tell the View about its name, image, 
            // and the entity types and property groups that are specific to this category
            for (int i = 0; i < _model.NumberOfUsages; ++i)
            {
                _typesView.SetUsageCategoryInfo(i, _model.GetUsageCategoryName(i), _model.GetUsageCategoryImage(i));
                _typesView.SetEntityTypesForUsageCategory(i, _model.GetUsageCategoryTypeNames(i));
                List<string> props = _model.GetUsageCategoryPropertyNames(i);
                _typesView.SetPropertiesForUsageCategory(i, props);

                // we need to assign each property to its associated property group
                foreach (string s in props)
                {
                    // Each property's group comes from the model; a property name shared by
                    // several categories is assigned once per category.
                    _typesView.AssignPropertyToPropertyGroup(s, _model.GetPropertyGroupName(s));
                }
            }

            _typesView.AllowEditEditorSettings = (null != _editorSettingsView);
            _typesView.AllowEditMemberTypes = (null != _membersView);
            _typesView.AllowEditEntityTypeGroups = (null != _groupsView);

            _typesView.FinishInitialization();

            // Both model and view start on the first category and first type. This assumes at
            // least one usage category exists.
            _model.CurrentUsage = 0;
            _model.CurrentEntityType = 0;

            _typesView.ChangeUsageCategoryIndex(0);
            _typesView.EntityTypeIndex = 0;

            UpdateControls();
        }

        /// <summary>
        /// Starts the processing of this view.
        /// </summary>
        public void Start()
        {
            SetupTypesView();
            _typesView.Begin();
        }

        /// <summary>
        /// Gets the property setting from the View and tells the model.
        /// </summary>
        private void GetCurrentTypePropertySettings()
        {
            int currentUsage = _model.CurrentUsage;
            // No valid category means there is no current type whose settings could be read.
            if (currentUsage < 0 || currentUsage >= _model.NumberOfUsages)
            {
                return;
            }

            EntityTypePropertyUsageCollection temp = new EntityTypePropertyUsageCollection();
            foreach (EntityTypePropertyUsage typeProp in _model.CurrentTypeProperties)
            {
                string s = AttributeHelper.GetPropertyDisplayName(typeProp.PropertyType);
                // The view is asked for the value of each property's display name, with the stored
                // setting as fallback; the whole collection is replaced rather than edited in
                // place.
                temp.Add(new EntityTypePropertyUsage(typeProp.PropertyType, (PropertySetting)_typesView.GetPropertyValue(s, (int)typeProp.PropertySetting)));
            }

            _model.CurrentTypeProperties = temp;
        }

        /// <summary>
        /// Creates a new entity type by copying the type at the given index in the current usage category.
        /// </summary>
        /// <param name="indexToCopy">
        /// The index to copy, or -1 if no copy should occur.
        /// </param>
        private void CreateNewType(int indexToCopy)
        {
            // The new type goes just after the selection. When the special type is selected it is
            // inserted at the special type's position, pushing it down, so the special type stays
            // last. Example: with types 0 to 3 and special at 3, selecting 3 inserts at 3.
            int newIndex = _typesView.EntityTypeIndex + 1;

            if (_typesView.EntityTypeIndex == _model.IndexOfSpecialType)
            {
                newIndex = _typesView.EntityTypeIndex;
            }

            string newName = _model.CreateNewEntityType(indexToCopy, newIndex);

            _typesView.InsertEntityType(newIndex, newName);
            _typesView.EntityTypeIndex = newIndex;
            _model.CurrentEntityType = newIndex;

            UpdateControls();

            // The flag is set after UpdateControls so that no intermediate name change consumes it
            // before the rename prompt opens.
            _creatingNewEntityType = true;
            OnRenameTypeCommand();
        }

        /// <summary>
        /// Apply the current model information to fill in the rest of the view.
        /// </summary>
        private void UpdateControls()
        {
            // The range is read from the view, not the model, because this runs right after the
            // view's selection changes.
            int usage = _typesView.UsageCategoryIndex;
            if (usage < 0 || usage >= _model.NumberOfUsages)
            {
                return;
            }

            int type = _typesView.EntityTypeIndex;
            // Writing the index back to the view and model makes both agree before the property
            // and image sections below read the model.
            _typesView.EntityTypeIndex = type;
            _typesView.EnsureTypeIsVisible(type);
            _model.CurrentEntityType = type;

            // property settings
            if (type < 0 || type == _model.IndexOfSpecialType)
            {
                foreach (string s in _model.GetUsageCategoryPropertyNames(_model.CurrentUsage))
                {
                    _typesView.SetPropertyValue(s, 2);
                    _typesView.EnableProperty(s, false);
                }
            }
            else
            {
                foreach (EntityTypePropertyUsage typeProp in _model.CurrentTypeProperties)
                {
                    string s = AttributeHelper.GetPropertyDisplayName(typeProp.PropertyType);
                    _typesView.SetPropertyValue(s, (int)typeProp.PropertySetting);
                    _typesView.EnableProperty(s, true);
                }
            }

            // images
            if (type < 0)
            {
                _typesView.EmptyImageCollection();
                _typesView.ImageType = 0;
            }
            else
            {
                UpdateImageListSettings();
            }

            // allowed operations/actions
            if (type < 0)
            {
                _typesView.AllowNewType    = true;
                _typesView.AllowCopyType   = false;
                _typesView.AllowRenameType = false;
                _typesView.AllowDeleteType = false;
                _typesView.AllowMoveTypeUp = false;
                _typesView.AllowMoveTypeDown = false;
                _typesView.AllowSelectImage = false;
            }
            else if (type == _model.IndexOfSpecialType)
            {
                _typesView.AllowNewType = true;
                _typesView.AllowCopyType = false;
                _typesView.AllowRenameType = false;
                _typesView.AllowDeleteType = false;
                _typesView.AllowMoveTypeUp = false;
                _typesView.AllowMoveTypeDown = false;
                _typesView.AllowSelectImage = false;
            }
            else if (type == 0)
            {
                _typesView.AllowNewType = true;
                _typesView.AllowCopyType = true;
                _typesView.AllowRenameType = true;
                _typesView.AllowDeleteType = true;
                _typesView.AllowMoveTypeUp = false;
                _typesView.AllowMoveTypeDown = (type + 1 != _model.IndexOfSpecialType);
                _typesView.AllowSelectImage = true;
            }
            else if (type == _model.IndexOfSpecialType - 1)
            {
                _typesView.AllowNewType = true;
                _typesView.AllowCopyType = true;
                _typesView.AllowRenameType = true;
                _typesView.AllowDeleteType = true;
                _typesView.AllowMoveTypeUp = true;
                _typesView.AllowMoveTypeDown = false;
                _typesView.AllowSelectImage = true;
            }
            else
            {
                _typesView.AllowNewType = true;
                _typesView.AllowCopyType = true;
                _typesView.AllowRenameType = true;
                _typesView.AllowDeleteType = true;
                _typesView.AllowMoveTypeUp = true;
                _typesView.AllowMoveTypeDown = true;
                _typesView.AllowSelectImage = true;
            }

            // Set for every branch, including no selection, from the model's own view of the
            // current type.
            _typesView.AllowSetAsDefault = !_model.IsCurrentTypeTheDefaultType();
        }

        /// <summary>
        /// Apply the current model information to the image collection and image selection.
        /// </summary>
        private void UpdateImageListSettings()
        {
            EntityTypeImageType imageType;

            // Girder is checked before gable, so a type that qualifies as both gets the girder
            // images.
            if (_model.IsCurrentTypeGirder())
            {
                SetImageListForGirders();
                imageType = FindBestImageTypeForGirders();
            }
            else if (_model.IsCurrentTypeGable())
            {
                SetImageListForGable();
                imageType = FindBestImageTypeForGables();
            }
            else
            {
                SetImageListForNormal();
                imageType = FindBestImageTypeForNormal();
            }

            // The chosen image is written back to the model so a mapped replacement is kept even
            // if the user never picks one.
            _model.CurrentTypeImageType = imageType;
            _typesView.ImageType = (int)imageType;
        }

        /// <summary>
        /// Sets up the image list appropriate for normal trusses.
        /// </summary>
        private void SetImageListForNormal()
        {
            _typesView.EmptyImageCollection();
            // The cached list must match the view's image collection, because the FindBest methods
            // test membership against it.
            _currentImageTypes.Clear();
            _currentImageTypes.AddRange(_model.GetNormalImagesForCurrentUsage());

            FillImageList();
        }

        /// <summary>
        /// Sets up the image list appropriate for girders.
        /// </summary>
        private void SetImageListForGirders()
        {
            _typesView.EmptyImageCollection();
            _currentImageTypes.Clear();
            _currentImageTypes.AddRange(_model.GetGirderImagesForCurrentUsage());

            FillImageList();
        }

        /// <summary>
        /// Sets up the image list appropriate for gable trusses.
        /// </summary>
        private void SetImageListForGable()
        {
            _typesView.EmptyImageCollection();
            _currentImageTypes.Clear();
            _currentImageTypes.AddRange(_model.GetGableImagesForCurrentUsage());

            FillImageList();
        }
        
        /// <summary>
        /// Performs the portion of image list setup that is common to each type of image list setup. 
        /// </summary>
        private void FillImageList()
        {
            foreach (EntityTypeImageType imageType in _currentImageTypes)
            {
                _typesView.AddImageToImageCollection(EntityTypeManager.GetEntityTypeImage(imageType, true), (int)imageType);
            }
        }

        /// <summary>
        /// Returns the best EntityTypeImageType to use for a normal (non-girder) current type.
        /// </summary>
        /// <returns>
        /// The type.
        /// </returns>
        private EntityTypeImageType FindBestImageTypeForNormal()
        {
            EntityTypeImageType imageType = _model.CurrentTypeImageType;

            // The stored image is kept only if it belongs to the current list; otherwise the model
            // maps it to its nearest equivalent of this kind.
            if (!_currentImageTypes.Contains(imageType))
            {
                imageType = _model.MapImageTypeToNormalImageType(imageType);
            }

            return imageType;
        }

        /// <summary>
        /// Returns the best EntityTypeImageType to use for a current type that should be a girder.
        /// </summary>
        /// <returns>
        /// The type.
        /// </returns>
        private EntityTypeImageType FindBestImageTypeForGirders()
        {
            EntityTypeImageType imageType = _model.CurrentTypeImageType;

            if (!_currentImageTypes.Contains(imageType))
            {
                imageType = _model.MapImageTypeToGirdersImageType(imageType);
            }

            return imageType;
        }

        /// <summary>
        /// Returns the best EntityTypeImageType to use for a current type that should be a gable type.
        /// </summary>
        /// <returns>
        /// The type.
        /// </returns>
        private EntityTypeImageType FindBestImageTypeForGables()
        {
            EntityTypeImageType imageType = _model.CurrentTypeImageType;

            if (!_currentImageTypes.Contains(imageType))
            {
                imageType = _model.MapImageTypeToGablesImageType(imageType);
            }

            return imageType;
        }
        #endregion Methods
    }
}
