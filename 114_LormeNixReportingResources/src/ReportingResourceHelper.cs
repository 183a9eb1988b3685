/*
 * Central access to this assembly's resources: localized strings, embedded cursor files, cached
 * system icons as WPF bitmaps, and System.Drawing images loaded from pack URIs. It also holds
 * fixed help topic paths and the publication years. GetResourceString returns the key itself as a
 * fallback, which lets callers spot a missing entry by comparing the result with the key. Failures
 * while loading cursors or images give null instead of an exception.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.Resources
{
	public static class ReportingResourceHelper
	{
		public static readonly int YearOfFirstPublication = 2008;
		public static readonly int YearOfLastRevision = 2022;

		public static readonly string ArialNarrowFontFamiliyName = "Arial Narrow";

		private static readonly string _cursorFileType = ".cur";

		public static readonly string ViewerInitialHelpTopic = "Viewer\\Introduction.htm";
		public static readonly string ViewerGettingStartedHelpTopic = "Viewer\\GettingStarted.htm";
		public static readonly string DesignerInitialHelpTopic = "Designer\\Introduction.htm";
		public static readonly string DesignerGettingStartedHelpTopic = "Designer\\GettingStarted.htm";
		public static readonly string ComposerInitialHelpTopic = "Composer\\Introduction.htm";
		public static readonly string ComposerGettingStartedHelpTopic = "Composer\\GettingStarted.htm";
		public static readonly string QueueManagerInitialHelpTopic = "Viewer\\QueueManager\\QueueManagerWindow.htm";
		

		public static string GetResourceString(string resourceKey)
		{
			string value = Properties.Resources.ResourceManager.GetString(resourceKey);
			// An empty value is treated as missing, just like null. Both are traced and replaced
			// by the key, so a non-empty key never yields null or an empty string.
			if (string.IsNullOrEmpty(value))
			{
				Trace.WriteLine(string.Format("Missing string resource: {0}", resourceKey));
				value = resourceKey;
			}
			return value;
		}

		public static ResourceManager GetResourceManager()
		{
			return Properties.Resources.ResourceManager;
		}

		public static Cursor LoadCursor(string resourceName)
		{
			Assembly resourceAssembly = typeof(ReportingResourceHelper).Assembly;

			Cursor cursor;
			try
			{
				// The extension check ignores case: "Hand" becomes "Hand.cur", while "Hand.CUR" is
				// kept as is.
				if (!resourceName.ToLowerInvariant().EndsWith(_cursorFileType))
				{
					resourceName += _cursorFileType;
				}

				// The stream is looked up relative to this type's namespace. The second argument
				// asks the cursor to scale with DPI. Any failure in the lookup or the constructor
				// is caught and yields null.
				cursor = new Cursor(resourceAssembly.GetManifestResourceStream(typeof(ReportingResourceHelper), resourceName), true);
			}
			catch (Exception)
			{
				cursor = null;
			}

			return cursor;
		}

		private static BitmapSource _systemErrorIconImageSource;

		public static BitmapSource SystemErrorIconImageSource
		{
			get
			{
				if (_systemErrorIconImageSource == null)
				{
					// Built once from the system error icon handle, then cached; Int32Rect.Empty
					// keeps the full icon size.
					_systemErrorIconImageSource = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				}
				return _systemErrorIconImageSource;
			}
		}

		private static BitmapSource _systemWarningIconImageSource;

		public static BitmapSource SystemWarningIconImageSource
		{
			get
			{
				if (_systemWarningIconImageSource == null)
				{
					// Same lazy caching as the error icon, using the system exclamation icon.
					_systemWarningIconImageSource = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Exclamation.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				}
				return _systemWarningIconImageSource;
			}
		}

		private static BitmapSource _systemInformationIconImageSource;

		public static BitmapSource SystemInformationIconImageSource
		{
			get
			{
				if (_systemInformationIconImageSource == null)
				{
					// Same lazy caching, using the system information icon.
					_systemInformationIconImageSource = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Information.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				}
				return _systemInformationIconImageSource;
			}
		}

		public static Image DrawingImageFromResource(string resourceUrl)
		{
			Image im;
			// A null, empty or whitespace URL returns null without any attempt to load. A bad URI,
			// a missing resource or an undecodable image is caught and also yields null.
			if (!string.IsNullOrWhiteSpace(resourceUrl))
			{
				try
				{
					var resourceStream = Application.GetResourceStream(new Uri(resourceUrl));
					im = Image.FromStream(resourceStream.Stream);
				}
				catch
				{
					im = null;
				}
			}
			else
				return null;
			return im;
		}
	}
}
