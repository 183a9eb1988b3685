/*
 * Lets an ActionType value be stored on any FrameworkElement through one dependency property,
 * written and read with the static Set and Get methods below.
 */
using System.Windows;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public class ActionTypeAttachedProperty : DependencyObject
    {
        public static readonly DependencyProperty ActionTypeProperty =
            DependencyProperty.Register("ActionType", typeof(ActionType), typeof(ActionTypeAttachedProperty));

        public static void SetActionType(FrameworkElement frameworkElement, ActionType actionType)
        {
            frameworkElement.SetValue(ActionTypeProperty, actionType);
        }

        public static ActionType GetActionType(FrameworkElement frameworkElement)
        {
            // If nothing was set on the element, GetValue returns the property's default, which is
            // default(ActionType), because no metadata was supplied at registration.
            return (ActionType)frameworkElement.GetValue(ActionTypeProperty);
        }
    }
}
