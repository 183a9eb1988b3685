using System.Windows;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Class housing the resource keys. 
    /// Should be used when the consumer should know about the keys.
    /// Otherwise the resources shouldn't be in code.
    /// ComponentResourceKey needs to be used tho.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Resource key for the variable right style.
        /// </summary>
        public static ResourceKey ConditionBuilderVariableRightStyle
        {
            get
            {
                // The key is created lazily on first access and reused after that, so every caller
                // gets the same instance. This is not thread-safe, but the key compares by type
                // and id, so a duplicate instance still matches the same resource.
                if (_conditionBuilderVariableRightStyle == null)
                {
                    // The type and the id string must match the ComponentResourceKey used where
                    // the style is defined in XAML, or the lookup finds nothing.
                    _conditionBuilderVariableRightStyle =
                        new ComponentResourceKey(typeof(ResourceKeys), "ConditionBuilderVariableRightStyle");
                }

                return _conditionBuilderVariableRightStyle;
            }
        }

        /// <summary>
        /// Resource key for the criteria combo box style.
        /// </summary>
        public static ResourceKey ConditionBuilderCriteriaComboBoxStyle
        {
            get
            {
                if (_conditionBuilderCriteriaComboBoxStyle == null)
                {
                    _conditionBuilderCriteriaComboBoxStyle =
                        new ComponentResourceKey(typeof(ResourceKeys), "ConditionBuilderCriteriaComboBoxStyle");
                }

                return _conditionBuilderCriteriaComboBoxStyle;
            }
        }

        /// <summary>
        /// Resource key for the right filter value style (combobox).
        /// </summary>
        public static ResourceKey ConditionBuilderFilterValueStyle
        {
            get
            {
                if (_conditionBuilderFilterValueStyle == null)
                {
                    _conditionBuilderFilterValueStyle =
                        new ComponentResourceKey(typeof(ResourceKeys), "ConditionBuilderFilterValueStyle");
                }

                return _conditionBuilderFilterValueStyle;
            }
        }

        private static ComponentResourceKey _conditionBuilderVariableRightStyle;
        private static ComponentResourceKey _conditionBuilderCriteriaComboBoxStyle;
        private static ComponentResourceKey _conditionBuilderFilterValueStyle;
    }
}
