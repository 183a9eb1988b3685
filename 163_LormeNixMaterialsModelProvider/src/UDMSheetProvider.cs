/*
 * Wraps a user-defined sheet material and writes changes through SqlUDMSheet.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;

  internal class UDMSheetProvider : UserDefinedMaterialProvider, IUDMSheetProvider
  {
    public UDMSheet UDMSheet
    {
      get { return (UDMSheet)((IMaterialProvider)this).Material; }
    }

    public UDMSheetProvider(Connection connection, UDMSheet material)
      : base(connection, material)
    {
    }

    public IUDMSheetProvider Update(ITransactionProvider itransaction, UDMSheet material)
    {
      // When Same reports no change, nothing is written and this is returned; otherwise
      // itransaction must be a TransactionProvider, and a new provider replaces this one.
      if (UserMaterial.Same(material))
      {
        return this;
      }

      var provider = (TransactionProvider)itransaction;
      SqlUDMSheet.Update(provider, Id, material);
      return new UDMSheetProvider(provider.Connection, material);
    }
  }
}
