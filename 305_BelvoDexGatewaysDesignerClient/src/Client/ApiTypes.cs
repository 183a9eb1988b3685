using System;

namespace BelvoDex.Gateways.Designer.Client
{
    /// <summary>
    /// A response of the cloud API with a status code other than success.
    /// </summary>
    public class BelvoDexApiException : Exception
    {
        public BelvoDexApiException(string message, int statusCode, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    /// <summary>
    /// An API error whose body was read as <typeparamref name="TResult"/>.
    /// </summary>
    public class BelvoDexApiException<TResult> : BelvoDexApiException
    {
        public BelvoDexApiException(string message, int statusCode, TResult result, Exception innerException = null)
            : base(message, statusCode, innerException)
        {
            Result = result;
        }

        public TResult Result { get; }
    }

    /// <summary>
    /// The body of a refused sign-in.
    /// </summary>
    public class AuthorizationControllerResult
    {
        public bool AreCredentialsValid { get; set; }

        public string ExceptionMessage { get; set; }
    }

    /// <summary>
    /// A file sent to the API: its content, its name and its content type.
    /// </summary>
    public class FileParameter
    {
        public FileParameter(System.IO.Stream data, string fileName = null, string contentType = null)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public System.IO.Stream Data { get; }

        public string FileName { get; }

        public string ContentType { get; }
    }

    /// <summary>
    /// The bearer token the API hands out at sign-in.
    /// </summary>
    public class Token
    {
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// The API version this client is written for; a server with a lower version is refused.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ClientApiVersionAttribute : Attribute
    {
        public ClientApiVersionAttribute(string apiVersion)
        {
            ApiVersion = apiVersion;
        }

        public string ApiVersion { get; }
    }
}
