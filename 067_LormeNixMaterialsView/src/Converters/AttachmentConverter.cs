/*
 * Translates attachment codes into localized resource labels, matching the codes without regard to
 * case.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Converters
{
  internal class AttachmentConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var attachment = value as string;
      // Null becomes an empty string, and blank or unrecognised codes are shown unchanged.
      var returnValue = attachment ?? string.Empty;

      if (!string.IsNullOrWhiteSpace(attachment))
      {
        switch (attachment.ToUpperInvariant())
        {
          case "G": returnValue = Resource.AttachmentConverter_Girder; break;
          // T0 and T1 both show the same supported label.
          case "T0":
          case "T1": returnValue = Resource.AttachmentConverter_Supported; break;
          case "PLATE": returnValue = Resource.AttachmentConverter_Plate; break;
          case "STUD": returnValue = Resource.AttachmentConverter_Stud; break;
        }
      }

      return returnValue;
    }
  }
}
