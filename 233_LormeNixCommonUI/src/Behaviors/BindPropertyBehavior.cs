/*
 * Binds one chosen dependency property of the attached element to this behavior's TargetValue, so
 * XAML can feed that property through the behavior. The binding is made once, when the behavior
 * attaches.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace LormeNix.Common.UI.Behaviors
{
  public class BindPropertyBehavior : Behavior<FrameworkElement>
  {
    public static readonly DependencyProperty TargetValueProperty =
      DependencyProperty.Register("TargetValue", typeof(object), typeof(BindPropertyBehavior));
    private DependencyProperty _targetProperty;

    public DependencyProperty TargetProperty
    {
      get { return _targetProperty; }
      set { _targetProperty = value; }
    }

    public object TargetValue
    {
      get { return GetValue(TargetValueProperty); }
      set { SetValue(TargetValueProperty, value); }
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      if (TargetProperty != null)
      {
        // The behavior itself is the source, so later changes to TargetValue reach the element.
        // TargetProperty must already be set when attaching; if it is null, nothing is bound.
        var binding = new Binding(TargetValueProperty.Name) { Source = this };
        BindingOperations.SetBinding(AssociatedObject, TargetProperty, binding);
      }
    }
  }
}
