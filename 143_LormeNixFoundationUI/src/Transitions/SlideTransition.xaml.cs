/*
 * A slide transition that handles only horizontal directions and takes its storyboard from its
 * XAML resources by direction name.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace LormeNix.Foundation.UI.Transitions
{
    /// <summary>
    /// Interaction logic for SlideTransition.xaml
    /// </summary>
    public sealed partial class SlideTransition : Transition
    {
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(SlideDirection), typeof(SlideTransition),
                                                                                                  new UIPropertyMetadata(SlideDirection.LeftToRight));

        public SlideTransition()
        {
            InitializeComponent();
            // Makes this control the source for its XAML bindings that name no other source.
            this.DataContext = this;
        }

        public SlideDirection Direction
        {
            get { return (SlideDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public override Storyboard PrepareStoryboard()
        {
            var d = Direction;
            // TopToBottom and BottomToTop are replaced by RightToLeft, so only the "LeftToRight"
            // and "RightToLeft" storyboards are needed in Resources.
            if (d != SlideDirection.LeftToRight &&
                d != SlideDirection.RightToLeft)
            {
                d = SlideDirection.RightToLeft;
            }

            // Returns a copy so the caller can run or change it without altering the resource.
            return ((Storyboard)Resources[d.ToString()]).Clone();
        }
    }
}
