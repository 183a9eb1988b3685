/*
 * Supplies labor calculation attributes, their condition attributes, and a regional component XML
 * schema for a product category, each as a Stream.
 */
using System.IO;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.BusinessEntities
{
    public interface ILaborCalculationAttributesProvider
    {
        Stream GetLaborCalculationAttributes();
        Stream GetLaborCalculationConditionAttributes();
        Stream GetRegionalComponentAttributeXmlSchema(ProductCategoryEnum productCategory);
    }
}
