/*
 * Wraps a user-defined T-shape material, writes it through SqlUDMTShape, and reads or inserts its
 * design data through SqlDesignData.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;
  using System.Collections.Generic;

  internal class UDMTShapeProvider : UserDefinedMaterialProvider, IUDMTShapeProvider, IUserDesignMaterialProvider
  {
    public UDMTShape UDMTShape
    {
      get { return (UDMTShape)((IMaterialProvider)this).Material; }
    }

    public UDMTShapeProvider(Connection connection, UDMTShape material)
      : base(connection, material)
    {
    }

    /// <summary>
    /// When Same reports no change, the write is skipped and this is returned; otherwise the row
    /// with this Id is updated and a new provider holds the material.
    /// </summary>
    public IUDMTShapeProvider Update(ITransactionProvider itransaction, UDMTShape material)
    {
      if (UserMaterial.Same(material))
      {
        return this;
      }

      var provider = (TransactionProvider)itransaction;
      SqlUDMTShape.Update(provider, Id, material);
      return new UDMTShapeProvider(provider.Connection, material);
    }

    /// <summary>
    /// Reads design data by the material's Id on the provider's own Connection rather than through
    /// a transaction.
    /// </summary>
    public List<IDesignDataProvider> GetDesignDataList()
    {
      return SqlDesignData.SelectByMaterial(Connection, ((Material)UserMaterial).Id);
    }

    public IDesignDataProvider InsertDesignData(ITransactionProvider itransaction, DesignData item)
    {
      SqlDesignData.Insert((TransactionProvider)itransaction, item);
      return new DesignDataProvider(item);
    }
  }
}
