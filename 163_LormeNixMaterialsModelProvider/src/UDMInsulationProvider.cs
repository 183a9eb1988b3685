/*
 * Updates one stored user-defined insulation material through a caller's transaction.
 */
namespace LormeNix.Materials.ModelProvider
{
  using Model;

  internal class UDMInsulationProvider : UserDefinedMaterialProvider, IUDMInsulationProvider
  {
    public UDMInsulation UDMInsulation => (UDMInsulation)Material;

    public UDMInsulationProvider( Connection connection, UDMInsulation material ): base( connection, material )
    {
    }

    public IUDMInsulationProvider Update( ITransactionProvider itransaction, UDMInsulation material )
    {
      // When the new material is the Same as the stored one, this provider is returned and nothing
      // is written; otherwise the row keyed by Id is updated.
      if(UserMaterial.Same( (UserMaterial)material ))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlUDMInsulation.Update( transaction, Id, material );
      return new UDMInsulationProvider( transaction.Connection, material );
    }
  }
}
