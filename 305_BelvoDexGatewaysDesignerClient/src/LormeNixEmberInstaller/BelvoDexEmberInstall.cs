/*
 * Gets the LormeNixEmber installer's download URL and filename by logging into the cloud with the
 * stored connection config and passing the session to InternalBelvoDexEmberInstall. Each call
 * opens its own session through the inherited LoginToCloud and disposes it after the awaited
 * result returns, so no connection is shared between calls.
 */
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.LormeNixEmberInstaller
{
    public sealed class BelvoDexEmberInstall : BelvoDexConnector
    {
        private readonly IBelvoDexConnectionConfig _connectionConfig;

        public BelvoDexEmberInstall(ILogger logger, IBelvoDexConnectionConfig connectionConfig)
            : base(logger)
        {
            _connectionConfig = connectionConfig;
        }

        /// <summary>
        /// The version string is forwarded unchanged, and the URL is whatever the internal
        /// installer returns.
        /// </summary>
        public async Task<string> EmeaLormeNixEmberDownloadUrl(string cefSharpVersion)
        {

            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {

                var installer = new InternalBelvoDexEmberInstall(cloudApi, Logger);

                return await installer.EmeaLormeNixEmberDownloadUrlAsync(cefSharpVersion);
            }
        }

        public async Task<string> EmeaLormeNixEmberInstallerFilename()
        {

            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {

                var installer = new InternalBelvoDexEmberInstall(cloudApi, Logger);

                return await installer.EmeaLormeNixEmberInstallerFilenameAsync();
            }
        }
    }
}
