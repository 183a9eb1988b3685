/*
 * Base control for content transitions: it carries a duration plus a next and a previous brush as
 * dependency properties, and a virtual PrepareStoryboard that subclasses override to supply their
 * animation. Subclasses bind to these properties from their XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace LormeNix.Foundation.UI.Transitions
{
    public class Transition : ContentControl
    {
        /// <summary>
        /// Defaults to one second when not set.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(Duration), typeof(Transition),
                                                                                                 new UIPropertyMetadata(new Duration(System.TimeSpan.FromSeconds(1d))));
        /// <summary>
        /// The default brush in the metadata is one instance shared by every Transition that does
        /// not set its own.
        /// </summary>
        public static readonly DependencyProperty NextBrushProperty = DependencyProperty.Register("NextBrush", typeof(Brush), typeof(Transition),
                                                                                                  new UIPropertyMetadata(new SolidColorBrush(Colors.Transparent)));
        public static readonly DependencyProperty PreviousBrushProperty = DependencyProperty.Register("PreviousBrush", typeof(Brush), typeof(Transition),
                                                                                                      new UIPropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public Brush NextBrush
        {
            get { return (Brush)GetValue(NextBrushProperty); }
            set { SetValue(NextBrushProperty, value); }
        }

        public Brush PreviousBrush
        {
            get { return (Brush)GetValue(PreviousBrushProperty); }
            set { SetValue(PreviousBrushProperty, value); }
        }

        /// <summary>
        /// The base version returns an empty storyboard, so a plain Transition animates nothing;
        /// subclasses return a copy of a storyboard from their own resources.
        /// </summary>
        public virtual Storyboard PrepareStoryboard()
        {
            return new Storyboard();
        }
    }
}
