/*
 * A transition whose single storyboard lives in its XAML resources under the key "_storyboard".
 */
using System.Windows.Media.Animation;

namespace LormeNix.Foundation.UI.Transitions
{
    /// <summary>
    /// Interaction logic for ZoomAndFadeTransition.xaml
    /// </summary>
    public partial class ZoomAndFadeTransition : Transition
    {
        public ZoomAndFadeTransition()
        {

            InitializeComponent();
            this.DataContext = this;
        }

        public override Storyboard PrepareStoryboard()
        {
            // Returns a copy, so each run has its own instance and the resource stays as defined.
            return ((Storyboard)Resources["_storyboard"]).Clone();
        }
    }
}
