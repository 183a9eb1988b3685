/*
 * A configuration block item for a tax rate type, with TaxRateOptions flags and a read-only
 * current dated rate.
 */
namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
   public interface ITaxRateType : IConfigurationBlockItem
   {
      bool IsActive { get; set; }
      string Name { get; set; }
      string TaxingAuthority { get; set; }

      TaxRateOptions TaxRateOptions { get; set; }

      ITaxRateTypeEffectiveDate CurrentEffectiveDate { get; }
   }
}
