/*
 * Wraps one stored user-defined I-shape material for updates and for its design data. Writes use
 * the caller's TransactionProvider, and design data is read through this provider's Connection by
 * UserMaterial.Id.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal class UDMIShapeProvider : UserDefinedMaterialProvider, IUDMIShapeProvider
  {
    public UDMIShape UDMIShape => (UDMIShape)Material;

    public UDMIShapeProvider( Connection connection, UDMIShape material ): base( connection, material )
    {
    }

    public IUDMIShapeProvider Update( ITransactionProvider itransaction, UDMIShape material )
    {
      // Same material means no database write and this provider comes back; a changed one updates
      // the row with this Id and comes back in a new provider.
      if(UserMaterial.Same( (UserMaterial)material ))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlUDMIShapeEWP.Update(transaction, Id, material );
      return new UDMIShapeProvider( transaction.Connection,material );
    }

    public List<IDesignDataProvider> GetDesignDataList() => SqlDesignData.SelectByMaterial( Connection, UserMaterial.Id );

    public IDesignDataProvider InsertDesignData( ITransactionProvider itransaction, DesignData item )
    {
      SqlDesignData.Insert((TransactionProvider)itransaction, item );
      return new DesignDataProvider( item );
    }
  }
}
