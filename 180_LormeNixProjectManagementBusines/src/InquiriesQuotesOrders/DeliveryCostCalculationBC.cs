/*
 * Supplies delivery cost calculation entities while master containers are loaded. For an invoice
 * group container, one entity is built from the reader by a dedicated DAC method and wrapped with
 * its type and parent types. Every other container type is left to the base loader.
 * OrderTransaction and Structure are reported as parent types for every container.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class DeliveryCostCalculationBC : ChildEntityBC<BusinessEntities.InquiriesQuotesOrders.DeliveryCostCalculation>
  {
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction),
                          typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure) };
    }

    public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
    {
      // Only an exact InvoiceGroup type takes this branch; any other container type, derived types
      // included, goes to base.GetEntities.
      if (masterContainerType == typeof(BusinessEntities.Groups.InvoiceGroup))
      {
        var otDeliveryCostCalculationEntities = new List<EntitiesInMasterContainer>();
        // The cast requires DAC to be a DeliveryCostCalculationDAC; a DAC of any other type throws
        // InvalidCastException here.
        BusinessEntities.InquiriesQuotesOrders.DeliveryCostCalculation deliveryCostCalculation = ((DeliveryCostCalculationDAC)DAC).CreateEntityForInvoiceGroupContainer(dataReader);
        // The result always holds one group with a one-element array, so each call on this branch
        // yields exactly one delivery cost calculation.
        otDeliveryCostCalculationEntities.Add(new EntitiesInMasterContainer(typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.DeliveryCostCalculation),
                      	                                                        GetParentTypesForChildrenOfMasterContainer(masterContainerType),
                                                                                new BusinessEntities.InquiriesQuotesOrders.DeliveryCostCalculation[] { deliveryCostCalculation }));

        return otDeliveryCostCalculationEntities;
      }
      else
      {
        return base.GetEntities(dataReader, masterContainerType);
      }
    }
  }
}
