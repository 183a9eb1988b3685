/*
 * Adds property definitions and per-material property values to a user material category provider.
 * The two getters query through the provider's own Connection with no transaction. Insert writes
 * inside the given transaction and returns a provider bound to that transaction's connection.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  internal abstract class UserMaterialCategoryProvider : MaterialCategoryProvider, IUserMaterialCategoryProvider
  {
    public UserMaterialCategoryProvider(Connection connection,MaterialCategory materialCategory) : base (connection, materialCategory)
    {
    }

    #region IUserMaterialCategoryProvider Members

    public List<IPropertyDefinitionProvider> GetPropertyDefinitions()
    {
      return SqlPropertyDefinition.Select(Connection, Id);
    }

    public IPropertyDefinitionProvider Insert(ITransactionProvider itransaction, LormeNix.Materials.Model.PropertyDefinition propertyDefinition)
    {
      // Any ITransactionProvider that is not a TransactionProvider throws InvalidCastException
      // here, before anything is written.
      var transaction = (TransactionProvider)itransaction;
      SqlPropertyDefinition.Insert(transaction, Id, propertyDefinition);
      return new PropertyDefinitionProvider(transaction.Connection, propertyDefinition);
    }

    public Dictionary<Guid, List<IPropertyDataProvider>> GetMaterialPropertyValues()
    {
      return SqlPropertyData.SelectAllByMaterialCategory(Connection, MaterialCategory.Id);
    }
    #endregion
  }
}
