namespace LormeNix.Administration.BusinessEntities
{
    /// <summary>
    /// Enumeration that represents options for checking a request
    /// </summary>
    public enum AlwaysNeverPromptOption
    {
        /// <summary>
        /// Always perform the action
        /// </summary>
        Always,

        /// <summary>
        /// Prompt the user to check if the action should be performed
        /// </summary>
        Prompt,

        /// <summary>
        /// Never perform the action
        /// </summary>
        Never
    };
}
