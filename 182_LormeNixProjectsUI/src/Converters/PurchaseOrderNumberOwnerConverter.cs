using System;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Turns a PurchaseOrderNumber into display text chosen by the converter parameter. "Level"
	/// gives the localized name of its type, and "Reference" gives the reference of the order or
	/// structure that owns it. Any other parameter, a null parameter or a value that is not a
	/// PurchaseOrderNumber gives an empty string.
	/// </summary>
	public class PurchaseOrderNumberOwnerConverter : IValueConverter
	{

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            string parameterValue = (parameter != null ? parameter.ToString() : null);
            string result = string.Empty;

            if (parameterValue != null)
            {
                PurchaseOrderNumber purchaseOrder = (value as PurchaseOrderNumber);

                if (purchaseOrder != null)
                {
                    if (parameterValue == "Level")
                    {
                        // The resource key is built from the enum name, so a Header type looks up
                        // "PurchaseOrderNumberType_Header". If that resource is missing,
                        // ResourceManager returns null instead of text.
                        result = Resource.ResourceManager.GetString("PurchaseOrderNumberType_" + purchaseOrder.PurchaseOrderNumberTypeValue.ToString());
                    }
                    else if (parameterValue == "Reference")
                    {
                        // Header numbers show no reference, so the result stays empty.
                        if (purchaseOrder.PurchaseOrderNumberTypeValue != PurchaseOrderNumberType.Header)
                        {
                            IEntityCache<LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction> orderTransactionEntityCache =
                                EntityCacheFactory.Instance.GetCache<LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>();

                            // OwnerId is looked up as an order transaction first. It is tried as a
                            // structure only when no order is cached under that id.
                            LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction = orderTransactionEntityCache.GetValue(purchaseOrder.OwnerId);

                            if (orderTransaction != null)
                            {
                                result = orderTransaction.Reference;
                            }
                            else
                            {
                                IEntityCache<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure> structureEntityCache =
                                    EntityCacheFactory.Instance.GetCache<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure>();

                                LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure = structureEntityCache.GetValue(purchaseOrder.OwnerId);

                                // If neither cache holds the owner, the reference stays empty.
                                if (structure != null)
                                {
                                    result = structure.Reference;
                                }
                            }
                        }
                    }
                }
            }

			return result;
		}

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}

	}

}
