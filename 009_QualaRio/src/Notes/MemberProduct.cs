/*
 * Adds product-related notes and cautions for one member through four checks that Execute runs in
 * a fixed order. The checks cover a ply count above the product's maximum, multi-ply I-joists,
 * wide multi-ply horizontal members, and products not available in the report's locale. Each check
 * reads the shared NotesCautions fields and adds at most one message.
 */
namespace QualaRio.Notes
{
  internal class MemberProduct
  {
    private NotesCautions helper;

    internal MemberProduct(NotesCautions h)
    {
      helper = h;
    }

    internal void Execute()
    {
      MultiPlyBeam();
      MultiPlyJoist();
      WideBeam();
      Discontinued();
    }

    private void MultiPlyBeam()
    {
      if (helper.member.product.plies == 1)
        return;
      if (helper.member.product.plies > helper.productMaxPlies)
      {
        var noteText = global::Resources.Language.ENSUREALLPLIESAREADEQUATELYCONNECTEDTOGETHER;
        helper.AddNote(noteText);
      }
    }

    private void MultiPlyJoist()
    {
      if (helper.member.horizontalMemberPayload == null)
        return;
      if (helper.member.product.plies > 1 && helper.productClass == Product.ProductDataUtils.ProductClassID.kIJoist)
      {
        // The 0.001 tolerance keeps a width that equals 3.5 inches after floating-point conversion
        // on the wider-joist branch. Narrower joists get the caution about side loads and unevenly
        // distributed top loads instead.
        if (helper.productWidth + 0.001 >= 3.5 * MathG.GetInch())
        {
          var noteText = string.Format(Resources.Web.AllMultipleMemberJoistSelectedApplicationsRequireFillerBlocksFasteners, helper.productName);
          helper.AddCaution(noteText);
        }
        else
        {
          var noteText = string.Format(Resources.Web.AllMultipleMemberJoistSelectedApplicationsWithSideLoadUnevenlyDistributedTopLoadRequireFillerBlocksFasteners, helper.productName);
          helper.AddCaution(noteText);
        }
      }
    }

    private void WideBeam()
    {
      if (helper.member.horizontalMemberPayload == null)
        return;
      if (helper.member.product.plies < 2)
        return;
      // Total width is product width times plies: for example, two 3.5-inch plies give 7 inches
      // and trigger the note.
      if (helper.productWidth * helper.member.product.plies + 0.001 >= 7 * MathG.GetInch())
      {
        var noteText = string.Format(Resources.Web.ToMinimizeRotationWideBeamsShouldBeTopLoadedOrLoadedFromEachSideAndProperlyBraced);
        helper.AddNote(noteText);
      }
    }

    private void Discontinued()
    {
      if (!helper.productAvailability)
      {
        var noteText = string.Format(Resources.Web.IsDiscontinuedProductDiscontinuedProductsAreNotAvailableForPurchase, helper.productName);
        helper.AddNote(noteText);
      }
    }
  }
}
