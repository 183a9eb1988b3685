/*
 * Wraps one DesignData record that is never mutated and writes changes to it through SqlDesignData
 * inside the caller's transaction; an update that changes anything returns a fresh provider
 * instead of altering this one.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class DesignDataProvider : IDesignDataProvider
    {
        #region Properties

        public Guid Id { get { return _designData.Id; } }

        public DesignData DesignData { get { return _designData; } }

        #endregion

        #region IDesignDataProvider

        /// <summary>
        /// When the data is the same, returns this instance and writes nothing. Otherwise it writes
        /// under the current Id and returns a new wrapper, so callers must keep the provider that
        /// comes back.
        /// </summary>
        public IDesignDataProvider Update(ITransactionProvider itransaction, DesignData designData)
        {
            if (_designData.Same(designData))
               return this;

            SqlDesignData.Update((TransactionProvider) itransaction, Id, designData);
            return new DesignDataProvider(designData);
        }

        public void Delete(ITransactionProvider itransaction, IDesignDataProvider self)
        {
            SqlDesignData.Delete((TransactionProvider) itransaction, Id);
        }

        #endregion

        #region Construction

        public DesignDataProvider(DesignData designData)
        {
            _designData = designData;
        }

        #endregion

        #region Member Data

        private readonly DesignData _designData;

        #endregion
    }
}
