/*
 * Exposes the primary, secondary and default data contexts held by DataContextBuilder, and tells
 * whether the secondary connection differs from the primary.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Services
{
    public sealed class DataContextService : IDataContextService
    {
        #region IDataContextService
        public IDataContext PrimaryContext => DataContextBuilder.PrimaryContext;
        
        public IDataContext SecondaryContext => DataContextBuilder.SecondaryContext;
        
        public IDataContext DefaultContext => DataContextBuilder.DefaultContext;

        /// <summary>
        /// A blank or whitespace secondary connection string returns false without any comparison.
        /// Otherwise the result is true only when the two strings are not judged equivalent.
        /// </summary>
        public bool IsSecondaryContextUnique()
        {
            return !string.IsNullOrWhiteSpace(SecondaryContext.ConnectionString) && 
                   !SqlHelper.AreEquivalentConnectionStrings(PrimaryContext.ConnectionString, SecondaryContext.ConnectionString);
        }
        #endregion
    }
}
