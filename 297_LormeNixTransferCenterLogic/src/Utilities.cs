using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.TransferCenter.Logic.Properties;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic
{
    /// <summary>
    /// Shared validation helpers. Each Validate method adds at most one error and does nothing once
    /// isValid is already false, so a chain of calls reports only the first failure.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Both copy counts allow 0 to 20 inclusive, so 0 is a valid count.
        /// </summary>
        private static readonly int _minSealCopies = 0;
        private static readonly int _maxSealCopies = 20;
        private static readonly int _minCoverLetterCopies = 0;
        private static readonly int _maxCoverLetterCopies = 20;

        /// <summary>
        /// Validates that an integer value is within a specified inclusive range and returns a value
        /// indiciating validity and a list of errors to display
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <param name="minValue">Minimum accepted value (inclusive)</param>
        /// <param name="maxValue">Maximum accepted value (inclusive)</param>
        /// <param name="errorFormat">Error format (must contain formatting for number as {0} and {1})</param>
        /// <param name="errors">Error list to add to</param>
        /// <param name="isValid">Set to false if error is found</param>
        public static void ValidateIntegerRange(int value, int minValue, int maxValue, string errorFormat, List<string> errors, ref bool isValid)
        {
            // This check keeps the first error only; later range failures are not added.
            if (isValid)
            {
                if (value < minValue || value > maxValue)
                {
                    isValid = false;
                    // The format gets the bounds, not the value. For example, 21 seal copies gives
                    // "between 0 and 20".
                    errors.Add(String.Format(errorFormat, minValue, maxValue));
                }
            }
        }

        /// <summary>
        /// Validates the seal copies parameter
        /// </summary>
        /// <param name="sealCopies">Value to validate</param>
        /// <param name="errors">Error list to add to</param>
        /// <param name="isValid">Set to false if error is found</param>
        public static void ValidateSealCopies(int sealCopies, List<string> errors, ref bool isValid)
        {
            ValidateIntegerRange(sealCopies, _minSealCopies, _maxSealCopies, Resources.InvalidSealCopies, errors, ref isValid);
        }

        /// <summary>
        /// Validates the cover letter copies parameter
        /// </summary>
        /// <param name="coverLetterCopies">Value to validate</param>
        /// <param name="errors">Error list to add to</param>
        /// <param name="isValid">Set to false if error is found</param>
        public static void ValidateCoverLetterCopies(int coverLetterCopies, List<string> errors, ref bool isValid)
        {
            ValidateIntegerRange(coverLetterCopies, _minCoverLetterCopies, _maxCoverLetterCopies, Resources.InvalidCoverLetterCopies, errors, ref isValid);
        }

        /// <summary>
        /// Validates the cover letter copies parameter
        /// </summary>
        /// <param name="coverLetterCopies">Cover letters value to validate</param>
        /// <param name="sealCopies">Seal value to validate</param>
        /// <param name="errors">Error list to add to</param>
        /// <param name="isValid">Set to false if error is found</param>
        public static void ValidateCoverLetterCopiesGreaterThanSealLetterCopies(int coverLetterCopies, int sealCopies, List<string> errors, ref bool isValid)
        {
            // Equal counts pass; for example 3 cover letters and 3 seals is valid, and 2 and 3 is
            // not.
            if (isValid && coverLetterCopies < sealCopies)
            {
                isValid = false;
                errors.Add(Resources.CompareCoverLetterSealLetterCopies);
            }
        }

        /// <summary>
        /// Checks that the specified value is not empty and adds errors if it fails
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <param name="errors">Error list to add to</param>
        /// <param name="isValid">Set to false if any erros are found</param>
        public static void ValidateNonBlank(string value, List<string> errors, ref bool isValid)
        {
            // Only if we are still valid
            if (isValid)
            {
                // Whitespace-only input counts as blank.
                if (String.IsNullOrWhiteSpace(value))
                {
                    isValid = false;
                    errors.Add(Resources.RequiredFieldsFound);
                }
            }
        }

        internal static bool IsValidCoverLetterForState(IdValuePair<CoverLetter> coverLetter, string stateId)
        {
            var applicableStates = coverLetter.Value.ApplicableStateIds;
            // An empty list of states means the letter applies to every state.
            return !applicableStates.Any() || applicableStates.Contains(stateId);
        }


        /// <summary>
        /// Handles exceptions from webservice calls
        /// </summary>
        /// <param name="exception">Pass in the service call ex</param>
        /// <param name="fault">Will return FaultException if exception is a <see cref="FaultException"/>; null otherwise</param>
        /// <returns>Returns the found fault code</returns>
        private static ServiceFaultCode GetFaultCode(Exception exception, out FaultException fault)
        {
            ServiceFaultCode faultCode = ServiceFaultCode.Undefined;

            // A fault wrapped one level deep is also found; deeper nesting is not searched.
            fault = exception as FaultException;
            if (fault == null)
            {
                fault = exception.InnerException as FaultException;
            }
            if (fault != null)
            {
                string faultName = fault.Code.Name;
                // TryParse alone would also accept numeric names such as "3". IsDefined with the
                // name string requires an exact enum member name.
                if (Enum.TryParse(faultName, out ServiceFaultCode value) && Enum.IsDefined(typeof(ServiceFaultCode), faultName))
                {
                    faultCode = value;
                }
            }
            return faultCode;
        }

        /// <summary>
        /// Handle generic exceptions.
        /// </summary>
        /// <param name="ex">Exception to handle</param>
        /// <param name="uiService">Needed to show dialog</param>
        /// <returns>Returns the fault code in the exception if it exists</returns>
        public static ServiceFaultCode HandleServiceException(Exception ex, IUIService uiService, string message = null)
        {
            // A true value means a dialog has already been shown, which stops the generic error
            // below from showing as well.
            bool hadError = false;
            ServiceFaultCode faultCode = GetFaultCode(ex, out FaultException faultException);

            switch (faultCode)
            {
                // Any code other than Undefined comes from a real fault, so faultException is not
                // null in these cases.
                case ServiceFaultCode.PasswordExpired:
                    {
                        hadError = true;
                        uiService.ShowConfirmDialog(null, string.Format(Resources.PasswordExpired, faultException.Message), SharedTypes.Properties.Resources.TransferCenterDisplayName, MessageBoxEx.MessageBoxExButton.OK, null);
                        break;
                    }
                case ServiceFaultCode.LoginFailed:
                    {
                        message = string.Format(Resources.LoginFailed, faultException.Message);
                        // Clearing the exception means only the readable message is shown, without
                        // a stack trace.
                        ex = null;
                        break;
                    }
                case ServiceFaultCode.AccountRemoved:
                    {
                        message = string.Format(Resources.AccountRemoved, faultException.Message);
                        ex = null;
                        break;
                    }
                case ServiceFaultCode.ServerUnavailable:
                    {
                        message = string.Format(Resources.ServerUnavailable, faultException.Message);
                        ex = null;
                        break;
                    }
                case ServiceFaultCode.Undefined:
                case ServiceFaultCode.InvalidEngineeringVersion:
                    {
                        // Undefined with no fault is a plain exception; it keeps the caller's
                        // message and its exception details.
                        if (faultException != null)
                        {
                            message = faultException.Message;
                            ex = null;
                        }
                        break;
                    }
                default:
                    break;
            }

            if (!hadError)
            {
                // The caller's message is used when no case replaced it, and the general text when
                // neither exists.
                uiService.ShowError(null, message ?? Resources.GeneralException, ex, null);
            }

            return faultCode;
        }

        /// <summary>
        /// Ensures that the specified path is normalized if it is an absolute path. Blank paths and
        /// realtive paths are left alone.
        /// </summary>
        /// <param name="path">Path to normalize</param>
        /// <returns>True if the path was changed during normalization</returns>
        /// <remarks>
        /// This method performs the normalization directly on the path string. This enables the
        /// binding to get the updated path normally so that PropertyChanged events are raised.
        /// </remarks>
        public static bool NormalizePath(ref string path)
        {
            bool pathWasChanged = false;
            if (!String.IsNullOrWhiteSpace(path))
            {
                // Trim it up
                path = path.Trim();

                // Normalize if it is an absolute path (Don't mess with it otherwise)
                try
                {
                    // IsPathRooted can throw for paths with invalid characters; that error is
                    // ignored here on purpose.
                    if (System.IO.Path.IsPathRooted(path))
                    {
                        // A rooted path is reported as changed even when normalizing leaves its
                        // text the same.
                        path = path.GetNormalizedPath(); // this updates the value passed in
                        pathWasChanged = true;
                    }
                }
                catch
                {
                    // If this does not parse then we are ok with it. This is not required
                    // validation and if it is erroreneous we will catch it later.
                }
            }

            return pathWasChanged;
        }


        // In this method we are taking a configuration and returning all available product ids along with their
        // display name.  We are creating a sorted list with the display name as the key so that anywhere else that
        // relies on these values will be automatically sorted on display name.
        internal static SortedList<String, String> GetDisplayableSuiteIds(Configuration config)
        {
            // The display name is the key, so the list stays sorted by what the user sees.
            if (config == null) { throw new ArgumentNullException(nameof(config)); }

            SortedList<String, String> suiteIds = new SortedList<string, string>();
            foreach (var suiteId in config.GetProducts().Select(p => p.PluginData.SuiteId).Distinct())
            {
                string resourceId = "DisplayName_" + suiteId;
                // A suite with no display name resource shows its raw id.
                string displayName = Resources.ResourceManager.GetString(resourceId, Resources.Culture) ?? suiteId;
                // Add throws if two suite ids give the same display name, because keys in a
                // SortedList must be unique.
                suiteIds.Add(displayName, suiteId);
            }

            return suiteIds;
        }

    }
}
