using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Static data-access wrapper for the symbol sprocs; reads run on a connection, writes always
    /// run inside a transaction.
    /// </summary>
    internal static class SqlSymbol
    {
        #region Sproc names (symbols)

        /// <summary>
        /// Sproc name used to select Symbols from the database (Get_Symbol)
        /// </summary>
        private static readonly string _sprocGetSymbol = "[LormeNix].[Get_Symbol]";

        /// <summary>
        /// Sproc name used to insert a Symbol into the database (Insert_Symbol)
        /// </summary>
        private static readonly string _sprocInsertSymbol = "[LormeNix].[Insert_Symbol]";

        /// <summary>
        /// Sproc name used to update an existing symbol (Update_Symbol)
        /// </summary>
        private static readonly string _sprocUpdateSymbol = "[LormeNix].[Update_Symbol]";

        /// <summary>
        /// Sproc name used to delete a Symbol (Del_Symbol)
        /// </summary>
        private static readonly string _sprocDelSymbol = "[LormeNix].[Del_Symbol]";

        #endregion Sproc names (symbols)

        /// <summary>
        /// Maps one Symbol row; the Shapes column holds the symbol's composite shape as XML text
        /// and is parsed here, so the column must not be null or malformed.
        /// </summary>
        private static Symbol CreateSymbol(TypedDataReader reader)
        {
            return new Symbol(
                reader.GetGuid("SymbolId"),
                reader.GetBoolean("IsUserDefined"),
                reader.GetInt32("SortOrder"),
                ShapesXMLConverter.ToCompositeSymbolShape(reader.GetString("Shapes")));
        }

        #region Public Interface

        /// <summary>
        /// Selects all Symbols
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static List<ISymbolProvider> SelectAll(TransactionProvider transaction, Connection connection)
        {
            var symbols = new List<ISymbolProvider>();

            // The handle joins the given transaction when one is passed, so uncommitted symbol
            // changes in that transaction are visible to this read.
            using (var handle = connection.CreateHandle(transaction))
            using (var command = handle.CreateCommand(_sprocGetSymbol))
            using (var reader = new TypedDataReader(command.ExecuteReader(), false))
            {
                while (reader.Read())
                {
                    // Each provider keeps the connection it was loaded from, so later lazy reads
                    // go through the same connection.
                    symbols.Add(new SymbolProvider(connection, CreateSymbol(reader)));
                }
            }
            // Returns an empty list, never null, when no symbol rows exist.
            return symbols;
        }

        /// <summary>
        /// Upserts a symbol by calling the given database sproc
        /// </summary>
        /// <param name="sproc">Name of the upsert sproc to call</param>
        /// <param name="transaction"></param>
        /// <param name="symbol"></param>
        private static void Upsert(string sproc, TransactionProvider transaction, Symbol symbol)
        {
            // Insert and Update share this body and differ only in the sproc name, so both sprocs
            // must accept the same four parameters.
            using (var handle = transaction.CreateHandle())
            using (var sqlCommand = handle.CreateCommand(sproc))
            {
                sqlCommand.Parameters.Add("@SymbolId", SqlDbType.UniqueIdentifier).Value = symbol.Id;
                sqlCommand.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = symbol.IsUserDefined;
                sqlCommand.Parameters.Add("@SortOrder", SqlDbType.Int).Value = symbol.SortOrder;
                // Shapes travel as XML text, the inverse of the parsing in CreateSymbol; the
                // NVarChar parameter has no length set, so the full XML string is sent.
                sqlCommand.Parameters.Add("@Shapes", SqlDbType.NVarChar).Value = ShapesXMLConverter.ToXml(symbol.Composite);
                sqlCommand.ExecuteNonQuery();
            }
        }

        public static void Insert(TransactionProvider transaction, Symbol symbol)
        {
            Upsert(_sprocInsertSymbol, transaction, symbol);
        }

        public static void Update(TransactionProvider transaction, Symbol symbol)
        {
            Upsert(_sprocUpdateSymbol, transaction, symbol);
        }

        /// <summary>
        /// Removes the row by id alone; no dependent rows are touched here.
        /// </summary>
        public static void Delete(TransactionProvider transaction, System.Guid symbolId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDelSymbol))
            {
                command.Parameters.Add("@SymbolId", SqlDbType.UniqueIdentifier).Value = symbolId;
                command.ExecuteNonQuery();
            }
        }

        #endregion Public Interface
    }
}
