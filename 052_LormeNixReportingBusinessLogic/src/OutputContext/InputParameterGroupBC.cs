/*
 * Checks the input parameters of a group before a run and decides whether each parameter's current
 * values fit its declared type. GetInputValues turns a parameter into a flat list of values,
 * reading Value in Legacy mode and RawValue or RawValues otherwise. ValidateParameters uses that
 * list for required and blank checks and calls ValidParameterValue once per value, and
 * ValidParameterValue reads the list again for its type checks. The result is a list of BrokenRule
 * objects, empty when everything passes.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.BusinessLogic.OutputContext
{
    public class InputParameterGroupBC : RootEntityBC<InputParameterGroup>
    {
        private const string InputParameterValueIsRequiredId = "InputParameterValue_Is_Required";

        /// <summary>
        /// Is called by the environment validation to determine if the input parameters have been 
        /// properly filled out by the user and that they are valid
        /// </summary>
        /// <param name="parameterGroup"></param>
        /// <returns>List of BrokenRules</returns>
        public static List<BrokenRule> ValidateParameters(InputParameterGroup parameterGroup)
        {
            // Property names a rule is reported on: multi-value parameters use StringDisplayValue,
            // all others use Value.
            const string value = "Value";
            const string stringDisplayValue = "StringDisplayValue";

            List<BrokenRule> brokenRules = new List<BrokenRule>();

            for (int i = 0; i < parameterGroup.InputParameters.Count; i++)
            {
                List<object> inputValues = new List<object>();

                InputParameter inputParameter = parameterGroup.InputParameters[i];

                IEnumerable<object> currentValues = GetInputValues(inputParameter);
                if (currentValues != null)
                {
                    inputValues = new List<object>(currentValues);
                }

                string propertyName = value;

                if (inputParameter.IsMultiValue)
                {
                    propertyName = stringDisplayValue;
                }

                // A required parameter with no values gets exactly one required rule; a nullable
                // parameter with no values reaches the loop below with nothing to check and adds
                // no rules.
                if (!inputParameter.Nullable && inputValues.Count == 0)
                {
                    brokenRules.Add(new BrokenRule(inputParameter, propertyName, InputParameterValueIsRequiredId, new[] { inputParameter.Name }));
                }
                else
                {
                    // isBroken is reset for each value, so only a value that fails adds the rule.
                    var isBroken = false;
                    var brokenResource = InputParameterValueIsRequiredId;

                    foreach (var currentValue in inputValues)
                    {
                        isBroken = false;
                        brokenResource = InputParameterValueIsRequiredId;
                        var currentIsString = false;

                        // For string parameters an empty string is not treated as missing; only
                        // null is, and blank text is left to the AllowBlank test below.
                        if (inputParameter.DataType.Equals(TypeCode.String))
                        {
                            currentIsString = true;
                        }

                        // For non-nullable parameters, null breaks the rule for any type, and so
                        // does a non-string value whose ToString is empty.
                        if (!inputParameter.Nullable)
                        {
                            if (currentValue == null)
                            {
                                isBroken = true;
                            }
                            else if ((currentIsString == false) && string.IsNullOrEmpty(currentValue.ToString()))
                            {
                                isBroken = true;
                            }
                        }

                        if (currentIsString && !inputParameter.AllowBlank)
                        {
                            // Only text that is non-empty but all whitespace, such as three
                            // spaces, gets the blank-not-allowed message; an empty string passes
                            // this test.
                            if (!string.IsNullOrEmpty(currentValue as string) && currentValue.ToString().Trim() == string.Empty)
                            {
                                isBroken = true;
                                brokenResource = "InputParameterValue_BlankNotAllowed";
                            }
                        }

                        if (isBroken)
                            brokenRules.Add(new BrokenRule(inputParameter, propertyName, brokenResource, new[] { inputParameter.Name }));


                        // ValidParameterValue checks all values of the parameter, not only
                        // currentValue, so a parameter with three values that fails it gets three
                        // format rules.
                        if (!ValidParameterValue(inputParameter))
                            brokenRules.Add(new BrokenRule(inputParameter, propertyName, "System_InvalidFormat", new[] { inputParameter.Name }));

                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Returns true when every value of the parameter fits its DataType. In Legacy mode any
        /// exception from the checks is caught and gives false; in the other modes each value is
        /// turned into a string and judged by ValuePersistenceHelper.
        /// </summary>
        public static bool ValidParameterValue(InputParameter inputParameter)
        {
            IEnumerable<object> values = GetInputValues(inputParameter);

            if (inputParameter.SettingAndParameterMode == SettingAndParameterMode.Legacy)
            {
                //step 1 - (SIMPLE) STRICT MODE - if type mismatch, it is not possible to run the process
                try
                {
                    if (!inputParameter.Nullable && values == null)
                    {
                        return false;
                    }

                    foreach (object currentValue in values)
                    {
                        if (!inputParameter.Nullable && currentValue == null)
                        {
                            return false;
                        }

                        if (currentValue != null)
                        {
                            if (inputParameter.DataType == TypeCode.String)
                            {
                                string current = currentValue.ToString();
                                if (!inputParameter.AllowBlank && string.IsNullOrWhiteSpace(current))
                                {
                                    return false;
                                }
                            }

                            object currentToUse = currentValue;
                            if (currentValue is Guid)
                            {
                                currentToUse = currentValue.ToString();
                            }
                            // Only whether the conversion succeeds matters, and its result is
                            // discarded. For example "abc" with DataType Int32 throws
                            // FormatException, which the catch below turns into false.
                            Convert.ChangeType(currentToUse, inputParameter.DataType);

                        }
                    }
                }
                catch
                {
                    return false;

                }

                return true;
            }

            // step 2 - (ADVANCED) LEGACY MODE - only grey out the process if ANY type mismatch while holding XPath
            if (values == null)
            {
                return inputParameter.Nullable;
            }

            // In this mode the first null value, or for String the first whitespace value, decides
            // the result at once by returning Nullable or AllowBlank, so values after it are not
            // examined.
            foreach (object currentValue in values)
            {
                if (currentValue == null)
                {
                    return inputParameter.Nullable;
                }

                if (inputParameter.DataType == TypeCode.String)
                {
                    string current = currentValue.ToString();
                    if (string.IsNullOrWhiteSpace(current))
                    {
                        return inputParameter.AllowBlank;
                    }
                }

                object currentToUse = currentValue;
                if (currentValue is Guid)
                {
                    currentToUse = currentValue.ToString();
                }

                // The helper's string form is preferred; if it fails and the value is already a
                // string, that string is used as is.
                if (!(ValuePersistenceHelper.TryObjectToString(currentToUse, inputParameter.DataType, out var valueStringStorage)
                    || (currentToUse is string valueStringUse && (valueStringStorage = valueStringUse) is not null)))
                {
                    // The default ToString's for File with `Directory` and Enums with value string may not work
                    // So do a secondary default if these special cases are cause of fail
                    valueStringStorage = currentToUse.ToString()!;
                }

                // Any value whose string form is not valid for DataType makes the whole parameter
                // invalid.
                if (!ValuePersistenceHelper.IsValidDataForType(valueStringStorage, inputParameter.DataType, false,
                        false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Never returns null: a parameter with no value yields an empty list.
        /// </summary>
        private static IEnumerable<object> GetInputValues(InputParameter inputParameter)
        {
            List<object> inputValues = new List<object>();

            // just ignore the settings
            if (inputParameter.SettingAndParameterMode == SettingAndParameterMode.Legacy)
            {
                if (inputParameter != null && inputParameter.Value != null)
                {
                    // A string is not an IEnumerable<object>, since string enumerates chars and
                    // covariance does not cover value types, so a single string is added as one
                    // item and is not split.
                    if (inputParameter.Value is IEnumerable<object>)
                    {
                        inputValues = new List<object>(inputParameter.Value as IEnumerable<object>);
                    }
                    else
                    {
                        inputValues.Add(inputParameter.Value);
                    }

                    for (int i = 0; i < inputValues.Count; i++)
                    {
                        // Items wrapped in ValidParameterValue are replaced by their DataValue, so
                        // later checks see the underlying data.
                        if (inputValues[i] is ValidParameterValue currentValidParameterValue)
                        {
                            inputValues[i] = currentValidParameterValue.DataValue;
                        }
                    }
                }
            }
            // with the settings
            else if (inputParameter?.HasValue == true)
            {
                // Outside Legacy mode values are read only when HasValue is true, taking RawValues
                // for multi-value parameters and RawValue otherwise.
                if (inputParameter.IsMultiValue)
                {
                    inputValues.AddRange(inputParameter.RawValues);
                }
                else
                {
                    inputValues.Add(inputParameter.RawValue);
                }
            }

            return inputValues;
        }
    }
}
