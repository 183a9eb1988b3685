using System;
using System.Configuration;
using LormeNix.Reporting.SystemHelper;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.Helper
{
	/// <summary>
	/// Represents Get and set settings for Report Viewer
	/// </summary>
	[SettingsProvider(typeof(ReportingSettingsProvider))]
	public class ReportViewerSettings : ApplicationSettingsBase
	{
		#region Member variables

		/// <summary>
		/// Created lazily without locking; this is only safe when the instance is first touched
		/// from a single thread.
		/// </summary>
		private static ReportViewerSettings _instance;

		#endregion Member variables

		#region Public static properties

		/// <summary>
		/// Gets the singleton instance of the ReportViewerSettings class
		/// </summary>
		public static ReportViewerSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ReportViewerSettings();
				}
				return _instance;
			}
		}

		#endregion Public static properties

		#region Public properties

		/// <summary>
		/// Determines whether multiple schemes can be selected at the same time in the Report Viewer
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool AllowMultipleSchemeSelection
		{
			get
			{
				// The getter always returns false whatever is stored; assigning through the setter
				// has no visible effect on reads.
				return false;
			}
			set
			{
				this["AllowMultipleSchemeSelection"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("Above")]
		public QuickAccessToolBarLocation QatLocation
		{
			get
			{
				return (QuickAccessToolBarLocation)this["QatLocation"];
			}
			set
			{
				this["QatLocation"] = value;
			}
		}


		/// <summary>
		/// The default pins the viewer backstage entry and a Close button on the quick access
		/// toolbar; ResetQatCustomization restores exactly this value.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue(@"<RibbonControlPathList Capacity=""4"" xmlns=""clr-namespace:ActiproSoftware.Windows.Controls.Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf"" xmlns:assembly=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:mtrvv=""clr-namespace:LormeNix.Reporting.View.Viewer;assembly=LormeNix.Reporting.View"" xmlns:ribbon=""http://schemas.actiprosoftware.com/winfx/xaml/ribbon""> <RibbonControlPath Capacity=""4""> <RibbonControlPathItem Id=""{assembly:Null}"" Label=""{assembly:Null}"" Type=""mtrvv:ViewerBackstage"" /> <RibbonControlPathItem Id=""Close"" Label=""Close"" Type=""ribbon:Button"" /> </RibbonControlPath> </RibbonControlPathList>")]
		public string QatCustomization
		{
			get
			{
				return (string)this["QatCustomization"];
			}
			set
			{
				this["QatCustomization"] = value;
			}
		}
		
		[UserScopedSetting]
		[DefaultSettingValue("ActualSize")]
		public PageMode InitialPageMode
		{
			get
			{
				return (PageMode)this["InitialPageMode"];
			}
			set
			{
				this["InitialPageMode"] = value;
			}
		}

		/// <summary>
		/// Determines whether the report viewer resets the PageMode
		/// whenever a schemeReportSelection action is taken, or if it persists
		/// the mode forward until explicitly changed by the user.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ResetPageModeForEachSelection
		{
			get
			{
				return (bool)this["ResetPageModeForEachSelection"];
			}
			set
			{
				this["ResetPageModeForEachSelection"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("Consolas")]
		public string TextFilePreviewFontName
		{
			get
			{
				return (string)this["TextFilePreviewFontName"];
			}
			set
			{
				this["TextFilePreviewFontName"] = value;
			}
		}

		/// <summary>
		/// No DefaultSettingValue here, so a missing value reads back as 0 and the getter
		/// substitutes 11; any non-positive stored size also becomes 11.
		/// </summary>
		[UserScopedSetting]
		public double TextFilePreviewFontSize
		{
			get
			{
				var fontSize = (double)this["TextFilePreviewFontSize"];
				return fontSize > 0 ? fontSize : 11;
			}

			set
			{
				this["TextFilePreviewFontSize"] = value;
			}
		}

		/// <summary>
		/// Determines whether the report viewer 
		/// always displays the "command input" value prompt window 
		/// before executing an external process command,
		/// or only displays it once for each process launch.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool RepromptCommandInputValueForEachProcessTime
		{
			get
			{
				return (bool)this["RepromptCommandInputValueForEachProcessTime"];
			}
			set
			{
				this["RepromptCommandInputValueForEachProcessTime"] = value;
			}
		}

		/// <summary>
		/// Maintains a comma delimited list of most-recently-used reports in the nav tree.
		/// For each report, the list defines the id of the node to which it is associated 
		/// (e.g. reportKeyWord=reportInstanceId)
		/// </summary>
		[UserScopedSetting]
		public string MostRecentlyUsedList
		{
			// No default is declared, so this can read as null until something is saved.
			get
			{
				return (string)this[nameof(MostRecentlyUsedList)];
			}
			set
			{
				this[nameof(MostRecentlyUsedList)] = value;
			}
		}

		[UserScopedSetting]
		public string MostRecentlyUsedReportsList
		{
			get
			{
				return (string)this[nameof(MostRecentlyUsedReportsList)];
			}
			set
			{
				this[nameof(MostRecentlyUsedReportsList)] = value;
			}
		}

		/// <summary>
		/// Determines whether or or not content can be delivered to the client at the same time as a report preview process.
		/// This is done by subscribing the delivery event router to the process that is running,
		/// and then once the process manager has alerted all subscribers to the process result instances that have been created
		/// (so they can select a document definition to use for the delivery), the delivery process is executed in the background.
		/// Note that delivery instances can also define their own hard-coded "in process/process manager" publishing where required.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool CanDeliverInProcess
		{
			get
			{
				return (bool)this[nameof(CanDeliverInProcess)];
			}
			set
			{
				this[nameof(CanDeliverInProcess)] = value;
			}
		}

		/// <summary>
		/// Determines if we need to display the "Upgrade" button on the ribbon's "Process" tab
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UpgradeCallRequired
		{
			get
			{
				return (bool)this[nameof(UpgradeCallRequired)];
			}
			set
			{
				this[nameof(UpgradeCallRequired)] = value;
			}
		}

		/// <summary>
		/// Enables the end user to turn off hardware graphics acceleration for preview screen
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool TurnOffHardwareGraphicsAcceleration
		{
			get
			{
				return (bool)this[nameof(TurnOffHardwareGraphicsAcceleration)];
			}
			set
			{
				this[nameof(TurnOffHardwareGraphicsAcceleration)] = value;
			}
		}

		/// <summary>
		/// True to turn off the reuse of preview artefacts for rapid visual cycles on the report viewer/preview
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool DoNotReusePreviewArtefacts
		{
			get
			{
				return (bool)this[nameof(DoNotReusePreviewArtefacts)];
			}
			set
			{
				this[nameof(DoNotReusePreviewArtefacts)] = value;
			}
		}

		/// <summary>
		/// Show what owner level a setting value is held at - where the user has the ability 
		/// to update a value this will be the user level, where this value is defaulted 
		/// from a higher level, the users role level, their lob, facility or the
		/// default from the reporting settings (system) level.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ShowSettingValueOwnerLevels
		{
			get
			{
				return (bool)this[nameof(ShowSettingValueOwnerLevels)];
			}
			set
			{
				this[nameof(ShowSettingValueOwnerLevels)] = value;
			}
		}

		/// <summary>
		/// True to show category images in the scheme/site/report tree drop-downs and find control results
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowCategoryImageInSelections
		{
			get
			{
				return (bool)this[nameof(ShowCategoryImageInSelections)];
			}
			set
			{
				this[nameof(ShowCategoryImageInSelections)] = value;
			}
		}

		/// <summary>
		/// True to have find matches for report content search text to be case sensitive
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool FindCaseSensitive
		{
			get
			{
				return (bool)this[nameof(FindCaseSensitive)];
			}
			set
			{
				this[nameof(FindCaseSensitive)] = value;
			}
		}

		/// <summary>
		/// True to find found content matches only where all search text words are in the content
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool FindMatchAllText
		{
			get
			{
				return (bool)this[nameof(FindMatchAllText)];
			}
			set
			{
				this[nameof(FindMatchAllText)] = value;
			}
		}

		/// <summary>
		/// True to have the find options menu expanded or false to collapse it (doesn't apply to pop-out mode which checks for control size threshold)
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool FindOptionsMenuExpanded
		{
			get
			{
				return (bool)this[nameof(FindOptionsMenuExpanded)];
			}
			set
			{
				this[nameof(FindOptionsMenuExpanded)] = value;
			}
		}

		/// <summary>
		/// True to show report names in the find tab when the include reports otpion is set, otherwise, false to just show the second view name in the printset file
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowReportNamesInFind
		{
			get
			{
				return (bool)this[nameof(ShowReportNamesInFind)];
			}
			set
			{
				this[nameof(ShowReportNamesInFind)] = value;
			}
		}

		/// <summary>
		/// Returns the users previously used folder location for file attachments.
		/// </summary>
		[UserScopedSetting]
		public string PreviousAttachmentFolder
		{
			get
			{
				// A null value (never saved) falls back to the user's documents folder; an empty
				// string is returned as it stands.
				var paf = (string)this[nameof(PreviousAttachmentFolder)];
				return paf != null ? paf : PathHelper.DocumentsFolder;
			}
			set
			{
				this[nameof(PreviousAttachmentFolder)] = value;
			}
		}

		/// <summary>
		/// Return the index of the context symbol that was last executed in a context symbol selection tree view.
		/// This is used to pre-select the last context symbol executed if requested in client and server side pre-processing.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int ContextSymbolSelectionSortIndex
		{
			get
			{
				return (int)this[nameof(ContextSymbolSelectionSortIndex)];
			}
			set
			{
				this[nameof(ContextSymbolSelectionSortIndex)] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UseManagementModelessProcessOutputMode
		{
			get
			{
				return (bool)this[nameof(UseManagementModelessProcessOutputMode)];
			}
			set
			{
				this[nameof(UseManagementModelessProcessOutputMode)] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ConfirmManagementPreviewSwap
		{
			get
			{
				return (bool)this[nameof(ConfirmManagementPreviewSwap)];
			}
			set
			{
				this[nameof(ConfirmManagementPreviewSwap)] = value;
			}
		}

		/// <summary>
		/// [temporarily] enables or disables the ability to "submit and close" the report viewer/preview
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool EnableSubmitAndClose
		{
			get
			{
				return (bool)this[nameof(EnableSubmitAndClose)];
			}
			set
			{
				this[nameof(EnableSubmitAndClose)] = value;
			}
		}

		#endregion Public properties

		#region Constructors

		/// <summary>
		/// Private constructor - use singleton instance
		/// </summary>
		private ReportViewerSettings() : base(nameof(ReportViewerSettings))
		{

		}

		#endregion Constructors

		#region Public methods

		public string ResetQatCustomization()
		{
			// Writes the declared default back as the current value, so the reset is saved on the
			// next Save like any other change.
			this[nameof(QatCustomization)] = Properties[nameof(QatCustomization)].DefaultValue;
			return (string)this[nameof(QatCustomization)];
		}

		#endregion Public methods
	}

}
