/*
 * Updates one stored user-defined fastener material through a caller's transaction.
 */
namespace LormeNix.Materials.ModelProvider
{
  using Model;

  internal class UDMFastenerProvider : UserDefinedMaterialProvider, IUDMFastenerProvider
  {
    public UDMFastener UDMFastener => (UDMFastener)Material;

    public UDMFastenerProvider( Connection connection, UDMFastener material ):
      base( connection, material )
    {
    }

    public IUDMFastenerProvider Update( ITransactionProvider itransaction, UDMFastener material )
    {
      // An unchanged material returns this same provider without a write; otherwise the row keyed
      // by Id is updated and a fresh provider is returned.
      if(UserMaterial.Same( (UserMaterial)material ))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlUDMFastener.Update( transaction, Id, material );
      return new UDMFastenerProvider( transaction.Connection, material );
    }
  }
}
