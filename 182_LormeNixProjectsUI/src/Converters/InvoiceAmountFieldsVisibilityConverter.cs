/*
 * Chooses the visibility of the delivery-cost elements on an invoice from a
 * DeliveryCostCalculation and an element name given as the parameter. Elements stay collapsed when
 * the value is not a calculation, or when sales-order-delivered is suppressed at view-only level.
 * Otherwise a fixed set of element names is checked against the calculation's hide flag, cost
 * method and distribution level.
 */
using System;
using System.Windows;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System.Globalization;

namespace LormeNix.Projects.UI.Converters
{
	public class InvoiceAmountFieldsVisibilityConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DeliveryCostCalculation obj = value as DeliveryCostCalculation;
			var visibility = Visibility.Collapsed;

			if (obj == null)
				return visibility;

			var featureSuppressionSettingsHelper = new FeatureSuppressionSettingsHelper();
			if (featureSuppressionSettingsHelper.GetIsSuppressed(null, FeatureSuppressionTypes.SalesOrderDelivered, featureSuppressionLevel: FeatureSuppressionLevel.ViewOnly))
				return visibility;

			var elementName = parameter.ToString();
			// Costs count as hidden when delivery is hidden or the cost method is Exclude. A
			// structure-level calculation with HideDelivery set therefore shows none of the listed
			// elements.
			var deliveryCostsAreHidden = obj.HideDelivery || obj.DeliveryCostMethod == DeliveryCostMethod.Exclude;
			var projectLevelCalculations = obj.DistributionLevel == DistributionLevel.Project;
			var structureLevelCalculations = obj.DistributionLevel == DistributionLevel.Structure && !obj.HideDelivery;

			// Project-level distribution shows the available, text box and structure delivery
			// elements even when costs are hidden. The text block needs structure level with costs
			// shown, and the label needs only costs shown.
			if ((elementName == "DeliveryLabel" && !deliveryCostsAreHidden) ||
				(elementName == "AvailableDelivery" && projectLevelCalculations) ||
				(elementName == "DeliveryTextBlock" && structureLevelCalculations && !deliveryCostsAreHidden) ||
				(elementName == "DeliveryTextBox" && projectLevelCalculations) ||
				(elementName == "StructureDelivery" && projectLevelCalculations))
				visibility = Visibility.Visible;

			return visibility;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
