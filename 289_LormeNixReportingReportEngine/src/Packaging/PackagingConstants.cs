/*
 * Defines the fixed tag text used to package and unpackage report definitions, scheme definitions,
 * UI requirements, setting definitions, and report or scheme jobs. Every member is an internal
 * const string, so it is visible only inside this assembly, and the compiler copies each value
 * into every place that uses it. The class has no state and no methods, so there is no call order
 * to follow. Several constants share the same text, such as "Id", "Value", "CriSettings" and
 * "OutputReportId", so a name is unique only within the parent it appears under, not across the
 * whole class.
 */
namespace LormeNix.Reporting.ReportEngine.Packaging
{
    /// <summary>
    /// Provides internal values for use to package and unpackage
    /// </summary>
    public static class PackagingConstants
    {
        #region Element Tags
        /// <summary>
        /// Root tag of a report definition. Scheme, UI requirements, scheme UI requirements, report
        /// job, scheme job and Azure target documents each have their own Root constant further
        /// down.
        /// </summary>
        internal const string RootDefinitionElementTag = "ReportDefinition";
        /// <summary>
        /// Holds "Id", the same text as IdAttributeTag and SettingDefinitionIdElementTag. Only
        /// whether it is used as an element or an attribute, and under which parent, tells these
        /// uses apart.
        /// </summary>
        internal const string IdElementTag = "Id";
        internal const string NameElementTag = "Name";
        /// <summary>
        /// "Description" is shared with DescriptionAttributeTag and
        /// SettingDefinitionDescriptionElementTag, in the same way as "Id" and "Name".
        /// </summary>
        internal const string DescriptionElementTag = "Description";
        internal const string TemplateElementTag = "Template";

        // Internal units
        internal const string InternalUnitsElementTag = "ImperialInternalUnits";

        // Scheme
        internal const string RootSchemeElementTag = "SchemeDefinition";
        /// <summary>
        /// Tag for the scheme flag that matches IOutputScheme.SuppressSecondaryContext.
        /// </summary>
        internal const string SuppressSecondaryContextElementTag = "SuppressSecondaryContext";
        internal const string SchemeCollationFlowElementTag = "CollationFlow";
        internal const string SchemeOutputReportsElementTag = "OutputReports";
        /// <summary>
        /// Same text as JobDeliveryTargetElementTag, so scheme and job documents use one tag name
        /// for their delivery section.
        /// </summary>
        internal const string DeliveryTargetElementTag = "DeliveryTarget";
        /// <summary>
        /// The generic text "Comment" carries the IDeliveryDefinition.Comment value and means
        /// something specific only under a delivery target.
        /// </summary>
        internal const string DeliveryTargetCommentElementTag = "Comment";
        /// <summary>
        /// LanguageId and UnitId match the nullable Guid properties of IDeliveryDefinition.
        /// </summary>
        internal const string DeliveryTargetLanguageIdElementTag = "LanguageId";
        internal const string DeliveryTargetUnitIdElementTag = "UnitId";
        /// <summary>
        /// This constant and the tags after it up to CompressEtpImages follow IDeliveryDefinition
        /// property names one for one.
        /// </summary>
        internal const string DeliveryTargetTypeElementTag = "TargetType";
        internal const string DeliveryTargetFileTypeElementTag = "FileType";
        internal const string DeliveryTargetFileNameElementTag = "FileName";
        internal const string DeliveryTargetFileNameTypeElementTag = "FileNameType";
        internal const string DeliveryTargetFileExistsActionElementTag = "FileExistsAction";
        /// <summary>
        /// "FileExtension" is also the text of DeliveryOptionsFileExtensionAttributeTag, which is
        /// used as an attribute in job delivery options.
        /// </summary>
        internal const string DeliveryTargetFileExtensionElementTag = "FileExtension";
        internal const string DeliveryTargetXmlFileExtensionElementTag = "XmlFileExtension";
        internal const string DeliveryTargetCsvDelimiterElementTag = "CsvDelimiter";
        internal const string DeliveryTargetCsvQuoteModeElementTag = "CsvQuoteMode";
        internal const string DeliveryTargetCsvLineEndingElementTag = "CsvLineEnding";
        internal const string DeliveryTargetCompressEtpImagesElementTag = "CompressEtpImages";
        /// <summary>
        /// The names of these three constants have no ElementTag suffix, but their values follow
        /// the same property-name pattern as the tags above.
        /// </summary>
        internal const string DeliveryTargetPdfDocumentAuthor = "PdfDocumentAuthor";
        internal const string DeliveryTargetPdfDocumentCreator = "PdfDocumentCreator";
        internal const string DeliveryTargetImageCompression = "ImageCompression";
        /// <summary>
        /// Tags for one output report in a scheme, with its report definition link and its context
        /// types.
        /// </summary>
        internal const string OutputReportElementTag = "OutputReport";
        internal const string OutputReportDefinitionIdElementTag = "ReportDefinitionId";
        internal const string OutputReportPrimaryContextTypeElementTag = "PrimaryContextType";
        internal const string OutputReportSecondaryContextTypeElementTag = "SecondaryContextType";
        internal const string OutputReportAllowedContextTypesElementTag = "AllowedContextTypes";
        /// <summary>
        /// Container and item tags come in plural/singular pairs: Subreports/Subreport,
        /// Images/Image, Styles/Style and CriTypes/CriType.
        /// </summary>
        internal const string SubreportsElementTag = "Subreports";
        internal const string SubreportElementTag = "Subreport";
        /// <summary>
        /// Attribute forms of Id, Name and Description, with the same text as the element forms.
        /// </summary>
        internal const string IdAttributeTag = "Id";
        internal const string NameAttributeTag = "Name";
        internal const string DescriptionAttributeTag = "Description";
        internal const string ImagesElementTag = "Images";
        internal const string ImageElementTag = "Image";
        internal const string StylesElementTag = "Styles";
        internal const string StyleElementTag = "Style";
        internal const string CriTypesElementTag = "CriTypes";
        /// <summary>
        /// "CriType" is also the text of CriTypeAttributeTag.
        /// </summary>
        internal const string CriTypeElementTag = "CriType";
        /// <summary>
        /// The constant name and its text differ here: CriTypeAssembly maps to "AssemblyPath". Code
        /// must use the constant, not the constant's name, as the tag.
        /// </summary>
        internal const string CriTypeAssemblyElementTag = "AssemblyPath";
        internal const string CriTypeClassNameElementTag = "ClassName";
        internal const string CriTypeDisplayNameElementTag = "DisplayName";
        internal const string CommonCriSettingsElementTag = "CommonCriSettings";
        internal const string FrameImageSettingsElementTag = "FrameImageSettings";
        /// <summary>
        /// Defined and Referenced variants exist for both frame and member diagram styles.
        /// </summary>
        internal const string DefinedDiagramStyleElementTag = "DefinedDiagramStyle";
        internal const string ReferencedDiagramStyleElementTag = "ReferencedDiagramStyle";
        internal const string MemberImageSettingsElementTag = "MemberImageSettings";
        internal const string DefinedMemberDiagramStyleElementTag = "DefinedMemberDiagramStyle";
        internal const string ReferencedMemberDiagramStyleElementTag = "ReferencedMemberDiagramStyle";

        /// <summary>
        /// Translation tags: a Translation with TargetId and Locale attributes, and Replacement
        /// entries carrying Key and Value.
        /// </summary>
        internal const string TranslationsElementTag = "Translations";
        internal const string TranslationElementTag = "Translation";
        internal const string TargetIdAttributeTag = "TargetId";
        internal const string LocaleAttributeTag = "Locale";
        internal const string ReplacementElementTag = "Replacement";
        /// <summary>
        /// "Key" and "Value" also serve setting definition select-from values, and "Value" also
        /// serves context parts.
        /// </summary>
        internal const string KeyAttributeTag = "Key";
        internal const string ValueAttributeTag = "Value";

        /// <summary>
        /// Separate roots for report and scheme UI requirements. The data context tag under them
        /// carries the attributes listed next.
        /// </summary>
        internal const string RootUiRequirementsElementTag = "ReportUIRequirements";
        internal const string RootSchemeUiRequirementsElementTag = "SchemeUIRequirements";
        internal const string RequiredDataContextElementTag = "RequiredDataContext";
        internal const string AllowedTypesAttributeTag = "AllowedTypes";
        internal const string DefaultPrimaryTypeAttributeTag = "DefaultPrimaryType";
        internal const string SecondaryTypeAttributeTag = "SecondaryType";

        /// <summary>
        /// Language list and unit set list. A UnitsSet is named by a NameKey attribute.
        /// </summary>
        internal const string AvailableLanguagesElementTag = "AvailableLanguages";
        internal const string LanguageElementTag = "Language";

        internal const string AvailableUnitsElementTag = "AvailableUnits";
        internal const string UnitsSetElementTag = "UnitsSet";
        internal const string NameKeyAttributeTag = "NameKey";

        /// <summary>
        /// Setting definitions are split into main report, subreport, shared, CRI and command
        /// groups, each holding SettingDefinition items.
        /// </summary>
        internal const string SettingDefinitionsElementTag = "SettingDefinitions";
        internal const string MainReportSettingsElementTag = "MainReportSettings";
        internal const string SubreportSettingsElementTag = "SubreportSettings";
        internal const string SharedSettingsElementTag = "SharedSettings";
        /// <summary>
        /// The same text "CriSettings" is used by JobCriSettingsElementTag.
        /// </summary>
        internal const string CriSettingsElementTag = "CriSettings";
        internal const string SettingDefinitionElementTag = "SettingDefinition";
        internal const string SourceDisplayNameAttributeTag = "SourceDisplayName";
        internal const string SubreportItemPathAttributeTag = "SubreportItemPath";
        internal const string SharedIdAttributeTag = "SharedId";
        internal const string CriTypeAttributeTag = "CriType";
        internal const string CommandSettingsElementTag = "CommandSettings";
        internal const string CommandIdAttributeTag = "CommandId";
        internal const string SchemeSettingDefinitionsElementTag = "SchemeSettingDefinitions";
        /// <summary>
        /// "OutputReportId" appears three times, here and in
        /// SchemeParameterRequirementsOutputReportIdAttributeTag and
        /// SchemeJobOutputReportIdAttributeTag.
        /// </summary>
        internal const string SchemeSettingDefinitionsOutputReportIdAttributeTag = "OutputReportId";
        internal const string SettingDefinitionIdElementTag = "Id";
        /// <summary>
        /// Note the text "SharedDefinitionId", which differs from SharedIdAttributeTag's
        /// "SharedId".
        /// </summary>
        internal const string SettingDefinitionSharedIdElementTag = "SharedDefinitionId";
        internal const string SettingDefinitionDisplayNameElementTag = "DisplayName";
        internal const string SettingDefinitionDescriptionElementTag = "Description";
        internal const string SettingDefinitionCategoryElementTag = "Category";
        internal const string SettingDefinitionDataTypeElementTag = "DataType";
        internal const string SettingDefinitionDefaultValueElementTag = "DefaultValue";
        internal const string SettingDefinitionNativeUnitsIdElementTag = "NativeUnitsId";
        /// <summary>
        /// Standard and embedded select-from value names are separate tags, and inline values sit
        /// under SelectFromValues.
        /// </summary>
        internal const string SettingDefinitionStandardSelectFromValuesNameElementTag = "StandardSelectFromValuesName";
        internal const string SettingDefinitionEmbeddedSelectFromValuesNameElementTag = "EmbeddedSelectFromValuesName";
        internal const string SettingDefinitionSelectFromValuesElementTag = "SelectFromValues";
        internal const string SettingDefinitionSelectFromValuesKeyAttributeTag = "Key";
        internal const string SettingDefinitionSelectFromValuesItemElementTag = "Value";
        internal const string SettingDefinitionSequenceElementTag = "Sequence";
        /// <summary>
        /// The controlling setting tags hold one setting's id and the flags for hiding or disabling
        /// by that setting's active state.
        /// </summary>
        internal const string SettingDefinitionControllingSettingIdElementTag = "ControllingSettingId";
        internal const string SettingDefinitionControllingSettingSetActiveStateElementTag = "ControllingSettingSetActiveState";
        internal const string SettingDefinitionHideIfControllingSettingIsActiveElementTag = "HideIfControllingSettingIsActive";
        internal const string SettingDefinitionDisableIfControllingSettingIsActiveElementTag = "DisableIfControllingSettingIsActive";
        internal const string SettingDefinitionUseDefaultIfHiddenElementTag = "UseDefaultIfHidden";
        internal const string SettingDefinitionIndentLevelElementTag = "IndentLevel";
        internal const string SettingDefinitionDataProviderSettingIdElementTag = "DataProviderSettingId";
        internal const string SettingDefinitionDataProviderSettingConfigurationElementTag = "DataProviderSettingConfiguration";
        internal const string SettingDefinitionIsMultivalueElementTag = "IsMultivalue";
        /// <summary>
        /// Parameter requirements have a report form and a scheme form. The scheme form is keyed by
        /// an OutputReportId attribute.
        /// </summary>
        internal const string ParameterRequirementsElementTag = "ParameterRequirements";
        internal const string ParameterElementTag = "Parameter";
        internal const string SchemeParameterRequirementsElementTag = "SchemeParameterRequirements";
        internal const string SchemeParameterRequirementsOutputReportIdAttributeTag = "OutputReportId";
        /// <summary>
        /// Built at compile time from SharedSettingsElementTag: "~" + "SharedSettings" gives
        /// "~SharedSettings". Renaming that tag changes this path too.
        /// </summary>
        internal const string SharedSettingsReportItemPath = "~" + SharedSettingsElementTag;

        /// <summary>
        /// Job roots. A report job and a scheme job share the Package, UserData, ProductData and
        /// delivery tags below.
        /// </summary>
        internal const string RootReportJobElementTag = "ReportJob";
        internal const string RootSchemeJobElementTag = "SchemeJob";
        internal const string JobPackageElementTag = "Package";
        internal const string JobPackageStoreElementTag = "PackageStore";
        internal const string JobUserDataElementTag = "UserData";
        /// <summary>
        /// User data attributes: Alias, FullName and SeatId.
        /// </summary>
        internal const string AliasAttributeTag = "Alias";
        internal const string FullNameAttributeTag = "FullName";
        internal const string SeatIdAttributeTag = "SeatId";
        internal const string JobProductDataElementTag = "ProductData";
        /// <summary>
        /// The generic text "Version" is used as an attribute of product data.
        /// </summary>
        internal const string VersionAttributeTag = "Version";
        internal const string JobOutputUnitsElementTag = "OutputUnits";
        internal const string JobOutputLanguageElementTag = "OutputLanguage";
        internal const string JobDataContextElementTag = "DataContext";
        internal const string JobDeliveryTargetElementTag = "DeliveryTarget";
        /// <summary>
        /// A delivery target is written as either a FileTarget or an AzureTarget child, judging by
        /// the paired names.
        /// </summary>
        internal const string JobFileTargetElementTag = "FileTarget";
        internal const string JobAzureTargetElementTag = "AzureTarget";
        /// <summary>
        /// Overwrite and BaseFileName are delivery options within a job.
        /// </summary>
        internal const string JobDeliveryOverwriteElementTag = "Overwrite";
        internal const string JobDeliveryBaseFileNameElementTag = "BaseFileName";
        internal const string JobParameterValuesElementTag = "ParameterValues";
        internal const string JobParameterValueElementTag = "ParameterValue";
        internal const string JobReportSettingsElementTag = "ReportSettings";
        internal const string JobCriSettingsElementTag = "CriSettings";
        /// <summary>
        /// Primary and secondary context parts share the attribute tags that follow.
        /// </summary>
        internal const string JobContextPrimaryPartElementTag = "PrimaryContextPart";
        internal const string JobContextSecondaryPartElementTag = "SecondaryContextPart";
        internal const string ContextPartTypeAttributeTag = "Type";
        internal const string ContextPartValueAttributeTag = "Value";
        internal const string ContextPartValueTypeAttributeTag = "ValueType";
        internal const string ContextPartPreferredAdaptorAttributeTag = "PreferredAdaptor";
        /// <summary>
        /// The context manager type name and where it was resolved from are stored as two separate
        /// attributes.
        /// </summary>
        internal const string ContextPartContextManagerTypeNameAttributeTag = "ContextManagerTypeName";
        internal const string ContextPartContextManagerResolvedFromAttributeTag = "ContextManagerResolvedFrom";
        internal const string ContextPartParentIdAttributeTag = "ParentId";
        /// <summary>
        /// ApplicationData is an element, unlike the other context part values, which are
        /// attributes.
        /// </summary>
        internal const string ContextPartApplicationDataElementTag = "ApplicationData";
        internal const string JobDeliveryOptionsElementTag = "DeliveryOptions";
        /// <summary>
        /// The text "PresentationType" differs from the constant name DeliveryOptionsType.
        /// </summary>
        internal const string DeliveryOptionsTypeAttributeTag = "PresentationType";
        internal const string DeliveryOptionsFileExtensionAttributeTag = "FileExtension";
        internal const string DeliveryOptionsWatermarkAttributeTag = "Watermark";
        internal const string DeliveryOptionsInitialPageNumberAttributeTag = "InitialPageNumber";
        /// <summary>
        /// The text is "SuppressEmpty", shorter than the constant name.
        /// </summary>
        internal const string DeliveryOptionsSuppressEmptyPagesAttributeTag = "SuppressEmpty";
        /// <summary>
        /// Per-format option elements are Pdf, Csv, Etp and Xml, each with its own attributes.
        /// </summary>
        internal const string DeliveryOptionsPdfElementTag = "Pdf";
        internal const string DeliveryOptionsPdfDocumentAuthorAttributeTag = "DocumentAuthor";
        internal const string DeliveryOptionsPdfDocumentCreatorAttributeTag = "DocumentCreator";
        internal const string DeliveryOptionsCsvElementTag = "Csv";
        /// <summary>
        /// CSV has both a DelimiterType and a Delimiter attribute.
        /// </summary>
        internal const string DeliveryOptionsCsvDelimiterTypeAttributeTag = "DelimiterType";
        internal const string DeliveryOptionsCsvDelimiterAttributeTag = "Delimiter";
        internal const string DeliveryOptionsCsvQuoteModeAttributeTag = "QuoteMode";
        internal const string DeliveryOptionsCsvLineEndingAttributeTag = "LineEnding";
        internal const string DeliveryOptionsEtpElementTag = "Etp";
        internal const string DeliveryOptionsEtpCompressImagesAttributeTag = "CompressImages";
        internal const string DeliveryOptionsXmlElementTag = "Xml";
        /// <summary>
        /// Root and child tags for Azure target settings. These constants hold only tag names; the
        /// configured values are stored in the documents under these tags.
        /// </summary>
        internal const string RootAzureTargetElementTag = "AzureTargetConfiguration";
        internal const string AzureStorageConnectionStringElementTag = "ConnectionString";
        internal const string AzureStorageAccountNameElementTag = "AccountName";
        internal const string AzureStorageAccountKeyElementTag = "AccountKey";
        internal const string AzureStorageContainerElementTag = "Container";
        internal const string AzureTargetFolderElementTag = "TargetFolder";
        /// <summary>
        /// Scheme job values come in scheme and report pairs for parameters, settings and CRI
        /// settings.
        /// </summary>
        internal const string SchemeJobSchemeParameterValuesElementTag = "SchemeParameterValues";
        internal const string SchemeJobReportParameterValuesElementTag = "ReportParameterValues";
        internal const string SchemeJobSchemeSettingValuesElementTag = "SchemeSettingValues";
        internal const string SchemeJobReportSettingValuesElementTag = "ReportSettingValues";
        internal const string SchemeJobSchemeCriSettingValuesElementTag = "SchemeCriSettingValues";
        internal const string SchemeJobReportCriSettingValuesElementTag = "ReportCriSettingValues";
        internal const string SchemeJobOutputReportIdAttributeTag = "OutputReportId";
        /// <summary>
        /// The same text "Watermark" is also DeliveryOptionsWatermarkAttributeTag, but here it is
        /// used as an element.
        /// </summary>
        internal const string SchemeJobWatermarkElementTag = "Watermark";
        #endregion
    }
}
