namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The tokens a hover-over template can hold (the view settings' wall lintel, wall brace and
    /// repair scab templates), stored as %Name% like the label tokens
    /// (<see cref="InternalLabelingConstants"/>): each replaced by its value when the hover text is
    /// made. Written from its callers (part 204's wood wall header and strip bracing, part 215's
    /// repair scab).
    /// </summary>
    public static class HoverTokens
    {
        public enum Token
        {
            DeadLoadDeflection,
            ShearRes,
            RSLabel,
            RSMaterial,
            RSMaxCSILC,
            RSLoadCase,
            RSStatus,
            RSRevCycle
        }

        /// <summary>The token as a template stores it: its name between percent signs.</summary>
        public static string InternalConstant(Token token)
        {
            return "%" + token + "%";
        }

        /// <summary>The text with each occurrence of the token replaced by the value.</summary>
        public static string ParseLabelText(string text, string token, string value)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(token))
                return text;
            return text.Replace(token, value ?? string.Empty);
        }
    }
}
