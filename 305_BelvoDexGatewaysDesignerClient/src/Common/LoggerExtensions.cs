namespace BelvoDex.Gateways.Designer.Client.Common
{
    using System;
    using Interfaces;

    internal static class LoggerExtensions
    {
        internal static void LogApiExceptionResult(this ILogger logger, Exception e)
        {
            // Only BelvoDexApiException<string> carries a readable result body; other exceptions
            // are logged whole.
            var schemeException = e as BelvoDexApiException<string>;

            if (schemeException != null)
            {
                // In some cases result is null => check InnerException
                if (string.IsNullOrEmpty(schemeException.Result))
                {
                    logger.Log(schemeException);
                }
                else
                {
                    logger.Log(schemeException.Result);
                }
            }
            else
            {
                logger.Log(e);
            }
        }
    }
}
