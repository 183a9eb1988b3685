/*
 * Chooses the WPF edit template for a product property wrapper by looking up a named resource
 * keyed on the wrapper's property type, so related types share one editor.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared
{
	public class ProductPropertyWrapperTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// This empty template is the fallback, returned when the item is not a wrapper, the
			// container is not a FrameworkElement, or the type matches no case.
			DataTemplate result = new DataTemplate();
			if (item is ProductPropertyWrapper productPropertyWrapper && container is FrameworkElement frameworkElement)
			{
				// For example, ProductItemPalletCount and ProductItemPieceCount both resolve to
				// _countDataEditTemplate, while ProductItemPalletDimension goes to the shipping
				// dimension template with the other dimension types.
				switch (productPropertyWrapper.Name)
				{
				case ProductPropertyType.ProductItemAreaSurface:
					// FindResource searches up the element tree and then the application
					// resources, and throws if the key is missing; the as-cast gives null if the
					// resource is not a DataTemplate.
					result = (frameworkElement.FindResource("_areaDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemVolume:
					result = (frameworkElement.FindResource("_volumeDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemLength:
					result = (frameworkElement.FindResource("_lengthDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemNailCount:
				case ProductPropertyType.ProductItemBundles:
				case ProductPropertyType.ProductItemPalletCount:
				case ProductPropertyType.ProductItemPieceCount:
					result = (frameworkElement.FindResource("_countDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemHorizontalDimension:
				case ProductPropertyType.ProductItemVerticalDimension:
				case ProductPropertyType.ProductItemCoplanarDimension:
				case ProductPropertyType.ConfigurationDimension:
				case ProductPropertyType.ProductItemPalletDimension:
					result = (frameworkElement.FindResource("_shippingDimensionDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemMass:
				case ProductPropertyType.ProductItemWrapMass:
					result = (frameworkElement.FindResource("_massDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemAreaSurfaceCost:
				case ProductPropertyType.ProductItemAreaEdgeCost:
				case ProductPropertyType.ProductItemAreaWebCost:
				case ProductPropertyType.ProductItemLengthCost:
					result = (frameworkElement.FindResource("_currencyDataEditTemplate") as DataTemplate);
					break;
				case ProductPropertyType.ProductItemWorkUnits:
					result = (frameworkElement.FindResource("_workUnitDataEditTemplate") as DataTemplate);
					break;
				}
			}
			return result;
		}
	}
}
