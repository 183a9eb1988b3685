using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.EntityTypes.Utility;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EntityTypes.Editors
{
   /// <summary>
   /// Presenter for the Entity Set Up View
   /// </summary>
   internal class EntityTypeMembersSetupPresenter : IEntityTypeMembersSetupPresenter
   {
      #region Private instance variables

      // Setup Variables/Control Instance
      private readonly IEntityTypeMembersSetupView _membersView;
      private readonly EntityTypeMembersSetupModel _model;

      /// <summary>
      /// Internal list of names and types for member types - this does NOT get translated
      /// </summary>
      private readonly MemberNameAndTypeCollection _internalMemberTypes = new MemberNameAndTypeCollection();

      /// <summary>
      /// Type/Name paired values representing the current list of Member Types that have not been used yet and are allowed to be added
      /// </summary>
      private readonly MemberNameAndTypeCollection _currentMemberTypesToAdd = new MemberNameAndTypeCollection();

      #endregion

      /// <summary>
      /// Initializes a new instance of the EntityTypeMembersSetupPresenter class.
      /// </summary>
      /// <param name="membersSetupView">Interface to the View for the Presenter</param>
      /// <param name="typesSetupModel">Model used to setup the entity type members</param>
      /// <param name="context">Data Context for these operations</param>
      internal EntityTypeMembersSetupPresenter(IEntityTypeMembersSetupView membersSetupView, EntityTypeTypesSetupModel typesSetupModel, IDataContext context)
      {
         // The checks run before any field is set, so a presenter is never built half-initialised.
         if (membersSetupView == null) throw new ArgumentNullException("membersSetupView");
         if (typesSetupModel == null) throw new ArgumentNullException("typesSetupModel");
         if (context == null) throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");

         _membersView = membersSetupView;
         
         // Store off the member types
         foreach (EntityTypeMember mbr in Enum.GetValues(typeof(EntityTypeMember)))
         {
            _internalMemberTypes.Add(new MemberNameAndType(AttributeHelper.GetMemberTypeDisplayName(mbr), mbr));
         }
         
         // Create the model used for this setup
         _model = new EntityTypeMembersSetupModel(typesSetupModel, context);
      }

      #region Implementation of IEntityTypeMembersSetupPresenter

      /// <summary>
      /// Start off this instance of the presenter
      /// </summary>
      public void Start()
      {
         // The view is filled and set to usage 0 and entity type 0 before Begin is called, so the
         // first screen already shows a valid selection.
         SetupMembersView();

         _membersView.Begin();
      }

      #region Methods used to indicate PropertyGrid changes

      /// <summary>
      /// Method designed to execute after the usage category/combo box has changed.  
      /// Note the new usage category should already be set by the View.
      /// </summary>
      public void AfterChangingUsageCategory()
      {
         // This validates the entity type that is still current in the model, before the model
         // learns the new usage. If that fails, AreCurrentMemberTypeSettingsValid puts the view
         // back on the old usage and type, so the switch is refused rather than losing the
         // problem.
         if (!AreCurrentMemberTypeSettingsValid())
            return;

         // The view has already taken the new index. The model follows here, only after validation
         // has passed.
         int newUsageCategoryIndex = _membersView.UsageCategoryIndex;
         _model.CurrentUsage = newUsageCategoryIndex;

         // Make sure the UI is up to date with the correct index and Change the Usage Category
         _membersView.ChangeUsageCategoryIndex(newUsageCategoryIndex);

         // When changing the usage category, the new entity type is set to the first one in the list.
         if (newUsageCategoryIndex >= 0 && newUsageCategoryIndex < _model.NumberOfUsages)
         {
            _membersView.EntityTypeIndex = 0;
            _model.CurrentEntityType = _membersView.GetEntityTypeNumber(_membersView.EntityTypeIndex);
         }
         else
         {
            _membersView.EntityTypeIndex = -1;
            _model.CurrentEntityType = -1;
         }

         // AfterChangingEntityType validates again, but the settings it checks are already valid
         // at this point. Its real job here is to reload the members for the newly chosen type.
         AfterChangingEntityType();
      }

      /// <summary>
      /// Method designed to execute after the entity type in the combo box has changed
      /// Note the new entity index for the current usage is assumed to be set by the View
      /// </summary>
      public void AfterChangingEntityType()
      {
         // As with usage changes, the type being left must pass validation first. On failure, the
         // view is moved back to it.
         if (!AreCurrentMemberTypeSettingsValid())
            return;

         int newEntityTypeNumber = _membersView.GetEntityTypeNumber(_membersView.EntityTypeIndex);
         _model.CurrentEntityType = newEntityTypeNumber;
         _model.CurrentUsage = _membersView.UsageCategoryIndex;

         // -1 signifies there are no types present
         if (newEntityTypeNumber < 0)
         {
            _membersView.ClearAllMemberTypeInfo();
         }
         else
         {
            RefreshMemberTypeSettings();
         }

         UpdateControls();
      }

      /// <summary>
      /// Gets called any time the member type is changed
      /// </summary>
      public void AfterChangingMemberType()
      {
         // Choosing a different member only changes which buttons apply. No model data is touched.
         UpdateControls();
      }

      /// <summary>
      /// Command received to add a new member type
      /// </summary>
      /// <param name="newMemberTypeValue">Member type received, cast as an int</param>
      public void OnNewMemberTypeCommand(int newMemberTypeValue)
      {
         // Casting to an int signifies that we are NOT interested in the enum name
         if (Enum.IsDefined(typeof(EntityTypeMember), newMemberTypeValue))
         {
            EntityTypeMemberOption newMemberType = _model.CreateNewMemberType(_model.CurrentUsage, _model.CurrentEntityType, (EntityTypeMember)newMemberTypeValue);
            int numberOfMembers = _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType);
            // The count is read after the member is created, so the new member is the last one.
            // For example, a count of 4 after the add gives member number 3.
            int newMemberNumber = numberOfMembers - 1;

            // Add a new one for the current member types
            _membersView.SetNumberOfMemberTypes(numberOfMembers);

            AddMemberTypeToList(newMemberNumber, newMemberType);
            _membersView.SelectMemberType(newMemberNumber);

            // The type just added must drop out of the "add" list. This also lets UpdateControls
            // disable Add once every type is in use.
            SetListOfValidMemberTypesToAdd();

            UpdateControls();
         }
      }

      /// <summary>
      /// Received when the user wants to rename a member type
      /// </summary>
      public void OnRenameMemberTypeCommand()
      {
         // The view is passed the member number, not the grid index, because the two can differ.
         _membersView.EditMemberTypeName(_membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex));
      }

      /// <summary>
      /// Received when the user wants to delete a member type
      /// </summary>
      public void OnDeleteMemberTypeCommand()
      {
         // Store off where we were in the current grid
         int curGridMemberIndex = _membersView.MemberTypeIndex;

         // Delete the current member type
         int curModelMemberNumber = _membersView.GetMemberTypeNumber(curGridMemberIndex);
         _model.DeleteMemberType(curModelMemberNumber);

         // The grid is rebuilt from the model, so any row numbers held before this point are
         // stale.
         RefreshMemberTypeSettings();

         int numberOfMembers = _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType);

         // Try and be like the PlanInformation and go back one if we need to
         // to match what they do, otherwise the Delete causes some whacky grid display
         int selectCellIndex = curGridMemberIndex;
         // Deleting the last row moves the selection up one. For example, with 3 members, deleting
         // index 2 leaves 2 members, so index 1 is selected. If no members remain, the index
         // becomes -1.
         if (selectCellIndex >= numberOfMembers)
         {
            selectCellIndex = numberOfMembers - 1;
         }

         _membersView.SelectMemberType(_membersView.GetMemberTypeNumber(selectCellIndex));
         SetListOfValidMemberTypesToAdd();
         UpdateControls();
      }

      /// <summary>
      /// Received when the user wants to move a member type up a single spot in the list (closer to index 0)
      /// </summary>
      public void OnMoveMemberTypeUpCommand()
      {
         // Move Up is disabled on the first row by UpdateControls, which keeps the target index
         // within the list.
         MoveMemberTypeUpOrDown(true);
         UpdateControls();
      }

      /// <summary>
      /// Received when the user wants to move a member type down a single spot in the list (closer to last index)
      /// </summary>
      public void OnMoveMemberTypeDownCommand()
      {
         // Move Down is disabled on the last row by UpdateControls, for the same reason.
         MoveMemberTypeUpOrDown(false);
         UpdateControls();
      }

      /// <summary>
      /// Called to determine if a given name is valid
      /// </summary>
      /// <param name="name">Name to validate</param>
      /// <returns>true if the name is valid</returns>
      public bool IsMemberNameValid(string name)
      {
         // With no valid selected member, every name is reported as invalid.
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return false;

         return _model.IsMemberNameValid(memberNumber, name);
      }

      /// <summary>
      /// This returns the reason recorded by the model's most recent IsMemberNameValid call, so it
      /// is only meaningful right after that call.
      /// </summary>
      public string InvalidMemberNameReason()
      {
         return _model.InvalidMemberTypeNameReason;
      }

      /// <summary>
      /// Received when the name of the member type has changed
      /// </summary>
      /// <param name="name">The new name</param>
      public void AfterChangingMemberTypeName(string name)
      {
         // Every AfterChanging handler below follows the same pattern. It ignores the call when no
         // member in range is selected, writes the model, rebuilds the grid, reselects the member,
         // and updates buttons. The reselect is needed because RefreshMemberTypeSettings clears
         // the grid.
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         _model.SetMemberTypeName(memberNumber, name);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the visibility of the member type has changed.  All outside world sees is {name + type + visibility}
      /// </summary>
      /// <param name="isNowVisible">New visibility flag</param>
      public void AfterChangingMemberTypeVisibility(bool isNowVisible)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         _model.SetMemberTypeVisibility(memberNumber, isNowVisible);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the member type for the settings type has changed
      /// </summary>
      /// <param name="newMemberTypeValue">New value as an int</param>
      public void AfterChangingSettingsMemberType(int newMemberTypeValue)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         // The int is cast without an IsDefined check. The value is expected to come from the list
         // supplied by SetValidSettingsMemberTypes.
         _model.SetMemberTypeSettingsMemberType(memberNumber, (EntityTypeMember)newMemberTypeValue);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the member type for the material or tools compatibilty code has changed
      /// </summary>
      /// <param name="newMemberTypeValue">New value as an int</param>
      public void AfterChangingMaterialCompatibilityMemberType(int newMemberTypeValue)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         _model.SetMemberTypeMaterialCompatibilityMemberType(memberNumber, (EntityTypeMember)newMemberTypeValue);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the material or tool compatibliity options have changed
      /// </summary>
      /// <param name="newCompatibilityOptions">The material or tool compatibility code</param>
      public void AfterChangingMaterialCompatibilityOptions(string newCompatibilityOptions)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         _model.SetMemberTypeMaterialCompatibilityOptions(memberNumber, newCompatibilityOptions);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the image type for the entity has changed
      /// </summary>
      /// <param name="newImageTypeValue">The new image setting</param>
      public void AfterChangingTypeImage(int newImageTypeValue)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         // The image code comes from the codes passed to SetValidImageTypes.
         _model.SetMemberTypeImageType(memberNumber, (MemberTypeImageType)newImageTypeValue);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }

      /// <summary>
      /// Received when the default member type has changed
      /// </summary>
      /// <param name="newMemberTypeValue">The new Member Type</param>
      public void AfterChangingDefaultMemberType(int newMemberTypeValue)
      {
         int memberNumber = _membersView.GetMemberTypeNumber(_membersView.MemberTypeIndex);
         if ((memberNumber <= -1) || (memberNumber >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         // This can create a second self-default or a loop of defaults. Those problems are only
         // caught later, by AreCurrentMemberTypeSettingsValid on switch or save.
         _model.SetMemberTypeDefaultMemberType(memberNumber, (EntityTypeMember)newMemberTypeValue);

         RefreshMemberTypeSettings();
         _membersView.SelectMemberType(memberNumber);
         UpdateControls();
      }
      #endregion

      /// <summary>
      /// Received when the user wants to save all changes
      /// </summary>
      public void OnSaveCommand()
      {
         // Nothing is saved while the current entity type breaks the single-default,
         // circular-default or duplicate-name rules.
         if (!AreCurrentMemberTypeSettingsValid())
            return;

         if (_model.SaveMembers())
         {
            _membersView.Finish();
         }
         else
         {
            // On a failed save, the form stays open so the user keeps their edits.
            _membersView.IndicateProblemSavingMemberTypes();
         }
      }

      /// <summary>
      /// Command received when the user wants to cancel all changes
      /// </summary>
      public void OnCancelCommand()
      {
         // True means "OK to finish". Clean data finishes without asking, and dirty data finishes
         // only if the user confirms.
         bool dataHasChanged = true;
         if (_model.AreMembersDirty)
         {
            dataHasChanged = _membersView.ConfirmOKToCancelChanges();
         }

         if (dataHasChanged)
            _membersView.Finish();
      }

      /// <summary>
      /// Determine if the user can close the form
      /// </summary>
      /// <returns>true if the data is clean, or the data has changed but the user said OK</returns>
      public bool CanUserCloseForm()
      {
         // The same rule as cancel, but the form itself does the closing.
         bool canClose = true;
         if (_model.AreMembersDirty)
         {
            canClose = _membersView.ConfirmOKToCancelChanges();
         }

         return canClose;
      }
      #endregion

      #region Private methods

      /// <summary>
      /// Setup the view for the presenter
      /// </summary>
      private void SetupMembersView()
      {
         // BeginInitialization and FinishInitialization bracket the bulk load of usage categories,
         // entity types and option names.
         _membersView.BeginInitialization();

         _membersView.Presenter = this;
         _membersView.NumberOfUsageCategories = _model.NumberOfUsages;

         // Now Loop over each Usage Category
         for (int i = 0; i < _model.NumberOfUsages; i++)
         {
            _membersView.SetUsageCategoryInfo(i, _model.GetUsageCategoryName(i), _model.GetUsageCategoryImage(i));

            int numberOfTypes = _model.GetNumberOfEntityTypesInUsageCategory(i);

            // Setup up the entity type numbers
            List<int> entityTypes = new List<int>(numberOfTypes);
            // Entity type numbers are simply 0 to numberOfTypes - 1 within each usage category.
            for (int nType = 0; nType < numberOfTypes; nType++)
            {
               entityTypes.Add(nType);
            }
            _membersView.SetEntityTypesForUsageCategory(i, numberOfTypes, entityTypes, _model.GetUsageCategoryTypeUsageCats(i), _model.GetUsageCategoryTypeNames(i));
         }

         // Setup the material/tool code list
         List<string> possibleMaterialCodeOptionNames = new List<string>();
         // skip the first name because it's not needed and would be confusing to the user
         string[] possibleMaterialCodeOptions = Enum.GetNames(typeof(MaterialCompatibilityCodes));
         // The loop starts at 1, so the first name in MaterialCompatibilityCodes is never offered
         // to the user.
         for (int i = 1; i < possibleMaterialCodeOptions.Length; i++)
         {
            possibleMaterialCodeOptionNames.Add(possibleMaterialCodeOptions[i]);

         }
         _membersView.SetValidMaterialCompatibilityOptionNames(possibleMaterialCodeOptionNames);

         _membersView.FinishInitialization();

         // Set things to a good state
         _membersView.ChangeUsageCategoryIndex(0);
         // The view and the model must agree on usage and type before RefreshMemberTypeSettings
         // reads CurrentTypeMembers.
         _model.CurrentUsage = 0;

         _membersView.EntityTypeIndex = 0;
         _model.CurrentEntityType = _membersView.GetEntityTypeNumber(_membersView.EntityTypeIndex);

         RefreshMemberTypeSettings();

         UpdateControls();
      }

      /// <summary>
      /// Update the active controls
      /// </summary>
      private void UpdateControls()
      {
         int usageCatIndex = _membersView.UsageCategoryIndex;
         // With no valid usage category, the buttons are left as they are.
         if ((usageCatIndex < 0) || (usageCatIndex >= _model.NumberOfUsages))
            return;

         int entityTypeIndex = _membersView.EntityTypeIndex;
         int memberIndex = _membersView.MemberTypeIndex;

         _membersView.EnsureEntityTypeIsVisible(entityTypeIndex);
         _membersView.EnsureMemberTypeIsVisible(memberIndex);

         // No need to enable the buttons if we aren't editing a type
         if (entityTypeIndex < 0)
         {
            // Without an entity type, every member command is disabled.
            _membersView.AllowAddType = false;
            _membersView.AllowDeleteType = false;
            _membersView.AllowRenameType = false;
            _membersView.AllowMoveTypeUp = false;
            _membersView.AllowMoveTypeDown = false;

            return;
         }

         // We can add a new one if there is anything in the one list
         _membersView.AllowAddType = _currentMemberTypesToAdd.Any();

         // No need to enable the buttons if we aren't editing a member
         if (memberIndex < 0)
         {
            _membersView.AllowDeleteType = false;
            _membersView.AllowRenameType = false;
            _membersView.AllowMoveTypeUp = false;
            _membersView.AllowMoveTypeDown = false;

            return;
         }
         
         // Delete is always allowed for a selected member. The single-default rule is enforced
         // later, at validation.
         _membersView.AllowDeleteType = true; 
         _membersView.AllowRenameType = true;

         bool isFirstMemberInList = _membersView.IsMemberTypeIndexFirstInList(memberIndex);
         bool isLastMemberInList = _membersView.IsMemberTypeIndexLastInList(memberIndex);

         // Moves are blocked at the ends of the list, which keeps MoveMemberTypeUpOrDown from
         // targeting a row outside it.
         _membersView.AllowMoveTypeUp = !isFirstMemberInList;
         _membersView.AllowMoveTypeDown = !isLastMemberInList;
      }

      /// <summary>
      /// Helper method used to reload all the information needed for the member type settings view
      /// </summary>
      private void RefreshMemberTypeSettings()
      {
         // The option lists are rebuilt before the rows, because AddMemberTypeToList shows names
         // from these same model collections.
         SetListOfValidMemberTypesToAdd();
         SetListOfValidSettingsMemberTypes();
         SetListOfValidMaterialCompatibilityMemberTypes();
         SetListOfValidImageTypes();
         SetListOfValidDefaultMemberTypes();

         // The grid is cleared and rebuilt every time, so rows hidden or shown by a visibility
         // change are redrawn from scratch.
         _membersView.ClearAllMemberTypeInfo();  // Needed incase the types change visibility

         EntityTypeMemberOptionCollection curMemberTypes = _model.CurrentTypeMembers;
         if (curMemberTypes == null)
         {
            // A null member list is shown as zero rows.
            _membersView.SetNumberOfMemberTypes(0);
            return;
         }

         // Setup the current member type list
         _membersView.SetNumberOfMemberTypes(curMemberTypes.Count);

         for (int i = 0; i < curMemberTypes.Count; i++)
         {
            EntityTypeMemberOption curMbr = curMemberTypes[i];
            AddMemberTypeToList(i, curMbr);
         }
      }

      /// <summary>
      /// Add a new member type to the list
      /// </summary>
      /// <param name="mbrNumber">The 0 based order that the new guy should be added</param>
      /// <param name="mbrToAdd">The new member type to add</param>
      private void AddMemberTypeToList(int mbrNumber, EntityTypeMemberOption mbrToAdd)
      {
         // These three collections are fetched again for every row, so a change made by one setter
         // is seen by all rows.
         MemberNameAndTypeCollection memberTypesForSettingsCollection = _model.GetUniqueVisibleMemberTypeNames(_model.CurrentUsage, _model.CurrentEntityType);
         MemberNameAndTypeCollection memberTypesForCompatibilityCollection = _model.GetValidMaterialCompatibilityMemberTypes(_model.CurrentUsage, _model.CurrentEntityType);
         MemberNameAndTypeCollection validDefaultMemberTypeCollection = _model.GetValidDefaultMemberTypes(_model.CurrentUsage, _model.CurrentEntityType);

         // Indexes into the combo, make sure they are not -1, if they are use 0
         int settingsIndex = memberTypesForSettingsCollection.Types.IndexOf(mbrToAdd.SettingsType);
         // A value not in the list shows the first entry instead. This assumes each collection has
         // at least one entry, otherwise Names[0] throws.
         if (settingsIndex == -1)
         {
            settingsIndex = 0;
         }
         int compatibilityIndex = memberTypesForCompatibilityCollection.Types.IndexOf(mbrToAdd.MaterialCompatibilityType);
         if (compatibilityIndex == -1)
         {
            compatibilityIndex = 0;
         }
         int defaultIndex = validDefaultMemberTypeCollection.Types.IndexOf(mbrToAdd.DefaultType);
         if (defaultIndex == -1)
         {
            defaultIndex = 0;
         }

         // The row's compatibility code is formatted with "g", so it appears as the enum name, or
         // as comma-separated names for combined flags.
         _membersView.AddMemberType(mbrNumber, AttributeHelper.GetMemberTypeDisplayName(mbrToAdd.Type), mbrToAdd.TypeName, 
            memberTypesForSettingsCollection.Names[settingsIndex], _model.CanEditSettingsMemberType(mbrToAdd), mbrToAdd.Visible,
            memberTypesForCompatibilityCollection.Names[compatibilityIndex], Enum.Format(typeof (MaterialCompatibilityCodes), mbrToAdd.MaterialCompatibilityCode, "g"),
            _model.CanEditMaterialCompatibilityOptions(mbrToAdd), (int)mbrToAdd.ImageType, validDefaultMemberTypeCollection.Names[defaultIndex]);
      }


      /// <summary>
      /// Used to search all the member types available for setting up to determine what member types have not been added for the current member.
      /// (This will usually contain the word "Advanced" in the column).  Was CollectNonUsedMembers
      /// </summary>
      private void SetListOfValidMemberTypesToAdd()
      {
         // Work off the current member
         EntityTypeMemberOptionCollection existingMemberTypes = _model.CurrentTypeMembers;

         // Start off with an empty collection and work through all of the members to find any not used in the member collection
         _currentMemberTypesToAdd.Clear();

         // The result is every member type not yet in the current entity type, in enum order. It
         // drives the Add list and AllowAddType.
         for (int i = 0; i < _internalMemberTypes.Count; i++)
         {
            if (existingMemberTypes == null || existingMemberTypes.Find(_internalMemberTypes[i].Type) == null)
            {
               _currentMemberTypesToAdd.Add(new MemberNameAndType(_internalMemberTypes[i].Name, _internalMemberTypes[i].Type));
            }
         }

         // pass the new info to the view
         _membersView.SetValidMemberTypesToAdd(_currentMemberTypesToAdd.Values, _currentMemberTypesToAdd.Names);
      }

      /// <summary>
      /// Method used to search all the settings types available for setting up to determine what member types have been added for the current member.  Was CollectNonUsedMembers
      /// </summary>
      private void SetListOfValidSettingsMemberTypes()
      {
         // Work off the current member
         MemberNameAndTypeCollection memberTypesForSettingsCollection = _model.GetUniqueVisibleMemberTypeNames(_model.CurrentUsage, _model.CurrentEntityType);

         // pass the new info to the view
         _membersView.SetValidSettingsMemberTypes(memberTypesForSettingsCollection.Values, memberTypesForSettingsCollection.Names);
      }

      /// <summary>
      /// Method used to search all the material and tools codes for the available member types for the current member.
      /// </summary>
      private void SetListOfValidMaterialCompatibilityMemberTypes()
      {
         // Work off the current member
         MemberNameAndTypeCollection memberTypesForSettingsCollection = _model.GetValidMaterialCompatibilityMemberTypes(_model.CurrentUsage, _model.CurrentEntityType);

         // pass the new info to the view
         _membersView.SetValidMaterialCompatibilityMemberTypes(memberTypesForSettingsCollection.Values, memberTypesForSettingsCollection.Names);
      }

      /// <summary>
      /// Method used to search all the image types available for setting up to determine what images are valid for the current member.
      /// </summary>
      private void SetListOfValidImageTypes()
      {
         // Work off the current entity type
         List<MemberTypeImageType> validMemberTypeImageTypesForUsageCat = _model.GetMemberTypeImageTypesForUsageCategory(_model.CurrentUsage);

         // These three lists stay parallel, with one image, code and description per valid image
         // type, in the order the model returns them.
         List<MemoryStream> typeImages = new List<MemoryStream>();
         List<int> typeImageCodes = new List<int>();
         List<string> typeImageDescriptions = new List<string>();

         // First item should always be the question mark since it's a valid type across all usages
         foreach (MemberTypeImageType typeImageType in validMemberTypeImageTypesForUsageCat)
         {
            typeImages.Add(EntityTypeManager.GetMemberTypeImage(typeImageType));
            typeImageCodes.Add((int)typeImageType);
            typeImageDescriptions.Add(_model.GetMemberTypeImageTypeName(typeImageType));
         }

         // pass the new info to the view
         _membersView.SetValidImageTypes(typeImages, typeImageCodes, typeImageDescriptions);
      }

      /// <summary>
      /// Method used to search all the default member types available for setting up to determine what member types have been added for the current member.  
      /// </summary>
      private void SetListOfValidDefaultMemberTypes()
      {
         // The default choices are sent separately from the settings choices because the model may
         // restrict them differently.
         MemberNameAndTypeCollection memberTypesForDefaultCollection = _model.GetValidDefaultMemberTypes(_model.CurrentUsage, _model.CurrentEntityType);

         // pass the new info to the view
         _membersView.SetValidDefaultMemberTypes(memberTypesForDefaultCollection.Values, memberTypesForDefaultCollection.Names);
      }

      /// <summary>
      /// Helper method used to change locations for member types
      /// </summary>
      /// <param name="moveUp">If true, then move the member type up one position closer to first (index = 0)<br></br>
      /// If false, then move it one position down closer to last</param>
      private void MoveMemberTypeUpOrDown(bool moveUp)
      {
         // Store off where we were in the current grid
         int curGridMemberIndex = _membersView.MemberTypeIndex;
         // Out-of-range selections are ignored, so a stale index never reaches the swap.
         if ((curGridMemberIndex <= -1) || (curGridMemberIndex >= _model.GetNumberOfMembersInEntityType(_model.CurrentUsage, _model.CurrentEntityType)))
            return;

         // Move it one somewhere
         int targetGridMemberIndex = curGridMemberIndex + (moveUp ? -1 : 1);

         // The swap uses the member numbers behind both grid rows, not the grid indexes.
         _model.SwapEntityMemberTypePositions(_model.CurrentUsage, _model.CurrentEntityType, _membersView.GetMemberTypeNumber(curGridMemberIndex), _membersView.GetMemberTypeNumber(targetGridMemberIndex));

         RefreshMemberTypeSettings();
         // After the refresh, the selection follows the moved member to its new row.
         _membersView.SelectMemberType(_membersView.GetMemberTypeNumber(targetGridMemberIndex));
      }

      /// <summary>
      /// Used to check for member types that are invalid, meaning that they point to known member types within the same entity type.
      /// Also can occur when more than one default is specified
      /// </summary>
      /// <returns>True if the member types are valid, false otherwise</returns>
      private bool AreCurrentMemberTypeSettingsValid()
      {
         bool memberTypesAreOK = true;
         bool defaultMemberTypesAreReferencedCircularly = false;
         bool membersHaveValidNames = true;

         // This is filled in by the circular check and shown in its message.
         string circularReferenceMemberTypes = string.Empty;

         // May be valid to have an empty list
         if (_model.CurrentTypeMembers == null)
            return true;

         // Check each member type to make sure they are valid member types for the entity type
         int numDefaultMemberTypes = 0;
         // A member whose DefaultType is its own Type is a self-default. Exactly one is required;
         // zero or two both fail.
         foreach (EntityTypeMemberOption curMember in _model.CurrentTypeMembers)
         {
            if (curMember.Type == curMember.DefaultType)
            {
               numDefaultMemberTypes += 1;
            }
         }
         // Make sure they only have one default member type
         if (numDefaultMemberTypes != 1)
         {
            memberTypesAreOK = false;
         }
         
         // This runs even when the single-default check has already failed, so all problems are
         // reported together.
         defaultMemberTypesAreReferencedCircularly = DoDefaultMemberTypesHaveACircularReference(ref circularReferenceMemberTypes);

         // Check to make sure there aren't any duplicate visible names for member types
         foreach (EntityTypeMemberOption curMember1 in _model.CurrentTypeMembers)
         {
            // If the member type isn't visible, we don't care what name it has
            if (!curMember1.Visible)
               continue;
            // The pairs are compared by reference, so a member is skipped only against itself. Two
            // distinct members with the same name are still compared.
            foreach (EntityTypeMemberOption curMember2 in _model.CurrentTypeMembers)
            {
               // If the member type isn't visible, we don't care what name it has
               if (!curMember2.Visible)
                  continue;
               // Names are compared ignoring case, so "Base" and "base" count as duplicates.
               if (curMember1 == curMember2)
                  continue;
               string member1Name = curMember1.TypeName;
               string member2Name = curMember2.TypeName;

               // We know the names for all visible members are valid, so we don't have to check
               // for blank visible names
                if (String.Compare(member1Name, member2Name, true) == 0)
                {
                  // Not valid
                  membersHaveValidNames = false;
                  // One duplicate is enough to fail, so both loops stop at the first match.
                  break;
                }
            }
            if (!membersHaveValidNames)
               break;
         }

         // Tell the user what the problem is
         if (!memberTypesAreOK || defaultMemberTypesAreReferencedCircularly || !membersHaveValidNames)
         {
            // Take ourselves back to the problem usage category/entity type
            _membersView.ChangeUsageCategoryIndex(_model.CurrentUsage);
            // The model's current usage and entity type are reapplied to the view, so the user
            // sees the type that failed, not the one they tried to switch to.
            _membersView.EntityTypeIndex = _model.CurrentEntityType;

            if (!memberTypesAreOK)
               _membersView.IndicateDefaultMemberTypesMustHaveSingleSelfReference();

            if (defaultMemberTypesAreReferencedCircularly)
               _membersView.IndicateDefaultMemberTypesHaveCircularReference(circularReferenceMemberTypes);

            if (!membersHaveValidNames)
               _membersView.IndicateDefaultVisibleMemberTypesHaveDuplicateNames();
         }

         // Each failed rule gets its own message, and the result is true only if all three rules
         // pass.
         return memberTypesAreOK && !defaultMemberTypesAreReferencedCircularly && membersHaveValidNames;
      }

      /// <summary>
      /// Used by the entity type member validation to look for circular references for member types
      /// </summary>
      private bool DoDefaultMemberTypesHaveACircularReference(ref string circularReferenceMemberTypes)
      {
         bool defaultMemberTypesAreReferencedCircularly = false;
         // The path text is rebuilt for each member and kept only if a cycle is found. For
         // example, for A -> B -> A it reads "A, B, A".
         circularReferenceMemberTypes = string.Empty;
         // For each member type in the list, follow their default member type reference and
         // see if any of them reference themselves
         foreach (EntityTypeMemberOption curMember in _model.CurrentTypeMembers)
         {
            circularReferenceMemberTypes = curMember.Type.ToString ();
            EntityTypeMember curMemberType = curMember.DefaultType;
            // Each member's DefaultType is expected to be present in CurrentTypeMembers, since the
            // indexer result is used without a null check.
            EntityTypeMemberOption searchMember = _model.CurrentTypeMembers[curMemberType];
            int steps = 0;
            // The walk stops as soon as it reaches a self-default member, which ends a chain
            // without a cycle.
            while (searchMember.Type != searchMember.DefaultType)
            {
               // A chain longer than the list is caught in a loop that this member is not part of;
               // that loop is reported when one of its own members is checked
               if (++steps > _model.CurrentTypeMembers.Count)
                  break;
               circularReferenceMemberTypes += ", " + searchMember.Type.ToString ();
               curMemberType = searchMember.DefaultType;
               searchMember = _model.CurrentTypeMembers[curMemberType];
               // we found a circular reference - we are done
               if (searchMember == curMember)
               {
                  circularReferenceMemberTypes += ", " + searchMember.Type.ToString ();
                  defaultMemberTypesAreReferencedCircularly = true;
                  break;
               }
            }
            if (defaultMemberTypesAreReferencedCircularly)
               break;
         }
         // Clearing the path here keeps a partial chain from a member without a cycle out of the
         // caller's message.
         if (!defaultMemberTypesAreReferencedCircularly)
            circularReferenceMemberTypes = string.Empty;

         return defaultMemberTypesAreReferencedCircularly;
      }

      #endregion

   }
}
