using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.View.Converters
{
    // this will convert a collection of report translations to a string
    // with the index values of the translations delimited in a comma seperated manner
    [ValueConversion(typeof(EntityCollection<ReportTranslation>), typeof(String))]
    public class ReportTranslationsConverter : IValueConverter
    {
        /// <summary>
        /// Lists the locale of every translation that has at least one entry, for example "de, fr"
        /// when two of three locales have text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            StringBuilder sb = new StringBuilder();

            EntityCollection<ReportTranslation> translations = value as EntityCollection<ReportTranslation>;
            bool isFirst = true;
            if (translations != null)
            {
                foreach (ReportTranslation translation in translations)
                {
                    // if there are translations add to the collection
                    if (translation.Translations.Count > 0)
                    {
                        // see if this is the first translation being looked at or if we have to append a comma seperator
                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            sb.Append(", ");
                        }
                        sb.Append(translation.Locale);
                    }
                }
            }

            // A null value or a collection with no filled translations gives an empty string.
            return sb.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // The locale list cannot be turned back into translations, so the source is left
            // unchanged.
            return Binding.DoNothing;
             
        }
    }
}
