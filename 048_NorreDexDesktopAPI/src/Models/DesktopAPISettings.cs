/*
 * Bundles the caller's configuration: the target APIenvironment, the client ID and secret used for
 * token requests, an offline switch, a data directory and a timeout.
 */
using static NorreDex.DesktopAPI.Models.Enums;

namespace NorreDex.DesktopAPI.Models
{
    public class DesktopAPISettings
    {
        public APIenvironment environment;
        public string clientID;
        public string clientSecret;
        public bool useOfflineAPI;
        public string dataDirectory;
        public int timeoutMs = 500; // timeout par défaut de 500 millisecondes
    }
}
