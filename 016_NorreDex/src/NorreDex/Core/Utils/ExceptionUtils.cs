/*
 * Wraps a calculation failure in an InternalServerException and attaches details that classify the
 * cause from its message text. CreateInternalCalculationException first adds a general
 * calculation_engine detail. It then adds one more: a category chosen by AddSpecificErrorDetails
 * from the message, or the cause's type name when the message is null.
 */
using System;
using System.Linq;
using NorreDex.Core.Exceptions;

namespace NorreDex.Core.Utils
{
    public class ExceptionUtils
    {
        public static InternalServerException CreateInternalCalculationException(string message, Exception cause)
        {
            var ex = new InternalServerException(message, cause);
            
            // Add general troubleshooting information
            ex.AddErrorDetail("calculation_engine", "Connector calculation engine failed");
            
            // Add specific details based on common failure patterns
            var causeMessage = cause.Message;
            if (causeMessage != null)
            {
                AddSpecificErrorDetails(ex, causeMessage);
            }
            else
            {
                ex.AddErrorDetail("unknown_error", "Unknown system error: " + cause.GetType().Name);
            }
            
            return ex;
        }
        
        private static void AddSpecificErrorDetails(InternalServerException exception, string errorMessage)
        {
            // The checks run on the lower-cased message in a fixed order and return after the
            // first hit, so earlier categories win. For example, "Connection lost during
            // calculation" becomes database_access rather than algorithm_error, and "Failed to
            // load data" becomes data_processing.
            var lowerCaseMessage = errorMessage.ToLowerInvariant();
            
            // Database-related issues
            if (lowerCaseMessage.Contains("database") || lowerCaseMessage.Contains("connection"))
            {
                exception.AddErrorDetail("database_access", "Failed to access connector database");
                return;
            }
            
            // Memory-related issues
            if ((lowerCaseMessage.Contains("memory") || lowerCaseMessage.Contains("outofmemory")) &&
                !lowerCaseMessage.Contains("attempted to read or write protected memory"))
            {
                // The memory check above excludes the protected-memory phrase. That phrase
                // contains none of the algorithm or data keywords either, so it falls through to
                // the null_reference_error branch instead of being reported as a resource
                // shortage.
                exception.AddErrorDetail("system_resources", "Insufficient system resources for calculation");
                return;
            }
            
            // Algorithm-specific issues
            if (lowerCaseMessage.Contains("algorithm") || lowerCaseMessage.Contains("calculation"))
            {
                exception.AddErrorDetail("algorithm_error", "Internal calculation algorithm error");
                return;
            }
            
            // Data processing issues
            if (lowerCaseMessage.Contains("data") || lowerCaseMessage.Contains("load"))
            {
                exception.AddErrorDetail("data_processing", "Error processing calculation data");
                return;
            }
            
            // Null reference exceptions
            if (lowerCaseMessage.Contains("object reference not set") || 
                lowerCaseMessage.Contains("nullreferenceexception") ||
                lowerCaseMessage.Contains("attempted to read or write protected memory"))
            {
                // This branch is reached only when no earlier keyword appears, so a null-reference
                // message that also mentions "load" or "data" is reported as data_processing
                // instead.
                exception.AddErrorDetail("null_reference_error", "Attempted to access null object during calculation");
                return;
            }
            
            // Generic fallback with the original message
            exception.AddErrorDetail("system_error", errorMessage);
        }
    }
}
