using DevExpress.Data.Filtering;
using LormeNix.ProjectManagement.Resources;
using System;

namespace LormeNix.Dashboard.UI
{
    /// <summary>
    /// Custom function for GetMondayOfWeek
    /// </summary>
    public class GetMondayOfWeekCustomFunction : ICustomFunctionOperatorBrowsable
    {
        const int _minOperandCount = 1;
        const int _maxOperandCount = 1;

        /// <summary>Gets the minimum count of operands that are accepted by the function.</summary>
        /// <value>The minimum count of operands that are accepted by the function.</value>
        public int MinOperandCount => _minOperandCount;

        /// <summary>Gets the maximum count of operands that the function can have.</summary>
        /// <value>The maximum count of operands that the function can have.</value>
        public int MaxOperandCount => _maxOperandCount;

        public string Description => Resource.GetMondayOfWeekCustomFunction_Description;


        /// <summary>Gets the category of the custom function.</summary>
        /// <value>The category of the custom function.</value>
        public DevExpress.Data.Filtering.FunctionCategory Category => FunctionCategory.DateTime;

        /// <summary>Determines whether the specified count is a valid means of operands count.</summary>
        public bool IsValidOperandCount(int count)
        {
            // Exactly one operand is accepted.
            return count >= _minOperandCount && count <= _maxOperandCount;
        }

        /// <summary>Determines whether the specified operand type is valid for the specified operand.</summary>
        /// <param name="operandIndex">Index of the operand.</param>
        /// <param name="operandCount">The operand count.</param>
        /// <param name="type">The operand type.</param>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            // Both DateTime and DateTime? operands are accepted.
            if (operandIndex == 0 && (type == typeof(DateTime?) || type == typeof(DateTime))) return true;
            return false;
        }

        /// <summary>Evaluates results using the passed operands.</summary>
        /// <param name="operands">Operands to be processed.</param>
        public object Evaluate(params object[] operands)
        {
            // Non-date operands become null here, so the result is null rather than an error.
            DateTime? dt1 = operands[0] as DateTime?;
            //get the monday of the week for the given dateTime
            if (dt1.HasValue) return dt1.Value.AddDays(-((((int)dt1.Value.DayOfWeek + 6) % 7))).Date;
            // A null date yields null, matching the DateTime? result type.
            return null;
        }  

        /// <summary>Gets the custom function behavior name.</summary>
        /// <value>The custom function behavior name.</value>
        public string Name => "GetMondayOfWeek";

        /// <summary>When implemented in a derived class, returns the type of the result value based on the parameters.</summary>
        public Type ResultType(params Type[] operands)
        {
            return typeof(DateTime?);
        }
    }
}
