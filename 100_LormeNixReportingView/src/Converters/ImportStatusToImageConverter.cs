/*
 * Maps an import status to an image resource from the application's resources, in a 12 or 32 size
 * chosen by a boolean parameter. Flags are tested in the order Blocked, Invalid, Overwrite, so for
 * a combined status the first set flag picks the image. Valid matches only when it is the exact
 * value.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using LormeNix.Reporting.BusinessManagers.Helpers;

	public class ImportStatusToImageConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool use12X12Image;
			// A null parameter or one that does not parse as a boolean selects the 32 image.
			if (parameter == null || ! bool.TryParse(parameter.ToString(), out use12X12Image))
				use12X12Image = false;

			ResourceKey resourceKey = null;
			ImportStatus importStatus;

			// The value goes through its string form, so an ImportStatus value, its name or its
			// number all parse.
			if (Enum.TryParse(value.ToString(), out importStatus))
			{
				// Load appropriate import status image resource
				if (importStatus.HasFlag(ImportStatus.Blocked))
					resourceKey = use12X12Image?ResourceKeys.ImportStatusBlockedImage12Key:ResourceKeys.ImportStatusBlockedImage32Key;
				else if (importStatus.HasFlag(ImportStatus.Invalid))
					resourceKey = use12X12Image ? ResourceKeys.ImportStatusInvalidImage12Key : ResourceKeys.ImportStatusInvalidImage32Key;
				else if (importStatus.HasFlag(ImportStatus.Overwrite))
					resourceKey = use12X12Image ? ResourceKeys.ImportStatusOverwriteImage12Key : ResourceKeys.ImportStatusOverwriteImage32Key;
				else if (importStatus == ImportStatus.Valid)
					resourceKey = use12X12Image ? ResourceKeys.ImportStatusValidImage12Key : ResourceKeys.ImportStatusValidImage32Key;
			}

			// A status that matches no branch yields null, so no image is shown.
			if (resourceKey == null)
				return null;

			return Application.Current.FindResource(resourceKey);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
		#endregion
	}
}
