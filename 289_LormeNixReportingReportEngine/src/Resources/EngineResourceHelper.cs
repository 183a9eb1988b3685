/*
 * Looks up strings in the engine's resource table and turns an exception chain into one readable
 * message. GetResourceString falls back to the key itself when no text is found.
 * BuildCompleteExceptionMessage uses it to fetch the separator line. It then walks from the outer
 * exception down each InnerException, optionally adding each level's stack trace.
 */
using System;
using System.Resources;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.Resources
{
    /// <summary>
    /// Defines property to get the resource string corresponding to the given resource model and name.
    /// </summary>
    public static class EngineResourceHelper
    {
        /// <summary>
        /// Gets the resource string based on the resource key
        /// </summary>
        public static string GetResourceString(string resourceKey)
        {
            string loadedResource = Resource.ResourceManager.GetString(resourceKey);
            // A missing or empty entry returns the key, so a caller sees the key name instead of a
            // blank string.
            if (string.IsNullOrEmpty(loadedResource))
                loadedResource = resourceKey;
            
            return loadedResource;
        }

        public static ResourceManager GetResourceManager()
        {
            return Resource.ResourceManager;
        }

        public static string BuildCompleteExceptionMessage(Exception ex)
        {
            return BuildCompleteExceptionMessage(ex, false);
        }

        public static string BuildCompleteExceptionMessage(Exception ex, bool includeStackTrace)
        {
            string innerExMsgLine = GetResourceString("ErrorMessageHelper_InnerExceptionLine");
            var errorMessageBuilder = new StringBuilder();

            for (Exception innerEx = ex; innerEx != null; innerEx = innerEx.InnerException)
            {
                // The separator goes only between levels, never before the first. For example, an
                // exception with one inner gives "outer", a blank line break, the separator line,
                // then "inner".
                if (errorMessageBuilder.Length > 0)
                {
                    errorMessageBuilder.AppendLine();
                    errorMessageBuilder.AppendLine(innerExMsgLine);
                }

                errorMessageBuilder.Append(innerEx.Message);

                if (includeStackTrace)
                {
                    errorMessageBuilder.AppendLine();
                    errorMessageBuilder.AppendLine(innerEx.StackTrace);
                }
            }

            return errorMessageBuilder.ToString();
        }
    }
}
