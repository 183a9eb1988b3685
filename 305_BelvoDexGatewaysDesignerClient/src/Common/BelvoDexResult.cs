/*
 * Wraps a login outcome as an error type plus message, from which login success and API
 * compatibility are derived.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public class BelvoDexResult
    {
        public BelvoDexResult(ErrorType error, string errorMessage)
        {
            Error = error;
            ErrorMessage = errorMessage;
        }

        public ErrorType Error { get;}

        public string ErrorMessage { get;}

        public bool IsLoginSuccessful
        {
            get
            {
                return Error == ErrorType.None;
            }
        }

        /// <summary>
        /// Only NotSupportedApiVersion makes this false, so a login that fails for any other reason
        /// still reports a compatible API.
        /// </summary>
        public bool IsClientApiCompatible
        {
            get
            {
                return Error != ErrorType.NotSupportedApiVersion;
            }
        }
    }
}
