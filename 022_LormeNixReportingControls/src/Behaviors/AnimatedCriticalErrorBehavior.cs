/*
 * Attached bool ShowAnimation that, on a Rectangle, puts a brush from
 * AnimatedCriticalErrorBrushHelper.CreateBrush into Fill when it turns true and clears Fill when
 * it turns false. All work happens in the change callback and only while the rectangle has a
 * DataContext, so a change made before a DataContext is set is dropped and not replayed later.
 */
using System.Windows;
using System.Windows.Shapes;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class AnimatedCriticalErrorBehavior
    {
        public static readonly DependencyProperty ShowAnimationProperty =
            DependencyProperty.RegisterAttached(
                name: "ShowAnimation",
                propertyType: typeof( bool ),
                ownerType: typeof( AnimatedCriticalErrorBehavior ),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: false,
                    propertyChangedCallback: OnShowAnimationChanged ) );

        public static bool GetShowAnimation( DependencyObject target )
        {
            return (bool)target.GetValue( ShowAnimationProperty );
        }

        public static void SetShowAnimation( DependencyObject target, bool value )
        {
            target.SetValue( ShowAnimationProperty, value );
        }

        private static void OnShowAnimationChanged( DependencyObject target,
                                                    DependencyPropertyChangedEventArgs e )
        {
            if( !( target is Rectangle rect ) )
            {
                return;
            }

            // With a null DataContext the change is ignored entirely, so Fill keeps whatever it
            // had.
            if( rect.DataContext != null )
            {
                if( (bool)e.NewValue )
                {
                    // A Fill that is already set, from here or from elsewhere, is kept rather than
                    // replaced.
                    if( rect.Fill == null )
                    {
                        rect.Fill = AnimatedCriticalErrorBrushHelper.CreateBrush();
                    }
                }
                else
                {
                    if( rect.Fill != null )
                    {
                        // Any Fill is removed here, including one that this behavior did not
                        // create.
                        rect.Fill = null;
                    }
                }
            }
        }
    }
}
