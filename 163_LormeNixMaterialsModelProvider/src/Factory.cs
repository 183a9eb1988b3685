/*
 * Public entry point that builds the internal DataProvider and hands it out only as IDataProvider,
 * keeping the concrete provider types internal.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelProvider
{
    public static class Factory
    {
        public static IDataProvider GetProvider(string connectString,
            int commandTimeout,
            IDataContext dataContext)
        {
            return new DataProvider(connectString, commandTimeout, dataContext);
        }
    }
}
