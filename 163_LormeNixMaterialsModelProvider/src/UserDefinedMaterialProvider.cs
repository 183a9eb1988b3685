/*
 * Adds property data access to a user-defined material provider. GetPropertyDataList returns the
 * list given to SetPropertyDataList when one was set. Otherwise it queries SqlPropertyData on
 * every call without keeping the result. Insert writes a row inside the given transaction.
 */
using LormeNix.Materials.Model;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
  internal abstract class UserDefinedMaterialProvider : UserMaterialProvider, IUserDefinedMaterialProvider
  {
    List<IPropertyDataProvider> _propertyDataList;

    public UserDefinedMaterial UserDefinedMaterial { get { return (UserDefinedMaterial)Material; } }

    internal UserDefinedMaterialProvider(Connection connection, UserDefinedMaterial material)
      : base(connection, material)
    {
    }

    public List<IPropertyDataProvider> GetPropertyDataList()
    {
      return _propertyDataList == null ? SqlPropertyData.SelectAll(Connection, Id) : _propertyDataList;
    }

    public void SetPropertyDataList(List<IPropertyDataProvider> list)
    {
      // Passing null makes GetPropertyDataList query the database again on each call.
      _propertyDataList = list;
    }

    public IPropertyDataProvider Insert(ITransactionProvider itransaction, PropertyData item)
    {
      var transaction = (TransactionProvider)itransaction;
      SqlPropertyData.Insert(transaction, Id, item);
      return new PropertyDataProvider(transaction.Connection, item);
    }
  }
}
