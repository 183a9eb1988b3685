using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
    /// <summary>
    /// Converts an item into the names of the model levels its model entities stand on (as the
    /// model import recorded them on its framing model references), each once, in their order;
    /// an empty text where none is recorded.
    /// </summary>
    public class LevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as Item;
            if (item?.FramingModelReferences == null)
            {
                return string.Empty;
            }

            var levelNames = item.FramingModelReferences
                .Select(reference => reference.ModelEntitiesLevelName)
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct(StringComparer.CurrentCultureIgnoreCase);
            return string.Join(", ", levelNames);
        }

        /// <summary>
        /// The level names cannot be turned back into an item.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Converts an item into its ply count: a component's shipping ply, an individual item's piece
    /// plies, else the plies its model entities were imported with where they all agree; an empty
    /// text where none is known (the item list reads the text as a byte).
    /// </summary>
    public class PlyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ComponentItem componentItem && componentItem.Component != null)
            {
                return componentItem.Component.Ply.ToString(culture);
            }

            if (value is IndividualItem individualItem && individualItem.Piece?.PlyCount != null)
            {
                return individualItem.Piece.PlyCount.Value.ToString(culture);
            }

            var item = value as Item;
            var plies = item?.FramingModelReferences?
                .Where(reference => reference.ModelEntitiesPlies.HasValue)
                .Select(reference => reference.ModelEntitiesPlies.Value)
                .Distinct()
                .ToList();
            return plies != null && plies.Count == 1 ? plies[0].ToString(culture) : string.Empty;
        }

        /// <summary>
        /// A ply count cannot be turned back into an item.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
