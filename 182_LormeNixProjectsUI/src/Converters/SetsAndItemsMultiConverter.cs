using System;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// A custom multiconverter for the sets and items collection when boundwith an item content control.
	/// </summary>
	public sealed class SetsAndItemsMultiConverter : IMultiValueConverter
	{
        /// <summary>
        /// One shared instance is used; SetsAndItemsConverter holds no fields and builds new
        /// collections on each call.
        /// </summary>
        static readonly SetsAndItemsConverter _baseConverter = new SetsAndItemsConverter();

        /// <summary>
        /// Converts the contents of the multibinding to be used within the tree view.
        /// This is required to setup the individuall items of the structurecollections
        /// so that they can be selected.
        /// </summary>
        /// <param name="values">The values to be converted.</param>
        /// <param name="targetType">The target type of the converter.</param>
        /// <param name="parameter">The parameter to be used in the conversion.</param>
        /// <param name="culture">The culture info being used.</param>
        /// <returns>An object of Composite_Collection.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            // The two values are the entity first and its expanded flag second.
            if (values.Length == 2)
            {
                if (values[0] is BaseEntity)
                {
                    object isExpandedValue = values[1];
                    bool isExpanded;
                    if (isExpandedValue is bool)
                    {
                        isExpanded = (bool) isExpandedValue;
                        if (isExpanded)
                        {
                            // tree is expanded, so the itemssource will come from the HierarchicalTreeView binding
                            return null;
                        }
                        // For a collapsed node, the children come from SetsAndItemsConverter. The
                        // parameter is passed through, so Recosting usage still leaves out group
                        // nodes.
                        return _baseConverter.Convert(values[0], null, parameter, culture);
                    }
                }
            }
            // A first value that is not an entity, a second value that is not a bool, or any other
            // count gives null.
            return null;
		}

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">Not Implemented.</param>
        /// <param name="targetTypes">Not Implemented.</param>
        /// <param name="parameter">Not Implemented.</param>
        /// <param name="culture">Not Implemented.</param>
        /// <exception cref="NotImplementedException">Not Implemented</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
