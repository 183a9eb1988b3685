/*
 * Maps a design program path, given as a bool where true means secondary or as a
 * DesignProgramPath, to its display alias; null gives an empty string and ConvertBack throws. The
 * alias is the system setting for that path, or the built-in resource name when that setting is
 * blank or whitespace.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Common.Resources;
using LormeNix.Fusion.Model;
using LormeNix.Management.Common.UI;

namespace LormeNix.Projects.UI.Converters
{
    public class AlternateDesignPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is bool)
            {
                return GetSelectedAlias((bool)value);
            }
            // Every value other than Secondary selects the primary alias, and a value of any other
            // type throws on the cast.
            return GetSelectedAlias(DesignProgramPath.Secondary == (DesignProgramPath)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string GetDesignProgramAlias(string alias, string preDefined)
        {
            return string.IsNullOrWhiteSpace(alias) ? preDefined : alias;
        }

        private string GetSelectedAlias(bool secondary)
        {
            return GetDesignProgramAlias((secondary) ? ApplicationModel.SystemSetting.SecondaryDesignProgramAlias : ApplicationModel.SystemSetting.PrimaryDesignProgramAlias,
                                         (secondary) ? Resource.DesignProgramPath_Secondary : Resource.DesignProgramPath_Primary);
        }
    }
}
