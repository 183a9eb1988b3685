/*
 * Carries one mutable long result value, settable after parameterless construction.
 */
namespace LormeNix.Integration.Nimbus.Models
{
  public class MultiModelResult
  {
    public MultiModelResult() { }

    public long AssociatedSalesItemsToModelFile { get; set;}
  }
}
