/*
 * Rejects a contact choice for a vendor when another vendor, one the edited vendor reports as
 * similar, already has the same associated-company contact. The vendor list comes from whichever
 * of two overview view models is the binding context's data source. With neither view model, or
 * with a null value, the rule passes.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Windows.Controls;
  using LormeNix.Foundation.UI.Validation.Rules;
  using LormeNix.Projects.UI.Dialogs.JobCreator;
  using LormeNix.Projects.UI.Orders;
  using LormeNix.Projects.UI.Structures;

  public class AssociatedCompanyContactUniqueRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      IEnumerable<VendorViewModel> vendors = null;
      var overviewViewModel = this.Context.DataSource as OrderTransactionOverviewViewModel;
      if (overviewViewModel != null)
      {
        vendors = overviewViewModel.VendorCollection;
      }
      else
      {
        var structureOverviewViewModel = this.Context.DataSource as StructuresOverviewViewModel;
        if (structureOverviewViewModel != null)
        {
          vendors = structureOverviewViewModel.VendorCollection;
        }
      }

      if (vendors != null && value != null)
      {
        // DataItem must be a VendorViewModel and value must be a boxed Guid; any other type makes
        // these casts throw.
        var vendor = (VendorViewModel)this.DataItem;
        var contactId = (Guid)value;
        var isContactIdUnique = vendors.Any(
                    otherVendor =>
                        {
                          if (vendor.IsSimilarTo(otherVendor))
                          {
                            // An empty Guid counts as "no contact", so it clashes with a similar
                            // vendor whose ContactId has no value.
                            if ((contactId == Guid.Empty) && !otherVendor.AssociatedCompany.ContactId.HasValue)
                            {
                              return true;
                            }

                            if ((contactId != Guid.Empty) && otherVendor.AssociatedCompany.ContactId.HasValue && contactId == otherVendor.AssociatedCompany.ContactId.Value)
                            {
                              return true;
                            }
                          }

                          return false;
                        });
        // True here means a similar vendor already holds this contact, so the rule fails with
        // Message.
        if (isContactIdUnique)
        {
          return new ValidationResult(false, this.Message);
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
