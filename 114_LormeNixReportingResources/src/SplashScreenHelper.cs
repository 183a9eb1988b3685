/*
 * Shows a native WPF splash screen early in startup for the built-in viewer, designer and composer
 * variants, unless command-line switches turn it off. It also supplies System.Drawing splash
 * images for the stand-alone variants. The static _splashScreen field holds the screen being
 * shown: ShowFastSplashScreen does nothing while it is set, and HideFastSplashScreen clears it.
 * The caught load and close failures are written to Trace instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Resources;

namespace LormeNix.Reporting.Resources
{
	public static class SplashScreenHelper
	{
		/// <summary>
		/// The built-in values map to a SplashScreen resource, while ViewerStandAlone, Designer and
		/// Composer map to a pack image in GetSplashScreenImage.
		/// </summary>
		public enum SplashToDisplay
		{
			ViewerStandAlone = 0,
			ViewerBuiltIn,
			Designer,
			Composer,
			DesignerBuiltIn,
			ComposerBuiltIn,
		}

		private static SplashScreen _splashScreen;

		public static void ShowFastSplashScreen(SplashScreenHelper.SplashToDisplay splashToDisplay, string[] commandLineArgs)
		{
			// While a screen is already showing, a second call does nothing.
			if (_splashScreen == null && SplashScreenWanted(commandLineArgs, splashToDisplay))
			{
				DisplaySplashScreen(SplashScreenResourceName(splashToDisplay));
			}
		}

		private static string SplashScreenResourceName(SplashScreenHelper.SplashToDisplay splashToDisplay)
		{
			string splashResourceName;
			switch (splashToDisplay)
			{
				case SplashScreenHelper.SplashToDisplay.ViewerBuiltIn:
				{
					splashResourceName = "ViewerBuiltInSplashScreen.png";
					break;
				}
				case SplashScreenHelper.SplashToDisplay.DesignerBuiltIn:
				{
					splashResourceName = "DesignerBuiltInSplashScreen.png";
					break;
				}
				case SplashScreenHelper.SplashToDisplay.ComposerBuiltIn:
				{
					splashResourceName = "ComposerBuiltInSplashScreen.png";
					break;
				}
				default:
				{
					splashResourceName = null;
					break;
				}
			}

			return splashResourceName;
		}

		private static void DisplaySplashScreen(string splashScreenResourceName)
		{
			if (!string.IsNullOrEmpty(splashScreenResourceName))
			{
				string errorMessage = null;

				try
				{
					// The resource is looked up in this assembly. Show(false) turns off
					// auto-close, so the screen stays up until HideFastSplashScreen is called.
					_splashScreen = new SplashScreen(System.Reflection.Assembly.GetExecutingAssembly(), splashScreenResourceName);
					_splashScreen.Show(false);
				}
				catch (IOException ex)
				{
					errorMessage = ex.Message;
					_splashScreen = null;
				}
				catch (MissingManifestResourceException ex)
				{
					errorMessage = ex.Message;
					_splashScreen = null;
				}

				// Only IOException and MissingManifestResourceException are caught. In those cases
				// the field is left null, so a later ShowFastSplashScreen can try again.
				if (_splashScreen == null)
				{
					Trace.Write("Error showing SplashScreen: ");
					Trace.WriteLine(errorMessage);
				}
			}
		}

		public static void HideFastSplashScreen()
		{
			if (_splashScreen != null)
			{
				try
				{
					// A zero fade closes the screen at once. The field is cleared only on success,
					// so a failed close leaves it set and blocks later shows.
					_splashScreen.Close(TimeSpan.FromSeconds(0));
					_splashScreen = null;
				}
				catch (Exception ex)
				{
					Trace.Write("Error closing SplashScreen: ");
					Trace.WriteLine(ex);
				}
			}
		}

		public static bool SplashScreenWanted(string[] commandLineArgs, SplashScreenHelper.SplashToDisplay splashToDisplay)
		{
			// "-nosplash" suppresses the splash for every variant, but "-noUI" only for the two
			// viewer variants. Matching ignores case under the invariant culture, so "-NOSPLASH"
			// counts. Null arguments mean the splash is wanted.
			bool viewerOption = (splashToDisplay == SplashScreenHelper.SplashToDisplay.ViewerBuiltIn || splashToDisplay == SplashScreenHelper.SplashToDisplay.ViewerStandAlone);

			if (commandLineArgs != null)
			{
				foreach (string option in commandLineArgs)
				{
					if (string.Compare(option, "-nosplash", true, CultureInfo.InvariantCulture) == 0 ||
						(viewerOption && string.Compare(option, "-noUI", true, CultureInfo.InvariantCulture) == 0)
						)
					{
						return false;
					}
				}
			}

			return true;
		}

		public static System.Drawing.Image GetSplashScreenImage(SplashScreenHelper.SplashToDisplay splashToDisplay)
		{
			string resourceUrl;
			switch (splashToDisplay)
			{
				case SplashScreenHelper.SplashToDisplay.ViewerStandAlone:
					resourceUrl = "pack://application:,,,/LormeNix.Reporting.View;component/Images/pic_Splash_ReportsViewer_556x308.png";
					break;
				case SplashScreenHelper.SplashToDisplay.Designer:
					resourceUrl = "pack://application:,,,/LormeNix.Reporting.View;component/Images/pic_Splash_ReportsDesigner_556x308.png";
					break;
				case SplashScreenHelper.SplashToDisplay.Composer:
					resourceUrl = "pack://application:,,,/LormeNix.Reporting.View;component/Images/pic_Splash_ReportsComposer_566x308.png";
					break;
				default:
					// The built-in variants get an empty URL, which DrawingImageFromResource turns
					// into null.
					resourceUrl = string.Empty;
					break;
			}
			resourceUrl = SIReportingHelper.FixupPackUri(resourceUrl);
			return ReportingResourceHelper.DrawingImageFromResource(resourceUrl);
		}
	}
}
