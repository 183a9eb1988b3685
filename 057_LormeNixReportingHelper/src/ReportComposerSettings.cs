using System.Configuration;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.Helper
{
	/// <summary>
	/// Settings schema and defaults.
	/// </summary>
	[SettingsProvider(typeof(ReportingSettingsProvider))]
	public class ReportComposerSettings : ApplicationSettingsBase
	{
		#region Public Constants

		/// <summary>Centimeters unit name constant.</summary>
		public const string Centimeters = "Centimeters";

		#endregion Public Constants

		#region Private Fields

		/// <summary> Mark the sole instance of this class as null preventing access until instantiated </summary>
		private static ReportComposerSettings? _instance;

		#endregion Private Fields

		#region Constructor

		/// <summary>
		/// The private constructor makes Instance the only way to create these settings.
		/// </summary>
		private ReportComposerSettings()
		{
		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Indicates if the instance has been instantiated or not.
		/// </summary>
		public static bool InstanceLoaded => _instance is not null;

		/// <summary> Only construct one instance of this class; return existing instance afterwards </summary>
		/// <returns>The sole instance of this class</returns>
		public static ReportComposerSettings Instance
		{
			get
			{
				// The lazy creation is not locked, so first access from two threads at once can
				// build two instances.
				_instance ??= new ReportComposerSettings();

				return _instance;
			}
		}

		#endregion Public Properties

		#region Setting Properties

		/// <summary>Location of the Quick Acces Toolbar.</summary>
		[UserScopedSetting]
		[DefaultSettingValue("Above")]
		public QuickAccessToolBarLocation QatLocation
		{
			// The stored value is boxed, so the cast throws if the settings store holds a
			// different type for this key.
			get => (QuickAccessToolBarLocation)this[nameof(QatLocation)];
			set => this[nameof(QatLocation)] = value;
		}

		/// <summary> Define the initial options for Quick Access Toolbar </summary>
		[UserScopedSetting]
		[DefaultSettingValue(@"<RibbonControlPathList Capacity=""4"" xmlns=""clr-namespace:ActiproSoftware.Windows.Controls.Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf"" xmlns:assembly=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:mtrvc=""clr-namespace:LormeNix.Reporting.View.Composer;assembly=LormeNix.Reporting.View"" xmlns:ribbon=""http://schemas.actiprosoftware.com/winfx/xaml/ribbon""> <RibbonControlPath Capacity=""4""> <RibbonControlPathItem Id=""{assembly:Null}"" Label=""{assembly:Null}"" Type=""mtrvc:ComposerBackstage"" /> <RibbonControlPathItem Id=""SaveReport"" Label=""Save"" Type=""ribbon:Button"" /> </RibbonControlPath> </RibbonControlPathList>")]
		public string QatCustomization
		{
			get => (string)this[nameof(QatCustomization)];
			set => this[nameof(QatCustomization)] = value;
		}

		/// <summary> Whether to display the ruler at the top of the report designer </summary>
		[UserScopedSetting]
		[DefaultSettingValue("true")]
		public bool ShowHorizontalRuler
		{
			get => (bool)this[nameof(ShowHorizontalRuler)];
			set => this[nameof(ShowHorizontalRuler)] = value;
		}

		/// <summary> Whether to display the ruler at the side of the report designer </summary>
		[UserScopedSetting]
		[DefaultSettingValue("true")]
		public bool ShowVerticalRuler
		{
			get => (bool)this[nameof(ShowVerticalRuler)];
			set => this[nameof(ShowVerticalRuler)] = value;
		}

		/// <summary> Measurement unit shown on the rulers of the report designer </summary>
		[UserScopedSetting]
		[DefaultSettingValue("Inches")]
		public string MeasurementUnitOfRuler
		{
			get => (string)this[nameof(MeasurementUnitOfRuler)];
			set => this[nameof(MeasurementUnitOfRuler)] = value;
		}

		/// <summary> Most recently used options for Quick Access Toolbar menu </summary>
		[UserScopedSetting]
		public string MostRecentlyUsedList
		{
			// No default is declared, so this reads null until a value is saved, and a cast of
			// null to string yields null.
			get => (string)this[nameof(MostRecentlyUsedList)];
			set => this[nameof(MostRecentlyUsedList)] = value;
		}

		/// <summary> Layout of the dock site control manager for Report Composer </summary>
		[UserScopedSetting]
		public string DockSiteLayout
		{
			// With no default, a first run returns null and callers must handle a missing layout.
			get => (string)this[nameof(DockSiteLayout)];
			set => this[nameof(DockSiteLayout)] = value;
		}

		/// <summary>
		/// Defaults to true so a fresh settings store reports that values from an earlier settings
		/// file may need upgrading.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UpgradeCallRequired
		{
			get => (bool)this[nameof(UpgradeCallRequired)];
			set => this[nameof(UpgradeCallRequired)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page Left margin, which is passed to new reports.
		/// Supported measurements are pt, cm and in.
		///
		/// Default value: "0pt"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0pt")]
		public string DefaultPageLeftMargin
		{
			get => (string)this[nameof(DefaultPageLeftMargin)];
			set => this[nameof(DefaultPageLeftMargin)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page Top margin, which is passed to new reports.
		/// Supported measurements are pt, cm and in.
		///
		/// Default value: "0pt"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0pt")]
		public string DefaultPageTopMargin
		{
			get => (string)this[nameof(DefaultPageTopMargin)];
			set => this[nameof(DefaultPageTopMargin)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page Right margin, which is passed to new reports.
		/// Supported measurements are pt, cm and in.
		///
		/// Default value: "0pt"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0pt")]
		public string DefaultPageRightMargin
		{
			get => (string)this[nameof(DefaultPageRightMargin)];
			set => this[nameof(DefaultPageRightMargin)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page Bottom margin, which is passed to new reports.
		/// Supported measurements are pt, cm and in.
		///
		/// Default value: "0pt"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0pt")]
		public string DefaultPageBottomMargin
		{
			get => (string)this[nameof(DefaultPageBottomMargin)];
			set => this[nameof(DefaultPageBottomMargin)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page <b>width</b>, which is passed to new reports.
		///
		/// Default value: "793.7"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("793.7")]
		public double DefaultRequiredPageSizeWidth
		{
			get => (double)this[nameof(DefaultRequiredPageSizeWidth)];
			set => this[nameof(DefaultRequiredPageSizeWidth)] = value;
		}

		/// <summary>
		/// Retrieves or stores Default page <b>height</b>, which is passed to new reports.
		///
		/// Default value: "1122.52"
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("1122.52")]
		public double DefaultRequiredPageSizeHeight
		{
			get => (double)this[nameof(DefaultRequiredPageSizeHeight)];
			set => this[nameof(DefaultRequiredPageSizeHeight)] = value;
		}

		/// <summary>
		/// Indicates whether the default page orientation should be portrait or landscape.
		/// Returns true if portrait was the default orientation.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool DefaultPortraitOrientation
		{
			get => (bool)this[nameof(DefaultPortraitOrientation)];
			set => this[nameof(DefaultPortraitOrientation)] = value;
		}

		/// <summary>
		/// Defaults to true so category images are shown unless the user turns them off.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowCategoryImageInSelections
		{
			get => (bool)this[nameof(ShowCategoryImageInSelections)];
			set => this[nameof(ShowCategoryImageInSelections)] = value;
		}

		/// <summary>
		/// Whether to show an information dialog after exporting, sharing or emailing a report.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ConfirmExportCompletion
		{
			get => (bool)this[nameof(ConfirmExportCompletion)];
			set => this[nameof(ConfirmExportCompletion)] = value;
		}
		#endregion Setting Properties

		#region Public Methods

		/// <summary>Reset the default QAT settings.</summary>
		public string ResetQatCustomization()
		{
			// Reset the QAT settings to their default value.
			this[nameof(QatCustomization)] = Properties[nameof(QatCustomization)]!.DefaultValue;

			// Return the current QAT settings.
			return (string)this[nameof(QatCustomization)];
		}

		/// <summary>
		/// Transform default page size into the valid Width and Height.
		/// </summary>
		/// <param name="width">Page width if result is true, 0 otherwise.</param>
		/// <param name="height">Page height if result is true, 0 otherwise.</param>
		/// <param name="isMetric">Whether Metric is the default unit.</param>
		/// <returns>True is default page size can be mapped to Width and Height, false otherwise.</returns>
		public bool TryGetDefaultPageSize(out double width, out double height, out bool isMetric)
		{
			// The unit and orientation are read from this instance, so they follow the
			// composer's own values.
			isMetric = MeasurementUnitOfRuler == Centimeters;

			bool portraitOrientation = DefaultPortraitOrientation;

			// The stored width and height are matched against known page sizes; an unlisted size
			// yields false.
			ReportingRequiredPageSize? selectedPageSize = ManagerBCMapper.Instance
				.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>()
				.GetReportingPageSize(DefaultRequiredPageSizeWidth, DefaultRequiredPageSizeHeight);

			// Check if the selected Page Size exists
			if (selectedPageSize is not null
				&& selectedPageSize.Width.HasValue
				&& selectedPageSize.Height.HasValue)
			{
				// Width and height are treated as unordered sizes; orientation alone decides which
				// becomes the width.
				float size1_ = selectedPageSize.Width.GetValueOrDefault();
				float size2_ = selectedPageSize.Height.GetValueOrDefault();

				// For example sizes 793.7 and 1122.52 give width 793.7 in portrait and 1122.52 in
				// landscape.
				if (portraitOrientation)
				{
					// Sizes for portrait orientation
					width = System.Math.Min(size1_, size2_);
					height = System.Math.Max(size1_, size2_);
				}
				else
				{
					// Sizes for landscape orientation
					width = System.Math.Max(size1_, size2_);
					height = System.Math.Min(size1_, size2_);
				}

				return true;
			}

			// Both sizes are zero on failure, so callers must check the return value before using
			// them.
			width = 0;
			height = 0;

			return false;
		}
		#endregion Public Methods
	}
}
