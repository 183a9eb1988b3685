/*
 * Produces horizontal brushes in which two red bands sweep left to right over white. The static
 * constructor builds one storyboard that animates the offsets of six shared gradient stops
 * forever. CreateBrush only puts those same stop objects into a new brush, so every brush it
 * returns moves in step and nothing is started per brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace LormeNix.Reporting.Controls
{
  public static class AnimatedCriticalErrorBrushHelper
  {
    /// <summary>
    /// The first band's stops go white, red, white, 0.1 apart, so the red peaks in the middle and
    /// fades to white on each side.
    /// </summary>
    private static GradientStop _firstBarGradientStop0 = new GradientStop(Colors.White, 0);
    private static GradientStop _firstBarGradientStop1 = new GradientStop(Colors.Red, 0.1);
    private static GradientStop _firstBarGradientStop2 = new GradientStop(Colors.White, 0.2);

    /// <summary>
    /// The second band's stops sit at offset 0 until their delayed animations begin.
    /// </summary>
    private static GradientStop _secondBarGradientStop0 = new GradientStop(Colors.White, 0);
    private static GradientStop _secondBarGradientStop1 = new GradientStop(Colors.Red, 0);
    private static GradientStop _secondBarGradientStop2 = new GradientStop(Colors.White, 0);

    /// <summary>
    /// This element serves only as the scope in which the storyboard resolves target names and is
    /// not placed in any visual tree here.
    /// </summary>
    private static Rectangle _animationHost;
    private static Storyboard _storyboard;

    static AnimatedCriticalErrorBrushHelper ()
    {
      _animationHost = new Rectangle ();
      // A new NameScope is needed because RegisterName and Storyboard.SetTargetName look names up
      // there, and the stops have no visual tree of their own.
      _animationHost.SetValue (NameScope.NameScopeProperty, new NameScope ());

      _animationHost.RegisterName ("_firstBarGradientStop0", _firstBarGradientStop0);
      _animationHost.RegisterName ("_firstBarGradientStop1", _firstBarGradientStop1);
      _animationHost.RegisterName ("_firstBarGradientStop2", _firstBarGradientStop2);

      _animationHost.RegisterName ("_secondBarGradientStop0", _secondBarGradientStop0);
      _animationHost.RegisterName ("_secondBarGradientStop1", _secondBarGradientStop1);
      _animationHost.RegisterName ("_secondBarGradientStop2", _secondBarGradientStop2);

      var barAnimationDurationMillisec = 1500;
      var duration = new Duration (TimeSpan.FromMilliseconds (barAnimationDurationMillisec));
      // Each stop moves 1.2 in 1.5 s and the stops keep their 0.1 spacing. The red starts at -0.1
      // and ends at 1.1, so the band enters and leaves fully; at 750 ms the offsets are 0.4, 0.5
      // and 0.6.
      var animation01 = new DoubleAnimation (-0.2, 1.0, duration)
      {
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation01, "_firstBarGradientStop0");
      Storyboard.SetTargetProperty (animation01, new PropertyPath (GradientStop.OffsetProperty));
      var animation02 = new DoubleAnimation (-0.1, 1.1, duration)
      {
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation02, "_firstBarGradientStop1");
      Storyboard.SetTargetProperty (animation02, new PropertyPath (GradientStop.OffsetProperty));
      var animation03 = new DoubleAnimation (0.0, 1.2, duration)
      {
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation03, "_firstBarGradientStop2");
      Storyboard.SetTargetProperty (animation03, new PropertyPath (GradientStop.OffsetProperty));

      // Integer halving gives 750 ms, so the second band runs half a cycle behind the first, with
      // the same duration and endless repeat.
      var duration2 = TimeSpan.FromMilliseconds (barAnimationDurationMillisec / 2);
      var animation04 = new DoubleAnimation (-0.2, 1.0, duration)
      {
        BeginTime = duration2,
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation04, "_secondBarGradientStop0");
      Storyboard.SetTargetProperty (animation04, new PropertyPath (GradientStop.OffsetProperty));
      var animation05 = new DoubleAnimation (-0.1, 1.1, duration)
      {
        BeginTime = duration2,
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation05, "_secondBarGradientStop1");
      Storyboard.SetTargetProperty (animation05, new PropertyPath (GradientStop.OffsetProperty));
      var animation06 = new DoubleAnimation (0.0, 1.2, duration)
      {
        BeginTime = duration2,
        RepeatBehavior = RepeatBehavior.Forever
      };
      Storyboard.SetTargetName (animation06, "_secondBarGradientStop2");
      Storyboard.SetTargetProperty (animation06, new PropertyPath (GradientStop.OffsetProperty));

      _storyboard = new Storyboard ();
      _storyboard.Children.Add (animation01);
      _storyboard.Children.Add (animation02);
      _storyboard.Children.Add (animation03);
      _storyboard.Children.Add (animation04);
      _storyboard.Children.Add (animation05);
      _storyboard.Children.Add (animation06);

      // Passing true makes the storyboard controllable, and starting it here keeps it running from
      // the class's first use onward.
      _storyboard.Begin (_animationHost, true);
    }

    public static LinearGradientBrush CreateBrush ()
    {
      var gradientBrush = new LinearGradientBrush ();
      // Relative points (0,0) to (1,0) map offsets to fractions of the filled width, left to
      // right.
      gradientBrush.StartPoint = new Point (0, 0);
      gradientBrush.EndPoint = new Point (1, 0);
      gradientBrush.GradientStops.Add (_firstBarGradientStop0);
      gradientBrush.GradientStops.Add (_firstBarGradientStop1);
      gradientBrush.GradientStops.Add (_firstBarGradientStop2);
      gradientBrush.GradientStops.Add (_secondBarGradientStop0);
      gradientBrush.GradientStops.Add (_secondBarGradientStop1);
      gradientBrush.GradientStops.Add (_secondBarGradientStop2);

      return gradientBrush;
    }


  }
}
