using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.ClientFactory;
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.FileLeaseManager;
using BelvoDex.Gateways.Designer.Client.Import;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client
{
    /// <summary>
    /// The exporter, importer and lease manager of one cloud account (part 266's cloud facade), and
    /// its sign-in check: a new client signs in and is let go, and the result tells whether it
    /// succeeded.
    /// </summary>
    public sealed class BelvoDexClientManager : BelvoDexConnector
    {
        private readonly IBelvoDexConnectionConfig _connectionConfig;

        public BelvoDexClientManager(IBelvoDexConnectionConfig connectionConfig, ILogger logger) : base(logger)
        {
            _connectionConfig = connectionConfig;
        }

        public IBelvoDexExporter GetOpticsExporter() => new BelvoDexExporter(Logger, _connectionConfig);

        public IBelvoDexImport GetOpticsImporter() => new BelvoDexImport(_connectionConfig, Logger);

        public IBelvoDexFileLeaseManager GetFileLeaseManager() => new BelvoDexFileLeaseManager(Logger, _connectionConfig);

        public async Task<BelvoDexResult> LoginAsync()
        {
            using (var client = new BelvoDexClientFactory().GetClient(_connectionConfig.Uri))
            {
                return await LoginAsync(client, _connectionConfig);
            }
        }
    }
}
