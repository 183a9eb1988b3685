namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Determines how the property is displayed for in the live preview mode
    /// </summary>
    public enum HintMode
    {
        /// <summary>
        /// Synonym for property value
        /// </summary>
        FixedText,
        /// <summary>
        /// Synonym for key lookup
        /// </summary>
        FixedTextKey,
        /// <summary>
        /// Synonym for property inheritance
        /// </summary>
        Inhertit,
        /// <summary>
        /// Synonym for style inheritance
        /// </summary>
        InhertitFromStyle,
        /// <summary>
        /// Synonym for object/property inheritance from artifact parent
        /// </summary>
        FromPropertyValue,
        /// <summary>
        /// Synonym for property with dynamic text
        /// </summary>
        Dynamic,
        /// <summary>
        /// Synonym for overriding textbox/textboxstyle and property grid edits
        /// </summary>
        OverrideInherited,
        Overdriven,
        OverdrivenByEditorTag,
        DynamicExplicit,
        DynamicImplicit,
        DetectedDecimalPlaces,
    }
}
