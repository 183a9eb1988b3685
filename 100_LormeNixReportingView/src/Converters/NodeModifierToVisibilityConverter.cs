namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using LormeNix.Reporting.BusinessEntities.DataCollation;
    using LormeNix.Reporting.BusinessLogic.DataCollation;

    #endregion Using Directives
    #region Class NodeModifierToVisibilityConverter

    /// <summary>
    /// Convert a Collation or AdHoc node or specified modifiers to determine the visibility for the specified modifier type passed via the parameter.
    /// </summary>
    [ValueConversion(typeof(TreeViewItem), typeof(Visibility))]
    [ValueConversion(typeof(NodeModifier), typeof(Visibility))]
    public class NodeModifierToVisibilityConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts a Collation or AdHoc node to determine the visibility for the specified modifier type passed via the parameter.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter - the type of NodeModifier.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>The visibility for the specified modifier type.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepts a tree item whose header is a node, a node itself, or a bare list of
            // modifiers.
            CollationFlowNode node = null;

            // Get the type of modifier from the parameter.
            Type modifierType = parameter as Type;
            // The parameter must be a Type such as {x:Type ...}; a string naming the type will not
            // match here.
            if (modifierType == null)
            {
                return Binding.DoNothing;
            }
            
            // Check if the value we have is a node or the list of modifiers for a node.
            TreeViewItem tvi = value as TreeViewItem;
            if (tvi != null)
            {
                // A tree item whose header is not a node falls through to the modifier-list check,
                // which then fails and leaves the binding unchanged.
                node = tvi.Header as CollationFlowNode;
            }
            else
            {
                node = value as CollationFlowNode;
            }

            // Return visibility based upon the specified modifier type passed in the parameter.
            if (node != null)
            {
                // A node found here is decided by its own modifiers; the list path below is never
                // reached.
                return CollationFlowNodeBC.CheckForModifier(node, modifierType) ? Visibility.Visible : Visibility.Collapsed;
            }

            // Any other value, including null, that is not a modifier sequence leaves the binding
            // unchanged.
            var modifiers = value as IEnumerable<NodeModifier>;
            if (modifiers == null)
            {
                return Binding.DoNothing;
            }

            return CollationFlowNodeBC.CheckForModifier(modifiers, modifierType) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Do nothing on reverse conversion.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>Unchanged value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion Methods
    }
    #endregion Class NodeModifierToVisibilityConverter
}
