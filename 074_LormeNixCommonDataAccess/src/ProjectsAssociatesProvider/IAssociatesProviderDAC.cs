/*
 * Declares what an associates provider data access class supplies: an SQL statement chosen by
 * owner type, and a way to bind an associates parameter object onto a command.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.Interfaces;
using System;

namespace LormeNix.Common.DataAccess.ProjectsAssociatesProvider
{
    /// <summary>
    /// IAssociatesProviderDAC
    /// </summary>
    public interface IAssociatesProviderDAC
    {
        string GetAssociateSqlStatement(Type OwnerType);

        void FillParameters(Database db, System.Data.Common.DbCommand command, ISupplyAssociatesParameter associatesParameter);
    }
}
