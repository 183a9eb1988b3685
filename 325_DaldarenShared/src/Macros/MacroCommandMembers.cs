using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Daldaren.Shared.Commands;
using LormeNix.DisplayProperties;

// The members of commands and command steps that part 332's macro steps (and part 013's orders,
// part 020's windows) call: written from their callers; no part declares them.
namespace Daldaren.Shared
{
    /// <summary>
    /// A command's parameters as text: each one Name="value", separated by spaces (a macro step
    /// records them so; a quote in a value is doubled).
    /// </summary>
    public static class CommandParameterConverter
    {
        private static readonly Regex parameterPattern = new Regex("(\\w+)=\"((?:[^\"]|\"\")*)\"");

        public static string FormatParamString(string name, object value)
        {
            return name + "=\"" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)?.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The parameters of the text, in their order; none for an empty text.
        /// </summary>
        public static IEnumerable<UserCommandParameter> FromParamString(string paramString)
        {
            foreach (Match match in parameterPattern.Matches(paramString ?? string.Empty))
                yield return new UserCommandParameter(match.Groups[1].Value, match.Groups[2].Value.Replace("\"\"", "\""));
        }

        /// <summary>
        /// The value of the first parameter of the name (any case) as a T; false when there is none
        /// or it can't be one.
        /// </summary>
        public static bool TryGetParameterValue<T>(this IEnumerable<UserCommandParameter> parameters, string name, out T value)
        {
            foreach (UserCommandParameter parameter in parameters)
            {
                if (string.Equals(parameter.Name, name, StringComparison.OrdinalIgnoreCase))
                    return parameter.TryGetValue(out value);
            }
            value = default(T);
            return false;
        }
    }

    public partial class Command
    {
        /// <summary>
        /// Readies the command for a new start with the parameters of the text (none for null).
        /// </summary>
        public void InitializeExecutionState(string paramString)
        {
            Parameters.PopAll();
            foreach (UserCommandParameter parameter in CommandParameterConverter.FromParamString(paramString))
                Parameters.Push(parameter);
        }
    }

    public partial class CommandStep
    {
        /// <summary>
        /// The grid the step pops up beside the view without waiting for it, or null.
        /// </summary>
        public PropertyGridStyleBase ModelessPopupStyle { get; set; }

        /// <summary>
        /// The visual shortcuts the step offers in the view.
        /// </summary>
        public List<VisualShortcutDetail> VisualShortcuts { get; } = new List<VisualShortcutDetail>();

        /// <summary>
        /// The properties of the grid the step shows (its dialog grid, else its grid beside the view,
        /// else its pop-up grid) as a T, and which grid it is; false when it shows none of a T.
        /// </summary>
        public bool TryGetDisplayProperties<T>(out T properties, out GridStyleType gridType) where T : DisplayPropertiesBase
        {
            var grids = new[]
            {
                (ModalGridStyle, GridStyleType.Modal_Grid),
                (ModelessGridStyle, GridStyleType.Modeless_Grid),
                (ModelessPopupStyle, GridStyleType.Modeless_Popup_Grid)
            };
            foreach (var (style, type) in grids)
            {
                if (style?.Properties is T found)
                {
                    properties = found;
                    gridType = type;
                    return true;
                }
            }
            properties = null;
            gridType = GridStyleType.None;
            return false;
        }

        public partial class MessageSettings
        {
            /// <summary>
            /// The answer the message takes when it is not shown (suppressed, or answered by a macro).
            /// </summary>
            public MessageButtons DefaultMessageResult { get; set; }
        }
    }
}

namespace Daldaren.Shared.Commands
{
    /// <summary>
    /// The grid a command step shows its properties in; part 332 leaves the grids without key
    /// dimensions (or notes) out of the property changes it tells the program of.
    /// </summary>
    public enum GridStyleType
    {
        None,
        Modal_Grid,
        Modeless_Grid,
        Modeless_Popup_Grid,
        No_Key_Dimension_Grid,
        No_Key_Dimension_Or_Note_Grid
    }
}
