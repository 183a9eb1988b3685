using LormeNix.Foundation.Units;
using System.Drawing;

namespace LormeNix.Settings
{
	/// <summary>
	/// Serves as the primary interface through which all relevant display settings are queried.
	/// </summary>
	public static class ApplicationDisplaySettings
	{
		/// <summary>
		/// The current global application units.
		/// </summary>
		public static UnitScheme DisplayUnits
		{
			// Falls back to the user's preferred units when SetDisplayUnits was never called or
			// was given null.
			get { return ApplicationSettings.DisplayUnits; }
		}

		/// <summary>
		/// Get the Flag to indicate if we are using the Fis Calculator.
		/// </summary>
		public static bool UseFisCalculator
		{
			get { return ApplicationSettings.UseFisCalculator; }
		}

		/// <summary>
		/// Null until a caller assigns an image; nothing here creates or disposes it.
		/// </summary>
		private static Image propertyFolderImage;

		/// <summary>
		/// Gets or sets the image used for property folders.
		/// </summary>
		public static Image PropertyFolderImage
		{
			get
			{
				return propertyFolderImage;
			}
			set
			{
				propertyFolderImage = value;
			}
		}

		private static Image propertyFileImage;

		/// <summary>
		/// Gets or sets the image used for property files.
		/// </summary>
		public static Image PropertyFileImage
		{
			get
			{
				return propertyFileImage;
			}
			set
			{
				propertyFileImage = value;
			}
		}
	}
}
