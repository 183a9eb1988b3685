/*
 * Attached Enable flag for a TextBlock that shows the full Text as a tooltip only while the text
 * does not fit. Turning it on runs a first check, then hooks SizeChanged and binds the private
 * Text attached property one-way to the block's own Text, so both a resize and a text change rerun
 * SetTooltipIfNeeded. Turning it off undoes both hooks. All of this is skipped unless TextTrimming
 * is already something other than None when Enable changes, so TextTrimming must be set first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class AutoTooltipBehavior
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached(
                name: "Enable",
                propertyType: typeof( bool ),
                ownerType: typeof( AutoTooltipBehavior ),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: false,
                    propertyChangedCallback: OnEnableChanged ) );

        /// <summary>
        /// Private change detector: its value is only fed by the binding set up in OnEnableChanged,
        /// and its callback reruns the fit check whenever Text changes.
        /// </summary>
        private static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(
                name: "Text",
                propertyType: typeof( string ),
                ownerType: typeof( AutoTooltipBehavior ),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: null,
                    propertyChangedCallback: OnTextChanged ) );

        public static bool GetEnable( DependencyObject target )
        {
            return (bool)target.GetValue( EnableProperty );
        }

        public static void SetEnable( DependencyObject target, bool value )
        {
            target.SetValue( EnableProperty, value );
        }

        /// <summary>
        /// There is no setter; the value comes from the binding alone.
        /// </summary>
        public static string GetText( DependencyObject target )
        {
            return (string)target.GetValue( TextProperty );
        }

        private static void OnEnableChanged( DependencyObject target,
                                             DependencyPropertyChangedEventArgs e )
        {
            if( !( target is TextBlock textBlock ) )
            {
                return;
            }

            // Both hooking and unhooking depend on TextTrimming at the moment Enable changes, not
            // on its later value.
            if( textBlock.TextTrimming != TextTrimming.None )
            {
                if( (bool)e.NewValue )
                {
                    // Initial verification.
                    SetTooltipIfNeeded( textBlock );

                    // Check when the size changes for changes in text trimming.
                    textBlock.SizeChanged += TextBlockSizeChanged;

                    // Monitor when the Text property changes to influence the tooltip value.
                    Binding textBinding =
                        new Binding()
                        {
                            Path = new PropertyPath( path: "Text" ),
                            Mode = BindingMode.OneWay,
                            Source = textBlock
                        };

                    // Once the binding delivers the current text, OnTextChanged fires and the
                    // check runs again with that text.
                    BindingOperations.SetBinding( target: textBlock,
                                                  dp: TextProperty,
                                                  binding: textBinding );
                }
                else
                {
                    // Undo what we did above to stop listening.
                    textBlock.SizeChanged -= TextBlockSizeChanged;
                    BindingOperations.ClearBinding( target: textBlock, dp: TextProperty );
                }
            }
        }

        private static void OnTextChanged( DependencyObject target,
                                           DependencyPropertyChangedEventArgs e )
        {
            if( !( target is TextBlock textBlock ) )
            {
                return;
            }

            SetTooltipIfNeeded( textBlock );
        }

        private static void SetTooltipIfNeeded( TextBlock textBlock )
        {
            // An ActualWidth of 0 means no layout yet; the check is skipped and the SizeChanged
            // hook runs it after layout.
            if( textBlock.ActualWidth > 0 )
            {
                bool needToolTip;

                // Unwrapped text is cut on the right, so widths are compared. Example: ActualWidth
                // 120 and a desired width of 150.4 give 30.4 > 0.1, so a tooltip is set; the 0.1
                // margin keeps rounding noise from adding one.
                if( textBlock.TextWrapping == TextWrapping.NoWrap )
                {
                    // Measure the size with an "infinite" width offer.
                    textBlock.Measure( new Size( width: double.MaxValue, height: textBlock.ActualHeight ) );

                    needToolTip = textBlock.DesiredSize.Width - textBlock.ActualWidth > 0.1;
                }
                else
                {
                    // Vertically contrained size and word wrapping assumes a horizontal max constraint.
                    textBlock.Measure( new Size( width: textBlock.ActualWidth, height: double.MaxValue ) );

                    needToolTip = textBlock.DesiredSize.Height - textBlock.ActualHeight > 0.1;
                }

                if( needToolTip )
                {
                    ToolTipService.SetToolTip( element: textBlock, value: textBlock.Text );
                }
                else
                {
                    // Clearing removes the tooltip once the text gets shorter or the block wider.
                    ToolTipService.SetToolTip( element: textBlock, value: null );
                }
            }
        }

        private static void TextBlockSizeChanged( object sender, SizeChangedEventArgs e )
        {
            if( sender is TextBlock textBlock )
            {
                SetTooltipIfNeeded( textBlock );
            }
        }
    }
}
