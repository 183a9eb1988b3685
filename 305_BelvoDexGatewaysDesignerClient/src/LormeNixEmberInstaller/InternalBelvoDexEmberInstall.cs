using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.LormeNixEmberInstaller
{
    /// <summary>
    /// Asks the signed-in client for the browser installer's download link and file name. Like the
    /// other internal classes, it gives null when no client was given or the API refused.
    /// </summary>
    internal sealed class InternalBelvoDexEmberInstall
    {
        private readonly IBelvoDexClient _cloudApi;
        private readonly ILogger _logger;

        public InternalBelvoDexEmberInstall(IBelvoDexClient cloudApi, ILogger logger)
        {
            _cloudApi = cloudApi;
            _logger = logger;
        }

        public async Task<string> EmeaLormeNixEmberDownloadUrlAsync(string cefSharpVersion)
        {
            try
            {
                if (_cloudApi == null)
                    return null;

                var request = new EmberInstallerRequestDto { CefSharpVersion = cefSharpVersion };
                return await _cloudApi.LormeNixEmberInstallerApi.EmeaLormeNixEmberInstallerDownloadUrlAsync(request);
            }
            catch (BelvoDexApiException ex)
            {
                _logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        public async Task<string> EmeaLormeNixEmberInstallerFilenameAsync()
        {
            try
            {
                if (_cloudApi == null)
                    return null;

                return await _cloudApi.LormeNixEmberInstallerApi.EmeaLormeNixEmberInstallerFilenameAsync();
            }
            catch (BelvoDexApiException ex)
            {
                _logger.LogApiExceptionResult(ex);
                return null;
            }
        }
    }
}
