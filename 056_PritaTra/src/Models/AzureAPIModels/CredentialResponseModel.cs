namespace PritaTra.Models.AzureAPIModels
{
    /// <summary>
    /// The token service's answer (JSON): where to upload a file and the headers to send with it.
    /// </summary>
    public class CredentialResponseModel
    {
        public string URL { get; set; }

        public CredentialHeaderModel Header { get; set; }
    }

    /// <summary>
    /// The headers an upload carries: the functions key and the content type of the body.
    /// </summary>
    public class CredentialHeaderModel
    {
        public string XFunctionsKey { get; set; }

        public string ContentType { get; set; }
    }
}
