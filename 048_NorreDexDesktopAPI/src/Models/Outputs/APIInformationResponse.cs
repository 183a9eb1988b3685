/*
 * Carries two version strings, one for the API and one for the library, both given to the
 * constructor.
 */
namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class APIInformationResponse
    {
        public string APIVersion { get; set; }
        public string LibraryVersion { get; set; }

        public APIInformationResponse(string apiVersion, string libraryVersion)
        {
            APIVersion = apiVersion;
            LibraryVersion = libraryVersion;
        }
    }
}
