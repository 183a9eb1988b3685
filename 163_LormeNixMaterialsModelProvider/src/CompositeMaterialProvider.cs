/*
 * Adds composite-specific data access to a user-defined material: its configurations, members and
 * property values. Reads go through the provider's own connection outside any transaction. Every
 * insert, and Update, runs inside the caller's transaction and returns a new provider bound to
 * that transaction's connection. Update leaves this instance unchanged and returns it when Same
 * reports no difference.
 */
using LormeNix.Materials.Model;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
  sealed class CompositeMaterialProvider : UserDefinedMaterialProvider, ICompositeMaterialProvider
  {
    /// <summary>
    /// The cast holds because the constructor accepts only a CompositeMaterial and passes it to the
    /// base as the stored material.
    /// </summary>
    public CompositeMaterial CompositeMaterial { get { return (CompositeMaterial)((IMaterialProvider)this).Material; } }

    public CompositeMaterialProvider(Connection connection, CompositeMaterial material)
      : base(connection, material)
    {
    }

    #region CompositeMaterialProvider Members

    /// <summary>
    /// Writes under this provider's existing id, so the id carried by compositeMaterial is not what
    /// selects the row to update.
    /// </summary>
    public ICompositeMaterialProvider Update(ITransactionProvider itransaction, CompositeMaterial compositeMaterial)
    {
      if (this.CompositeMaterial.Same(compositeMaterial))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeMaterial.Update(transaction, this.Id, compositeMaterial);

      return new CompositeMaterialProvider(transaction.Connection, compositeMaterial);
    }

    public List<ICompositePropertyValueProvider> GetCompositePropertyValues()
    {
      return SqlCompositePropertyValue.Select(this.Connection, this.CompositeMaterial.Id);
    }

    public ICompositePropertyValueProvider InsertCompositePropertyValue(ITransactionProvider itransaction, CompositePropertyValue compositePropertyValue)
    {
      // The cast throws InvalidCastException if the caller passes any other ITransactionProvider
      // implementation, and the same holds for each insert here.
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositePropertyValue.Insert(transaction, this.Id, compositePropertyValue);

      return new CompositePropertyValueProvider(transaction.Connection, compositePropertyValue);
    }

    public List<ICompositeConfigurationProvider> GetCompositeConfigurations()
    {
      // Each call queries again, and nothing is cached on the provider.
      return SqlCompositeConfiguration.Select(this.Connection, this.CompositeMaterial.Id);
    }

    public ICompositeConfigurationProvider InsertCompositeConfiguration(ITransactionProvider itransaction, CompositeConfiguration compositeConfiguration)
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeConfiguration.Insert(transaction, this.Id, compositeConfiguration);

      return new CompositeConfigurationProvider(transaction.Connection, compositeConfiguration);
    }

    public List<ICompositeMemberProvider> GetCompositeMembers()
    {
      return SqlCompositeMember.Select(this.Connection, this.CompositeMaterial.Id);
    }

    public ICompositeMemberProvider InsertCompositeMember(ITransactionProvider itransaction, CompositeMember compositeMember)
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeMember.Insert(transaction, this.Id, compositeMember);

      return new CompositeMemberProvider(transaction.Connection, compositeMember);
    }
    #endregion
  }
}
