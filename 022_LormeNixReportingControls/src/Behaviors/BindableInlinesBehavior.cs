/*
 * Attached Inlines property that fills a TextBlock's Inlines from a sequence of Inline objects
 * whenever the property gets a new value. The contents are copied once per change, so items added
 * later to the same collection do not appear, and assigning the same instance again does not
 * trigger a refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class BindableInlinesBehavior
    {
        public static readonly DependencyProperty InlinesProperty =
            DependencyProperty.RegisterAttached(
                name: "Inlines",
                propertyType: typeof( System.Collections.Generic.IEnumerable<Inline> ),
                ownerType: typeof( BindableInlinesBehavior ),
                defaultMetadata: new PropertyMetadata(
                    defaultValue: null,
                    propertyChangedCallback: OnBindableInlinesChanged ) );

        public static System.Collections.Generic.IEnumerable<Inline> GetInlines( DependencyObject target )
        {
            return (System.Collections.Generic.IEnumerable<Inline>)target.GetValue( InlinesProperty );
        }

        public static void SetInlines( DependencyObject target, System.Collections.Generic.IEnumerable<Inline> value )
        {
            target.SetValue( InlinesProperty, value );
        }

        private static void OnBindableInlinesChanged( DependencyObject target,
                                                      DependencyPropertyChangedEventArgs e )
        {
            if( target is TextBlock textBlock )
            {
                // Cleared first so a null value leaves the block empty rather than keeping the old
                // inlines.
                textBlock.Inlines.Clear();

                if( e.NewValue is System.Collections.IEnumerable )
                {
                    textBlock.Inlines.AddRange( (System.Collections.IEnumerable)e.NewValue );
                }
            }
        }
    }
}
