/*
 * Helpers that keep a bound edit box's WPF validation state in line with the value it holds.
 * IsValueAnExpression decides whether text is left alone as an expression. UpdateValidationState
 * clears an error or marks one with a localized message. ProcessValidationError, fed from a
 * Validation.Error event, replaces the raw error with a readable message and marks the binding
 * invalid if it is not already.
 */
using LormeNix.Reporting.Resources;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LormeNix.Reporting.Controls
{
    public static class EditBoxHelper
    {
        /// <summary>
        /// Determine if the value is an expression or not.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True if the value is an expression.  False otherwise.</returns>
        public static bool IsValueAnExpression(string value)
        {
            // Null and empty count as expressions, so a blank value is never sent to size parsing
            // by callers that check this first.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Example: "=Sum(1)" returns true, while "10pt" and " =x" (leading space) return
            // false.
            if (value.StartsWith("="))
            {
                return true;
            }

            return false;
        }

        public static void UpdateValidationState(BindingExpression bindingExpression, bool isValid, string value)
        {
            if (bindingExpression != null)
            {
                if (isValid)
                {
                    // Only existing errors are cleared, so a binding that is already valid is left
                    // untouched.
                    if (bindingExpression.HasError)
                    {
                        Validation.ClearInvalid(bindingExpression);
                    }
                }
                else
                {
                    string errorMessage;

                    // A blank value gets the "required" message; anything else is put into the
                    // invalid-value format string, so "abc" shows up inside that message.
                    if (string.IsNullOrEmpty(value))
                    {
                        errorMessage = ReportingResourceHelper.GetResourceString("ValueEditBox_ValueRequired");
                    }
                    else
                    {
                        errorMessage = string.Format(ReportingResourceHelper.GetResourceString("ValueEditBox_InvalidValueErrorFormat"), value);
                    }

                    Validation.MarkInvalid(bindingExpression, new ValidationError(new DataErrorValidationRule(), bindingExpression, errorMessage, null));
                }
            }
        }

        public static void ProcessValidationError(Control control, DependencyProperty property, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                string errorMessage = GetValidationErrorMessage(e.Error);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    e.Error.ErrorContent = errorMessage;

                    BindingExpression bindingExpression = control.GetBindingExpression(property);
                    // The binding is marked only when it has no error yet, so each Added event
                    // puts at most one extra error on a clean binding.
                    if ((bindingExpression != null) && !bindingExpression.HasError)
                    {
                        Validation.MarkInvalid(bindingExpression, new ValidationError(new ExceptionValidationRule(), bindingExpression, errorMessage, null));
                    }
                }
            }
        }

        private static string GetValidationErrorMessage(ValidationError error)
        {
            if (error != null)
            {
                // Setters called through reflection throw TargetInvocationException, so the inner
                // exception holds the message that describes the real failure.
                if ((error.Exception is TargetInvocationException) && (error.Exception.InnerException != null))
                {
                    return error.Exception.InnerException.Message;
                }

                if (error.ErrorContent != null)
                {
                    return error.ErrorContent.ToString();
                }
            }

            // An empty result makes ProcessValidationError leave the error unchanged.
            return string.Empty;
        }
    }
}
