/*
 * Holds the report designer's per-user preferences as one lazily created ApplicationSettingsBase
 * instance whose values are loaded and stored through ReportingSettingsProvider. Each property
 * reads and writes the base indexer under a key equal to its own name; when nothing is stored, the
 * DefaultSettingValue text is converted to the property's type. The private constructor runs once,
 * on the first read of Instance, and fills in the default and alternate insertion size units from
 * InsertWithPercentagesByDefault when either is still Unset. GetInsertionDetails later turns
 * whichever of those two units is chosen into relative-width and relative-height flags. Path
 * properties fall back to folders from PathHelper when nothing is stored, and two reset methods
 * put the quick access toolbar layouts back to their declared defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Printing;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.BusinessEntities;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// The attribute sends the loading and saving of every setting below through
    /// ReportingSettingsProvider rather than the default provider. The constructor is private, so
    /// all callers share the object returned by Instance.
    /// </summary>
    [SettingsProvider(typeof(ReportingSettingsProvider))]
    public class ReportDesignerSettings : ApplicationSettingsBase
    {
        public const string Centimeters = "Centimeters";

        #region Constructor

        /// <summary>
        /// Private constructor to support singleton pattern.
        /// </summary>
        private ReportDesignerSettings()
        {
            // An Unset unit means no choice has been stored yet. Both units are then rewritten as
            // a complementary pair, even if one of them already held a real value. After this
            // branch the pair is always either Percent/Points or Points/Percent.
            if (DefaultInsertionSizeUnits == InsertionSizeUnits.Unset
                || AlternateInsertionSizeUnits == InsertionSizeUnits.Unset)
            {
                // Example: on a fresh store InsertWithPercentagesByDefault reads its declared
                // default of False. That gives Default = Points and Alternate = Percent, so
                // GetInsertionDetails reports absolute sizes for normal insertion and relative
                // sizes for the alternate.
                if (InsertWithPercentagesByDefault)
                {
                    // The setters drop Unset, but these are concrete units, so both assignments
                    // are written to the store.
                    DefaultInsertionSizeUnits = InsertionSizeUnits.Percent;
                    AlternateInsertionSizeUnits = InsertionSizeUnits.Points;
                }
                else
                {
                    DefaultInsertionSizeUnits = InsertionSizeUnits.Points;
                    AlternateInsertionSizeUnits = InsertionSizeUnits.Percent;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for the single instance. It stays null until Instance is first read, which
        /// is also when the constructor's unit fill-in runs.
        /// </summary>
        private static ReportDesignerSettings _instance;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value that specifies if the current single instance has been created or not
        /// </summary>
        public static bool InstanceLoaded
        {
            // Lets code test whether the settings object exists without creating it. Creating it
            // reads stored values through the constructor.
            get { return _instance != null; }
        }
        #endregion

        #region Singleton Instance

        public static ReportDesignerSettings Instance
        {
            get
            {
                // The first reader constructs the instance and every later read returns the same
                // object. A change made through one reference is therefore seen through all of
                // them.
                if (_instance == null)
                {
                    _instance = new ReportDesignerSettings();
                } //if ends
                return _instance;
            } //get ends
        } //Instance ends

        #endregion

        #region Properties

        [UserScopedSetting]
        [DefaultSettingValue("Above")]
        public QuickAccessToolBarLocation QatLocation
        {
            // The indexer looks up the setting registered under the property's name. The key
            // string must therefore match the property name exactly, or the lookup fails at run
            // time with a SettingsPropertyNotFoundException. The "Above" default is converted to
            // the enum by name.
            get { return (QuickAccessToolBarLocation)this["QatLocation"]; }
            set { this["QatLocation"] = value; }
        }

        /// <summary>
        /// The default is XAML for a RibbonControlPathList holding one path. That path starts at
        /// the DesignerBackstage type and ends at a ribbon Button with Id SaveReport and label
        /// Save. ResetQatCustomization writes this exact text back.
        /// </summary>
        [UserScopedSetting]
        [global::System.Configuration.DefaultSettingValueAttribute("<RibbonControlPathList Capacity=\"4\" xmlns=\"clr-namespace:ActiproSoftware.Windows.Controls." +
            "Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf\" xmlns:assembly=\"http:" +
            "//schemas.microsoft.com/winfx/2006/xaml\" xmlns:mtrvd=\"clr-namespace:LormeNix.Reporting" +
            ".View.Designer;assembly=LormeNix.Reporting.View\" xmlns:ribbon=\"http://schemas.actiprosoftware." +
            "com/winfx/xaml/ribbon\"> <RibbonControlPath Capacity=\"4\"> <RibbonControlPathItem Id" +
            "=\"{assembly:Null}\" Label=\"{assembly:Null}\" Type=\"mtrvd:DesignerBackstage\" /> <RibbonControlPathItem Id=\"SaveRepor" +
            "t\" Label=\"Save\" Type=\"ribbon:Button\" /> </RibbonControlPath> </RibbonControlPathList>")]
        public String QatCustomization
        {
            // The value is kept as raw markup text; this class never parses or validates it.
            get { return ((String)(this["QatCustomization"])); }
            set { this["QatCustomization"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Above")]
        public QuickAccessToolBarLocation ComparisonQatLocation
        {
            get { return (QuickAccessToolBarLocation)this["ComparisonQatLocation"]; }
            set { this["ComparisonQatLocation"] = value; }
        }

        /// <summary>
        /// The default is an empty path list (Capacity 0), so the comparison toolbar starts with no
        /// custom entries. ResetComparisonQatCustomization restores this text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<RibbonControlPathList Capacity=\"0\" xmlns=\"clr-namespace:ActiproSoftware.Win" +
                             "dows.Controls.Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf\" />")]
        public String ComparisonQatCustomization
        {
            get { return ((String)(this["ComparisonQatCustomization"])); }
            set { this["ComparisonQatCustomization"] = value; }
        }

        /// <summary>
        /// Set when a scheme opened from the process output window is edited in a window of its
        /// own, leaving the process output window usable.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool UseModelessSchemeEditMode
        {
            get { return (bool)this["UseModelessSchemeEditMode"]; }
            set { this["UseModelessSchemeEditMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool ComparisonUseFullPropertyNames
        {
            // Comparison settings below are independent flags and values, each with its own key;
            // none of them affects another inside this class.
            get { return (bool)this["ComparisonUseFullPropertyNames"]; }
            set { this["ComparisonUseFullPropertyNames"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Consolas")]
        public string ComparisonRichTextFontName
        {
            get { return (string)this["ComparisonRichTextFontName"]; }
            set { this["ComparisonRichTextFontName"] = value; }
        }

        /// <summary>
        /// The default text "12.0" is converted to a double when no value is stored; the getter
        /// does no range check.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("12.0")]
        public double ComparisonRichTextFontSize
        {
            get { return (double)this["ComparisonRichTextFontSize"]; }
            set { this["ComparisonRichTextFontSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonAutoAdvanceEnabled
        {
            get { return (bool)this["ComparisonAutoAdvanceEnabled"]; }
            set { this["ComparisonAutoAdvanceEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public double ComparisonFindPanelWidth
        {
            // The width is stored as a bare double, with 200 as the default when nothing is saved;
            // no minimum or maximum is enforced here.
            get { return (double)this["ComparisonFindPanelWidth"]; }
            set { this["ComparisonFindPanelWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool ComparisonFindOptionsMenuExpanded
        {
            get { return (bool)this["ComparisonFindOptionsMenuExpanded"]; }
            set { this["ComparisonFindOptionsMenuExpanded"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool ComparisonFindCaseSensitive
        {
            get { return (bool)this["ComparisonFindCaseSensitive"]; }
            set { this["ComparisonFindCaseSensitive"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool ComparisonFindMatchAllText
        {
            get { return (bool)this["ComparisonFindMatchAllText"]; }
            set { this["ComparisonFindMatchAllText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonFindSearchReferenceDocument
        {
            get { return (bool)this["ComparisonFindSearchReferenceDocument"]; }
            set { this["ComparisonFindSearchReferenceDocument"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonFindSearchCurrentDocument
        {
            get { return (bool)this["ComparisonFindSearchCurrentDocument"]; }
            set { this["ComparisonFindSearchCurrentDocument"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonFindSearchTypes
        {
            get { return (bool)this["ComparisonFindSearchTypes"]; }
            set { this["ComparisonFindSearchTypes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonFindSearchItemNames
        {
            get { return (bool)this["ComparisonFindSearchItemNames"]; }
            set { this["ComparisonFindSearchItemNames"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool ComparisonFindSearchPropertyNames
        {
            get { return (bool)this["ComparisonFindSearchPropertyNames"]; }
            set { this["ComparisonFindSearchPropertyNames"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool ComparisonFindSearchValues
        {
            get { return (bool)this["ComparisonFindSearchValues"]; }
            set { this["ComparisonFindSearchValues"] = value; }
        }

        /// <summary>
        /// Boolean defaults appear as both "True" and "true" in this class; boolean conversion
        /// ignores case, so the two read the same.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowHorizontalRuler
        {
            get { return (bool)this["ShowHorizontalRuler"]; }
            set { this["ShowHorizontalRuler"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowVerticalRuler
        {
            get { return (bool)this["ShowVerticalRuler"]; }
            set { this["ShowVerticalRuler"] = value; }
        }

        /// <summary>
        /// The unit name is a free string with "Inches" as its default. Nothing here checks it
        /// against a fixed list, so any text can be saved and read back.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Inches")]
        public String MeasurementUnitOfRuler
        {
            get { return (String)this["MeasurementUnitOfRuler"]; }
            set { this["MeasurementUnitOfRuler"] = value; }
        }

        /// <summary>
        /// No default is declared, so the first-run value is whatever the provider supplies for a
        /// missing setting. The string cast passes null through unchanged.
        /// </summary>
        [UserScopedSetting]
        public String MostRecentlyUsedList
        {
            get { return (String)this["MostRecentlyUsedList"]; }
            set { this["MostRecentlyUsedList"] = value; }
        }

        [UserScopedSetting]
        public String MostRecentlyUsedBlocksList
        {
            get { return (String)this["MostRecentlyUsedBlocksList"]; }
            set { this["MostRecentlyUsedBlocksList"] = value; }
        }

        /// <summary>
        /// The layout is held as opaque text; the dock site that writes it is also the only thing
        /// that can interpret it.
        /// </summary>
        [UserScopedSetting]
        public String DockSiteLayout
        {
            get { return (String)this["DockSiteLayout"]; }
            set { this["DockSiteLayout"] = value; }
        }

        /// <summary>
        /// Defaults to True, so a store with no value for this key reads true. Nothing in this
        /// class reads or clears it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public Boolean UpgradeCallRequired
        {
            get { return ((Boolean)(this["UpgradeCallRequired"])); }
            set { this["UpgradeCallRequired"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public Boolean IncludeTablePrefixInSqlHelper
        {
            get { return ((Boolean)(this["IncludeTablePrefixInSqlHelper"])); }
            set { this["IncludeTablePrefixInSqlHelper"] = value; }
        }

        /// <summary>
        /// Margins and section heights are strings that carry their unit suffix, for example "0pt".
        /// This class does not parse them, so conversion and validation are left to whoever reads
        /// them.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultPageLeftMargin
        {
            get { return (String)this["DefaultPageLeftMargin"]; }
            set { this["DefaultPageLeftMargin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultPageTopMargin
        {
            get { return (String)this["DefaultPageTopMargin"]; }
            set { this["DefaultPageTopMargin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultPageRightMargin
        {
            get { return (String)this["DefaultPageRightMargin"]; }
            set { this["DefaultPageRightMargin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultPageBottomMargin
        {
            get { return (String)this["DefaultPageBottomMargin"]; }
            set { this["DefaultPageBottomMargin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultBodyHeight
        {
            get { return (String)this["DefaultBodyHeight"]; }
            set { this["DefaultBodyHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultHeaderHeight
        {
            get { return (String)this["DefaultHeaderHeight"]; }
            set { this["DefaultHeaderHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0pt")]
        public string DefaultFooterHeight
        {
            get { return (String)this["DefaultFooterHeight"]; }
            set { this["DefaultFooterHeight"] = value; }
        }

        /// <summary>
        /// The page width and height are plain doubles with no unit suffix, unlike the margin
        /// strings above. Their defaults are used as given and not interpreted here.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("793.7")]
        public double DefaultRequiredPageSizeWidth
        {
            get { return (double)this["DefaultRequiredPageSizeWidth"]; }
            set { this["DefaultRequiredPageSizeWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1122.52")]
        public double DefaultRequiredPageSizeHeight
        {
            get { return (double)this["DefaultRequiredPageSizeHeight"]; }
            set { this["DefaultRequiredPageSizeHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DefaultPortraitOrientation
        {
            get { return (bool)this["DefaultPortraitOrientation"]; }
            set { this["DefaultPortraitOrientation"] = value; }
        }

        /// <summary>
        /// The getter returns the stored collection object itself, so editing it in place changes
        /// the in-memory setting without going through the setter. No default is declared, so the
        /// first read depends on the provider.
        /// </summary>
        [UserScopedSetting]
        public List<string> CollapsedDesignItemCategories
        {
            get { return (List<string>)this["CollapsedDesignItemCategories"]; }
            set { this["CollapsedDesignItemCategories"] = value; }
        }

        /// <summary>
        /// Being a HashSet, adding the same category string twice leaves one entry. Lookups are by
        /// exact string under the default comparer.
        /// </summary>
        [UserScopedSetting]
        public HashSet<string> FormatPainterCategoryOverrides
        {
            get { return (HashSet<string>)this["FormatPainterCategoryOverrides"]; }
            set { this["FormatPainterCategoryOverrides"] = value; }
        }

        [UserScopedSetting]
        public HashSet<string> DisabledFormatPainterProperties
        {
            get { return (HashSet<string>)this["DisabledFormatPainterProperties"]; }
            set { this["DisabledFormatPainterProperties"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmReportItemDeletion
        {
            get { return (bool)this["ConfirmReportItemDeletion"]; }
            set { this["ConfirmReportItemDeletion"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmExportCompletion
        {
            get { return (bool)this["ConfirmExportCompletion"]; }
            set { this["ConfirmExportCompletion"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmAzurePackagedReportingOperations
        {
            get { return (bool)this["ConfirmAzurePackagedReportingOperations"]; }
            set { this["ConfirmAzurePackagedReportingOperations"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmFilePackagedReportingOperations
        {
            get { return (bool)this["ConfirmFilePackagedReportingOperations"]; }
            set { this["ConfirmFilePackagedReportingOperations"] = value; }
        }

        /// <summary>
        /// Sets or gets a value that specifies whether query report parameter should be 
        /// automatically generated or not. The same is fetched from application settings.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool AutoGenerateQueryReportParameter
        {
            // Defaults to True, so parameters are generated until the user turns this off.
            get { return (bool)this["AutoGenerateQueryReportParameter"]; }
            set { this["AutoGenerateQueryReportParameter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SortDataSetFieldsAlphabetically
        {
            get { return (bool)this["SortDataSetFieldsAlphabetically"]; }
            set { this["SortDataSetFieldsAlphabetically"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SortParametersAndSettingsAlphabetically
        {
            get { return (bool)this["SortParametersAndSettingsAlphabetically"]; }
            set { this["SortParametersAndSettingsAlphabetically"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CanExpressionTreeSearchExpandGroups
        {
            get { return (bool)this["CanExpressionTreeSearchExpandGroups"]; }
            set { this["CanExpressionTreeSearchExpandGroups"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnableExpressionTreeItemsFilter
        {
            get { return (bool)this["EnableExpressionTreeItemsFilter"]; }
            set { this["EnableExpressionTreeItemsFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnableDataSetFieldsFilter
        {
            get { return (bool)this["EnableDataSetFieldsFilter"]; }
            set { this["EnableDataSetFieldsFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ExpandParentInInsertion
        {
            get { return (bool)this["ExpandParentInInsertion"]; }
            set { this["ExpandParentInInsertion"] = value; }
        }

        /// <summary>
        /// The setter is private and nothing in this class assigns it. The value therefore acts
        /// only as the input the constructor reads when choosing the insertion unit pair.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool InsertWithPercentagesByDefault
        {
            get { return (bool)this["InsertWithPercentagesByDefault"]; }
            private set { this["InsertWithPercentagesByDefault"] = value; }
        }

        /// <summary>
        /// Defaults to Unset, so a store with no saved unit triggers the constructor's fill-in on
        /// first use.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Unset")]
        public InsertionSizeUnits DefaultInsertionSizeUnits
        {
            get { return (InsertionSizeUnits)this["DefaultInsertionSizeUnits"]; }
            set
            {
                // An Unset assignment is ignored without error. Once a real unit is stored it
                // cannot be cleared back to Unset through this property, and neither reset method
                // touches it.
                if (value != InsertionSizeUnits.Unset)
                {
                    this["DefaultInsertionSizeUnits"] = value;
                }
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Unset")]
        public InsertionSizeUnits AlternateInsertionSizeUnits
        {
            // Read by GetInsertionDetails when the caller asks for the alternative insertion
            // details.
            get { return (InsertionSizeUnits)this["AlternateInsertionSizeUnits"]; }
            set
            {
                // Same Unset filter as DefaultInsertionSizeUnits, so the constructor's fill-in can
                // only be undone by writing another concrete unit.
                if (value != InsertionSizeUnits.Unset)
                {
                    this["AlternateInsertionSizeUnits"] = value;
                }
            }
        }

        /// <summary>
        /// A fully qualified type name kept as text; this class makes no attempt to resolve it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("LormeNix.Reporting.DesignerModel.Layout.DesignRectangle")]
        public string InsertTabWrappingPanelTypeName
        {
            get { return (string)this["InsertTabWrappingPanelTypeName"]; }
            set { this["InsertTabWrappingPanelTypeName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowReportSettingGroups
        {
            get { return (bool)this["ShowReportSettingGroups"]; }
            set { this["ShowReportSettingGroups"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowCategoryImageInSelections
        {
            get { return (bool)this["ShowCategoryImageInSelections"]; }
            set { this["ShowCategoryImageInSelections"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool PreferLargeInsertButtons
        {
            get { return (bool)this["PreferLargeInsertButtons"]; }
            set { this["PreferLargeInsertButtons"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool PreferLargeFormatButtons
        {
            get { return (bool)this["PreferLargeFormatButtons"]; }
            set { this["PreferLargeFormatButtons"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Percent")]
        public RSizeUnit FormatSizeConversionUnits
        {
            // The default text "Percent" is converted to RSizeUnit by member name.
            get { return (RSizeUnit)this["FormatSizeConversionUnits"]; }
            set { this["FormatSizeConversionUnits"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool FormatSizeConversionIncludesSelections
        {
            get { return (bool)this["FormatSizeConversionIncludesSelections"]; }
            set { this["FormatSizeConversionIncludesSelections"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool FormatSizeConversionIncludesChildren
        {
            get { return (bool)this["FormatSizeConversionIncludesChildren"]; }
            set { this["FormatSizeConversionIncludesChildren"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FormatSizeConversionIncludesExpressions
        {
            get { return (bool)this["FormatSizeConversionIncludesExpressions"]; }
            set { this["FormatSizeConversionIncludesExpressions"] = value; }
        }

        /// <summary>
        /// DefaultSettingValue(null) declares no default text, so the nullable stays null until a
        /// value is set. The cast to RelativeTo? accepts that null.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue(null)]
        public RelativeTo? FormatSizeConversionDimension
        {
            get { return (RelativeTo?)this["FormatSizeConversionDimension"]; }
            set { this["FormatSizeConversionDimension"] = value; }
        }

        [UserScopedSetting]
        public string PreviousImportPath
        {
            get
            {
                // A null, empty or whitespace-only stored path falls back to
                // PathHelper.DocumentsFolder. Example: a stored value of "   " returns the
                // Documents folder. The fallback is not written back, so the stored value stays
                // blank until the setter runs.
                var result = (string)this["PreviousImportPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.DocumentsFolder; 
            }
            set { this["PreviousImportPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousExportPath
        {
            get
            {
                // Same blank-to-Documents fallback as PreviousImportPath; the stored value is left
                // untouched.
                var result = (string)this["PreviousExportPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.DocumentsFolder;
            }
            set { this["PreviousExportPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousDatabasePackagePath
        {
            get
            {
                // Same blank-to-Documents fallback; a package path saved once is returned as-is on
                // later reads, even if that folder no longer exists.
                var result = (string)this["PreviousDatabasePackagePath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.DocumentsFolder;
            }
            set { this["PreviousDatabasePackagePath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousFrameImageSettingsImportPath
        {
            get
            {
                // Same blank-to-Documents fallback as the other import and export paths.
                var result = (string)this["PreviousFrameImageSettingsImportPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.DocumentsFolder;
            }
            set { this["PreviousFrameImageSettingsImportPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousFrameImageSettingsExportPath
        {
            get
            {
                // Same blank-to-Documents fallback as the other import and export paths.
                var result = (string)this["PreviousFrameImageSettingsExportPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.DocumentsFolder;
            }
            set { this["PreviousFrameImageSettingsExportPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousExternalImageSelectionPath
        {
            get
            {
                // Image selection paths fall back to PathHelper.PicturesFolder instead of
                // Documents when the stored value is blank.
                var result = (string)this["PreviousExternalImageSelectionPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.PicturesFolder;
            }
            set { this["PreviousExternalImageSelectionPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousSharedImageSelectionPath
        {
            get
            {
                // Same blank-to-Pictures fallback as the external image path, kept under its own
                // key so the two dialogs remember different folders.
                var result = (string)this["PreviousSharedImageSelectionPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.PicturesFolder;
            }
            set { this["PreviousSharedImageSelectionPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousCriImportPath
        {
            get
            {
                // Falls back to PathHelper.ProgramFolder when the stored value is null, empty or
                // whitespace.
                var result = (string)this["PreviousCriImportPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.ProgramFolder;
            }
            set { this["PreviousCriImportPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousCodeModuleSelectionPath
        {
            get
            {
                // Same blank-to-ProgramFolder fallback as PreviousCriImportPath.
                var result = (string)this["PreviousCodeModuleSelectionPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.ProgramFolder;
            }
            set { this["PreviousCodeModuleSelectionPath"] = value; }
        }

        [UserScopedSetting]
        public string PreviousExecutableSelectionPath
        {
            get
            {
                // Falls back to PathHelper.ProgramFilesFolder when the stored value is blank.
                var result = (string)this["PreviousExecutableSelectionPath"];
                return !string.IsNullOrWhiteSpace(result)
                    ? result
                    : PathHelper.ProgramFilesFolder;
            }
            set { this["PreviousExecutableSelectionPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DataSummaryContextPanelOpen
        {
            get { return (bool)this["DataSummaryContextPanelOpen"]; }
            set { this["DataSummaryContextPanelOpen"] = value; }
        }

        [UserScopedSetting]
        public string PublishToFileTargetConfiguration
        {
            // No default is declared, so this reads null or a provider-supplied value until a
            // configuration is saved. The text is not parsed here.
            get { return (string)this["PublishToFileTargetConfiguration"]; }
            set { this["PublishToFileTargetConfiguration"] = value; }
        }

        [UserScopedSetting]
        public string PublishToAzureTargetConfiguration
        {
            get { return (string)this["PublishToAzureTargetConfiguration"]; }
            set { this["PublishToAzureTargetConfiguration"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(nameof(CategoryListViewMode.FreeFlow))]
        public CategoryListViewMode ReportCategoryListViewMode
        {
            // The default comes from nameof, which yields the text "FreeFlow" and stays in step if
            // that enum member is renamed. The settings base converts the text back to the enum.
            get { return (CategoryListViewMode)this["ReportCategoryListViewMode"]; }
            set { this["ReportCategoryListViewMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SortReportCategoriesAlphabetically
        {
            get { return (bool)this["SortReportCategoriesAlphabetically"]; }
            set { this["SortReportCategoriesAlphabetically"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(nameof(CategoryListViewMode.FreeFlow))]
        public CategoryListViewMode BlockCategoryListViewMode
        {
            get { return (CategoryListViewMode)this["BlockCategoryListViewMode"]; }
            set { this["BlockCategoryListViewMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SortBlockCategoriesAlphabetically
        {
            get { return (bool)this["SortBlockCategoriesAlphabetically"]; }
            set { this["SortBlockCategoriesAlphabetically"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(nameof(CategoryListViewMode.FreeFlow))]
        public CategoryListViewMode SchemeCategoryListViewMode
        {
            get { return (CategoryListViewMode)this["SchemeCategoryListViewMode"]; }
            set { this["SchemeCategoryListViewMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SortSchemeCategoriesAlphabetically
        {
            get { return (bool)this["SortSchemeCategoriesAlphabetically"]; }
            set { this["SortSchemeCategoriesAlphabetically"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0D4CA3D1-C2E9-4870-87F5-DC398B44B02A")]
        public string LastPreviewDiagramStyleSelected
        {
            // The default is a fixed identifier kept as text; the getter does no parsing or
            // lookup.
            get { return (string)this["LastPreviewDiagramStyleSelected"]; }
            set { this["LastPreviewDiagramStyleSelected"] = value; }
        }

        #endregion

        #region Methods

        public string ResetQatCustomization()
        {
            // Properties["QatCustomization"].DefaultValue is the DefaultSettingValue text declared
            // on the property. Assigning it through the indexer replaces the current value in
            // memory only; it reaches storage when Save is later called on this instance. The
            // value is read back so the caller gets exactly what is now held.
            this["QatCustomization"] = this.Properties["QatCustomization"].DefaultValue;
            return (string)this["QatCustomization"];
        }

        public string ResetComparisonQatCustomization()
        {
            // Same reset pattern as ResetQatCustomization, applied to the comparison toolbar's
            // empty-list default.
            this["ComparisonQatCustomization"] = this.Properties["ComparisonQatCustomization"].DefaultValue;
            return (string)this["ComparisonQatCustomization"];
        }

        public void GetInsertionDetails(bool getAlternativeInsertionDetails, out bool useRelativeWidths, out bool useRelativeHeights)
        {
            // Uses the alternate units when the flag is true and the default units otherwise. The
            // chosen unit is mapped to two flags, where true means that dimension is inserted as a
            // relative (percent) size.
            switch (getAlternativeInsertionDetails ? AlternateInsertionSizeUnits : DefaultInsertionSizeUnits)
            {
                // Points: both dimensions absolute. This is the pair the constructor chooses for
                // the default units when InsertWithPercentagesByDefault is false.
                case InsertionSizeUnits.Points:
                    {
                        useRelativeWidths = false;
                        useRelativeHeights = false;
                        break;
                    }
                // Percent: both dimensions relative.
                case InsertionSizeUnits.Percent:
                    {
                        useRelativeWidths = true;
                        useRelativeHeights = true;
                        break;
                    }
                // Mixed case: width is relative and height is absolute. For example, a stored
                // default of WidthInPercentHeightInPoints yields useRelativeWidths = true and
                // useRelativeHeights = false.
                case InsertionSizeUnits.WidthInPercentHeightInPoints:
                    {
                        useRelativeWidths = true;
                        useRelativeHeights = false;
                        break;
                    }
                // Unset, or any other enum value, gets the same result as Points. This branch also
                // makes sure both out parameters are assigned on every path, as C# requires.
                default:
                    {
                        useRelativeWidths = false;
                        useRelativeHeights = false;
                        break;
                    }
            }
        }
        #endregion
    }
}
