/*
 * Provides two kinds of shared lookup data for the WPF view layer. The first is a set of lazily
 * built dictionaries that map report-engine enum values, and part of System.TypeCode, to display
 * strings fetched through Resources.ReportingResourceHelper. The second is a long run of
 * ComponentResourceKey fields that XAML and code use to name brushes, styles, templates and
 * images. Each Get...TextMapping method fills its own private static dictionary on its first call
 * while that dictionary is empty, and from then on hands back that same instance, so every caller
 * shares one dictionary per enum. The keys are static readonly objects created once when the type
 * initializes; each pairs typeof(ResourceKeys) with an id string, and two keys are equal when both
 * parts match. A few layout sizes, two GridLength values derived from them and two colours close
 * out the class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.View
{  
  /// <summary>
  /// WPF uses resource keys to identify resources (such as a control template).
  /// </summary>
  public static class ResourceKeys
  {
    /// <summary>
    /// Gets the delivery target type text. 
    /// </summary>
    public static Dictionary<TargetType, String> GetDeliveryTargetTextMapping()
    {
      // Count is never negative, so Count <= 0 means Count == 0. The block runs on the first call,
      // and again only if some caller has emptied the shared dictionary. The check tests
      // emptiness, not completeness, so a dictionary from which a caller removed a single entry is
      // returned as it is and is not refilled.
      if (_targetTypeTextMapping.Count <= 0)
      {
        // Whatever GetResourceString returns at this first call is stored and reused on every
        // later call, so a later change in what it would return is not picked up. Dictionary.Add
        // throws ArgumentException for a key already present, which is why filling is guarded by
        // the emptiness check above.
        _targetTypeTextMapping.Add(TargetType.Inherit, Resources.ReportingResourceHelper.GetResourceString("OutputTargetType_Inherit"));
        // Names such as "OutputTargetType_File" are text resource names passed to
        // GetResourceString. They are unrelated to the ComponentResourceKey ids further down, so
        // renaming one needs the matching change wherever GetResourceString resolves its names.
        _targetTypeTextMapping.Add(TargetType.File, Resources.ReportingResourceHelper.GetResourceString("OutputTargetType_File"));
        _targetTypeTextMapping.Add(TargetType.Printer, Resources.ReportingResourceHelper.GetResourceString("OutputTargetType_Printer"));
        // The member EmailAttach is stored under the text name
        // "OutputTargetType_EmailAsAttachment", and EmailBody on the next line under
        // "OutputTargetType_EmailAsBody". The enum names and the resource names are spelled
        // differently, so searching for one will not find the other.
        _targetTypeTextMapping.Add(TargetType.EmailAttach, Resources.ReportingResourceHelper.GetResourceString("OutputTargetType_EmailAsAttachment"));
        _targetTypeTextMapping.Add(TargetType.EmailBody, Resources.ReportingResourceHelper.GetResourceString("OutputTargetType_EmailAsBody"));
      }

      // The shared instance itself is returned, not a copy, so a caller that adds, removes or
      // overwrites entries changes the map for every later caller. It holds five entries, one for
      // each listed TargetType member. For any other TargetType value the indexer throws
      // KeyNotFoundException and TryGetValue returns false.
      return _targetTypeTextMapping;
    }

    /// <summary>
    /// Gets the sort order text. 
    /// </summary>
    public static Dictionary<DataSortOrder, String> GetSortOrderTextMapping()
    {
      // Same fill-once pattern as the delivery target map, with two entries added only while the
      // dictionary is empty.
      if (_sortOrderTextMapping.Count <= 0)
      {
        // DataSortOrder.Ascending here and SortDirectionEnum.Ascending further down belong to
        // different enum types. They live in separate dictionaries and use separate resource names
        // ("DataSortOrder_Ascending" and "SortDirection_Ascending"), so their display texts can
        // differ.
        _sortOrderTextMapping.Add(DataSortOrder.Ascending, Resources.ReportingResourceHelper.GetResourceString("DataSortOrder_Ascending"));
        _sortOrderTextMapping.Add(DataSortOrder.Descending, Resources.ReportingResourceHelper.GetResourceString("DataSortOrder_Descending"));
      }

      // Any DataSortOrder value other than Ascending or Descending has no entry. Callers should
      // use TryGetValue or ContainsKey when the value may be something else, to avoid
      // KeyNotFoundException.
      return _sortOrderTextMapping;
    }

    /// <summary>
    /// Gets the type code text. 
    /// </summary>
    public static Dictionary<TypeCode, String> GetTypeCodeTextMapping()
    {
      // Only seven System.TypeCode members get a text. Members such as Single, Int16, Byte, Char,
      // UInt32 or Object are never added, so a lookup for them fails unless the caller first maps
      // the value onto one of the seven.
      if (_typeCodeTextMapping.Count <= 0)
      {
        _typeCodeTextMapping.Add(TypeCode.Boolean, Resources.ReportingResourceHelper.GetResourceString("TypeCode_Boolean"));
        _typeCodeTextMapping.Add(TypeCode.DateTime, Resources.ReportingResourceHelper.GetResourceString("TypeCode_DateTime"));
        _typeCodeTextMapping.Add(TypeCode.Decimal, Resources.ReportingResourceHelper.GetResourceString("TypeCode_Decimal"));
        // Int32 takes its text from "TypeCode_Integer" and Int64 takes its text from
        // "TypeCode_LongInt". These resource names do not follow the TypeCode member names.
        _typeCodeTextMapping.Add(TypeCode.Int32, Resources.ReportingResourceHelper.GetResourceString("TypeCode_Integer"));
        _typeCodeTextMapping.Add(TypeCode.Int64, Resources.ReportingResourceHelper.GetResourceString("TypeCode_LongInt"));
        // Double and Decimal are separate entries. A float value whose TypeCode is Single has no
        // key of its own, so it must be mapped to Double or Decimal before the lookup.
        _typeCodeTextMapping.Add(TypeCode.Double , Resources.ReportingResourceHelper.GetResourceString("TypeCode_Double"));
        _typeCodeTextMapping.Add(TypeCode.String, Resources.ReportingResourceHelper.GetResourceString("TypeCode_String"));
      }

      // Returns the shared instance holding the seven pairs. Edits made by any caller are seen by
      // all later callers, and a dictionary that a caller has emptied is refilled on the next
      // call.
      return _typeCodeTextMapping;
    }

    /// <summary>
    /// Gets the filter operator enum text. 
    /// </summary>
    public static Dictionary<FilterOperatorEnum, String> GetFilterOperatorTextMapping()
    {
      // Fifteen entries are added in the block below. Any FilterOperatorEnum member not listed
      // there gets no text, and the emptiness check will not add it on later calls.
      if (_filterOperatorTextMapping.Count <= 0)
      {
        _filterOperatorTextMapping.Add(FilterOperatorEnum.Equal, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_Equal"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.Like, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_Like"));
        // Like, Regex and the comparison operators map only to display strings. Nothing in this
        // method evaluates, parses or checks an operator.
        _filterOperatorTextMapping.Add(FilterOperatorEnum.Regex, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_Regex"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.NotEqual, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_NotEqual"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.GreaterThan, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_GreaterThan"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.GreaterThanOrEqual, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_GreaterThanOrEqual"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.LessThan, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_LessThan"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.LessThanOrEqual, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_LessThanOrEqual"));
        // TopN, BottomN, TopPercent and BottomPercent each have their own resource name. The map
        // holds only enum-to-text pairs and carries no parameter such as the N or the percentage.
        _filterOperatorTextMapping.Add(FilterOperatorEnum.TopN, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_TopN"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.BottomN, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_BottomN"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.TopPercent, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_TopPercent"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.BottomPercent, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_BottomPercent"));
        // In, NotIn and Between complete the fifteen keys. If any two of these members shared one
        // underlying value, Add would throw ArgumentException on the second.
        _filterOperatorTextMapping.Add(FilterOperatorEnum.In, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_In"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.NotIn, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_NotIn"));
        _filterOperatorTextMapping.Add(FilterOperatorEnum.Between, Resources.ReportingResourceHelper.GetResourceString("FilterOperator_Between"));
      }

      // Returns the shared fifteen-entry instance. A caller that changes it changes the texts seen
      // by every later caller of this method.
      return _filterOperatorTextMapping;
    }

    /// <summary>
    /// Gets the sort direction text. 
    /// </summary>
    public static Dictionary<SortDirectionEnum, String> GetSortDirectionTextMapping()
    {
      // Two entries, added on the first call while the dictionary is empty and reused on every
      // call after that.
      if (_sortDirectionTextMapping.Count <= 0)
      {
        _sortDirectionTextMapping.Add(SortDirectionEnum.Ascending, Resources.ReportingResourceHelper.GetResourceString("SortDirection_Ascending"));
        _sortDirectionTextMapping.Add(SortDirectionEnum.Descending, Resources.ReportingResourceHelper.GetResourceString("SortDirection_Descending"));
      }

      // Returns the shared instance. SortDirectionEnum values other than Ascending and Descending
      // have no entry.
      return _sortDirectionTextMapping;
    }

    /// <summary>
    /// Gets the valid values type text. 
    /// </summary>
    public static Dictionary<ValueSourceType, String> GetValueSourceTypeTextMapping()
    {
      // The backing field is named _validValuesTypeTextMapping, although the key type is
      // ValueSourceType and the method says ValueSourceType. This method is still the only code
      // here that fills that field.
      if (_validValuesTypeTextMapping.Count <= 0)
      {
        // ValueSourceType.None is mapped like any other member. It has its own display string and
        // appears whenever the dictionary is enumerated.
        _validValuesTypeTextMapping.Add(ValueSourceType.None, Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_None"));
        _validValuesTypeTextMapping.Add(ValueSourceType.Internal , Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_Internal"));
        _validValuesTypeTextMapping.Add(ValueSourceType.StandardValueList, Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_StandardValueList"));
        _validValuesTypeTextMapping.Add(ValueSourceType.DataSet , Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_DataSet"));
        _validValuesTypeTextMapping.Add(ValueSourceType.FileName, Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_FileName"));
        // EmbeddedValueList is the sixth and last entry. StandardValueList and EmbeddedValueList
        // are distinct keys with distinct resource names.
        _validValuesTypeTextMapping.Add(ValueSourceType.EmbeddedValueList, Resources.ReportingResourceHelper.GetResourceString("ValueSourceType_EmbeddedValueList"));
      }

      // Returns the shared six-entry instance. As with the other maps, an emptied dictionary is
      // rebuilt on the next call, while a partly edited one is not.
      return _validValuesTypeTextMapping;
    }
    #region Style Resource Keys
    /// <summary>
    /// Like every key below, this one is built once during type initialization and shared by all
    /// readers. A ComponentResourceKey equals any other whose TypeInTargetAssembly is ResourceKeys
    /// and whose ResourceId is "ListBorderBrushKey". A resource declared in XAML under that markup,
    /// or keyed through {x:Static} on this field, is therefore found through this field.
    /// </summary>
    public static readonly ComponentResourceKey ListBorderBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ListBorderBrushKey");

    /// <summary>
    /// The field name and the id string are identical here, as for most keys in this class.
    /// Renaming the C# field leaves lookups by the string intact, while editing the string leaves
    /// every XAML entry declared under the old id unmatched.
    /// </summary>
    public static readonly ComponentResourceKey MainWindowBackgroundBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "MainWindowBackgroundBrushKey");

    /// <summary>
    /// A dictionary entry whose x:Key is the plain string "AlternateRowBrushKey" does not match
    /// this key, because a string never equals a ComponentResourceKey. The entry has to be keyed
    /// with the key object, either through {x:Static} or through the ComponentResourceKey markup
    /// extension.
    /// </summary>
    public static readonly ComponentResourceKey AlternateRowBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "AlternateRowBrushKey");

    /// <summary>
    /// This id differs from the one for AlternateRowBrushKey above, so the two resources are
    /// defined independently and WPF never falls back from one to the other.
    /// </summary>
    public static readonly ComponentResourceKey ViewerFindUCAlternateRowBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ViewerFindUCAlternateRowBrushKey");

    /// <summary>
    /// The shared ViewerFindUC prefix is only text inside the id. WPF lookup compares whole ids and
    /// gives no grouping, inheritance or fallback between keys that share a prefix.
    /// </summary>
    public static readonly ComponentResourceKey ViewerFindUCTabHeaderBackgroundBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ViewerFindUCTabHeaderBackgroundBrushKey");
    
    public static readonly ComponentResourceKey ViewerFindUCHighlightBackgroundBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ViewerFindUCHighlightBackgroundBrushKey");
    
    /// <summary>
    /// From code, FindResource with this key throws ResourceReferenceKeyNotFoundException when no
    /// dictionary in scope defines it. TryFindResource returns null in that case instead.
    /// </summary>
    public static readonly ComponentResourceKey UndoRedoListBackgroundHighlightBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "UndoRedoListBackgroundHighlightBrushKey");

    /// <summary>
    /// The id keeps the field's spelling exactly. If the field is renamed, the string stays as it
    /// is unless someone changes it too, and the string is what XAML must match.
    /// </summary>
    public static readonly ComponentResourceKey ChequerboardBrushKey = 
      new ComponentResourceKey(typeof(ResourceKeys), "ChequerboardBrushKey");

    /// <summary>
    /// Every field here is static readonly, so the reference cannot be replaced after type
    /// initialization. Reading it from anywhere gives the same key instance each time.
    /// </summary>
    public static readonly ComponentResourceKey ControlNormalBorderBrushKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ControlNormalBorderBrushKey");


    /// <summary>
    /// The id is "DividerBorderStyle", without the Key suffix that the field name carries. XAML
    /// that declares this resource with the ComponentResourceKey markup must use that exact string,
    /// because matching uses the id, not the field name.
    /// </summary>
    public static readonly ComponentResourceKey DividerBorderStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DividerBorderStyle");

    /// <summary>
    /// Each DataGrid key stands alone. Nothing here chains one style to another, so any BasedOn
    /// relationship between them has to be declared in the XAML that defines the styles.
    /// </summary>
    public static readonly ComponentResourceKey DataGridNoTabCallStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DataGridNoTabCallStyleKey");

    public static readonly ComponentResourceKey DataGridNoFocusCellStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DataGridNoFocusCellStyleKey");

    /// <summary>
    /// Separate from DataGridNoFocusCellStyleKey. WPF does not choose between the two by column
    /// position, so whatever wants the last column treated differently must assign this key to that
    /// column itself.
    /// </summary>
    public static readonly ComponentResourceKey DataGridNoFocusLastColumnCellStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DataGridNoFocusLastColumnCellStyleKey");
    
    /// <summary>
    /// The id string is long but is still compared as one exact, case-sensitive string against the
    /// ResourceId of any XAML-declared key.
    /// </summary>
    public static readonly ComponentResourceKey DataGridUseLayoutRoundingColumnHeaderStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DataGridUseLayoutRoundingColumnHeaderStyleKey");

    /// <summary>
    /// Referenced through StaticResource with {x:Static} on this field, the resource is resolved
    /// once at load. Through DynamicResource, a later replacement of the dictionary entry also
    /// reaches elements that already use it.
    /// </summary>
    public static readonly ComponentResourceKey RequiredInputFlagTextBlockStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "RequiredInputFlagTextBlockStyleKey");

    /// <summary>
    /// The last key of the style group. The #region markers only fold the editor view; they do not
    /// affect the keys, which are created in textual order during type initialization.
    /// </summary>
    public static readonly ComponentResourceKey ItemScrolledListBoxTemplateKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ItemScrolledListBoxTemplateKey");
    #endregion

    #region Toolbar & Menu Resource Keys
    /// <summary>
    /// Start of the toolbar and menu keys. Because every key uses typeof(ResourceKeys) as its type
    /// part, WPF can also search the theme dictionaries of the assembly that defines this class
    /// when no nearer resource matches, provided that assembly declares them with
    /// ThemeInfoAttribute.
    /// </summary>
    public static readonly ComponentResourceKey ToolBarTrayStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ToolBarTrayStyleKey");

    /// <summary>
    /// ToolBarStyleKey and ToolBarTrayStyleKey name separate resources. Assigning a style under one
    /// has no effect on controls that reference the other.
    /// </summary>
    public static readonly ComponentResourceKey ToolBarStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ToolBarStyleKey");

    /// <summary>
    /// A further independent id. Three keys in a row share the ToolBar prefix, but none of them
    /// implies or contains another.
    /// </summary>
    public static readonly ComponentResourceKey ToolBarBorderStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ToolBarBorderStyleKey");
    
    public static readonly ComponentResourceKey ToolBarSeparatorStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ToolBarSeparatorStyleKey");

    /// <summary>
    /// The button keys from here on follow one pattern, &lt;Action&gt;ToolBarButtonStyleKey, and
    /// each has its own id. There is no shared base key, so a common look across them has to come
    /// from the styles' own XAML.
    /// </summary>
    public static readonly ComponentResourceKey NewToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "NewToolBarButtonStyleKey");

    public static readonly ComponentResourceKey EditToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "EditToolBarButtonStyleKey");

    /// <summary>
    /// New, Edit and Delete are three separate ids. XAML defining one of these styles does not
    /// define the others.
    /// </summary>
    public static readonly ComponentResourceKey DeleteToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DeleteToolBarButtonStyleKey");

    public static readonly ComponentResourceKey SaveAsToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "SaveAsToolBarButtonStyleKey");

    public static readonly ComponentResourceKey ContentImageToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ContentImageToolBarButtonStyleKey");

    /// <summary>
    /// The Move keys come as four separate ids, Left, Right, Up and Down. None of them is derived
    /// from another.
    /// </summary>
    public static readonly ComponentResourceKey MoveLeftToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "MoveLeftToolBarButtonStyleKey");

    public static readonly ComponentResourceKey MoveRightToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "MoveRightToolBarButtonStyleKey");

    public static readonly ComponentResourceKey MoveUpToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "MoveUpToolBarButtonStyleKey");

    public static readonly ComponentResourceKey MoveDownToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "MoveDownToolBarButtonStyleKey");

    /// <summary>
    /// PreviewToolBarButtonStyleKey is a different id from PreviewCommandImage15x12Key and the
    /// other preview image keys later on. A style key and an image key never stand in for each
    /// other.
    /// </summary>
    public static readonly ComponentResourceKey PreviewToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "PreviewToolBarButtonStyleKey");
    
    /// <summary>
    /// AddToolBarButtonStyleKey and RemoveToolBarButtonStyleKey are unrelated to
    /// AddOneButtonStyleKey and the other keys in the AddRemoveList group further down. The ids
    /// differ, so each set names its own resources.
    /// </summary>
    public static readonly ComponentResourceKey AddToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "AddToolBarButtonStyleKey");

    public static readonly ComponentResourceKey RemoveToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "RemoveToolBarButtonStyleKey");

    public static readonly ComponentResourceKey SelectToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "SelectToolBarButtonStyleKey");

    /// <summary>
    /// Import and Export toolbar style keys differ from ImportCommandImage15x12Key and
    /// ExportCommandImage15x12Key later on. Each id has to be declared in XAML on its own.
    /// </summary>
    public static readonly ComponentResourceKey ImportToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ImportToolBarButtonStyleKey");

    public static readonly ComponentResourceKey ExportToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ExportToolBarButtonStyleKey");

    /// <summary>
    /// Settings and Configure are two distinct ids. The similarity of meaning has no effect on
    /// lookup.
    /// </summary>
    public static readonly ComponentResourceKey SettingsToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "SettingsToolBarButtonStyleKey");

    public static readonly ComponentResourceKey ConfigureToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ConfigureToolBarButtonStyleKey");

    public static readonly ComponentResourceKey DesignToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "DesignToolBarButtonStyleKey");

    /// <summary>
    /// CreateTask and CreateScheme keys follow the same pattern, each with a single id.
    /// </summary>
    public static readonly ComponentResourceKey CreateTaskToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "CreateTaskToolBarButtonStyleKey");

    public static readonly ComponentResourceKey CreateSchemeToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "CreateSchemeToolBarButtonStyleKey");
    
    /// <summary>
    /// SelectAll and ClearAll are independent keys. They share no resource unless XAML stores the
    /// same object under both ids.
    /// </summary>
    public static readonly ComponentResourceKey SelectAllToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "SelectAllToolBarButtonStyleKey");

    public static readonly ComponentResourceKey ClearAllToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ClearAllToolBarButtonStyleKey");

    /// <summary>
    /// The three log button keys, Copy, Save and Clear, have image counterparts ending in
    /// CommandImage15x12Key further down. The style keys and the image keys are distinct objects
    /// with distinct ids.
    /// </summary>
    public static readonly ComponentResourceKey CopyLogToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "CopyLogToolBarButtonStyleKey");

    public static readonly ComponentResourceKey SaveLogToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "SaveLogToolBarButtonStyleKey");

    public static readonly ComponentResourceKey ClearLogToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ClearLogToolBarButtonStyleKey");

    /// <summary>
    /// RetryJob and CompleteDelivery style keys also have matching 15x12 image keys later. Again,
    /// the style and the image are looked up separately.
    /// </summary>
    public static readonly ComponentResourceKey RetryJobToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "RetryJobToolBarButtonStyleKey");
    
    public static readonly ComponentResourceKey CompleteDeliveryToolBarButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "CompleteDeliveryToolBarButtonStyleKey");

    /// <summary>
    /// The last toolbar key. Nothing in this class reads any of these keys; they exist only for
    /// XAML and other code to reference.
    /// </summary>
    public static readonly ComponentResourceKey ToolBarPopupButtonStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ToolBarPopupButtonStyleKey");
    #endregion

    #region ListBox Templates
    /// <summary>
    /// The ListBox group has two ids. Each resource is applied by whoever references it; this class
    /// applies no style itself.
    /// </summary>
    public static readonly ComponentResourceKey ThumbnailListBoxStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "ThumbnailListBoxStyleKey");

    public static readonly ComponentResourceKey RadioButtonListStyleKey =
        new ComponentResourceKey(typeof(ResourceKeys), "RadioButtonListStyleKey");
    #endregion
    
    #region Data Templates
    /// <summary>
    /// The Completed and Processing thumbnail template keys name two separate resources. Switching
    /// between them is left to the XAML or code that references them, for example a template
    /// selector or a trigger.
    /// </summary>
    public static readonly ComponentResourceKey CompletedPageThumbnailDataTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CompletedPageThumbnailDataTemplateKey");

    /// <summary>
    /// Distinct from CompletedPageThumbnailDataTemplateKey, so defining one template does not
    /// provide the other.
    /// </summary>
    public static readonly ComponentResourceKey ProcessingPageThumbnailDataTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ProcessingPageThumbnailDataTemplateKey");

    #endregion

    #region Validation Template Keys
    /// <summary>
    /// The three validation template keys are independent ids. Validation.ErrorTemplate set through
    /// one of them does not fall back to another when a dictionary lacks it.
    /// </summary>
    public static readonly ComponentResourceKey ValidationTemplateKey =
     new ComponentResourceKey(typeof(ResourceKeys), "ValidationTemplateKey");

    public static readonly ComponentResourceKey ValidationTemplateRightKey =
     new ComponentResourceKey(typeof(ResourceKeys), "ValidationTemplateRightKey");

    /// <summary>
    /// The most specific of the three validation ids. It is still a plain string match with no
    /// relation to ValidationTemplateKey.
    /// </summary>
    public static readonly ComponentResourceKey ValidationTemplateViewerPropertyGridKey =
     new ComponentResourceKey(typeof(ResourceKeys), "ValidationTemplateViewerPropertyGridKey");
    #endregion
    
    #region Tab Control
    /// <summary>
    /// Header and text border style keys are separate ids, even though both share the
    /// SettingsSection prefix.
    /// </summary>
    public static readonly ComponentResourceKey SettingsSectionHeaderBorderStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SettingsSectionHeaderBorderStyleKey");
    
    public static readonly ComponentResourceKey SettingsSectionTextBorderStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SettingsSectionTextBorderStyleKey");
    #endregion
    
    #region CheckBox Key
    /// <summary>
    /// ButtonImage16StyleKey and LeftTextCheckBoxStyleKey sit under the same region marker. Region
    /// markers affect only the editor and play no part in lookup.
    /// </summary>
    public static readonly ComponentResourceKey ButtonImage16StyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ButtonImage16StyleKey");

    public static readonly ComponentResourceKey LeftTextCheckBoxStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LeftTextCheckBoxStyleKey");
    #endregion
    
    #region AddRemoveList Keys
    /// <summary>
    /// The AddRemoveList group holds five keys: one panel style id and four button style ids,
    /// AddOne, AddAll, RemoveOne and RemoveAll.
    /// </summary>
    public static readonly ComponentResourceKey AddRemoveStackPanelStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "AddRemoveStackPanelStyleKey");

    public static readonly ComponentResourceKey AddOneButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "AddOneButtonStyleKey");

    public static readonly ComponentResourceKey AddAllButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "AddAllButtonStyleKey");

    /// <summary>
    /// The RemoveOne and RemoveAll ids mirror the two Add ids above. All four are looked up
    /// independently.
    /// </summary>
    public static readonly ComponentResourceKey RemoveOneButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "RemoveOneButtonStyleKey");

    public static readonly ComponentResourceKey RemoveAllButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "RemoveAllButtonStyleKey");
    #endregion

    #region Composer
    /// <summary>
    /// CriTemplateKey and CriImportTemplateKey are distinct, so a template defined under one is not
    /// found through the other.
    /// </summary>
    public static readonly ComponentResourceKey CriTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CriTemplateKey");

    public static readonly ComponentResourceKey CriImportTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CriImportTemplateKey");

    /// <summary>
    /// NamedStyleTemplateKey and NoNamedStyleTemplateKey are both declared, so a consumer can
    /// reference one template per case. The choice between them is made outside this class.
    /// </summary>
    public static readonly ComponentResourceKey NamedStyleTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "NamedStyleTemplateKey");

    public static readonly ComponentResourceKey NoNamedStyleTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "NoNamedStyleTemplateKey");

    /// <summary>
    /// The selection border style and the tooltip template key that follows are separate ids, even
    /// though both carry the Composer prefix.
    /// </summary>
    public static readonly ComponentResourceKey ComposerCanvasSelectionBorderStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerCanvasSelectionBorderStyleKey");

    public static readonly ComponentResourceKey ComposerBlockToolTipTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerBlockToolTipTemplateKey");
    
    /// <summary>
    /// ComposerItemBorderBrushKey and ComposerUnusablePageBrushKey each name one resource. Whatever
    /// object XAML stores under them is what consumers receive.
    /// </summary>
    public static readonly ComponentResourceKey ComposerItemBorderBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerItemBorderBrushKey");

    public static readonly ComponentResourceKey ComposerUnusablePageBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerUnusablePageBrushKey");
    #endregion

    #region LivePreview
    /// <summary>
    /// There are four surface keys, Normal, Stale, Refresh and Rebuild, each with its own id. Code
    /// that moves a surface between states must swap the key it references, because nothing here
    /// maps states to keys.
    /// </summary>
    public static readonly ComponentResourceKey LivePreviewSurfaceNormalBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewSurfaceNormalBrushKey");

    public static readonly ComponentResourceKey LivePreviewSurfaceStaleBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewSurfaceStaleBrushKey");

    public static readonly ComponentResourceKey LivePreviewSurfaceRefreshBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewSurfaceRefreshBrushKey");
    
    /// <summary>
    /// Rebuild is the fourth surface id. Like the other three, it resolves only to an entry
    /// declared under exactly this string.
    /// </summary>
    public static readonly ComponentResourceKey LivePreviewSurfaceRebuildBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewSurfaceRebuildBrushKey");
    
    /// <summary>
    /// The overlay keys that follow are separate from the four surface keys. Setting one resource
    /// does not change the others.
    /// </summary>
    public static readonly ComponentResourceKey LivePreviewRelatedOverlayBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewRelatedOverlayBrushKey");

    public static readonly ComponentResourceKey LivePreviewEffectedOverlayBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewUnselecctableOverlayBrushKey");

    public static readonly ComponentResourceKey LivePreviewUnselectableOverlayBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewUnselectableOverlayBrushKey");
    #endregion

    #region Designer
    /// <summary>
    /// The only key in the Designer group.
    /// </summary>
    public static readonly ComponentResourceKey DesignerPageMarginBrushKey =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignerPageMarginBrushKey");
    #endregion

    #region UnitTest
    /// <summary>
    /// Keys in this group are ordinary ComponentResourceKeys like the rest. The group name does not
    /// restrict where they can be used.
    /// </summary>
    public static readonly ComponentResourceKey HorizontalGridSplitterStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HorizontalGridSplitterStyleKey");

    public static readonly ComponentResourceKey LeafNodeTooltipTemplateKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LeafNodeTooltipTemplateKey");

    /// <summary>
    /// The field name lacks the Key suffix used elsewhere, but it is the same kind of static
    /// readonly key. Its id string equals the field name exactly.
    /// </summary>
    public static readonly ComponentResourceKey ExpandCollapseToggleButtonStyle =
      new ComponentResourceKey(typeof(ResourceKeys), "ExpandCollapseToggleButtonStyle");

    /// <summary>
    /// CriticalErrorRectangleStyleKey is a style id. It is unrelated to
    /// CriticalErrorCommandImage16Key and CriticalErrorCommandImage32Key further down.
    /// </summary>
    public static readonly ComponentResourceKey CriticalErrorRectangleStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CriticalErrorRectangleStyleKey");
    #endregion

    #region Ribbon
    /// <summary>
    /// The text style and separator style ids share a prefix but resolve separately.
    /// </summary>
    public static readonly ComponentResourceKey RibbonLoggedInUserTextStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "RibbonLoggedInUserTextStyleKey");

    public static readonly ComponentResourceKey RibbonLoggedInUserSeparatorStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "RibbonLoggedInUserSeparatorStyleKey");

    /// <summary>
    /// BackstageHelpVersionPanelContentKey is one more ComponentResourceKey. What it names depends
    /// entirely on what XAML stores under the id.
    /// </summary>
    public static readonly ComponentResourceKey BackstageHelpVersionPanelContentKey =
      new ComponentResourceKey(typeof(ResourceKeys), "BackstageHelpVersionPanelContentKey");
    #endregion

    #region PrinterSelector
    /// <summary>
    /// The printer selector keys are one ComboBox style plus three item templates whose ids end in
    /// Small, Medium and Large. These are separate ids, and WPF picks none of them by itself.
    /// </summary>
    public static readonly ComponentResourceKey PrinterComboBoxStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PrinterComboBoxStyleKey");

    public static readonly ComponentResourceKey PrinterComboBoxItemTemplateSmallKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PrinterComboBoxItemTemplateSmallKey");
      
    /// <summary>
    /// The Medium template key sits between the Small and Large ids. Size words in an id carry no
    /// meaning for WPF.
    /// </summary>
    public static readonly ComponentResourceKey PrinterComboBoxItemTemplateMediumKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PrinterComboBoxItemTemplateMediumKey");

    public static readonly ComponentResourceKey PrinterComboBoxItemTemplateLargeKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PrinterComboBoxItemTemplateLargeKey");
    #endregion

    #region CRI_Browser
    /// <summary>
    /// The dialog button and browse button style keys are two independent ids.
    /// </summary>
    public static readonly ComponentResourceKey DialogButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "DialogButtonStyleKey");

    public static readonly ComponentResourceKey BrowseButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "BrowseButtonStyleKey");
    #endregion
    
    #region Sapphire
    /// <summary>
    /// The field and the id are both "DocumentSummaryTreeViewItemStyle", with no Key suffix. XAML
    /// must use exactly that string.
    /// </summary>
    public static readonly ComponentResourceKey DocumentSummaryTreeViewItemStyle =
      new ComponentResourceKey(typeof(ResourceKeys), "DocumentSummaryTreeViewItemStyle");

    /// <summary>
    /// Named like the key above without a Key suffix. The id string again equals the field name.
    /// </summary>
    public static readonly ComponentResourceKey ActivePreviewCanvasItemContainerStyle =
      new ComponentResourceKey(typeof(ResourceKeys), "ActivePreviewCanvasItemContainerStyle");
    #endregion

    #region General Page Images
    /// <summary>
    /// In this group the ids drop the trailing Key that the field names have: field
    /// OptionsConfigurePageImageKey has id "OptionsConfigurePageImage". Matching uses the id
    /// string, so XAML must omit the suffix too.
    /// </summary>
    public static readonly ComponentResourceKey OptionsConfigurePageImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsConfigurePageImage");

    /// <summary>
    /// Id "OptionsAdvancedConfigurePageImage", again without Key. It is a different id from
    /// OptionsConfigurePageImage above.
    /// </summary>
    public static readonly ComponentResourceKey OptionsAdvancedConfigurePageImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsAdvancedConfigurePageImage");

    /// <summary>
    /// Id "OptionsPopularPageImage". The field's Key suffix is not part of the id.
    /// </summary>
    public static readonly ComponentResourceKey OptionsPopularPageImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsPopularPageImage");

    /// <summary>
    /// Id "OptionsCustomizePageImage", following the same no-suffix rule as the other Options ids.
    /// </summary>
    public static readonly ComponentResourceKey OptionsCustomizePageImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsCustomizePageImage");

    /// <summary>
    /// The HelpBackstage ids also end in Image rather than ImageKey. XAML declaring them must write
    /// "HelpBackstageViewerImage" and so on.
    /// </summary>
    public static readonly ComponentResourceKey HelpBackstageViewerImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HelpBackstageViewerImage");

    /// <summary>
    /// Id "HelpBackstageDesignerImage". The field name adds Key, the id does not.
    /// </summary>
    public static readonly ComponentResourceKey HelpBackstageDesignerImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HelpBackstageDesignerImage");

    /// <summary>
    /// Id "HelpBackstageComposerImage", the last of the ids without a Key suffix in this group.
    /// </summary>
    public static readonly ComponentResourceKey HelpBackstageComposerImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HelpBackstageComposerImage");
    #endregion

    #region Composer Specific Page Images
    /// <summary>
    /// The page image keys come in pairs whose ids end in 32ImageKey and 16ImageKey. The number is
    /// only text in the id; WPF does not scale an image or choose a size from it, so a consumer
    /// that wants the other size must reference the other key.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureReportCategories32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureReportCategories32ImageKey");

    public static readonly ComponentResourceKey ConfigureReportCategories16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureReportCategories16ImageKey");

    /// <summary>
    /// The block category pair, 32 then 16. As with every pair, both ids need their own dictionary
    /// entry.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureBlockCategories32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureBlockCategories32ImageKey");

    public static readonly ComponentResourceKey ConfigureBlockCategories16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureBlockCategories16ImageKey");

    /// <summary>
    /// Shared styles, shared parameters and shared settings each have a 32 and a 16 key, six ids in
    /// all.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureSharedStyles32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedStyles32ImageKey");

    public static readonly ComponentResourceKey ConfigureSharedStyles16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedStyles16ImageKey");

    public static readonly ComponentResourceKey ConfigureSharedParameters32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedParameters32ImageKey");

    public static readonly ComponentResourceKey ConfigureSharedParameters16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedParameters16ImageKey");

    public static readonly ComponentResourceKey ConfigureSharedSettings32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedSettings32ImageKey");

    public static readonly ComponentResourceKey ConfigureSharedSettings16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSharedSettings16ImageKey");

    /// <summary>
    /// Scheme categories and output schemes follow the same 32-then-16 pairing.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureSchemeCategories32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSchemeCategories32ImageKey");

    public static readonly ComponentResourceKey ConfigureSchemeCategories16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureSchemeCategories16ImageKey");

    public static readonly ComponentResourceKey ConfigureOutputSchemes32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureOutputSchemes32ImageKey");

    public static readonly ComponentResourceKey ConfigureOutputSchemes16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureOutputSchemes16ImageKey");

    /// <summary>
    /// Task galleries and output tasks are two more pairs with no link between their resources.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureTaskGalleries32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureTaskGalleries32ImageKey");

    public static readonly ComponentResourceKey ConfigureTaskGalleries16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureTaskGalleries16ImageKey");

    public static readonly ComponentResourceKey ConfigureOutputTasks32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureOutputTasks32ImageKey");

    public static readonly ComponentResourceKey ConfigureOutputTasks16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureOutputTasks16ImageKey");

    /// <summary>
    /// The image library pair. Its ids, like the others, equal the field names exactly.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureImageLibrary32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureImageLibrary32ImageKey");

    public static readonly ComponentResourceKey ConfigureImageLibrary16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureImageLibrary16ImageKey");

    /// <summary>
    /// Logical printers and printer mapping are two pairs. Logical programs and program mapping
    /// below follow the same layout.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureLogicalPrinters32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLogicalPrinters32ImageKey");

    public static readonly ComponentResourceKey ConfigureLogicalPrinters16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLogicalPrinters16ImageKey");

    public static readonly ComponentResourceKey ConfigurePrinterMapping32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePrinterMapping32ImageKey");

    public static readonly ComponentResourceKey ConfigurePrinterMapping16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePrinterMapping16ImageKey");

    /// <summary>
    /// Each of these four pairs is independent; a missing dictionary entry for one size never falls
    /// back to the other size.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureLogicalPrograms32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLogicalPrograms32ImageKey");

    public static readonly ComponentResourceKey ConfigureLogicalPrograms16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLogicalPrograms16ImageKey");

    public static readonly ComponentResourceKey ConfigureProgramMapping32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureProgramMapping32ImageKey");

    public static readonly ComponentResourceKey ConfigureProgramMapping16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureProgramMapping16ImageKey");

    /// <summary>
    /// Item visibility and item translations pairs follow, still in 32-then-16 order.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureItemVisibility32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureItemVisibility32ImageKey");

    public static readonly ComponentResourceKey ConfigureItemVisibility16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureItemVisibility16ImageKey");

    public static readonly ComponentResourceKey ConfigureItemTranslations32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureItemTranslations32ImageKey");

    public static readonly ComponentResourceKey ConfigureItemTranslations16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureItemTranslations16ImageKey");

    /// <summary>
    /// Server settings and page sizes are the last Configure pairs in this group.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureServerSettings32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureServerSettings32ImageKey");

    public static readonly ComponentResourceKey ConfigureServerSettings16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureServerSettings16ImageKey");

    public static readonly ComponentResourceKey ConfigurePageSizes32ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePageSizes32ImageKey");

    public static readonly ComponentResourceKey ConfigurePageSizes16ImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePageSizes16ImageKey");

    /// <summary>
    /// The FrameImage keys below have a single id each, with no 16/32 pair, except the reset
    /// diagram pair at the end of the group.
    /// </summary>
    public static readonly ComponentResourceKey FrameImageMenuColourSchemesImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuColourSchemesImageKey");

    public static readonly ComponentResourceKey FrameImageMenuDiagramStylesImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuDiagramStylesImageKey");

    public static readonly ComponentResourceKey FrameImageMenuDimensionDefinitionsImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuDimensionDefinitionsImageKey");

    public static readonly ComponentResourceKey FrameImageMenuDimensionDefaultsImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuDimensionDefaultsImageKey");

    /// <summary>
    /// FrameImageMenuDimensionStyleDefaultsImageKey differs from
    /// FrameImageMenuDimensionDefaultsImageKey above by the word Style. Because ids are compared as
    /// whole strings, these are two separate resources.
    /// </summary>
    public static readonly ComponentResourceKey FrameImageMenuDimensionStyleDefaultsImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuDimensionStyleDefaultsImageKey");

    /// <summary>
    /// The export and import diagram style keys are separate ids, each naming its own resource.
    /// </summary>
    public static readonly ComponentResourceKey FrameImageMenuExportDiagramStylesImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuExportDiagramStylesImageKey");

    public static readonly ComponentResourceKey FrameImageMenuImportDiagramStylesImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuImportDiagramStylesImageKey");

    public static readonly ComponentResourceKey FrameImageMenuMemberTextStylesImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuMemberTextStylesImageKey");
    
    public static readonly ComponentResourceKey FrameImageMenuNamedColoursImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageMenuNamedColoursImageKey");

    /// <summary>
    /// FrameImageLoggingOptionImageKey and FrameImageViewportsImageKey drop the Menu part of the
    /// prefix. The ids are exactly as written.
    /// </summary>
    public static readonly ComponentResourceKey FrameImageLoggingOptionImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageLoggingOptionImageKey");
    
    public static readonly ComponentResourceKey FrameImageViewportsImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameImageViewportsImageKey");

    /// <summary>
    /// The reset diagram pair puts the size before Key (Image16Key, Image32Key) rather than before
    /// ImageKey as the Configure keys do. Each id still matches its field name exactly.
    /// </summary>
    public static readonly ComponentResourceKey FrameImageResetDiagramImage16Key =
    new ComponentResourceKey(typeof(ResourceKeys), "FrameImageResetDiagramImage16Key");
    
    public static readonly ComponentResourceKey FrameImageResetDiagramImage32Key =
    new ComponentResourceKey(typeof(ResourceKeys), "FrameImageResetDiagramImage32Key");
    #endregion

    #region Composer Specific Images

    #region Delivery Target Images
    /// <summary>
    /// Each of the four delivery target kinds has a 16 and a 32 key. There is no image key for
    /// TargetType.Inherit, although GetDeliveryTargetTextMapping gives Inherit a text, so a picture
    /// lookup keyed on TargetType needs its own handling for that member.
    /// </summary>
    public static readonly ComponentResourceKey TargetTypeEmailAttachmentImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeEmailAttachmentImage16Key");

    public static readonly ComponentResourceKey TargetTypeEmailAttachmentImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeEmailAttachmentImage32Key");

    /// <summary>
    /// The email body pair is separate from the email attachment pair above, even though both
    /// relate to email targets.
    /// </summary>
    public static readonly ComponentResourceKey TargetTypeEmailBodyImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeEmailBodyImage16Key");

    public static readonly ComponentResourceKey TargetTypeEmailBodyImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeEmailBodyImage32Key");

    /// <summary>
    /// The file target pair; its ids follow the TargetTypeXImageNNKey pattern.
    /// </summary>
    public static readonly ComponentResourceKey TargetTypeFileImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeFileImage16Key");

    public static readonly ComponentResourceKey TargetTypeFileImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypeFileImage32Key");

    /// <summary>
    /// The printer target pair closes the delivery target group. Four kinds times two sizes gives
    /// eight keys.
    /// </summary>
    public static readonly ComponentResourceKey TargetTypePrinterImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypePrinterImage16Key");

    public static readonly ComponentResourceKey TargetTypePrinterImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TargetTypePrinterImage32Key");
    #endregion

    /// <summary>
    /// Result set, field and query parameter keys each come in 16 and 32 sizes, six keys in total.
    /// </summary>
    public static readonly ComponentResourceKey ResultSetResultTypeResultSetImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeResultSetImage16Key");

    public static readonly ComponentResourceKey ResultSetResultTypeResultSetImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeResultSetImage32Key");

    public static readonly ComponentResourceKey ResultSetResultTypeFieldImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeFieldImage16Key");

    public static readonly ComponentResourceKey ResultSetResultTypeFieldImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeFieldImage32Key");

    /// <summary>
    /// The query parameter pair is the last of the result set keys before the service status group.
    /// </summary>
    public static readonly ComponentResourceKey ResultSetResultTypeQueryParamImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeQueryParamImage16Key");

    public static readonly ComponentResourceKey ResultSetResultTypeQueryParamImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResultSetResultTypeQueryParamImage32Key");

    #region Delivery Service Status Images
    /// <summary>
    /// The five delivery service status keys, Disconnected, Idle, Busy, Paused and Error, all exist
    /// only in the 16 size; this class has no 32 counterparts for them.
    /// </summary>
    public static readonly ComponentResourceKey DeliveryServiceStatusDisconnectedImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeliveryServiceStatusDisconnectedImage16Key");

    public static readonly ComponentResourceKey DeliveryServiceStatusIdleImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeliveryServiceStatusIdleImage16Key");

    public static readonly ComponentResourceKey DeliveryServiceStatusBusyImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeliveryServiceStatusBusyImage16Key");
    
    public static readonly ComponentResourceKey DeliveryServiceStatusPausedImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeliveryServiceStatusPausedImage16Key");

    /// <summary>
    /// The error status key is a different id from ErrorImageKey and ErrorImage10x10Key further
    /// down.
    /// </summary>
    public static readonly ComponentResourceKey DeliveryServiceStatusErrorImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeliveryServiceStatusErrorImage16Key");
    #endregion

    /// <summary>
    /// This key has no size text in its id, unlike most of the command image keys that follow.
    /// </summary>
    public static readonly ComponentResourceKey CommandPlaceHolderImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CommandPlaceHolderImageKey");

    /// <summary>
    /// Many command images come only as a 16 key, such as MoveUp, MoveDown and Reset here. Code
    /// asking for a 32 variant of these finds no field to use.
    /// </summary>
    public static readonly ComponentResourceKey MoveUpCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "MoveUpCommandImage16Key");

    public static readonly ComponentResourceKey MoveDownCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "MoveDownCommandImage16Key");

    public static readonly ComponentResourceKey ResetCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResetCommandImage16Key");
    
    /// <summary>
    /// Of New, Edit and Delete, only New also has a 32 key; Edit and Delete have just a 16 key.
    /// </summary>
    public static readonly ComponentResourceKey NewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewCommandImage16Key");

    public static readonly ComponentResourceKey NewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewCommandImage32Key");

    public static readonly ComponentResourceKey EditCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "EditCommandImage16Key");

    public static readonly ComponentResourceKey DeleteCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteCommandImage16Key");

    /// <summary>
    /// DeleteSelection has both sizes and is a separate id from DeleteCommandImage16Key above.
    /// </summary>
    public static readonly ComponentResourceKey DeleteSelectionCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteSelectionCommandImage16Key");

    public static readonly ComponentResourceKey DeleteSelectionCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteSelectionCommandImage32Key");

    /// <summary>
    /// Help, GettingStarted and ContactUs each have a 16 and a 32 key, six ids.
    /// </summary>
    public static readonly ComponentResourceKey HelpCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "HelpCommandImage16Key");

    public static readonly ComponentResourceKey HelpCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "HelpCommandImage32Key");

    public static readonly ComponentResourceKey GettingStartedCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "GettingStartedCommandImage16Key");

    public static readonly ComponentResourceKey GettingStartedCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "GettingStartedCommandImage32Key");

    public static readonly ComponentResourceKey ContactUsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ContactUsCommandImage16Key");

    public static readonly ComponentResourceKey ContactUsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ContactUsCommandImage32Key");

    /// <summary>
    /// ExitApplication has only a 16 key, while Options, below, has both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ExitApplicationCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExitApplicationCommandImage16Key");
    
    public static readonly ComponentResourceKey OptionsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsCommandImage16Key");

    public static readonly ComponentResourceKey OptionsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OptionsCommandImage32Key");

    /// <summary>
    /// Undo and Redo each have a 16 and a 32 key, four ids in all.
    /// </summary>
    public static readonly ComponentResourceKey UndoCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "UndoCommandImage16Key");

    public static readonly ComponentResourceKey UndoCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "UndoCommandImage32Key");

    public static readonly ComponentResourceKey RedoCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RedoCommandImage16Key");

    public static readonly ComponentResourceKey RedoCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RedoCommandImage32Key");

    /// <summary>
    /// CompareReports and the two comparison view keys that follow each come in both sizes.
    /// </summary>
    public static readonly ComponentResourceKey CompareReportsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CompareReportsCommandImage16Key");

    public static readonly ComponentResourceKey CompareReportsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CompareReportsCommandImage32Key");

    public static readonly ComponentResourceKey ComparisonTreeViewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComparisonTreeViewCommandImage16Key");

    public static readonly ComponentResourceKey ComparisonTreeViewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComparisonTreeViewCommandImage32Key");

    public static readonly ComponentResourceKey ComparisonRichTextViewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComparisonRichTextViewCommandImage16Key");

    public static readonly ComponentResourceKey ComparisonRichTextViewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComparisonRichTextViewCommandImage32Key");

    /// <summary>
    /// Next and previous difference keys each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey NextDifferenceCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextDifferenceCommandImage16Key");

    public static readonly ComponentResourceKey NextDifferenceCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextDifferenceCommandImage32Key");

    public static readonly ComponentResourceKey PreviousDifferenceCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousDifferenceCommandImage16Key");

    public static readonly ComponentResourceKey PreviousDifferenceCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousDifferenceCommandImage32Key");

    /// <summary>
    /// Merge difference has three keys: a Small one plus 16 and 32. Small is a separate id, not an
    /// alias of 16.
    /// </summary>
    public static readonly ComponentResourceKey MergeDifferenceCommandImageSmallKey =
      new ComponentResourceKey(typeof(ResourceKeys), "MergeDifferenceCommandImageSmallKey");

    public static readonly ComponentResourceKey MergeDifferenceCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "MergeDifferenceCommandImage16Key");

    public static readonly ComponentResourceKey MergeDifferenceCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "MergeDifferenceCommandImage32Key");

    /// <summary>
    /// Delete difference also has three separate ids, Small, 16 and 32. Defining the 16 resource
    /// does not make the Small key resolve.
    /// </summary>
    public static readonly ComponentResourceKey DeleteDifferenceCommandImageSmallKey =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteDifferenceCommandImageSmallKey");
    
    public static readonly ComponentResourceKey DeleteDifferenceCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteDifferenceCommandImage16Key");

    public static readonly ComponentResourceKey DeleteDifferenceCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteDifferenceCommandImage32Key");

    /// <summary>
    /// Next and previous merge candidate keys come in both sizes, four ids.
    /// </summary>
    public static readonly ComponentResourceKey NextMergeCandidateCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextMergeCandidateCommandImage16Key");

    public static readonly ComponentResourceKey NextMergeCandidateCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextMergeCandidateCommandImage32Key");

    public static readonly ComponentResourceKey PreviousMergeCandidateCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousMergeCandidateCommandImage16Key");

    public static readonly ComponentResourceKey PreviousMergeCandidateCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousMergeCandidateCommandImage32Key");

    /// <summary>
    /// The ToggleAutoAdvance pair; its two sizes are looked up independently.
    /// </summary>
    public static readonly ComponentResourceKey ToggleAutoAdvanceCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ToggleAutoAdvanceCommandImage16Key");

    public static readonly ComponentResourceKey ToggleAutoAdvanceCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ToggleAutoAdvanceCommandImage32Key");

    /// <summary>
    /// PerformTask and FavouriteTasks each have a 16 and a 32 key.
    /// </summary>
    public static readonly ComponentResourceKey PerformTaskCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PerformTaskCommandImage16Key");

    public static readonly ComponentResourceKey PerformTaskCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PerformTaskCommandImage32Key");

    public static readonly ComponentResourceKey FavouriteTasksCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FavouriteTasksCommandImage16Key");

    public static readonly ComponentResourceKey FavouriteTasksCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FavouriteTasksCommandImage32Key");

    /// <summary>
    /// The Open keys come in four families, plain, Scheme, Report and Block, each with 16 and 32
    /// ids, eight keys in total.
    /// </summary>
    public static readonly ComponentResourceKey OpenCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenCommandImage16Key");

    public static readonly ComponentResourceKey OpenCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenCommandImage32Key");

    public static readonly ComponentResourceKey OpenSchemeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenSchemeCommandImage16Key");

    public static readonly ComponentResourceKey OpenSchemeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenSchemeCommandImage32Key");

    public static readonly ComponentResourceKey OpenReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenReportCommandImage16Key");

    public static readonly ComponentResourceKey OpenReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenReportCommandImage32Key");
    
    public static readonly ComponentResourceKey OpenBlockCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenBlockCommandImage16Key");

    public static readonly ComponentResourceKey OpenBlockCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "OpenBlockCommandImage32Key");

    /// <summary>
    /// NewReport and NewBlock pairs are separate from NewCommandImage16Key and NewCommandImage32Key
    /// above.
    /// </summary>
    public static readonly ComponentResourceKey NewReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewReportCommandImage16Key");

    public static readonly ComponentResourceKey NewReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewReportCommandImage32Key");

    public static readonly ComponentResourceKey NewBlockCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewBlockCommandImage16Key");

    public static readonly ComponentResourceKey NewBlockCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NewBlockCommandImage32Key");

    /// <summary>
    /// SaveReport and SaveAsReport each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey SaveReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SaveReportCommandImage16Key");

    public static readonly ComponentResourceKey SaveReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SaveReportCommandImage32Key");

    public static readonly ComponentResourceKey SaveAsReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SaveAsReportCommandImage16Key");

    public static readonly ComponentResourceKey SaveAsReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SaveAsReportCommandImage32Key");

    /// <summary>
    /// Close has only a 32 key; this class declares no CloseCommandImage16Key.
    /// </summary>
    public static readonly ComponentResourceKey CloseCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CloseCommandImage32Key");
    
    /// <summary>
    /// ImportExport, ImportTranslation and ExportTranslation each have a 16 and a 32 key.
    /// </summary>
    public static readonly ComponentResourceKey ImportExportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportExportCommandImage16Key");

    public static readonly ComponentResourceKey ImportExportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportExportCommandImage32Key");

    public static readonly ComponentResourceKey ImportTranslationCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportTranslationCommandImage16Key");

    public static readonly ComponentResourceKey ImportTranslationCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportTranslationCommandImage32Key");

    public static readonly ComponentResourceKey ExportTranslationCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportTranslationCommandImage16Key");

    public static readonly ComponentResourceKey ExportTranslationCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportTranslationCommandImage32Key");

    /// <summary>
    /// Import and export keys for reports and blocks each come in two sizes, eight ids.
    /// </summary>
    public static readonly ComponentResourceKey ImportReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportCommandImage16Key");
    
    public static readonly ComponentResourceKey ImportReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportCommandImage32Key");
    
    public static readonly ComponentResourceKey ExportReportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportReportCommandImage16Key");

    public static readonly ComponentResourceKey ExportReportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportReportCommandImage32Key");

    public static readonly ComponentResourceKey ImportBlockCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportBlockCommandImage16Key");
    
    public static readonly ComponentResourceKey ImportBlockCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportBlockCommandImage32Key");
    
    public static readonly ComponentResourceKey ExportBlockCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportBlockCommandImage16Key");

    public static readonly ComponentResourceKey ExportBlockCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportBlockCommandImage32Key");

    /// <summary>
    /// ExportDatabase has both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ExportDatabaseCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportDatabaseCommandImage16Key");

    public static readonly ComponentResourceKey ExportDatabaseCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportDatabaseCommandImage32Key");

    /// <summary>
    /// The publish and import keys follow the patterns Publish&lt;What&gt;To&lt;Where&gt; and
    /// Import&lt;What&gt;From&lt;Where&gt;, and every combination listed has both its 16 and 32
    /// ids. Renaming any one of them breaks only the XAML keyed by that exact id.
    /// </summary>
    public static readonly ComponentResourceKey PublishToAzureCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishToAzureCommandImage16Key");

    public static readonly ComponentResourceKey PublishToAzureCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishToAzureCommandImage32Key");

    public static readonly ComponentResourceKey PublishReportToAzureCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishReportToAzureCommandImage16Key");

    public static readonly ComponentResourceKey PublishReportToAzureCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishReportToAzureCommandImage32Key");

    public static readonly ComponentResourceKey PublishSchemeToAzureCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishSchemeToAzureCommandImage16Key");

    public static readonly ComponentResourceKey PublishSchemeToAzureCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishSchemeToAzureCommandImage32Key");

    /// <summary>
    /// The PublishToFile family mirrors the PublishToAzure family above, key for key.
    /// </summary>
    public static readonly ComponentResourceKey PublishToFileCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishToFileCommandImage16Key");

    public static readonly ComponentResourceKey PublishToFileCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishToFileCommandImage32Key");
    
    public static readonly ComponentResourceKey PublishReportToFileCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishReportToFileCommandImage16Key");
    
    public static readonly ComponentResourceKey PublishReportToFileCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishReportToFileCommandImage32Key");
    
    public static readonly ComponentResourceKey PublishSchemeToFileCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishSchemeToFileCommandImage16Key");
    
    public static readonly ComponentResourceKey PublishSchemeToFileCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PublishSchemeToFileCommandImage32Key");
    
    /// <summary>
    /// Import-from keys for reports and schemes, from two sources and in two sizes, give eight ids
    /// ending at ImportSchemeFromFileCommandImage32Key.
    /// </summary>
    public static readonly ComponentResourceKey ImportReportFromAzureCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportFromAzureCommandImage16Key");

    public static readonly ComponentResourceKey ImportReportFromAzureCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportFromAzureCommandImage32Key");
    
    public static readonly ComponentResourceKey ImportSchemeFromAzureCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeFromAzureCommandImage16Key");

    public static readonly ComponentResourceKey ImportSchemeFromAzureCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeFromAzureCommandImage32Key");
    
    public static readonly ComponentResourceKey ImportReportFromFileCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportFromFileCommandImage16Key");

    public static readonly ComponentResourceKey ImportReportFromFileCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportFromFileCommandImage32Key");
    
    public static readonly ComponentResourceKey ImportSchemeFromFileCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeFromFileCommandImage16Key");

    public static readonly ComponentResourceKey ImportSchemeFromFileCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeFromFileCommandImage32Key");
    
    /// <summary>
    /// The queue control keys Start, Pause and Reconnect exist only in the 16 size.
    /// </summary>
    public static readonly ComponentResourceKey StartQueueCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "StartQueueCommandImage16Key");

    public static readonly ComponentResourceKey PauseQueueCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PauseQueueCommandImage16Key");

    public static readonly ComponentResourceKey ReconnectQueueCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ReconnectQueueCommandImage16Key");

    /// <summary>
    /// DeleteNode has Command in its id, while DeleteAllNodeImage16Key and
    /// RestoreDefaultFlowImage16Key do not. Each id is exactly as written.
    /// </summary>
    public static readonly ComponentResourceKey DeleteNodeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteNodeCommandImage16Key");

    public static readonly ComponentResourceKey DeleteAllNodeImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DeleteAllNodeImage16Key");

    public static readonly ComponentResourceKey RestoreDefaultFlowImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RestoreDefaultFlowImage16Key");

    /// <summary>
    /// ConfigureProcessing has a 16 key only.
    /// </summary>
    public static readonly ComponentResourceKey ConfigureProcessingCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureProcessingCommandImage16Key");
    
    /// <summary>
    /// The text formatting keys from Bold to ShrinkFont are all 16 only, twelve ids in all.
    /// </summary>
    public static readonly ComponentResourceKey TextBoldCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextBoldCommandImage16Key");

    public static readonly ComponentResourceKey TextItalicCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextItalicCommandImage16Key");

    public static readonly ComponentResourceKey TextUnderlineCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextUnderlineCommandImage16Key");

    public static readonly ComponentResourceKey TextStrikethroughCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextStrikethroughCommandImage16Key");

    /// <summary>
    /// The horizontal alignment ids use the spelling Centre, so XAML that writes
    /// "TextCenterCommandImage16Key" will not match.
    /// </summary>
    public static readonly ComponentResourceKey TextLeftCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextLeftCommandImage16Key");

    public static readonly ComponentResourceKey TextCentreCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextCentreCommandImage16Key");

    public static readonly ComponentResourceKey TextRightCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextRightCommandImage16Key");

    /// <summary>
    /// The vertical text position keys Top, Middle and Bottom are separate from the Alignment keys
    /// below.
    /// </summary>
    public static readonly ComponentResourceKey TextTopCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextTopCommandImage16Key");

    public static readonly ComponentResourceKey TextMiddleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextMiddleCommandImage16Key");

    public static readonly ComponentResourceKey TextBottomCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextBottomCommandImage16Key");

    /// <summary>
    /// The grow and shrink font keys close the text group.
    /// </summary>
    public static readonly ComponentResourceKey TextGrowFontCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextGrowFontCommandImage16Key");

    public static readonly ComponentResourceKey TextShrinkFontCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextShrinkFontCommandImage16Key");

    /// <summary>
    /// The Alignment keys cover Top, Bottom, Left, Right, CentreVertical and CentreHorizontal, each
    /// in 16 and 32, twelve keys. The spelling is Centre, so an id written with Center will not
    /// match.
    /// </summary>
    public static readonly ComponentResourceKey AlignmentTopCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentTopCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentTopCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentTopCommandImage32Key");

    public static readonly ComponentResourceKey AlignmentBottomCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentBottomCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentBottomCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentBottomCommandImage32Key");
    
    public static readonly ComponentResourceKey AlignmentLeftCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentLeftCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentLeftCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentLeftCommandImage32Key");

    public static readonly ComponentResourceKey AlignmentRightCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentRightCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentRightCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentRightCommandImage32Key");
    
    /// <summary>
    /// The two Centre alignment pairs differ only by Vertical and Horizontal in the id.
    /// </summary>
    public static readonly ComponentResourceKey AlignmentCentreVerticalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentCentreVerticalCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentCentreVerticalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentCentreVerticalCommandImage32Key");

    public static readonly ComponentResourceKey AlignmentCentreHorizontalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentCentreHorizontalCommandImage16Key");

    public static readonly ComponentResourceKey AlignmentCentreHorizontalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AlignmentCentreHorizontalCommandImage32Key");
    
    /// <summary>
    /// The foreground and background colour keys exist only in the 16 size.
    /// </summary>
    public static readonly ComponentResourceKey ColourForegroundCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ColourForegroundCommandImage16Key");

    public static readonly ComponentResourceKey ColourBackgroundCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ColourBackgroundCommandImage16Key");
    
    /// <summary>
    /// The size-to keys, Tallest, Shortest, Widest, Narrowest, AnchorHeight and AnchorWidth, each
    /// come in 16 and 32, twelve ids.
    /// </summary>
    public static readonly ComponentResourceKey SizeToTallestCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToTallestCommandImage16Key");

    public static readonly ComponentResourceKey SizeToTallestCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToTallestCommandImage32Key");

    public static readonly ComponentResourceKey SizeToShortestCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToShortestCommandImage16Key");

    public static readonly ComponentResourceKey SizeToShortestCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToShortestCommandImage32Key");
    
    public static readonly ComponentResourceKey SizeToWidestCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToWidestCommandImage16Key");

    public static readonly ComponentResourceKey SizeToWidestCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToWidestCommandImage32Key");

    public static readonly ComponentResourceKey SizeToNarrowestCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToNarrowestCommandImage16Key");

    public static readonly ComponentResourceKey SizeToNarrowestCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToNarrowestCommandImage32Key");
    
    /// <summary>
    /// The anchor-based size keys are separate from the extreme-based ones above.
    /// </summary>
    public static readonly ComponentResourceKey SizeToAnchorHeightCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToAnchorHeightCommandImage16Key");

    public static readonly ComponentResourceKey SizeToAnchorHeightCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToAnchorHeightCommandImage32Key");

    public static readonly ComponentResourceKey SizeToAnchorWidthCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToAnchorWidthCommandImage16Key");

    public static readonly ComponentResourceKey SizeToAnchorWidthCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SizeToAnchorWidthCommandImage32Key");

    /// <summary>
    /// The spacing keys combine Increase, Decrease and Equal with Horizontal and Vertical: six ids,
    /// each in two sizes, twelve keys.
    /// </summary>
    public static readonly ComponentResourceKey SpacingIncreaseHorizontalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingIncreaseHorizontalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingIncreaseHorizontalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingIncreaseHorizontalCommandImage32Key");

    public static readonly ComponentResourceKey SpacingIncreaseVerticalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingIncreaseVerticalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingIncreaseVerticalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingIncreaseVerticalCommandImage32Key");

    public static readonly ComponentResourceKey SpacingDecreaseHorizontalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingDecreaseHorizontalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingDecreaseHorizontalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingDecreaseHorizontalCommandImage32Key");

    public static readonly ComponentResourceKey SpacingDecreaseVerticalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingDecreaseVerticalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingDecreaseVerticalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingDecreaseVerticalCommandImage32Key");
    
    /// <summary>
    /// The Equal spacing pairs close the spacing group.
    /// </summary>
    public static readonly ComponentResourceKey SpacingEqualHorizontalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingEqualHorizontalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingEqualHorizontalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingEqualHorizontalCommandImage32Key");

    public static readonly ComponentResourceKey SpacingEqualVerticalCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingEqualVerticalCommandImage16Key");

    public static readonly ComponentResourceKey SpacingEqualVerticalCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SpacingEqualVerticalCommandImage32Key");

    /// <summary>
    /// Convert has both sizes, while its option keys that follow (IncludeSelections,
    /// IncludeChildren, IncludeExpressions, AllSizes, HorizontalSizes, VerticalSizes) are 16 only.
    /// </summary>
    public static readonly ComponentResourceKey ConvertCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertCommandImage16Key");

    public static readonly ComponentResourceKey ConvertCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertCommandImage32Key");

    public static readonly ComponentResourceKey ConvertIncludeSelectionsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertIncludeSelectionsCommandImage16Key");

    public static readonly ComponentResourceKey ConvertIncludeChildrenCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertIncludeChildrenCommandImage16Key");

    public static readonly ComponentResourceKey ConvertIncludeExpressionsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertIncludeExpressionsCommandImage16Key");
    
    public static readonly ComponentResourceKey ConvertAllSizesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertAllSizesCommandImage16Key");

    public static readonly ComponentResourceKey ConvertHorizontalSizesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertHorizontalSizesCommandImage16Key");

    public static readonly ComponentResourceKey ConvertVerticalSizesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConvertVerticalSizesCommandImage16Key");
    
    /// <summary>
    /// There are four Show...Window keys, each 16 only.
    /// </summary>
    public static readonly ComponentResourceKey ShowPropertiesWindowCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowPropertiesWindowCommandImage16Key");

    public static readonly ComponentResourceKey ShowDocumentSummaryWindowCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowDocumentSummaryWindowCommandImage16Key");

    public static readonly ComponentResourceKey ShowDataSummaryWindowCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowDataSummaryWindowCommandImage16Key");

    public static readonly ComponentResourceKey ShowAvailableBlocksWindowCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowAvailableBlocksWindowCommandImage16Key");
    
    /// <summary>
    /// The palette key has a 16 id only.
    /// </summary>
    public static readonly ComponentResourceKey PaletteCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PaletteCommandImage16Key");

    /// <summary>
    /// The selected and unselected inherited colour keys are separate ids; switching between them
    /// is up to the XAML or code that references them.
    /// </summary>
    public static readonly ComponentResourceKey InheritedColourSelectedCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InheritedColourSelectedCommandImage16Key");

    public static readonly ComponentResourceKey InheritedColourUnselectedCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InheritedColourUnselectedCommandImage16Key");
    
    /// <summary>
    /// The four line style keys, Solid, Dotted, Dashed and Double, are 16 only.
    /// </summary>
    public static readonly ComponentResourceKey SolidLineStyleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SolidLineStyleCommandImage16Key");

    public static readonly ComponentResourceKey DottedLineStyleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DottedLineStyleCommandImage16Key");

    public static readonly ComponentResourceKey DashedLineStyleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DashedLineStyleCommandImage16Key");

    public static readonly ComponentResourceKey DoubleLineStyleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DoubleLineStyleCommandImage16Key");
    
    /// <summary>
    /// In the local and common style keys, the 16 pair is declared before the 32 pair. Declaration
    /// order has no effect on lookup.
    /// </summary>
    public static readonly ComponentResourceKey LocalStylesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LocalStylesCommandImage16Key");

    public static readonly ComponentResourceKey CommonStylesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CommonStylesCommandImage16Key");

    public static readonly ComponentResourceKey LocalStylesCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LocalStylesCommandImage32Key");

    public static readonly ComponentResourceKey CommonStylesCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CommonStylesCommandImage32Key");

    /// <summary>
    /// ArrangeAll and SwitchWindows each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ArrangeAllCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ArrangeAllCommandImage16Key");

    public static readonly ComponentResourceKey ArrangeAllCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ArrangeAllCommandImage32Key");
    
    public static readonly ComponentResourceKey SwitchWindowsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SwitchWindowsCommandImage16Key");

    public static readonly ComponentResourceKey SwitchWindowsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SwitchWindowsCommandImage32Key");

    /// <summary>
    /// The RibbonClose pair is a different id from CloseCommandImage32Key above.
    /// </summary>
    public static readonly ComponentResourceKey RibbonCloseCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RibbonCloseCommandImage16Key");

    public static readonly ComponentResourceKey RibbonCloseCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RibbonCloseCommandImage32Key");
    
    /// <summary>
    /// Refresh has both sizes.
    /// </summary>
    public static readonly ComponentResourceKey RefreshCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RefreshCommandImage16Key");

    public static readonly ComponentResourceKey RefreshCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RefreshCommandImage32Key");

    /// <summary>
    /// The mode keys are DesignMode, PrintPreviewMode and LivePreviewMode, plus Configure variants
    /// of the two preview modes, each in 16 and 32, ten ids.
    /// </summary>
    public static readonly ComponentResourceKey DesignModeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignModeCommandImage16Key");

    public static readonly ComponentResourceKey DesignModeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignModeCommandImage32Key");

    public static readonly ComponentResourceKey PrintPreviewModeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintPreviewModeCommandImage16Key");

    public static readonly ComponentResourceKey PrintPreviewModeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintPreviewModeCommandImage32Key");

    public static readonly ComponentResourceKey ConfigurePrintPreviewModeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePrintPreviewModeCommandImage16Key");

    public static readonly ComponentResourceKey ConfigurePrintPreviewModeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigurePrintPreviewModeCommandImage32Key");
    
    public static readonly ComponentResourceKey LivePreviewModeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewModeCommandImage16Key");

    public static readonly ComponentResourceKey LivePreviewModeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LivePreviewModeCommandImage32Key");

    public static readonly ComponentResourceKey ConfigureLivePreviewModeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLivePreviewModeCommandImage16Key");

    public static readonly ComponentResourceKey ConfigureLivePreviewModeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureLivePreviewModeCommandImage32Key");
    
    /// <summary>
    /// AllowFreeDrag and ProcessOutput each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey AllowFreeDragCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AllowFreeDragCommandImage16Key");

    public static readonly ComponentResourceKey AllowFreeDragCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AllowFreeDragCommandImage32Key");

    public static readonly ComponentResourceKey ProcessOutputCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ProcessOutputCommandImage16Key");

    public static readonly ComponentResourceKey ProcessOutputCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ProcessOutputCommandImage32Key");

    /// <summary>
    /// The gallery keys Change, ChangePublic and Configure each come in both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ChangeGalleryCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ChangeGalleryCommandImage16Key");

    public static readonly ComponentResourceKey ChangeGalleryCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ChangeGalleryCommandImage32Key");

    public static readonly ComponentResourceKey ChangePublicGalleryCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ChangePublicGalleryCommandImage16Key");

    public static readonly ComponentResourceKey ChangePublicGalleryCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ChangePublicGalleryCommandImage32Key");

    public static readonly ComponentResourceKey ConfigureGalleryCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureGalleryCommandImage16Key");

    public static readonly ComponentResourceKey ConfigureGalleryCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ConfigureGalleryCommandImage32Key");
    
    /// <summary>
    /// Find and EditTranslations each have a 16 and a 32 key.
    /// </summary>
    public static readonly ComponentResourceKey FindCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FindCommandImage16Key");

    public static readonly ComponentResourceKey FindCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FindCommandImage32Key");

    public static readonly ComponentResourceKey EditTranslationsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "EditTranslationsCommandImage16Key");

    public static readonly ComponentResourceKey EditTranslationsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "EditTranslationsCommandImage32Key");
    
    /// <summary>
    /// The Insert keys run from TextBox to MultiColumnPanel: thirteen families, each with a 16 and
    /// a 32 id, twenty-six keys.
    /// </summary>
    public static readonly ComponentResourceKey InsertTextBoxCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertTextBoxCommandImage16Key");

    public static readonly ComponentResourceKey InsertTextBoxCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertTextBoxCommandImage32Key");

    public static readonly ComponentResourceKey InsertImageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertImageCommandImage16Key");

    public static readonly ComponentResourceKey InsertImageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertImageCommandImage32Key");

    public static readonly ComponentResourceKey InsertLineCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertLineCommandImage16Key");

    public static readonly ComponentResourceKey InsertLineCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertLineCommandImage32Key");

    /// <summary>
    /// The Subreport, Table and List pairs follow the same two-size layout.
    /// </summary>
    public static readonly ComponentResourceKey InsertSubreportCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertSubreportCommandImage16Key");

    public static readonly ComponentResourceKey InsertSubreportCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertSubreportCommandImage32Key");

    public static readonly ComponentResourceKey InsertTableCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertTableCommandImage16Key");

    public static readonly ComponentResourceKey InsertTableCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertTableCommandImage32Key");

    public static readonly ComponentResourceKey InsertListCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertListCommandImage16Key");

    public static readonly ComponentResourceKey InsertListCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertListCommandImage32Key");

    public static readonly ComponentResourceKey InsertFlowListCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertFlowListCommandImage16Key");

    public static readonly ComponentResourceKey InsertFlowListCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertFlowListCommandImage32Key");

    /// <summary>
    /// The Chart pair, then Matrix and Rectangle pairs.
    /// </summary>
    public static readonly ComponentResourceKey InsertChartCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertChartCommandImage16Key");

    public static readonly ComponentResourceKey InsertChartCommandImage32Key =
     new ComponentResourceKey(typeof(ResourceKeys), "InsertChartCommandImage32Key");

    public static readonly ComponentResourceKey InsertMatrixCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertMatrixCommandImage16Key");

    public static readonly ComponentResourceKey InsertMatrixCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertMatrixCommandImage32Key");

    public static readonly ComponentResourceKey InsertRectangleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertRectangleCommandImage16Key");

    public static readonly ComponentResourceKey InsertRectangleCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertRectangleCommandImage32Key");

    /// <summary>
    /// The three panel insert pairs, StackPanel, ScalingPanel and MultiColumnPanel, close the
    /// Insert family.
    /// </summary>
    public static readonly ComponentResourceKey InsertStackPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertStackPanelCommandImage16Key");

    public static readonly ComponentResourceKey InsertStackPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertStackPanelCommandImage32Key");

    public static readonly ComponentResourceKey InsertScalingPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertScalingPanelCommandImage16Key");

    public static readonly ComponentResourceKey InsertScalingPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertScalingPanelCommandImage32Key");

    public static readonly ComponentResourceKey InsertMultiColumnPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertMultiColumnPanelCommandImage16Key");

    public static readonly ComponentResourceKey InsertMultiColumnPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertMultiColumnPanelCommandImage32Key");

    /// <summary>
    /// The Wrap-with keys mirror four of the insert container kinds, Rectangle, StackPanel,
    /// ScalingPanel and MultiColumnPanel, each in two sizes. They are different ids from the Insert
    /// keys.
    /// </summary>
    public static readonly ComponentResourceKey WrapWithRectangleCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithRectangleCommandImage16Key");
    
    public static readonly ComponentResourceKey WrapWithRectangleCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithRectangleCommandImage32Key");

    public static readonly ComponentResourceKey WrapWithStackPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithStackPanelCommandImage16Key");

    public static readonly ComponentResourceKey WrapWithStackPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithStackPanelCommandImage32Key");

    public static readonly ComponentResourceKey WrapWithScalingPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithScalingPanelCommandImage16Key");

    public static readonly ComponentResourceKey WrapWithScalingPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithScalingPanelCommandImage32Key");

    public static readonly ComponentResourceKey WrapWithMultiColumnPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithMultiColumnPanelCommandImage16Key");

    public static readonly ComponentResourceKey WrapWithMultiColumnPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WrapWithMultiColumnPanelCommandImage32Key");

    /// <summary>
    /// The SwapPanels pair.
    /// </summary>
    public static readonly ComponentResourceKey SwapPanelsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SwapPanelsCommandImage16Key");

    public static readonly ComponentResourceKey SwapPanelsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SwapPanelsCommandImage32Key");

    /// <summary>
    /// InsertCRI uses upper-case CRI in its id, while CriTemplateKey in the Composer group uses
    /// Cri. Ids are compared as exact, case-sensitive strings, so the casing must be kept.
    /// </summary>
    public static readonly ComponentResourceKey InsertCRICommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertCRICommandImage16Key");

    public static readonly ComponentResourceKey InsertCRICommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertCRICommandImage32Key");
    
    /// <summary>
    /// The Submit pair is declared 32 first, then 16. The order changes nothing because each field
    /// is an independent key.
    /// </summary>
    public static readonly ComponentResourceKey SubmitCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SubmitCommandImage32Key");
    
    public static readonly ComponentResourceKey SubmitCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SubmitCommandImage16Key");

    /// <summary>
    /// SubmitAndClose is a separate pair from Submit.
    /// </summary>
    public static readonly ComponentResourceKey SubmitAndCloseCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SubmitAndCloseCommandImage32Key");

    public static readonly ComponentResourceKey SubmitAndCloseCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SubmitAndCloseCommandImage16Key");
    
    /// <summary>
    /// The PreviewView and SummaryView pairs are declared 16 first.
    /// </summary>
    public static readonly ComponentResourceKey PreviewViewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviewViewCommandImage16Key");

    public static readonly ComponentResourceKey PreviewViewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviewViewCommandImage32Key");

    public static readonly ComponentResourceKey SummaryViewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SummaryViewCommandImage16Key");

    public static readonly ComponentResourceKey SummaryViewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SummaryViewCommandImage32Key");

    /// <summary>
    /// The primary and secondary selection keys return to 32-then-16 order.
    /// </summary>
    public static readonly ComponentResourceKey PrimarySelectionCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrimarySelectionCommandImage32Key");

    public static readonly ComponentResourceKey PrimarySelectionCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrimarySelectionCommandImage16Key");

    public static readonly ComponentResourceKey SecondarySelectionCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SecondarySelectionCommandImage32Key");

    public static readonly ComponentResourceKey SecondarySelectionCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SecondarySelectionCommandImage16Key");

    /// <summary>
    /// The parameter and settings keys each have both sizes, with 32 declared before 16.
    /// </summary>
    public static readonly ComponentResourceKey ParameterInputCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ParameterInputCommandImage32Key");

    public static readonly ComponentResourceKey ParameterInputCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ParameterInputCommandImage16Key");

    public static readonly ComponentResourceKey ParameterDeleteCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ParameterDeleteCommandImage32Key");

    public static readonly ComponentResourceKey ParameterDeleteCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ParameterDeleteCommandImage16Key");

    public static readonly ComponentResourceKey SettingsInputCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SettingsInputCommandImage32Key");

    public static readonly ComponentResourceKey SettingsInputCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SettingsInputCommandImage16Key");

    /// <summary>
    /// The SelectLanguage and SelectUnitsSet pairs.
    /// </summary>
    public static readonly ComponentResourceKey SelectLanguageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SelectLanguageCommandImage32Key");

    public static readonly ComponentResourceKey SelectLanguageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SelectLanguageCommandImage16Key");

    public static readonly ComponentResourceKey SelectUnitsSetCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SelectUnitsSetCommandImage32Key");

    public static readonly ComponentResourceKey SelectUnitsSetCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SelectUnitsSetCommandImage16Key");
    
    /// <summary>
    /// GoToImage16Key omits Command from its id, unlike its neighbours; the id is exactly as
    /// written.
    /// </summary>
    public static readonly ComponentResourceKey GoToImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "GoToImage16Key");

    /// <summary>
    /// The next and previous scheme keys each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey NextSchemeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextSchemeCommandImage16Key");

    public static readonly ComponentResourceKey NextSchemeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextSchemeCommandImage32Key");

    public static readonly ComponentResourceKey PreviousSchemeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousSchemeCommandImage16Key");

    public static readonly ComponentResourceKey PreviousSchemeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousSchemeCommandImage32Key");

    /// <summary>
    /// The page navigation keys First, Last, Previous and Next each come in 16 and 32.
    /// </summary>
    public static readonly ComponentResourceKey FirstPageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FirstPageCommandImage16Key");

    public static readonly ComponentResourceKey FirstPageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FirstPageCommandImage32Key");
    
    public static readonly ComponentResourceKey LastPageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LastPageCommandImage16Key");

    public static readonly ComponentResourceKey LastPageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "LastPageCommandImage32Key");

    public static readonly ComponentResourceKey PreviousPageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousPageCommandImage16Key");

    public static readonly ComponentResourceKey PreviousPageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousPageCommandImage32Key");

    public static readonly ComponentResourceKey NextPageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextPageCommandImage16Key");

    public static readonly ComponentResourceKey NextPageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextPageCommandImage32Key");

    /// <summary>
    /// The next and previous context keys are separate from ComposerContextNextPageImage16Key and
    /// ComposerContextPreviousPageImage16Key further down.
    /// </summary>
    public static readonly ComponentResourceKey NextContextCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextContextCommandImage16Key");

    public static readonly ComponentResourceKey NextContextCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "NextContextCommandImage32Key");

    public static readonly ComponentResourceKey PreviousContextCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousContextCommandImage16Key");

    public static readonly ComponentResourceKey PreviousContextCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviousContextCommandImage32Key");
    
    /// <summary>
    /// ShowFloatingBlocks and EditBlock each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ShowFloatingBlocksCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowFloatingBlocksCommandImage16Key");

    public static readonly ComponentResourceKey ShowFloatingBlocksCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowFloatingBlocksCommandImage32Key");

    public static readonly ComponentResourceKey EditBlockCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "EditBlockCommandImage16Key");

    public static readonly ComponentResourceKey EditBlockCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "EditBlockCommandImage32Key");
    
    /// <summary>
    /// ActualSize, FitWidth and FitPage each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ActualSizeCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ActualSizeCommandImage16Key");

    public static readonly ComponentResourceKey ActualSizeCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ActualSizeCommandImage32Key");

    public static readonly ComponentResourceKey FitWidthCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FitWidthCommandImage16Key");

    public static readonly ComponentResourceKey FitWidthCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FitWidthCommandImage32Key");

    public static readonly ComponentResourceKey FitPageCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FitPageCommandImage16Key");

    public static readonly ComponentResourceKey FitPageCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FitPageCommandImage32Key");

    /// <summary>
    /// ShowDeliveryPanel and ShrinkPageToFit each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ShowDeliveryPanelCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowDeliveryPanelCommandImage16Key");

    public static readonly ComponentResourceKey ShowDeliveryPanelCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowDeliveryPanelCommandImage32Key");

    public static readonly ComponentResourceKey ShrinkPageToFitCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShrinkPageToFitCommandImage16Key");

    public static readonly ComponentResourceKey ShrinkPageToFitCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShrinkPageToFitCommandImage32Key");

    /// <summary>
    /// The Cut, Copy and Paste keys, plus FormatPainter, each come in 16 and 32.
    /// </summary>
    public static readonly ComponentResourceKey CutCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CutCommandImage16Key");
    
    public static readonly ComponentResourceKey CutCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CutCommandImage32Key");

    public static readonly ComponentResourceKey CopyCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CopyCommandImage16Key");

    public static readonly ComponentResourceKey CopyCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CopyCommandImage32Key");

    public static readonly ComponentResourceKey PasteCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PasteCommandImage16Key");

    public static readonly ComponentResourceKey PasteCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PasteCommandImage32Key");

    public static readonly ComponentResourceKey FormatPainterCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FormatPainterCommandImage16Key");

    public static readonly ComponentResourceKey FormatPainterCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FormatPainterCommandImage32Key");
    
    /// <summary>
    /// TextActivePreview has a 16 key only.
    /// </summary>
    public static readonly ComponentResourceKey TextActivePreviewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "TextActivePreviewCommandImage16Key");

    /// <summary>
    /// The editable text keys Show, Reset and Remove each have both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ShowEditableTextsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowEditableTextsCommandImage16Key");

    public static readonly ComponentResourceKey ShowEditableTextsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowEditableTextsCommandImage32Key");

    public static readonly ComponentResourceKey ResetEditableTextsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResetEditableTextsCommandImage16Key");
    
    public static readonly ComponentResourceKey ResetEditableTextsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ResetEditableTextsCommandImage32Key");

    public static readonly ComponentResourceKey RemoveEditableTextsCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RemoveEditableTextsCommandImage16Key");
    
    public static readonly ComponentResourceKey RemoveEditableTextsCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RemoveEditableTextsCommandImage32Key");

    /// <summary>
    /// ShowEditableImages has both sizes, unlike ImageActivePreview just below.
    /// </summary>
    public static readonly ComponentResourceKey ShowEditableImagesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowEditableImagesCommandImage16Key");

    public static readonly ComponentResourceKey ShowEditableImagesCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ShowEditableImagesCommandImage32Key");

    /// <summary>
    /// ImageActivePreview and PageActivePreview have only 16 keys, while DesignActivePreview below
    /// has both sizes.
    /// </summary>
    public static readonly ComponentResourceKey ImageActivePreviewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImageActivePreviewCommandImage16Key");
    
    public static readonly ComponentResourceKey PageActivePreviewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PageActivePreviewCommandImage16Key");

    /// <summary>
    /// The AcceptChanges and RejectChanges pairs.
    /// </summary>
    public static readonly ComponentResourceKey AcceptChangesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AcceptChangesCommandImage16Key");

    public static readonly ComponentResourceKey AcceptChangesCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "AcceptChangesCommandImage32Key");

    public static readonly ComponentResourceKey RejectChangesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RejectChangesCommandImage16Key");

    public static readonly ComponentResourceKey RejectChangesCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RejectChangesCommandImage32Key");

    public static readonly ComponentResourceKey DesignActivePreviewCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignActivePreviewCommandImage16Key");

    public static readonly ComponentResourceKey DesignActivePreviewCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignActivePreviewCommandImage32Key");

    /// <summary>
    /// The Warning and CriticalError pairs. The CriticalError image ids are separate from
    /// CriticalErrorRectangleStyleKey.
    /// </summary>
    public static readonly ComponentResourceKey WarningCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WarningCommandImage16Key");

    public static readonly ComponentResourceKey WarningCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "WarningCommandImage32Key");

    public static readonly ComponentResourceKey CriticalErrorCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CriticalErrorCommandImage16Key");

    public static readonly ComponentResourceKey CriticalErrorCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CriticalErrorCommandImage32Key");

    /// <summary>
    /// The InstrumentationLog pair.
    /// </summary>
    public static readonly ComponentResourceKey InstrumentationLogCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InstrumentationLogCommandImage16Key");

    public static readonly ComponentResourceKey InstrumentationLogCommandImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InstrumentationLogCommandImage32Key");

    /// <summary>
    /// ArrangePages and Filter have 16 keys only.
    /// </summary>
    public static readonly ComponentResourceKey ArrangePagesCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ArrangePagesCommandImage16Key");

    public static readonly ComponentResourceKey FilterCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "FilterCommandImage16Key");

    /// <summary>
    /// Nine keys ending in 15x12Key follow. The 15x12 is only part of the id string and tells WPF
    /// nothing about image size.
    /// </summary>
    public static readonly ComponentResourceKey ImportCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportCommandImage15x12Key");
    
    public static readonly ComponentResourceKey ExportCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ExportCommandImage15x12Key");

    public static readonly ComponentResourceKey PreviewCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PreviewCommandImage15x12Key");

    public static readonly ComponentResourceKey DesignCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignCommandImage15x12Key");
    
    /// <summary>
    /// The three log image keys match the three log toolbar style keys earlier by name only; style
    /// and image are looked up separately.
    /// </summary>
    public static readonly ComponentResourceKey ClearLogCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ClearLogCommandImage15x12Key");

    public static readonly ComponentResourceKey CopyLogCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CopyLogCommandImage15x12Key");

    public static readonly ComponentResourceKey SaveLogCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SaveLogCommandImage15x12Key");

    public static readonly ComponentResourceKey RetryJobCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "RetryJobCommandImage15x12Key");
    
    /// <summary>
    /// CompleteDelivery is the last 15x12 id.
    /// </summary>
    public static readonly ComponentResourceKey CompleteDeliveryCommandImage15x12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "CompleteDeliveryCommandImage15x12Key");

    /// <summary>
    /// SortCommandImage16Key closes the command image group.
    /// </summary>
    public static readonly ComponentResourceKey SortCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "SortCommandImage16Key");
    #endregion

    #region Document Outline Images
    /// <summary>
    /// Most document outline keys use a Doc prefix. The StatusBarFilter keys placed among them are
    /// ordinary keys too, and the group they sit in has no effect on lookup.
    /// </summary>
    public static readonly ComponentResourceKey DocChartImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocChartImage16Key");

    /// <summary>
    /// The four StatusBarFilter ids, Output, DataRegions, Panels and Editors, are 16 only.
    /// </summary>
    public static readonly ComponentResourceKey StatusBarFilterOutputCommandImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "StatusBarFilterOutputCommandImage16Key");

    public static readonly ComponentResourceKey StatusBarFilterDataRegionsCommandImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "StatusBarFilterDataRegionsCommandImage16Key");

    public static readonly ComponentResourceKey StatusBarFilterPanelsCommandImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "StatusBarFilterPanelsCommandImage16Key");

    public static readonly ComponentResourceKey StatusBarFilterEditorsCommandImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "StatusBarFilterEditorsCommandImage16Key");
    
    /// <summary>
    /// The Doc keys from here name report elements, one 16 id each.
    /// </summary>
    public static readonly ComponentResourceKey DocCustomReportItemImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocCustomReportItemImage16Key");

    public static readonly ComponentResourceKey DocScalingPanelImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocScalingPanelImage16Key");

    public static readonly ComponentResourceKey DocMultiColumnPanelImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMultiColumnPanelImage16Key");

    public static readonly ComponentResourceKey DocFlowListImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocFlowListImage16Key");

    public static readonly ComponentResourceKey DocStackPanelImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocStackPanelImage16Key");

    /// <summary>
    /// The id is "DocImageImage16Key", with Image twice; XAML must repeat it exactly.
    /// </summary>
    public static readonly ComponentResourceKey DocImageImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocImageImage16Key");

    public static readonly ComponentResourceKey DocLineImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocLineImage16Key");

    public static readonly ComponentResourceKey DocListImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocListImage16Key");

    public static readonly ComponentResourceKey DocMatrixImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixImage16Key");

    /// <summary>
    /// DocReportImage16Key and DocReportBlockImage16Key are separate ids.
    /// </summary>
    public static readonly ComponentResourceKey DocReportImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocReportImage16Key");

    public static readonly ComponentResourceKey DocReportBlockImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocReportBlockImage16Key");

    /// <summary>
    /// The page body, footer and header keys come in that order; order has no effect on lookup.
    /// </summary>
    public static readonly ComponentResourceKey DocPageBodyImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocPageBodyImage16Key");

    public static readonly ComponentResourceKey DocPageFooterImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocPageFooterImage16Key");

    public static readonly ComponentResourceKey DocPageHeaderImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocPageHeaderImage16Key");

    public static readonly ComponentResourceKey DocRectangleImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocRectangleImage16Key");

    public static readonly ComponentResourceKey DocSubreportImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocSubreportImage16Key");

    public static readonly ComponentResourceKey DocTableImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableImage16Key");

    public static readonly ComponentResourceKey DocTextboxImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTextboxImage16Key");

    public static readonly ComponentResourceKey DocTitleImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTitleImage16Key");

    /// <summary>
    /// The chart part keys are AxisX, AxisY, Legend, PlotArea and PlotStyle, joined by
    /// DocChartImage16Key at the top of this group.
    /// </summary>
    public static readonly ComponentResourceKey DocAxisXImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocAxisXImage16Key");

    public static readonly ComponentResourceKey DocAxisYImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocAxisYImage16Key");

    public static readonly ComponentResourceKey DocLegendImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocLegendImage16Key");

    public static readonly ComponentResourceKey DocPlotAreaImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocPlotAreaImage16Key");

    public static readonly ComponentResourceKey DocPlotStyleImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocPlotStyleImage16Key");

    /// <summary>
    /// DocReportPageImage16Key is a different id from DocPageBodyImage16Key and the other page part
    /// keys.
    /// </summary>
    public static readonly ComponentResourceKey DocReportPageImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocReportPageImage16Key");

    /// <summary>
    /// The table part keys are Column, HeaderRow, FooterRow, DetailRow, GroupHeaderRow, Group and
    /// GroupFooterRow.
    /// </summary>
    public static readonly ComponentResourceKey DocTableColumnImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableColumnImage16Key");

    public static readonly ComponentResourceKey DocTableHeaderRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableHeaderRowImage16Key");

    public static readonly ComponentResourceKey DocTableFooterRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableFooterRowImage16Key");

    public static readonly ComponentResourceKey DocTableDetailRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableDetailRowImage16Key");

    public static readonly ComponentResourceKey DocTableGroupHeaderRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableGroupHeaderRowImage16Key");

    public static readonly ComponentResourceKey DocTableGroupImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableGroupImage16Key");

    public static readonly ComponentResourceKey DocTableGroupFooterRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocTableGroupFooterRowImage16Key");

    /// <summary>
    /// The matrix part keys are ColumnGrouping, ColumnHeaders, RowGrouping, RowHeaders, Column, Row
    /// and Subtotal.
    /// </summary>
    public static readonly ComponentResourceKey DocMatrixColumnGroupingImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixColumnGroupingImage16Key");

    public static readonly ComponentResourceKey DocMatrixColumnHeadersImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixColumnHeadersImage16Key");

    public static readonly ComponentResourceKey DocMatrixRowGroupingImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixRowGroupingImage16Key");

    public static readonly ComponentResourceKey DocMatrixRowHeadersImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixRowHeadersImage16Key");

    public static readonly ComponentResourceKey DocMatrixColumnImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixColumnImage16Key");

    public static readonly ComponentResourceKey DocMatrixRowImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixRowImage16Key");

    /// <summary>
    /// Subtotal closes the document outline group.
    /// </summary>
    public static readonly ComponentResourceKey DocMatrixSubtotalImage16Key =
        new ComponentResourceKey(typeof(ResourceKeys), "DocMatrixSubtotalImage16Key");
    #endregion

    #region Misc. Icon Sizes
    /// <summary>
    /// HourglassLarge and HourglassSmall use the words Large and Small rather than numbers in their
    /// ids.
    /// </summary>
    public static readonly ComponentResourceKey HourglassLargeImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HourglassLargeImageKey");

    public static readonly ComponentResourceKey HourglassSmallImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "HourglassSmallImageKey");

    /// <summary>
    /// ErrorImageKey and ErrorImage10x10Key are distinct, and DesignerErrorImageKey below is a
    /// third, separate id.
    /// </summary>
    public static readonly ComponentResourceKey ErrorImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorImageKey");

    public static readonly ComponentResourceKey ErrorImage10x10Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorImage10x10Key");

    public static readonly ComponentResourceKey DesignerErrorImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignerErrorImageKey");

    /// <summary>
    /// The data context image keys follow, each named &lt;Thing&gt;DataContextImageKey with no size
    /// in the id.
    /// </summary>
    public static readonly ComponentResourceKey FrameItemDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FrameItemDataContextImageKey");

    public static readonly ComponentResourceKey StructureDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "StructureDataContextImageKey");

    public static readonly ComponentResourceKey BundleDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "BundleDataContextImageKey");

    public static readonly ComponentResourceKey ProjectDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ProjectDataContextImageKey");
    
    public static readonly ComponentResourceKey TransactionDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "TransactionDataContextImageKey");
    
    public static readonly ComponentResourceKey ItemDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ItemDataContextImageKey");
    
    /// <summary>
    /// CallOff, Invoice and Batch are three more independent data context ids.
    /// </summary>
    public static readonly ComponentResourceKey CallOffDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CallOffDataContextImageKey");

    public static readonly ComponentResourceKey InvoiceDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "InvoiceDataContextImageKey");

    public static readonly ComponentResourceKey BatchDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "BatchDataContextImageKey");

    public static readonly ComponentResourceKey CustomerDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CustomerDataContextImageKey");

    public static readonly ComponentResourceKey SupplierDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SupplierDataContextImageKey");

    public static readonly ComponentResourceKey ContactDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ContactDataContextImageKey");

    public static readonly ComponentResourceKey FacilityDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FacilityDataContextImageKey");
    
    public static readonly ComponentResourceKey OrganizationDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OrganizationDataContextImageKey");

    /// <summary>
    /// MaterialCategory and MaterialCostCategory differ by the word Cost and are two resources.
    /// </summary>
    public static readonly ComponentResourceKey MaterialCategoryDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "MaterialCategoryDataContextImageKey");

    public static readonly ComponentResourceKey MaterialCostCategoryDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "MaterialCostCategoryDataContextImageKey");

    public static readonly ComponentResourceKey MultiFamilyUnitDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "MultiFamilyUnitDataContextImageKey");

    public static readonly ComponentResourceKey LevelDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LevelDataContextImageKey");

    public static readonly ComponentResourceKey SetDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SetDataContextImageKey");
    
    public static readonly ComponentResourceKey MemberDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "MemberDataContextImageKey");

    public static readonly ComponentResourceKey FloorPanelDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FloorPanelDataContextImageKey");

    public static readonly ComponentResourceKey WallDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "WallDataContextImageKey");

    /// <summary>
    /// WoodWallDataContextImageKey is separate from WallDataContextImageKey above; one does not
    /// fall back to the other.
    /// </summary>
    public static readonly ComponentResourceKey WoodWallDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "WoodWallDataContextImageKey");

    public static readonly ComponentResourceKey TrussDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "TrussDataContextImageKey");

    public static readonly ComponentResourceKey PlanViewMaterialsListDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PlanViewMaterialsListDataContextImageKey");

    public static readonly ComponentResourceKey FloorContainerDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FloorContainerDataContextImageKey");

    public static readonly ComponentResourceKey PlaneDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "PlaneDataContextImageKey");

    public static readonly ComponentResourceKey OperatingCompanyDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "OperatingCompanyDataContextImageKey");

    public static readonly ComponentResourceKey EmployeeDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "EmployeeDataContextImageKey");

    public static readonly ComponentResourceKey SupplierGroupDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SupplierGroupDataContextImageKey");

    public static readonly ComponentResourceKey TripDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "TripDataContextImageKey");
    
    /// <summary>
    /// AnyAllowed, CollationGroup and the two FallThrough ids follow the same DataContextImageKey
    /// pattern.
    /// </summary>
    public static readonly ComponentResourceKey AnyAllowedDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "AnyAllowedDataContextImageKey");

    public static readonly ComponentResourceKey CollationGroupDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "CollationGroupDataContextImageKey");

    public static readonly ComponentResourceKey SieveFallThroughDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SieveFallThroughDataContextImageKey");

    public static readonly ComponentResourceKey ChoiceFallThroughDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ChoiceFallThroughDataContextImageKey");

    /// <summary>
    /// IncludeFile and ProcessingCommand are the last data context ids.
    /// </summary>
    public static readonly ComponentResourceKey IncludeFileDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "IncludeFileDataContextImageKey");
    
    public static readonly ComponentResourceKey ProcessingCommandDataContextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ProcessingCommandDataContextImageKey");
    
    /// <summary>
    /// FlowNextImageKey stands alone, with no size or context part in its id.
    /// </summary>
    public static readonly ComponentResourceKey FlowNextImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "FlowNextImageKey");
    
    /// <summary>
    /// The modifier image keys are Filter, Sort, PageNumber, Interval, Repeat, Dynamic,
    /// OutputControl, BreakOutputStream and ImmediateOutputStream, nine ids.
    /// </summary>
    public static readonly ComponentResourceKey ModifierFilterImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierFilterImageKey");
    
    public static readonly ComponentResourceKey ModifierSortImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierSortImageKey");
    
    public static readonly ComponentResourceKey ModifierPageNumberImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierPageNumberImageKey");
    
    public static readonly ComponentResourceKey ModifierIntervalImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierIntervalImageKey");
    
    public static readonly ComponentResourceKey ModifierRepeatImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierRepeatImageKey");
    
    public static readonly ComponentResourceKey ModifierDynamicImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierDynamicImageKey");

    public static readonly ComponentResourceKey ModifierOutputControlImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierOutputControlImageKey");

    public static readonly ComponentResourceKey ModifierBreakOutputStreamImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierBreakOutputStreamImageKey");

    public static readonly ComponentResourceKey ModifierImmediateOutputStreamImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ModifierImmediateOutputStreamImageKey");

    /// <summary>
    /// The two category image keys are independent.
    /// </summary>
    public static readonly ComponentResourceKey NoCategoryImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "NoCategoryImageKey");

    public static readonly ComponentResourceKey ImportedBlocksCategoryImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportedBlocksCategoryImageKey");

    /// <summary>
    /// GreenTick and RedCross are two separate ids.
    /// </summary>
    public static readonly ComponentResourceKey GreenTickImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "GreenTickImageKey");

    public static readonly ComponentResourceKey RedCrossImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "RedCrossImageKey");

    /// <summary>
    /// The gallery overlay keys are the Error, Prompt, Print and Preview overlays, plus two wrapped
    /// type keys and a lock overlay key, all separate ids.
    /// </summary>
    public static readonly ComponentResourceKey GalleryErrorOverlayImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "GalleryErrorOverlayImageKey");

    public static readonly ComponentResourceKey GalleryWrappedSchemeTypeImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "GalleryWrappedSchemeTypeImageKey");

    public static readonly ComponentResourceKey GalleryWrappedReportTypeImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "GalleryWrappedReportTypeImageKey");

    public static readonly ComponentResourceKey GalleryPromptOverlayImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "GalleryPromptOverlayImageKey");

    public static readonly ComponentResourceKey LormeNixLockOverlayImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "LormeNixLockOverlayImageKey");

    public static readonly ComponentResourceKey GalleryPrintOverlayImageKey =
     new ComponentResourceKey(typeof(ResourceKeys), "GalleryPrintOverlayImageKey");

    public static readonly ComponentResourceKey GalleryPreviewOverlayImageKey =
     new ComponentResourceKey(typeof(ResourceKeys), "GalleryPreviewOverlayImageKey");

    /// <summary>
    /// The block region and block type keys are all 16 size: AnyRegion, HeaderRegion, BodyRegion,
    /// FooterRegion, TypeFloating and TypeSpanning.
    /// </summary>
    public static readonly ComponentResourceKey BlockAnyRegionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockAnyRegionImage16Key");

    public static readonly ComponentResourceKey BlockHeaderRegionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockHeaderRegionImage16Key");

    public static readonly ComponentResourceKey BlockBodyRegionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockBodyRegionImage16Key");

    public static readonly ComponentResourceKey BlockFooterRegionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockFooterRegionImage16Key");

    public static readonly ComponentResourceKey BlockTypeFloatingImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockTypeFloatingImage16Key");

    public static readonly ComponentResourceKey BlockTypeSpanningImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "BlockTypeSpanningImage16Key");

    /// <summary>
    /// ReplaceAndExpand, Replace and InsertItem are three 16 ids.
    /// </summary>
    public static readonly ComponentResourceKey ReplaceAndExpandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ReplaceAndExpandImage16Key");
    
    public static readonly ComponentResourceKey ReplaceImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ReplaceImage16Key");

    public static readonly ComponentResourceKey InsertItemImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "InsertItemImage16Key");

    /// <summary>
    /// The composer context page keys are separate from the Next and Previous context command keys
    /// above.
    /// </summary>
    public static readonly ComponentResourceKey ComposerContextNextPageImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerContextNextPageImage16Key");

    public static readonly ComponentResourceKey ComposerContextPreviousPageImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ComposerContextPreviousPageImage16Key");

    /// <summary>
    /// The import status keys pair a 12 and a 32 id for Valid, Overwrite, Invalid and Blocked,
    /// eight keys; there is no 16 size in this group.
    /// </summary>
    public static readonly ComponentResourceKey ImportStatusValidImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusValidImage12Key");

    public static readonly ComponentResourceKey ImportStatusValidImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusValidImage32Key");

    public static readonly ComponentResourceKey ImportStatusOverwriteImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusOverwriteImage12Key");

    public static readonly ComponentResourceKey ImportStatusOverwriteImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusOverwriteImage32Key");
    
    /// <summary>
    /// The Invalid and Blocked pairs close the status images.
    /// </summary>
    public static readonly ComponentResourceKey ImportStatusInvalidImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusInvalidImage12Key");
    
    public static readonly ComponentResourceKey ImportStatusInvalidImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusInvalidImage32Key");
    
    public static readonly ComponentResourceKey ImportStatusBlockedImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusBlockedImage12Key");
    
    public static readonly ComponentResourceKey ImportStatusBlockedImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportStatusBlockedImage32Key");
    #endregion

    #region ImportWindow Resource Keys
    /// <summary>
    /// The import window keys are each 16 only. ImportBlockImage16Key here and
    /// ImportBlockCommandImage16Key earlier are different ids.
    /// </summary>
    public static readonly ComponentResourceKey ImportBlockImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportBlockImage16Key");

    public static readonly ComponentResourceKey ImportBlockCategoryImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportBlockCategoryImage16Key");

    public static readonly ComponentResourceKey ImportLogicalPrinterImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportLogicalPrinterImage16Key");

    public static readonly ComponentResourceKey ImportLogicalProgramImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportLogicalProgramImage16Key");

    /// <summary>
    /// The parameter and setting definition keys are separate 16 ids.
    /// </summary>
    public static readonly ComponentResourceKey ImportParameterDefinitionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportParameterDefinitionImage16Key");

    public static readonly ComponentResourceKey ImportReportImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportImage16Key");

    public static readonly ComponentResourceKey ImportReportCategoryImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportCategoryImage16Key");

    public static readonly ComponentResourceKey ImportSchemeImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeImage16Key");

    public static readonly ComponentResourceKey ImportSchemeCategoryImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSchemeCategoryImage16Key");

    public static readonly ComponentResourceKey ImportSettingDefinitionImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSettingDefinitionImage16Key");

    /// <summary>
    /// SharedImage and SharedStyle keys.
    /// </summary>
    public static readonly ComponentResourceKey ImportSharedImageImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSharedImageImage16Key");
    
    public static readonly ComponentResourceKey ImportSharedStyleImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSharedStyleImage16Key");
    
    public static readonly ComponentResourceKey ImportSubreportImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportSubreportImage16Key");

    public static readonly ComponentResourceKey ImportTranslationImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportTranslationImage16Key");

    /// <summary>
    /// The reporting settings and reporting language keys close the import window group.
    /// </summary>
    public static readonly ComponentResourceKey ImportReportingSettingsImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportingSettingsImage16Key");

    public static readonly ComponentResourceKey ImportReportingLanguageImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ImportReportingLanguageImage16Key");
    #endregion

    #region Printing Wizard Resource Keys
    /// <summary>
    /// The printing wizard keys come only in the 32 size, as an AllPages/SpecificPages pair and a
    /// Collated/Uncollated pair.
    /// </summary>
    public static readonly ComponentResourceKey PrintAllPagesImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintAllPagesImage32Key");

    public static readonly ComponentResourceKey PrintSpecificPagesImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintSpecificPagesImage32Key");
    
    public static readonly ComponentResourceKey PrintCollatedImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintCollatedImage32Key");
    
    public static readonly ComponentResourceKey PrintUncollatedImage32Key =
      new ComponentResourceKey(typeof(ResourceKeys), "PrintUncollatedImage32Key");
    #endregion

    #region CriExpressionBuilderWindow Resource Keys
    /// <summary>
    /// ClearExpressionFilter has a 16 key only.
    /// </summary>
    public static readonly ComponentResourceKey ClearExpressionFilterCommandImage16Key =
      new ComponentResourceKey(typeof(ResourceKeys), "ClearExpressionFilterCommandImage16Key");

    /// <summary>
    /// The data set status keys Ok, Invalid, Refresh and Unknown each have only a 12 id.
    /// </summary>
    public static readonly ComponentResourceKey DataSetStatusOkImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DataSetStatusOkImage12Key");

    public static readonly ComponentResourceKey DataSetStatusInvalidImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DataSetStatusInvalidImage12Key");

    public static readonly ComponentResourceKey DataSetStatusRefreshImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DataSetStatusRefreshImage12Key");

    public static readonly ComponentResourceKey DataSetStatusUnknownImage12Key =
      new ComponentResourceKey(typeof(ResourceKeys), "DataSetStatusUnknownImage12Key");
    #endregion
    
    #region Sapphire Resource Keys
    /// <summary>
    /// Two application icon keys and one banner key; all three ids match their field names.
    /// </summary>
    public static readonly ComponentResourceKey ViewerApplicationIconKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ViewerApplicationIconKey");

    public static readonly ComponentResourceKey DesignerApplicationIconKey =
      new ComponentResourceKey(typeof(ResourceKeys), "DesignerApplicationIconKey");

    public static readonly ComponentResourceKey SapphireAboutBannerImageKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SapphireAboutBannerImageKey");
    #endregion

    #region NewUI Resource Keys
    /// <summary>
    /// The NewUI group holds two required-input style ids, a background id and four ErrorsFrame
    /// style ids.
    /// </summary>
    public static readonly ComponentResourceKey NewUIRequiredTextBoxStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "NewUIRequiredTextBoxStyleKey");

    public static readonly ComponentResourceKey NewUIRequiredComboBoxStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "NewUIRequiredComboBoxStyleKey");

    /// <summary>
    /// SemiTransparentBackgroundKey only names a resource. Any transparency comes from whatever
    /// XAML defines under this id.
    /// </summary>
    public static readonly ComponentResourceKey SemiTransparentBackgroundKey =
      new ComponentResourceKey(typeof(ResourceKeys), "SemiTransparentBackgroundKey");

    /// <summary>
    /// The four ErrorsFrame ids, Image, LinkButton, HideSummary and SummaryStackPanel, are
    /// independent.
    /// </summary>
    public static readonly ComponentResourceKey ErrorsFrameImageStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorsFrameImageStyleKey");

    public static readonly ComponentResourceKey ErrorsFrameLinkButtonStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorsFrameLinkButtonStyleKey");

    public static readonly ComponentResourceKey ErrorsFrameHideSummaryStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorsFrameHideSummaryStyleKey");

    public static readonly ComponentResourceKey ErrorsFrameSummaryStackPanelStyleKey =
      new ComponentResourceKey(typeof(ResourceKeys), "ErrorsFrameSummaryStackPanelStyleKey");
    #endregion

    #region Private Fields
    /// <summary>
    /// Each map starts as an empty dictionary created by the type initializer, so it is never null
    /// when a mapping method runs. It stays empty until the matching Get...TextMapping method first
    /// fills it.
    /// </summary>
    private static Dictionary<TargetType, String> _targetTypeTextMapping = new Dictionary<TargetType, String>();
    private static Dictionary<DataSortOrder, String> _sortOrderTextMapping = new Dictionary<DataSortOrder, String>();
    /// <summary>
    /// Holds the seven TypeCode texts once GetTypeCodeTextMapping has run.
    /// </summary>
    private static Dictionary<TypeCode, String> _typeCodeTextMapping = new Dictionary<TypeCode, String>();
    /// <summary>
    /// Filled with fifteen entries by GetFilterOperatorTextMapping.
    /// </summary>
    private static Dictionary<FilterOperatorEnum, String> _filterOperatorTextMapping = new Dictionary<FilterOperatorEnum, String>();
    private static Dictionary<SortDirectionEnum, String> _sortDirectionTextMapping = new Dictionary<SortDirectionEnum, String>();
    /// <summary>
    /// Backs GetValueSourceTypeTextMapping despite its validValues name; it holds six entries once
    /// filled.
    /// </summary>
    private static Dictionary<ValueSourceType, String> _validValuesTypeTextMapping = new Dictionary<ValueSourceType, String>();
    #endregion

    #region Public Fields
    /// <summary>
    /// Layout sizes are plain doubles in WPF device-independent units of 1/96 inch, so 42 units is
    /// 0.4375 inch. They are static readonly rather than const, so XAML reads them through
    /// {x:Static}, and they cannot be used where a compile-time constant is required.
    /// </summary>
    public static readonly double DoubleLineTextBoxHeight = 42;
    /// <summary>
    /// MatrixEditorWidth is 23 and MatrixEditorHeight is 22, one unit apart. The two GridLength
    /// fields below are built from these values.
    /// </summary>
    public static readonly double MatrixEditorWidth = 23;
    public static readonly double MatrixEditorHeight = 22;
    /// <summary>
    /// Static field initializers run in textual order. MatrixEditorWidth is declared above, so it
    /// already holds 23 here; moving this line above it would build a GridLength of 0.
    /// </summary>
    public static readonly GridLength MatrixEditorGridWidth = new GridLength(MatrixEditorWidth);
    /// <summary>
    /// new GridLength(22) has GridUnitType.Pixel, so a row given this height is fixed at 22 units
    /// and does not share leftover space the way a star size would.
    /// </summary>
    public static readonly GridLength MatrixEditorGridHeight = new GridLength(MatrixEditorHeight);

    /// <summary>
    /// Color.FromRgb sets alpha to 255, so the colour is fully opaque. It is a Color, not a Brush,
    /// so a Brush property needs it wrapped in a SolidColorBrush.
    /// </summary>
    public static readonly Color SystemColorsHighlightBrushColour = Color.FromRgb(194, 228, 246);
    /// <summary>
    /// Colors.Black is opaque black (A=255, R=G=B=0). Although both names mention SystemColors,
    /// these are fixed values and do not follow the Windows system colour settings.
    /// </summary>
    public static readonly Color SystemColorsHighlightTextBrushColour = Colors.Black;

    /// <summary>
    /// The toolbar heights are 18 for one row and 37 for two. 37 is one unit more than 2 × 18 = 36,
    /// so the double-row value cannot be computed by doubling the single-row one.
    /// </summary>
    public static readonly double ToolbarBorderBoxHeightSingleRow = 18;
    public static readonly double ToolbarBorderBoxHeightDoubleRow = 37;
    
    /// <summary>
    /// Height and width are both 8 units, so the thumb is square. Changing only one of the two
    /// makes it rectangular.
    /// </summary>
    public static readonly double ReportPageThumbHeight = 8;
    public static readonly double ReportPageThumbWidth = 8;
    #endregion
  }
}
