namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// Tests on broken rules that may be missing (the truss import, part 182, asks whether a rule
    /// with the same message is already listed).
    /// </summary>
    public static class BrokenRuleExtensions
    {
        /// <summary>Whether there is a rule (a look-up that found none gives null).</summary>
        public static bool Exists(this BrokenRule brokenRule)
        {
            return brokenRule != null;
        }
    }
}
