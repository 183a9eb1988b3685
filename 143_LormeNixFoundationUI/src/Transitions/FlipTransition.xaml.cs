/*
 * A transition control that picks its storyboard from its XAML resources by the name of its
 * Direction, which defaults to LeftToRight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LormeNix.Foundation.UI.Transitions
{
    /// <summary>
    /// Interaction logic for FlipTransition.xaml
    /// </summary>
    public sealed partial class FlipTransition : Transition
    {
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(SlideDirection), typeof(FlipTransition),
                                                                                                  new UIPropertyMetadata(SlideDirection.LeftToRight));

        public FlipTransition()
        {
            InitializeComponent();
            // Lets XAML bindings that name no source resolve against this control's own
            // properties.
            this.DataContext = this;
        }

        public SlideDirection Direction
        {
            get { return (SlideDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public override Storyboard PrepareStoryboard()
        {
            // Resources must hold a Storyboard keyed by each direction's name, such as
            // "TopToBottom"; returning a clone leaves the stored resource unchanged by whatever
            // the caller does.
            return ((Storyboard)Resources[Direction.ToString()]).Clone();
        }
    }
}
