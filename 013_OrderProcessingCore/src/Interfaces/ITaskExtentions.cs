using System.Linq;

namespace OrderProcessingCore.Interfaces
{
    public static class ITaskExtentions
    {
        /// <summary>
        /// try calling to find specified value
        /// </summary>
        /// <param name="t">An ITask instance</param>
        /// <param name="name">The Parameter we want</param>
        /// <param name="value">The value of the parameter, if found</param>
        /// <returns>true if parameter exists and value is not empty string or white spaced</returns>
        public static bool TryGetParameterValue(this ITask t, string name, out string value)
        {

            // Names match case-sensitively and the first parameter with the name wins; a missing
            // name gives a null value.
            value = t.Parameters.FirstOrDefault(p => string.Equals(p.Name, name))?.Value;


            // Whitespace-only values are treated as absent.
            return !string.IsNullOrWhiteSpace(value);
        }

    }
}
