namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// The code analysis categories, rules and justifications that the engine's SuppressMessage
    /// attributes name.
    /// </summary>
    internal static class Constants
    {
        internal const string GlobalizationRuleCategory = "Microsoft.Globalization";
        internal const string MaintainabilityRuleCategory = "Microsoft.Maintainability";
        internal const string CA1303AlwaysSuppress = "CA1303:DoNotPassLiteralsAsLocalizedParameters";
        internal const string CA1305AlwaysSuppress = "CA1305:SpecifyIFormatProvider";
        internal const string CA1502AlwaysSuppress = "CA1502:AvoidExcessiveComplexity";
        internal const string InvariantStringJustification = "The string is not shown to the user.";
        internal const string NonTranslatableLiteralJustification = "The literal is not translated.";
        internal const string SwitchStatementIsCleanerJustification = "A switch statement is cleaner than splitting the method.";
    }
}
