/*
 * Wraps a user-defined strip bracing material and writes changes through SqlUDMStripBracing.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;

  internal class UDMStripBracingProvider : UserDefinedMaterialProvider, IUDMStripBracingProvider
  {
    public UDMStripBracing UDMStripBracing
    {
      get { return (UDMStripBracing)((IMaterialProvider)this).Material; }
    }

    public UDMStripBracingProvider(Connection connection, UDMStripBracing material)
      : base(connection, material)
    {
    }

    /// <summary>
    /// A material that Same reports unchanged returns this without touching the database; any other
    /// is written under this provider's Id and comes back in a new provider bound to the
    /// transaction's connection.
    /// </summary>
    public IUDMStripBracingProvider Update(ITransactionProvider itransaction, UDMStripBracing material)
    {
      if (UserMaterial.Same(material))
      {
        return this;
      }

      var provider = (TransactionProvider)itransaction;
      SqlUDMStripBracing.Update(provider, Id, material);
      return new UDMStripBracingProvider(provider.Connection, material);
    }
  }
}
