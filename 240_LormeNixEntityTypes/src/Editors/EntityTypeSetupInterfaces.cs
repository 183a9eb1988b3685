using System.Collections.Generic;
using System.IO;

namespace LormeNix.EntityTypes.Editors
{
    // The views of the entity type editor and the presenters they report to, as the presenters
    // (part 240) and the setup dialogs that implement the views (part 242) call them.

    /// <summary>
    /// What every setup dialog asks of its presenter.
    /// </summary>
    public interface IEntityTypeSetupPresenterBase
    {
        bool CanUserCloseForm();
    }

    public interface IEntityTypeTypesSetupPresenter : IEntityTypeSetupPresenterBase
    {
        void AfterChangingPropertyValue(string property);
        void AfterChangingType();
        void AfterChangingTypeImage();
        void AfterChangingTypeName(string name);
        void AfterChangingUsageCategory();
        string GetPropertyDescription(string propName);
        string InvalidTypeNameReason();
        bool IsTypeNameTheDefaultType(string name);
        bool IsTypeNameValid(string name);
        void OnCancelCommand();
        void OnCopyTypeCommand();
        void OnDeleteTypeCommand();
        void OnEditEditorSettingsCommand();
        void OnEditEntityTypeGroupsCommand();
        void OnEditMemberTypesCommand();
        void OnMoveTypeDownCommand();
        void OnMoveTypeUpCommand();
        void OnNewTypeCommand();
        void OnRenameTypeCommand();
        void OnSaveCommand();
        void OnSetTypeAsDefaultCommand();
    }

    public interface IEntityTypeMembersSetupPresenter : IEntityTypeSetupPresenterBase
    {
        void AfterChangingDefaultMemberType(int newMemberTypeValue);
        void AfterChangingEntityType();
        void AfterChangingMaterialCompatibilityMemberType(int newMemberTypeValue);
        void AfterChangingMaterialCompatibilityOptions(string newCompatibilityOptions);
        void AfterChangingMemberType();
        void AfterChangingMemberTypeName(string name);
        void AfterChangingMemberTypeVisibility(bool isNowVisible);
        void AfterChangingSettingsMemberType(int newMemberTypeValue);
        void AfterChangingTypeImage(int newImageTypeValue);
        string InvalidMemberNameReason();
        bool IsMemberNameValid(string name);
        void OnCancelCommand();
        void OnDeleteMemberTypeCommand();
        void OnMoveMemberTypeDownCommand();
        void OnMoveMemberTypeUpCommand();
        void OnNewMemberTypeCommand(int newMemberTypeValue);
        void OnRenameMemberTypeCommand();
        void OnSaveCommand();
    }

    public interface IEntityTypeGroupsSetupPresenter : IEntityTypeSetupPresenterBase
    {
        void AfterChangingGroupName(string name);
        void AfterChangingSubGroupName(string name);
        void AfterSelectingGroup();
        void AfterSelectingSubGroup();
        bool CanDragDropSelectedItems();
        bool CanShowMoveToSubGroupsContextMenu();
        string GetEntityTypeToolTip(int subGroupNumber, int typeNumber);
        string GetSubGroupToolTip(int subGroupNumber);
        string InvalidGroupNameReason();
        string InvalidSubGroupNameReason();
        bool IsEntityTypeSelectionValid(int subGroupNumber, int typeNumber);
        bool IsGroupNameValid(string name);
        bool IsSubGroupAValidDropTarget(int destinationSubGroupNumber);
        bool IsSubGroupAValidMoveToTarget(int destinationSubGroupNumber);
        bool IsSubGroupNameValid(string name);
        bool IsSubGroupSelectionValid(int subGroupNumber);
        void OnCancelCommand();
        void OnCopyGroupCommand();
        void OnCreateBasicSubGroupStructureCommand();
        void OnDeleteGroupCommand();
        void OnDeleteSubGroupCommand();
        void OnMoveTypesDownCommand();
        void OnMoveTypesToASubGroup(int destinationSubGroupNumber, bool createNewSubGroup, int insertTypesAt);
        void OnMoveTypesUpCommand();
        void OnNewGroupCommand();
        void OnNewSubGroupCommand();
        void OnRenameGroupCommand();
        void OnRenameSubGroupCommand();
        void OnSaveCommand();
        void OnSetDefaultLabelingGroupCommand(bool isNowSelected);
        void OnSetDefaultMaterialsGroupCommand(bool isNowSelected);
        void OnSetRoundingWastageGroupCommand(bool isNowSelected);
    }

    public interface IEntityTypeEditorSettingsSetupPresenter : IEntityTypeSetupPresenterBase
    {
        void EntityTypeNameLimitValueChanged(int newLength);
        void GroupNameLimitValueChanged(int newLength);
        string InvalidEntityTypeNameLengthReason();
        string InvalidGroupNameLengthReason();
        string InvalidLowPitchTCProfileMaxPitchReason();
        string InvalidMemberTypeNameLengthReason();
        string InvalidSteppedBCProfileMaxStepHeightReason();
        string InvalidSteppedTCProfileMaxStepHeightReason();
        string InvalidSteppedTCProfileMinHorizSegmentLengthReason();
        string InvalidSubGroupNameLengthReason();
        string InvalidVaultedSteppedBCProfileMinHorizSegmentLengthReason();
        string InvalidWallPlateTouchingMaxEndIntersectionDistanceReason();
        bool IsEntityTypeNameLengthSettingValid(int newLength);
        bool IsGroupNameLengthSettingValid(int newLength);
        bool IsLowPitchTCProfileMaxPitchSettingValid(float newPitch);
        bool IsMemberTypeNameLengthSettingValid(int newLength);
        bool IsSteppedBCProfileMaxStepHeightSettingValid(string newStepHeight);
        bool IsSteppedTCProfileMaxStepHeightSettingValid(string newStepHeight);
        bool IsSteppedTCProfileMinHorizSegmentLengthSettingValid(string newSegmentLength);
        bool IsSubGroupNameLengthSettingValid(int newLength);
        bool IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid(string newSegmentLength);
        bool IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid(string newIntersectionDistance);
        void LowPitchTCProfileMaxPitchValueChanged(float newPitch);
        void MemberTypeNameLimitValueChanged(int newLength);
        void OnCancelCommand();
        void OnSaveCommand();
        void SteppedBCProfileMaxStepHeightValueChanged(string newStepHeight);
        void SteppedTCProfileMaxStepHeightValueChanged(string newStepHeight);
        void SteppedTCProfileMinHorizSegmentLengthValueChanged(string newSegmentLength);
        void SubGroupNameLimitValueChanged(int newLength);
        void VaultedSteppedBCProfileMinHorizSegmentLengthValueChanged(string newSegmentLength);
        void WallPlateTouchingMaxEndIntersectionDistanceValueChanged(string newIntersectionDistance);
    }

    public interface IEntityTypeTypesSetupView
    {
        IEntityTypeTypesSetupPresenter Presenter { set; }
        bool AllowCopyType { set; }
        bool AllowDeleteType { set; }
        bool AllowEditEditorSettings { set; }
        bool AllowEditEntityTypeGroups { set; }
        bool AllowEditMemberTypes { set; }
        bool AllowMoveTypeDown { set; }
        bool AllowMoveTypeUp { set; }
        bool AllowNewType { set; }
        bool AllowRenameType { set; }
        bool AllowSelectImage { set; }
        bool AllowSetAsDefault { set; }
        int EntityTypeIndex { get; set; }
        int ImageType { get; set; }
        int NumberOfUsageCategories { set; }
        List<string> PropertyGroupNames { set; }
        int UsageCategoryIndex { get; }
        void AddImageToImageCollection(MemoryStream imageStream, int imageType);
        void AssignPropertyToPropertyGroup(string property, string propertyGroup);
        void Begin();
        void BeginInitialization();
        void ChangeUsageCategoryIndex(int newUsageCategoryIndex);
        bool ConfirmOKToCancelChanges();
        bool ConfirmOKToDeleteType(int indexToConfirm);
        void DeleteEntityType(int indexToRemove);
        void EditEntityTypeName(int indexToEdit);
        void EmptyImageCollection();
        void EnableProperty(string property, bool enable);
        void EnsureTypeIsVisible(int indexToMakeVisible);
        void Finish();
        void FinishInitialization();
        int GetPropertyValue(string property, int defaultValue);
        void IndicateEntityTypeGroupsNeedEditing();
        void IndicateProblemSavingEntityTypes();
        void InsertEntityType(int indexToInsertAt, string newType);
        void RenameEntityType(int indexToRename, string newName);
        void SetEntityTypesForUsageCategory(int usageCat, List<string> types);
        void SetPropertiesForUsageCategory(int usageCat, List<string> properties);
        void SetPropertyValue(string property, int value);
        void SetTypeAsDefaultType(int indexToSetAsDefault);
        void SetUsageCategoryInfo(int usageCat, string name, MemoryStream imageStream);
        void SwapEntityTypePositions(int index1, int index2);
    }

    public interface IEntityTypeMembersSetupView
    {
        IEntityTypeMembersSetupPresenter Presenter { set; }
        bool AllowAddType { set; }
        bool AllowDeleteType { set; }
        bool AllowMoveTypeDown { set; }
        bool AllowMoveTypeUp { set; }
        bool AllowRenameType { set; }
        int EntityTypeIndex { get; set; }
        int MemberTypeIndex { get; }
        int NumberOfUsageCategories { set; }
        int UsageCategoryIndex { get; }
        void AddMemberType(int memberTypeNumber, string memberTypeName, string memberName, string settingsMemberName, bool canEditSettingsMember,
            bool isVisible, string materialCompatibilityMemberTypeName, string materialCompatibilityOptions, bool canEditMaterialCompatibilityOptions, int imageType, string defaultMemberTypeName);
        void Begin();
        void BeginInitialization();
        void ChangeUsageCategoryIndex(int newUsageCategoryIndex);
        void ClearAllMemberTypeInfo();
        bool ConfirmOKToCancelChanges();
        void EditMemberTypeName(int memberTypeNumberToEdit);
        void EnsureEntityTypeIsVisible(int indexToMakeVisible);
        void EnsureMemberTypeIsVisible(int indexToMakeVisible);
        void Finish();
        void FinishInitialization();
        int GetEntityTypeNumber(int indexToFind);
        int GetMemberTypeNumber(int indexToFind);
        void IndicateDefaultMemberTypesHaveCircularReference(string circularReferenceMemberTypes);
        void IndicateDefaultMemberTypesMustHaveSingleSelfReference();
        void IndicateDefaultVisibleMemberTypesHaveDuplicateNames();
        void IndicateProblemSavingMemberTypes();
        bool IsMemberTypeIndexFirstInList(int indexToCheck);
        bool IsMemberTypeIndexLastInList(int indexToCheck);
        void SelectMemberType(int memberTypeNumberToSelect);
        void SetEntityTypesForUsageCategory(int usageCat, int numTypes, List<int> typeNumbers, List<int> typeUsages, List<string> typeNames);
        void SetNumberOfMemberTypes(int numMemberTypes);
        void SetUsageCategoryInfo(int usageCat, string name, MemoryStream imageStream);
        void SetValidDefaultMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames);
        void SetValidImageTypes(List<MemoryStream> imageStreams, List<int> imageTypes, List<string> imageNames);
        void SetValidMaterialCompatibilityMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames);
        void SetValidMaterialCompatibilityOptionNames(List<string> optionNames);
        void SetValidMemberTypesToAdd(List<int> memberTypeValues, List<string> memberTypeNames);
        void SetValidSettingsMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames);
    }

    public interface IEntityTypeGroupsSetupView
    {
        IEntityTypeGroupsSetupPresenter Presenter { set; }
        bool AllowCopyGroup { set; }
        bool AllowCreateBasicSubGroupStructure { set; }
        bool AllowDeleteGroup { set; }
        bool AllowDeleteSubGroup { set; }
        bool AllowMoveTypeDown { set; }
        bool AllowMoveTypeUp { set; }
        bool AllowNewGroup { set; }
        bool AllowNewSubGroup { set; }
        bool AllowRenameGroup { set; }
        bool AllowRenameSubGroup { set; }
        int CurrentSubGroup { get; set; }
        int CurrentSubGroupDisplayIndex { get; set; }
        SelectedEntityTypes EntityTypeSelection { get; set; }
        int NumberOfGroups { set; }
        int NumberOfUsageCategories { set; }
        int SelectedGroup { get; }
        int SelectedGroupDisplayIndex { get; }
        void Begin();
        void BeginInitialization();
        void ChangeSelectedGroup(int groupNumberToSelect);
        void ChangeSelectedGroupByDisplayIndex(int groupIndexToSelect);
        bool ConfirmOKToCancelChanges();
        bool ConfirmOKToDeleteGroup(int groupNumberToConfirm);
        bool ConfirmOKToDeleteSubGroup(int subGroupNumberToConfirm);
        void EditGroupName(int groupNumberToEdit);
        void EditSubGroupName(int subGroupNumberToEdit);
        void EnsureSubGroupIsVisible(int subGroupNumberToMakeVisible);
        void Finish();
        void FinishInitialization();
        void IndicateAllDefaultGroupsMustBeSelected();
        void IndicateAtLeastOneGroupIsRequired();
        void IndicateGroupStructureIsInvalid();
        void IndicateProblemSavingGroups();
        void RenameGroup(int groupNumberToRename, string newName);
        void RenameSubGroup(int subGroupNumberToRename, string newName);
        void SetEntityTypesForSubGroup(int group, int subGroup, int numTypes, List<int> typeNumbers, List<int> typeUsages, List<string> typeNames);
        void SetGroupDefaultGroupInfo(int groupNumber, bool isDefaultLabelingGroup, bool isDefaultMaterialsGroup, bool isRoundingWastageGroup);
        void SetGroupInfo(int group, string name, int numSubGroups, bool isDefaultLabelingGroup, bool isDefaultMaterialsGroup, bool isRoundingWastageGroup);
        void SetSubGroupInfo(int group, int subGroup, string name, int usageCat);
        void SetUsageCategoryInfo(int usageCat, MemoryStream imageStream, MemoryStream subGroupImageStream);
        void SwapEntityTypePositions(int index1, int index2);
    }

    public interface IEntityTypeEditorSettingsSetupView
    {
        IEntityTypeEditorSettingsSetupPresenter Presenter { set; }
        int EntityTypeNameLengthLimit { set; }
        int GroupNameLengthLimit { set; }
        float LowPitchTCProfileMaxPitch { set; }
        int MaxEntityTypeNameLengthLimit { set; }
        int MaxGroupNameLengthLimit { set; }
        int MaxMemberTypeNameLengthLimit { set; }
        int MaxSubGroupNameLengthLimit { set; }
        int MemberTypeNameLengthLimit { set; }
        string SteppedBCProfileMaxStepHeight { set; }
        string SteppedTCProfileMaxStepHeight { set; }
        string SteppedTCProfileMinHorizSegmentLength { set; }
        int SubGroupNameLengthLimit { set; }
        string VaultedSteppedBCProfileMinHorizSegmentLength { set; }
        string WallPlateTouchingMaxEndIntersectionDistance { set; }
        void Begin();
        void BeginInitialization();
        bool ConfirmOKToCancelChanges();
        void Finish();
        void FinishInitialization();
        void IndicateProblemSavingSettings();
    }

    /// <summary>
    /// The entity types selected in the groups view: the sub-group they are taken from (-1 where
    /// they are taken from no sub-group, or a sub-group itself is selected), their numbers and
    /// their positions in the view.
    /// </summary>
    public class SelectedEntityTypes
    {
        public int SourceSubGroup { get; set; } = -1;

        public List<int> EntityTypeNumbers { get; } = new List<int>();

        public List<int> EntityTypeIndexes { get; } = new List<int>();

        public void Clear()
        {
            SourceSubGroup = -1;
            EntityTypeNumbers.Clear();
            EntityTypeIndexes.Clear();
        }
    }
}
