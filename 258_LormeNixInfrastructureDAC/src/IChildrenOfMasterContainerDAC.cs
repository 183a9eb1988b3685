/*
 * Contracts that return SQL selecting a master container type's child entities; the generic form
 * also outputs a FillParameters callback that binds command parameters from a T container.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.DAC
{
    public delegate void FillParameters<T>(Database db, DbCommand command, T propertyContainer);

    public interface IChildrenOfMasterContainerDAC : IEntityCreator
    {
        string GetSelectChildrenEntitiesSqlString(Type masterContainerType);
    }

    public interface IChildrenOfMasterContainerDAC<T> : IEntityCreator
    {
        string GetSelectChildrenEntitiesSqlString(Type masterContainerType, out FillParameters<T> fillParameters);
    }
}
