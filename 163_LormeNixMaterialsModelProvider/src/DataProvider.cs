/*
 * Serves as the materials data facade over a single Connection built from the connection string
 * and command timeout. Read methods hand that Connection to a static Sql* helper and return what
 * it builds. Where the signature has a transaction, the caller's transaction is cast to
 * TransactionProvider and passed along too. Insert methods write through the transaction, then
 * wrap the same model object in a provider bound to the transaction's Connection instead of
 * reading it back. To group writes, a caller takes a transaction from BeginTransaction, calls
 * Commit, then disposes it; disposing without Commit rolls everything back.
 */
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Every ITransactionProvider parameter is cast to TransactionProvider, so any other
    /// implementation fails with InvalidCastException, while a null passes the cast unchanged.
    /// </summary>
    internal sealed class DataProvider : IDataProvider, IPartCodeParentProvider
    {
        #region Fields

        /// <summary>
        /// Shared by every provider this class creates, so all of them use the same connection
        /// string and command timeout.
        /// </summary>
        private readonly Connection _connection;
        /// <summary>
        /// The getter never returns null, because the setter swaps a null assignment for a new
        /// empty list.
        /// </summary>
        private List<string> _errors = new List<string>();

        /// <summary>
        /// Created on the first read of KeyProvider and reused afterwards; the import provider
        /// below follows the same pattern.
        /// </summary>
        private KeyProvider _keyProvider;
        private ImportProvider _importProvider;
        private readonly IDataContext _dataContext;


        #endregion

        #region Properties.

        public Connection Connection
        {
            get { return _connection; }
        }

        public IDataContext DataContext
        {
            get { return _dataContext; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// commandTimeout is stored in the Connection and applied to every stored-procedure command
        /// its handles create. A null dataContext throws ArgumentNullException, so no instance is
        /// ever returned without one.
        /// </summary>
        public DataProvider(string connectString, int commandTimeout, IDataContext dataContext)
        {
            _connection = new Connection(connectString, commandTimeout);
            _dataContext = dataContext ?? throw new ArgumentNullException("dataContext");
        }

        #endregion

        #region IDataProvider Members

        public List<string> Errors
        {
            get
            {
                return _errors;
            }
            set
            {
                _errors = value ?? new List<string>();
            }
        }

        public Guid FacilityId
        {
            get { return Guid.Empty; }
        }

        public IKeyProvider KeyProvider
        {
            get
            {
                if (_keyProvider == null)
                    _keyProvider = new KeyProvider(this);

                return _keyProvider;
            }
        }

        public IImportProvider ImportProvider
        {
            get
            {
                if (_importProvider == null)
                    _importProvider = new ImportProvider(this);
                return _importProvider;
            }
        }

        /// <summary>
        /// Opens a new SqlConnection and begins a SqlTransaction at once; that connection stays
        /// open until the returned object is disposed.
        /// </summary>
        public ITransactionProvider BeginTransaction()
        {
            return _connection.BeginTransaction();
        }

        public List<IBusinessProvider> GetBusinesses(ITransactionProvider transaction)
        {
            return SqlBusiness.SelectAll((TransactionProvider)transaction, _connection);
        }

        public List<IFacilityCostingProvider> GetFacilityCostings()
        {
            return SqlFacilityCosting.SelectAll(_connection);
        }

        /// <summary>
        /// The returned provider wraps the facilityCosting argument as passed; nothing is read back
        /// from the database.
        /// </summary>
        public IFacilityCostingProvider InsertFacilityCosting(ITransactionProvider itransaction, FacilityCosting facilityCosting)
        {
            SqlFacilityCosting.Insert((TransactionProvider)itransaction, facilityCosting);
            return new FacilityCostingProvider(facilityCosting);
        }

        public List<IManufacturerProvider> GetManufacturers()
        {
            return SqlManufacturer.SelectAll(_connection);
        }

        public IManufacturerProvider GetManufacturer(Guid manufacturerId)
        {
            return SqlManufacturer.Select(_connection, manufacturerId);
        }

        public IManufacturerProvider InsertManufacturer(ITransactionProvider itransaction, Manufacturer manufacturer)
        {
            SqlManufacturer.Insert((TransactionProvider)itransaction, manufacturer);
            return new ManufacturerProvider(manufacturer);
        }

        public List<IMaterialAliasProvider> GetMaterialAliases(ITransactionProvider transaction)
        {
            return SqlMaterialAlias.SelectAll((TransactionProvider)transaction, _connection);
        }

        /// <summary>
        /// Touches no database: the transaction is not used and the given alias is simply wrapped.
        /// </summary>
        public IMaterialAliasProvider GetMaterialAlias(ITransactionProvider transaction, MaterialAlias alias)
        {
            return new MaterialAliasProvider(alias);
        }

        public void UpdateMaterialAliases(ITransactionProvider transaction, IEnumerable<MaterialAlias> aliasesToUpdate)
        {
            SqlMaterialAlias.UpdateAll((TransactionProvider)transaction, aliasesToUpdate);
        }

        public void DeleteAllMaterialAliases(ITransactionProvider transaction)
        {
            SqlMaterialAlias.DeleteAll((TransactionProvider)transaction);
        }

        public List<ISymbolProvider> GetSymbols(ITransactionProvider transaction)
        {
            return SqlSymbol.SelectAll(((TransactionProvider)transaction), _connection);
        }

        public ISymbolProvider InsertSymbol(ITransactionProvider itransaction, Symbol symbol)
        {
            // When the transaction came from this provider's BeginTransaction,
            // transaction.Connection is the same object as _connection, so the new SymbolProvider
            // shares its settings.
            var transaction = (TransactionProvider)itransaction;
            SqlSymbol.Insert(transaction, symbol);
            return new SymbolProvider(transaction.Connection, symbol);
        }

        public List<IPartCodeMaterialProvider> GetPartCodeMaterials(Guid matCatId)
        {
            return SqlPartCodeMaterial.SelectSystem(_connection, matCatId);
        }

        public IPartCodeMaterialProvider GetPartCodeMaterial(ITransactionProvider transaction, Guid materialId)
        {
            return SqlPartCodeMaterial.SelectSystemMaterial((TransactionProvider)transaction,
                                                            _connection, materialId);
        }

        public IPartCodeMaterialProvider InsertPartCodeMaterial(ITransactionProvider itransaction,
                                                                PartCodeMaterial partCodeMaterial)
        {
            var transaction = (TransactionProvider)itransaction;

            // The row is only written when the part code carries an inventory unit; with
            // InventoryUnitId equal to Guid.Empty no SQL runs, yet a provider for the material is
            // still returned below.
            if (partCodeMaterial.PartCodeValue.InventoryUnitId != Guid.Empty)
                SqlPartCodeMaterial.InsertSystem(transaction, partCodeMaterial);

            return new PartCodeMaterialProvider(transaction.Connection, partCodeMaterial.Id, partCodeMaterial, true);
        }

        public List<IApplicationCategoryProvider> GetApplicationCategories(ITransactionProvider transaction)
        {
            return SqlApplicationCategory.SelectAll((TransactionProvider)transaction, _connection);
        }

        public IApplicationCategoryProvider InsertApplicationCategory(ITransactionProvider itransaction,
                                                                      ApplicationCategory item)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlApplicationCategory.Insert(transaction, item);
            return new ApplicationCategoryProvider(transaction.Connection, item);
        }

        public List<IMaterialCategoryProvider> GetActiveMaterialCategories(ITransactionProvider transaction)
        {
            // Active and obsolete categories come from MaterialCategoryProvider builders rather
            // than a Sql* helper; both builders receive the transaction and the Connection.
            return MaterialCategoryProvider.BuildActiveMatCatProviders((TransactionProvider)transaction, _connection);
        }

        public List<IMaterialCategoryProvider> GetObsoleteMaterialCategories(ITransactionProvider transaction)
        {
            return MaterialCategoryProvider.BuildObsoleteMatCatProviders((TransactionProvider)transaction, _connection);
        }

        public IMaterialCategoryProvider InsertMaterialCategory(ITransactionProvider itransaction,
                                                                MaterialCategory matCat)
        {
            var transaction = (TransactionProvider)itransaction;

            // The insert runs first inside the transaction, and only then is the provider built on
            // the transaction's Connection.
            SqlMaterialCategory.Insert(transaction, matCat);
            return MaterialCategoryProvider.BuildMatCatProvider(transaction.Connection, matCat);
        }

        public List<IPropertyTypeProvider> GetPropertyTypes(ITransactionProvider transaction)
        {
            return SqlPropertyType.SelectAll((TransactionProvider)transaction, _connection);
        }

        public IPropertyTypeProvider InsertPropertyType(ITransactionProvider itransaction,
                                                        PropertyType propertyType)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlPropertyType.Insert(transaction, propertyType);
            return new PropertyTypeProvider(transaction.Connection, propertyType);
        }

        public List<ICompositePropertyTypeProvider> GetCompositePropertyTypes(ITransactionProvider transaction)
        {
            return SqlCompositePropertyType.SelectAll((TransactionProvider)transaction, _connection);
        }

        public ICompositePropertyTypeProvider InsertCompositePropertyType(
            ITransactionProvider itransaction, CompositePropertyType compositePropertyType)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlCompositePropertyType.Insert(transaction, compositePropertyType);
            return new CompositePropertyTypeProvider(transaction.Connection, compositePropertyType);
        }

        /// <summary>
        /// Runs outside any transaction; idBlocks and tolerance go straight to the helper, and
        /// because the result is a set, equal entries appear only once.
        /// </summary>
        public HashSet<StockLength> GetStockLengths(Guid materialId,
                                                    IEnumerable<Guid> idBlocks, float tolerance)
        {
            return SqlProduct.SelectStockLengths(_connection, materialId, idBlocks, tolerance);
        }

        public ExternalMaterialLookup GetExternalMaterialLookup()
        {
            return SqlExternalMaterialMapper.Select(_connection);
        }

        public ConnectorLookup GetConnectorLookup()
        {
            return SqlConnectorMapper.Select(_connection);
        }

        /// <summary>
        /// This lookup and the ones after it that take no transaction read through the shared
        /// Connection alone.
        /// </summary>
        public List<Tuple<Guid, string>> GetMaterialSchemeFacilityDefaults(Guid schemeId)
        {
            return SqlSpecial.GetMaterialSchemeFacilityDefaults(_connection, schemeId);
        }

        public IEnumerable<KeyValuePair<Guid, byte>> GetRequiredApplicationCategories(ITransactionProvider transaction)
        {
            return SqlSpecial.GetRequiredApplicationCategories((TransactionProvider)transaction, _connection);
        }

        public IEnumerable<Guid> GetConsiderFacilities(Guid considerGroupId)
        {
            return SqlSpecial.GetConsiderFacilities(_connection, considerGroupId);
        }

        public IEnumerable<SubstitutionRule> GetSubstitutionRules()
        {
            return SqlSpecial.GetSubstitutionRules(_connection);
        }

        /// <summary>
        /// The helper returns the yes/no answer and also fills error as an out value for the
        /// caller.
        /// </summary>
        public bool CanMaterialCostCategoryBeDeleted(ITransactionProvider transaction, Guid costCategoryId, out string error)
        {
            return SqlSpecial.CanMaterialCostCategoryBeDeleted((TransactionProvider)transaction, _connection, costCategoryId, out error);
        }

        /// <summary>
        /// Unlike KeyProvider, a new EngineeringProvider is built on each call; it shares this
        /// provider's Connection.
        /// </summary>
        public IEngineeringProvider GetEngineeringProvider()
        {
            return new EngineeringProvider(_connection);
        }

        #endregion
    }
}
