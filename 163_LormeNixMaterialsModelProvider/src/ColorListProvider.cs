/*
 * Holds one ColorList, a map from material id to display color, and writes a changed list back for
 * a block. Update skips the database and returns this when the new list is Same as the held one.
 * Otherwise it replaces the block's stored colors and returns a new provider, leaving this
 * instance unchanged.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class ColorListProvider : IColorListProvider
    {
        private Connection _connection;
        private ColorList _colorList;

        #region IProvider Implementation

        public Guid Id
        {
            get { return _colorList.Id; }
        }

        #endregion

        #region IColorListProvider Implementation

        public Connection Connection
        {
            get { return _connection; }
        }

        public ColorList ColorList
        {
            get { return _colorList; }
        }

        public ColorListProvider(Connection connection, ColorList colorList)
        {
            _connection = connection;
            _colorList = colorList;
        }

        public IColorListProvider Update(ITransactionProvider itransaction, ColorList colorList, Guid idBlock)
        {
            if (_colorList.Same(colorList))
            {
                return this;
            }

            // The cast requires a TransactionProvider; the new provider takes the transaction's
            // connection.
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlColorList.Update(transaction, colorList, idBlock);
            return new ColorListProvider(transaction.Connection, colorList);
        }

        #endregion

    }
}
