/*
 * Keeps one element's MaxWidth at least as wide as another element. TargetElement is set on a
 * source element and names the element to size; while set, the source's SizeChanged sets the
 * target's MaxWidth to the larger of the source's desired width and the target's own
 * DefaultMaxWidth. Replacing the target resets the old one to its DefaultMaxWidth. Setting
 * DefaultMaxWidth directly raises an element's MaxWidth but lowers it only from unbounded.
 */
using System;
using System.Windows;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class ToolTipElementMaxWidthBehaviour
    {
        public static readonly DependencyProperty TargetElementProperty =
            DependencyProperty.RegisterAttached(
                name: "TargetElement",
                propertyType: typeof(UIElement),
                ownerType: typeof(ToolTipElementMaxWidthBehaviour),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: default(UIElement),
                    propertyChangedCallback: OnTargetElementChanged ) );

        public static readonly DependencyProperty DefaultMaxWidthProperty =
            DependencyProperty.RegisterAttached(
                name: "DefaultMaxWidth",
                propertyType: typeof(double),
                ownerType: typeof(ToolTipElementMaxWidthBehaviour),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: 0.0,
                    propertyChangedCallback: OnDefaultMaxWidthChanged ) );

        public static UIElement GetTargetElement( DependencyObject target )
        {
            return (UIElement)target.GetValue( TargetElementProperty );
        }

        public static void SetTargetElement( DependencyObject target, UIElement value )
        {
            target.SetValue( TargetElementProperty, value );
        }

        public static double GetDefaultMaxWidth( DependencyObject target )
        {
            return (double)target.GetValue( DefaultMaxWidthProperty );
        }

        public static void SetDefaultMaxWidth( DependencyObject target, double value )
        {
            target.SetValue( DefaultMaxWidthProperty, value );
        }

        #region Private

        private static void OnTargetElementChanged( DependencyObject d,
                                                    DependencyPropertyChangedEventArgs e )
        {
            if( d is FrameworkElement target )
            {
                // Hooked only when moving from no target, so swapping one target for another keeps
                // the single existing subscription.
                if( e.OldValue == null )
                {
                    target.SizeChanged += OnSourceElementSizeChanged;
                }
                else if( e.OldValue is FrameworkElement oldValue )
                {
                    // The old target drops to its DefaultMaxWidth, which is 0 when never set.
                    UpdateMaxWidth( oldValue, 0 );
                }

                if( e.NewValue == null )
                {
                    target.SizeChanged -= OnSourceElementSizeChanged;
                }
                else if( e.NewValue is FrameworkElement newValue )
                {
                    // Uses the source's DesiredSize, not its ActualWidth.
                    UpdateMaxWidth( newValue, target.DesiredSize.Width );
                }
            }
        }

        private static void OnDefaultMaxWidthChanged( DependencyObject d,
                                                      DependencyPropertyChangedEventArgs e )
        {
            if( d is FrameworkElement target )
            {
                if( e.NewValue is double )
                {
                    double newValue = (double)e.NewValue;

                    // Example: an unbounded MaxWidth given 250 becomes 250; a MaxWidth of 300
                    // stays 300 for 200 and rises to 400 for 400.
                    if( object.Equals( target.MaxWidth, double.PositiveInfinity ) )
                    {
                        target.MaxWidth = newValue;
                    }
                    else
                    {
                        target.MaxWidth = Math.Max( target.MaxWidth, newValue );
                    }
                }
            }
        }

        private static void OnSourceElementSizeChanged( object sender, SizeChangedEventArgs e )
        {
            if( sender is FrameworkElement source )
            {
                // The target is read from the source on each event, so the hook follows the
                // current TargetElement.
                if( GetTargetElement( source ) is FrameworkElement target )
                {
                    UpdateMaxWidth( target, source.DesiredSize.Width );
                }
            }
        }

        private static void UpdateMaxWidth( FrameworkElement targetElement, double desiredWidth )
        {
            // DefaultMaxWidth is read from the target, not the source. Example: a source desired
            // width of 180 and a default of 250 give 250; a desired width of 320 gives 320.
            double defaultMaxWidth = GetDefaultMaxWidth( targetElement );

            targetElement.MaxWidth = Math.Max( desiredWidth, defaultMaxWidth );
        }

        #endregion Private
    }
}
