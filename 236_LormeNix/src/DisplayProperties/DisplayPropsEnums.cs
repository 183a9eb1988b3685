using System.Windows.Forms;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Target object type being passed to OnPropertyValueChanged.
    /// </summary>
    public enum TargetObjectType
    {
        /// <summary>
        /// Tells OnPropertyValueChanged how to cast the object it was handed, so each member must
        /// match the runtime type actually passed.
        /// </summary>
        Properties,  //DisplayProperties object being passed
        PropertyGridItem,  //PropertyGridItem object being passed
        PropertyGridCategory,  //PropertyGridCategory object being passed
    }

    /// <summary>
    /// Type of header to be displayed at the top of the PropertyGridSingleList
    /// </summary>
    public enum PropertyGridSingleListHeaderStyle
    {
        /// <summary>No header.</summary>
        None,
        /// <summary>Header area is only a text field.</summary>
        TextHeader,
        /// <summary>Header area has a drop down single selection list.</summary>
        SingleList,
        /// <summary>Header area has two drop lists (single selection) and the ability
        /// to add and remove constraints from the selected list.</summary>
        SingleListWithFilters,
        /// <summary>Header shows the shown object's information messages (combined with
        /// Warning and Error by the main window's properties pane, part 020).</summary>
        Info = 4,
        /// <summary>Header shows the shown object's warnings.</summary>
        Warning = 8,
        /// <summary>Header shows the shown object's errors.</summary>
        Error = 16
    }

    /// <summary>
    /// Keys of the strings used by the display properties.
    /// </summary>
    public enum PropertyStrings
    {
        /// <summary>
        /// These members are string lookup keys, so renaming one breaks the lookup of its text.
        /// </summary>
        DisplayProps_OutOfRange,
        NotValid,
        DynamicReadOnly_PropertyNotFound_Message,
        DisplayProps_CharacterCountOutOfRange,
        Label_InvalidCharactersMsg,
        Label_InvalidCharactersOrSpaceMsg,
        LibraryManager_CopyOfSpace,
        LibraryManager_CopyParen,
        LibraryManager_OfSpace,
        Properties_No,
        Properties_Off,
        Properties_On,
        Properties_Yes,
        SchemeTemplate_Copy,
        SchemeTemplate_Copyof,
        SchemeTemplate_Default,
        SchemeTemplate_Delete,
        SchemeTemplate_New,
        /// <summary>
        /// Shown when a property holds different values across several selected objects.
        /// </summary>
        Varies,
        SettingCategory_Design,
        SettingCategory_Roof,
        SettingCategory_Truss,
        SettingCategory_Output,
        Compass_North,
        Compass_South,
        Compass_East,
        Compass_West,
        Compass_Northeast,
        Compass_Northwest,
        Compass_Southeast,
        Compass_Southwest,
        /// <summary>
        /// A second set of direction keys kept apart from the Compass ones, so each set can carry
        /// its own wording.
        /// </summary>
        Direction_North2,
        Direction_South2,
        Direction_East2,
        Direction_West2,
        Direction_Northeast2,
        Direction_Northwest2,
        Direction_Southeast2,
        Direction_Southwest2,
        Misc_Property_Category,
        /// <summary>
        /// Keys for the text shown when a feature is masked or not registered.
        /// </summary>
        MaskedFeaturePropertyName,
        MaskedFeatureNotRegistered,
        MaskedFeatureSetting,
        FeatureDescriptionNameFirst,
        FeatureDescriptionNameSecond,
        FeatureDescriptionNameRestart,
        Properties_AsNeeded,
        /// <summary>
        /// The texts a boolean cell shows and reads (the DevExpress grid wrappers, part 235).
        /// </summary>
        True,
        False,
        // Read by the North American building codes (part 226) under these names.
        Uneven,
        General,
    }
}
