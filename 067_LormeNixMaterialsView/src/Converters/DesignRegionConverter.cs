/*
 * Shows a flag image for a DesignRegion value: the United States, Canada or both. The static
 * constructor loads the three bitmaps once from pack URIs in the common resources assembly, and
 * every converter instance shares them.
 */
using System.Globalization;
using System.Windows.Media.Imaging;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.View.Converters
{
  internal sealed class DesignRegionConverter : OneWayToTargetValueConverter
  {
    #region Fields (3)

    private static readonly BitmapImage _imageUnitedStates;
    private static readonly BitmapImage _imageCanada;
    private static readonly BitmapImage _imageUnitedStatesAndCanada;

    #endregion Fields

    #region Constructors (1)

    static DesignRegionConverter()
    {
      const string uriString = @"pack://application:,,,/LormeNix.Common.Resources;component/Images/Misc/{0}";

      _imageUnitedStates = new BitmapImage(new System.Uri(string.Format(uriString, "ico_unitedStatesFlag_56x16.png")));
      _imageCanada = new BitmapImage(new System.Uri(string.Format(uriString, "ico_canadaFlag_56x16.png")));
      _imageUnitedStatesAndCanada = new BitmapImage(new System.Uri(string.Format(uriString, "ico_unitedStatesAndCanadaFlags_56x16.png")));
    }

    #endregion Constructors

    #region Methods (1)

    // Public Methods (1) 

    public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
      BitmapImage image = null;

      // Non-DesignRegion input, and any region other than the three listed, returns null so no
      // image is shown.
      if (value is DesignRegion)
      {
        switch ((DesignRegion)value)
        {
          case DesignRegion.UnitedStates:
            image = _imageUnitedStates;
            break;
          case DesignRegion.Canada:
            image = _imageCanada;
            break;
          // The combined flag value must match exactly, so a combination that includes any other
          // flag does not match here.
          case DesignRegion.UnitedStates | DesignRegion.Canada:
            image = _imageUnitedStatesAndCanada;
            break;
        }
      }

      return image;
    }

    #endregion Methods
  }
}
