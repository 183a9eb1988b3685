using System.Collections.Generic;

using LormeNix.Foundation.Core.Logging;
using LormeNix.ManagementApp.Interfaces;
using System.Xml.Serialization;
using System.IO;

namespace LormeNix.Management.Integration
{
    /// <summary>
    /// Builds failure results for integration calls and writes each message to the suite log as it
    /// is created.
    /// </summary>
    public static class ResultHelper
    {

        /// <summary>
        /// Creates Error message from exception.
        /// </summary>
        /// <param name="error">string that contains exception.</param>
        /// <returns>Result this method returns ErrorMessage</returns>
        public static Result CreateErrorMessage(string error)
        {
            Result generatorResult = new Result();
            generatorResult.HasErrors = true;
            generatorResult.ResultMessage = error;

            // The message is logged here, so callers that return this result need not log it
            // again.
            SuiteLogger.Instance.WriteError(error);

            return generatorResult;
        }

        /// <summary>
        /// Creates Error message from exception.
        /// </summary>
        /// <param name="error">string that contains exception.</param>
        /// <returns>List of Results this method returns ErrorMessage</returns>
        public static List<Result> CreateErrorMessageList(string error)
        {
            Result generatorResult = new Result();
            generatorResult.HasErrors = true;
            generatorResult.ResultMessage = error;

            SuiteLogger.Instance.WriteError(error);

            // Wraps the single failure so callers that return lists can report it the same way.
            return new List<Result> { generatorResult };
        }

        /// <summary>
        /// Prints the Input Parameters to SuiteLogger.
        /// </summary>
        /// <param name="value">Input Parameter</param>
        public static void WriteSuiteLoggerInfo<DTO>(DTO value)
        {
            // A null input writes nothing to the log instead of an empty serialized document.
            if (value == null) { return; }

            // Serializes by the declared type DTO, so a derived instance passed as its base type
            // is written with the base type's serializer.
            var serializer = new XmlSerializer(typeof(DTO));
            using (var stringWriter = new StringWriter()) {
                serializer.Serialize(stringWriter, value);
                
                SuiteLogger.Instance.WriteInfo(stringWriter.ToString());
            }
        }  
    }
}
