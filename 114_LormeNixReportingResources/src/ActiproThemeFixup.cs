/*
 * Registers Actipro Office themes plus two extra theme catalogs. One is a docking catalog that
 * points at a XAML dictionary in the View assembly. The other is a tinted catalog that recolors
 * the ribbon's application menu. SetRibbonBackstageTheme applies the tinted catalog by name, so
 * InitializeActiproOfficeThemes must have registered it first.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Themes;

namespace LormeNix.Reporting.Resources
{
	public class ActiproThemeFixup
	{
		/// <summary>
		/// Use custom docking theme.
		/// </summary>
		public class CustomDockingThemeCatalog : ThemeCatalogBase
		{
			/// <summary>
			/// Static, so shared by all catalog instances; it is built on the first read and cached
			/// after that.
			/// </summary>
			static IEnumerable<ThemedResourceDictionaryReference> dictionaryReferences;

			public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
			{
				get
				{
					if (dictionaryReferences == null)
					{
						// FixupPackUri rewrites the URI only if it contains one of the SI assembly
						// names; this one names the View assembly, so it passes through unchanged.
						string filePath = SIReportingHelper.FixupPackUri("pack://application:,,,/LormeNix.Reporting.View;component/Themes/");
						dictionaryReferences = new[]
						{
							new ThemedResourceDictionaryReference 
							{
								// The dictionary is applied only under the OfficeBlue theme.
								LocationUri = new Uri(filePath + "ActiproOfficeBlueDocking.xaml", UriKind.RelativeOrAbsolute),
								Themes = new[] { ThemeName.OfficeBlue.ToString() }
							}
						};
					}
					return dictionaryReferences;
				}
			}
		}

		private const string _tintedBackstageThemeCatalogName = "ReportingTintedBackstageThemeCatalog";

		private static ActiproSoftware.Windows.Themes.TintedThemeCatalog _tintedThemeCatalog;

		public static void InitializeActiproOfficeThemes()
		{
			// Adjust ribbon tab minimum height down to 23...
			RibbonMeasurements.TabMinHeight = 23;
			// Register Office themes
			ThemesOfficeThemeCatalog.Register();
			// Docking theme.
			ThemeManager.RegisterThemeCatalog("ReportingDocking", new CustomDockingThemeCatalog());
			// Backstage styling.
			if (_tintedThemeCatalog == null)
			{
				// The catalog is created once; later calls re-register the same instance under the
				// same name.
				_tintedThemeCatalog = new TintedThemeCatalog(ActiproThemeFixup._tintedBackstageThemeCatalogName, ThemeName.OfficeBlue.ToString());
				// Tints every application-menu tint group toward RGB (246, 95, 188).
				_tintedThemeCatalog.TintGroups.AddRange(TintGroupSets.ApplicationMenu, System.Windows.Media.Color.FromRgb(246, 95, 188));
			}
			ThemeManager.RegisterThemeCatalog(_tintedBackstageThemeCatalogName, _tintedThemeCatalog);
		}

		public static void SetRibbonBackstageTheme(ActiproSoftware.Windows.Controls.Ribbon.Ribbon ribbon)
		{
			ThemeManager.SetTheme(ribbon, _tintedBackstageThemeCatalogName);
		}
	}
}
