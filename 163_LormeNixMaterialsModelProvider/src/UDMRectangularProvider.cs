/*
 * Wraps a user-defined rectangular material, writes changes through SqlUDMRectangular, and reads
 * or adds its design data through SqlDesignData.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;
  using System.Collections.Generic;

  internal class UDMRectangularProvider : UserDefinedMaterialProvider, IUDMRectangularProvider, IUserDesignMaterialProvider
  {
    /// <summary>
    /// Exposes the base provider's material as its concrete type.
    /// </summary>
    public UDMRectangular UDMRectangular
    {
      get { return (UDMRectangular)((IMaterialProvider)this).Material; }
    }

    public UDMRectangularProvider(Connection connection, UDMRectangular material)
      : base(connection, material)
    {
    }

    /// <summary>
    /// An unchanged material returns this with no write; otherwise the row under this provider's Id
    /// is updated and a new provider is returned, while this one keeps the old material.
    /// </summary>
    public IUDMRectangularProvider Update(ITransactionProvider itransaction, UDMRectangular material)
    {
      if (UserMaterial.Same(material))
      {
        return this;
      }

      var provider = (TransactionProvider)itransaction;
      SqlUDMRectangular.Update(provider, Id, material);
      return new UDMRectangularProvider(provider.Connection, material);
    }

    public List<IDesignDataProvider> GetDesignDataList()
    {
      return SqlDesignData.SelectByMaterial(Connection, ((Material)UserMaterial).Id);
    }

    /// <summary>
    /// The item is written and then wrapped as given.
    /// </summary>
    public IDesignDataProvider InsertDesignData(ITransactionProvider itransaction, DesignData item)
    {
      SqlDesignData.Insert((TransactionProvider)itransaction, item);
      return new DesignDataProvider(item);
    }
  }
}
