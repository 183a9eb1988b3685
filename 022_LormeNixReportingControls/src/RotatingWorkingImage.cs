using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Markup;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// This class inherits from Image and is used to create a visual that rotates clockwise
    /// to be displayed while other animations are occuring in the background of our application.
    /// This can used as indeterminate progress bar.
    /// 
    /// This class places a RotateTransform on the Image, and uses storyboarding to animate the
    /// Angle property of the RotateTransform
    /// </summary>
    public class RotatingWorkingImage : Image
    {
        /// <summary>
        /// When constructed, this object will create the RotateTransform and the 
        /// animation that causes the Image to rotate.  Client applications will only
        /// need to instantiate this class and add it to their visual tree. No other interaction
        /// with this class is required.
        /// </summary>
        public RotatingWorkingImage()
        {
            // Rotating around the centre keeps the image spinning in place instead of swinging
            // around its top-left corner.
            RenderTransformOrigin = new Point(.5, .5);
            Stretch = Stretch.Uniform;
            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;


            RotateTransform rotateTransform = new RotateTransform();
            RenderTransform = rotateTransform;

            // Need to register name as we will be animiate it.
            NameScope.SetNameScope(this, new NameScope());
            RegisterName(rotateTransformName, rotateTransform);

            // One full turn every 2000 ms, repeated for as long as the control lives.
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = 0.0;
            doubleAnimation.To = 360.0;                       // in degrees
            doubleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(2000)); // in milliseconds
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetName(doubleAnimation, rotateTransformName);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(RotateTransform.AngleProperty));

            _storyboard = new Storyboard();
            _storyboard.Children.Add(doubleAnimation);
            // Passing true makes the storyboard controllable, which Pause and Resume on this
            // element require.
            _storyboard.Begin(this, true);


            // Add handlers to respond to this image being visible or not
            IsVisibleChanged += WorkingImage_IsVisibleChanged;
        }

        /// <summary>
        /// If this is flipped to being visible, resume the storyboard.
        /// If this is flipped to being hidden, pause the storyboard.  This
        /// is done so we will no longer be rendered timer events when we
        /// don't need the object to be visible. 
        /// </summary>
        private void WorkingImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;
            if (visible)
            {
                _storyboard.Resume(this);
            }
            else
            {
                // Pausing while hidden keeps an unseen animation from driving frame updates.
                _storyboard.Pause(this);
            }
        }

        private const string rotateTransformName = "imageRotation";
        private Storyboard _storyboard;
    }
}
