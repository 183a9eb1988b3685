using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The data source of the materials catalogue: a named connection to the catalogue database,
    /// from which <see cref="Initialize"/> builds the provider that a <see cref="DataHandle"/>
    /// works over.
    /// </summary>
    public sealed class V4Handle
    {
        private readonly string _name;
        private readonly string _connectionString;
        private readonly int _commandTimeout;
        private readonly IDataContext _dataContext;

        public string Name => _name;

        public V4Handle(string name, string connectionString, int commandTimeout, IDataContext dataContext)
        {
            _name = name;
            _connectionString = connectionString;
            _commandTimeout = commandTimeout;
            _dataContext = dataContext;
        }

        /// <summary>
        /// A new provider over the connection; it opens no connection until its first read.
        /// </summary>
        public IDataProvider Initialize()
        {
            return Factory.GetProvider(_connectionString, _commandTimeout, _dataContext);
        }
    }
}
