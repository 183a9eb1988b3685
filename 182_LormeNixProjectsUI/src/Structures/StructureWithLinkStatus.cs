/*
 * Wraps a Structure with its link status, invoicing data and a flag for hiding delivery cost.
 * Prices are recomputed from the structure on every read, while the volume, area and lineal length
 * properties are looked up once in the constructor.
 */
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using ProductPropertyType = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ProductPropertyType;

namespace LormeNix.Projects.UI.Structures
{
  public class StructureWithLinkStatus : Notifiable
  {
    #region Public Properties

    private Structure _structure;
    private readonly StructureLinkStatus _structureLinkStatus;
    public StructureLinkStatus StructureLinkStatus { get => _structureLinkStatus; }
    public Structure Structure { get => _structure; }

    public decimal ContractPrice { get { return _structure.Pricing.GetContractPrice(_structure); } }

    /// <summary>
    /// Always includes delivery cost, even when _hideDeliveryCost is set; a missing delivery cost
    /// counts as zero.
    /// </summary>
    public decimal PreTaxSubtotal { get { return _structure.Pricing.GetContractPrice(_structure) + (_structure.Pricing?.DeliveryCost ?? 0.0m); } }

    /// <summary>
    /// Adds tax from invoicing, or zero when there is no invoicing, and drops delivery when it is
    /// hidden. With contract 1000, delivery 50 and tax 80 the total is 1130, or 1080 when hidden,
    /// while PreTaxSubtotal stays 1050.
    /// </summary>
    public decimal TotalPrice { get { return _structure.Pricing.GetContractPrice(_structure) + (_hideDeliveryCost ? 0.0m : _structure.Pricing?.DeliveryCost ?? 0.0m) + (_structureInvoicing?.TaxAmount ?? 0.0m); } }

    private readonly LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Invoicing _structureInvoicing;
    private readonly bool _hideDeliveryCost;

    private readonly ProductProperty _structureVolumeProperty;
    private readonly ProductProperty _structureAreaProperty;
    private readonly ProductProperty _structureLinealLengthProperty;

    public ProductProperty StructureVolume { get => _structureVolumeProperty; }

    public ProductProperty StructureArea { get => _structureAreaProperty; }

    public ProductProperty StructureLinealLength { get => _structureLinealLengthProperty; }

    #endregion

    #region Constructors

    public StructureWithLinkStatus(Structure structure, StructureLinkStatus structureLinkStatus, LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Invoicing invoicing, bool hideDeliveryCost)
    {
      _structure = structure;
      _structureLinkStatus = structureLinkStatus;
      _structureInvoicing = invoicing;
      _hideDeliveryCost = hideDeliveryCost;

      // First throws when a property is missing, so the structure must carry Volume, Area and
      // LinealLength properties; these references are fixed at construction and do not follow
      // later changes to the list.
      _structureVolumeProperty = structure.ProductProperties.First(pp => pp.Name == ProductPropertyType.Volume);
      _structureAreaProperty = structure.ProductProperties.First(pp => pp.Name == ProductPropertyType.Area);
      _structureLinealLengthProperty = structure.ProductProperties.First(pp => pp.Name == ProductPropertyType.LinealLength);
    }

    #endregion
  }
}
