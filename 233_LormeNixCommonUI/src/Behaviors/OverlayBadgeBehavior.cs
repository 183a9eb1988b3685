/*
 * Draws a small round numeric badge at the top-right corner of a Control, driven only by attached
 * properties. Setting IsEnabled, Value, XLocationAdjustment or YLocationAdjustment creates a
 * per-control OverlayBadgeBehavior instance and stores it in a private attached property. That
 * property's change callback detaches the old instance and attaches the new one. An attached
 * instance waits for the control to load, builds an OverlayBadgeAdorner from the current property
 * values and places it on the control's adorner layer. It then re-applies the badge whenever the
 * control's IsVisible changes. Elements that are not a Control never get a badge.
 */
using System;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;

namespace LormeNix.Common.UI.Behaviors
{
  /// <summary>          
  /// Usage 
  /// <StackPanel Margin="10" TextBlock.FontSize="12" Grid.IsSharedSizeScope="True">
  /// <TextBlock Text="XLocationAdjustment"/>
  /// <Slider VerticalAlignment="Center" x:Name="slider1" Maximum="40"/>
  /// <Button x:Name="btn1" Content="Overlay badging Button" Width="150" Height="25" 
  /// behaviors:OverlayBadgeBehavior.IsEnabled="True" behaviors:OverlayBadgeBehavior.Value="10" 
  /// behaviors:OverlayBadgeBehavior.XLocationAdjustment="{Binding Value, ElementName=slider1}"/> 
  /// <sdk:TabControl Width="250" Style="{StaticResource TabControlTopStripStyle}" behaviors:OverlayBadgeBehavior.IsEnabled="True" 
  /// behaviors:OverlayBadgeBehavior.Value="50" behaviors:OverlayBadgeBehavior.YLocationAdjustment="-5">
  /// <sdk:TabItem Header="General">
  /// </sdk:TabItem>
  /// <sdk:TabItem Header="Refinement">
  /// </sdk:TabItem>
  /// 
  /// <Grid Height="50" Width="70" Background="LightBlue" 
  /// behaviors:OverlayBadgeBehavior.IsEnabled="True" behaviors:OverlayBadgeBehavior.Value="777" 
  /// behaviors:OverlayBadgeBehavior.XLocationAdjustment="10" behaviors:OverlayBadgeBehavior.YLocationAdjustment="{Binding Value, ElementName=slider1}"                                            >
  /// <ScrollBarVisibility="Auto">
  /// </ScrollViewer>
  /// </Grid>
  /// </StackPanel>
  /// </summary>
  public class OverlayBadgeBehavior
  {
    #region Private Properties
    /// <summary>
    /// The control this instance badges. The constructor sets it, and every instance method reads
    /// it.
    /// </summary>
    private Control _control;
    #endregion // Private Properties

    #region Private Variables
    /// <summary>
    /// Holds the per-control instance. Setting it is the only path that attaches or detaches an
    /// instance, through OnOverlayBadgeBehaviorPropertyChanged.
    /// </summary>
    private static readonly DependencyProperty OverlayBadgeBehaviorProperty = DependencyProperty.RegisterAttached("OverlayBadgeBehavior", typeof(OverlayBadgeBehavior), typeof(OverlayBadgeBehavior), new PropertyMetadata(null, OnOverlayBadgeBehaviorPropertyChanged));
    /// <summary>
    /// Shared descriptor for UIElement.IsVisible. Each instance subscribes to it with its own
    /// control and handler to follow visibility changes.
    /// </summary>
    private static readonly DependencyPropertyDescriptor _isVisibleProperty = DependencyPropertyDescriptor.FromProperty(UIElement.IsVisibleProperty, typeof(UIElement));
    /// <summary>
    /// The badge last built by RefreshOverlayBadge. It holds copies of the values, so it is
    /// replaced rather than updated. UpdateElementAdorner puts this adorner on the layer.
    /// </summary>
    private OverlayBadgeAdorner _overlayBadgeAdorner;
    #endregion //Private Variables

    #region Dependency Properties
    /// <summary>
    /// Gets or sets the attached OverlayBadgeBehavior IsEnabled property 
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(Boolean), typeof(OverlayBadgeBehavior), new FrameworkPropertyMetadata(true, OnIsEnabledPropertyChanged));

    /// <summary>
    /// Gets or sets the attached OverlayBadgeBehavior Value property 
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(Int32), typeof(OverlayBadgeBehavior), new FrameworkPropertyMetadata(0, RefreshOverlayBadge));

    /// <summary>
    /// Gets or sets the attached OverlayBadgeBehavior XLocationAdjustment property 
    /// </summary>
    public static readonly DependencyProperty XLocationAdjustmentProperty = DependencyProperty.RegisterAttached("XLocationAdjustment", typeof(Int32), typeof(OverlayBadgeBehavior), new FrameworkPropertyMetadata(0, RefreshOverlayBadge));

    /// <summary>
    /// Gets or sets the attached OverlayBadgeBehavior YLocationAdjustment property 
    /// </summary>
    public static readonly DependencyProperty YLocationAdjustmentProperty = DependencyProperty.RegisterAttached("YLocationAdjustment", typeof(Int32), typeof(OverlayBadgeBehavior), new FrameworkPropertyMetadata(0, RefreshOverlayBadge));

    private static OverlayBadgeBehavior GetOverlayBadgeBehavior(DependencyObject obj)
    {
      return (OverlayBadgeBehavior)obj.GetValue(OverlayBadgeBehaviorProperty);
    }

    private static void SetOverlayBadgeBehavior(DependencyObject obj, OverlayBadgeBehavior value)
    {
      obj.SetValue(OverlayBadgeBehaviorProperty, value);
    }

    /// <summary>
    /// Gets the attached OverlayBadgeBehavior IsEnabled property.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Boolean GetIsEnabled(DependencyObject obj)
    {
      return (Boolean)obj.GetValue(IsEnabledProperty);
    }

    /// <summary>
    /// Sets the attached OverlayBadgeBehavior IsEnabled property.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    public static void SetIsEnabled(DependencyObject obj, Boolean value)
    {
      obj.SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// Gets the attached OverlayBadgeBehavior Value property.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Int32 GetValue(DependencyObject obj)
    {
      return (Int32)obj.GetValue(ValueProperty);
    }

    /// <summary>
    /// Sets the attached OverlayBadgeBehavior Value property.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    public static void SetValue(DependencyObject obj, Int32 value)
    {
      obj.SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Gets the attached OverlayBadgeBehavior XLocationAdjustment property.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Int32 GetXLocationAdjustment(DependencyObject obj)
    {
      return (Int32)obj.GetValue(XLocationAdjustmentProperty);
    }

    /// <summary>
    /// Sets the attached OverlayBadgeBehavior XLocationAdjustment property.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    public static void SetXLocationAdjustment(DependencyObject obj, Int32 value)
    {
      obj.SetValue(XLocationAdjustmentProperty, value);
    }

    /// <summary>
    /// Gets the attached OverlayBadgeBehavior YLocationAdjustment property.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Int32 GetYLocationAdjustment(DependencyObject obj)
    {
      return (Int32)obj.GetValue(YLocationAdjustmentProperty);
    }

    /// <summary>
    /// Sets the attached OverlayBadgeBehavior YLocationAdjustment property.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    public static void SetYLocationAdjustment(DependencyObject obj, Int32 value)
    {
      obj.SetValue(YLocationAdjustmentProperty, value);
    }

    /// <summary>
    /// Detaching the old instance before attaching the new one keeps at most one instance per
    /// control subscribed to Loaded and IsVisible through this path.
    /// </summary>
    private static void OnOverlayBadgeBehaviorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      OverlayBadgeBehavior oldOverlayBadgeBehavior = e.OldValue as OverlayBadgeBehavior;
      if (oldOverlayBadgeBehavior != null)
        oldOverlayBadgeBehavior.Detach();
      OverlayBadgeBehavior newOverlayBadgeBehavior = e.NewValue as OverlayBadgeBehavior;
      if (newOverlayBadgeBehavior != null)
        newOverlayBadgeBehavior.Attach();
    }

    /// <summary>
    /// Turning IsEnabled off clears the stored instance, which detaches it and removes its badges.
    /// Turning it on stores a fresh instance, but only when the sender is a Control.
    /// </summary>
    private static void OnIsEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.OldValue != null && ((Boolean)e.OldValue) == true)
      {
        SetOverlayBadgeBehavior(sender, null);
      }

      if (e.NewValue != null && ((Boolean)e.NewValue) == true)
      {
        Control obj = sender as Control;
        if (obj != null)
        {
          SetOverlayBadgeBehavior(sender, new OverlayBadgeBehavior(obj));
        }
      }
    }

    /// <summary>
    /// Shared change callback for Value and both adjustments. IsEnabled defaults to true, and its
    /// callback only runs when IsEnabled is set explicitly, so this callback creates the instance
    /// lazily. It returns without doing anything when IsEnabled is false or the sender is not a
    /// Control.
    /// </summary>
    private static void RefreshOverlayBadge(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      OverlayBadgeBehavior overlayBadgeBehavior = GetOverlayBadgeBehavior(sender);
      if (overlayBadgeBehavior == null)
      {
        Control control = sender as Control;
        if (control != null && GetIsEnabled(sender) == true)
        {
          overlayBadgeBehavior = new OverlayBadgeBehavior(control);
          SetOverlayBadgeBehavior(sender, overlayBadgeBehavior);
        }
        else
        {
          return;
        }
      }
      // Example: changing Value from 10 to 11 builds a new adorner showing "11" and swaps it onto
      // the layer. If the control has no adorner layer yet, nothing shows until Load runs on
      // Loaded.
      overlayBadgeBehavior.RefreshOverlayBadge();
    }


    #endregion

    #region Private Methods
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      Load();
    }

    private void Load()
    {
      RefreshOverlayBadge();
      if (_isVisibleProperty != null)
      {
        // Load runs on every Loaded event, and a control can load more than once. Removing the
        // handler before adding it keeps a single IsVisible subscription.
        _isVisibleProperty.RemoveValueChanged(_control, UpdateElementAdorner);
        _isVisibleProperty.AddValueChanged(_control, UpdateElementAdorner);
      }
    }

    private void Attach()
    {
      // Loaded covers later loads. If the control is already loaded, Load runs now because no
      // Loaded event is pending for it.
      _control.Loaded += OnLoaded;
      if (_control.IsLoaded)
        Load();
    }

    private void Detach()
    {
      // Undoes Load: removes the badges from the layer, then drops the IsVisible and Loaded
      // subscriptions. If the control has no adorner layer at this point, no adorners are removed.
      AdornerLayer layer = AdornerLayer.GetAdornerLayer(_control);
      if (layer != null)
        RemoveOverlayBadgeAdorners(layer);
      if (_isVisibleProperty != null)
        _isVisibleProperty.RemoveValueChanged(_control, UpdateElementAdorner);
      _control.Loaded -= OnLoaded;


    }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public OverlayBadgeBehavior(Control element)
    {
      _control = element;
    }
    #endregion

    #region Event Handlers
    private void RefreshOverlayBadge()
    {
      // The values are read from the control at this moment. Any later change needs this method to
      // run again, and the attached property callbacks make that call.
      _overlayBadgeAdorner = new OverlayBadgeAdorner(_control, GetValue(_control), GetXLocationAdjustment(_control), GetYLocationAdjustment(_control));
      UpdateElementAdorner();
    }

    private void UpdateElementAdorner(object obj, EventArgs e)
    {
      UpdateElementAdorner();
    }
    #endregion

    /// <summary>
    /// Removes every badge on the control and re-adds the current one only while IsEnabled is true
    /// and the control is visible. Without an adorner layer, for example before loading, it does
    /// nothing.
    /// </summary>
    private void UpdateElementAdorner()
    {
      AdornerLayer layer = AdornerLayer.GetAdornerLayer(_control);
      if (layer != null)
      {
        RemoveOverlayBadgeAdorners(layer);
        if (GetIsEnabled(_control) == true && _control.IsVisible == true)
          layer.Add(_overlayBadgeAdorner);
      }


    }

    private void RemoveOverlayBadgeAdorners(AdornerLayer adornerLayer)
    {
      // Only OverlayBadgeAdorner instances are removed, so other adorners on the same control
      // stay. GetAdorners returns null when the control has none.
      Adorner[] adorners = adornerLayer.GetAdorners(_control);
      if (adorners != null)
      {
        foreach (Adorner adorner in adorners)
        {
          if (adorner is OverlayBadgeAdorner)
            adornerLayer.Remove(adorner);
        }
      }
    }

    #region OverlayBadgeAdorner class

    /// <summary>
    /// Adorner with one visual child, a prebuilt badge: a 21-by-21 outer ring around a 19-by-19
    /// filled disc that shows the number in bold white 11-point text.
    /// </summary>
    private class OverlayBadgeAdorner : Adorner
    {
      private readonly UIElement _badgeRootControl;
      /// <summary>
      /// Offsets in device-independent units, fixed at construction and added to the badge position
      /// in ArrangeOverride.
      /// </summary>
      private readonly Int32 _xLocationAdjustment;
      private readonly Int32 _yLocationAdjustment;

      public OverlayBadgeAdorner(Control control, Int32 valueToDisplay, Int32 XLocationAdjustment, Int32 YLocationAdjustment)
        : base(control)
      {
        _xLocationAdjustment = XLocationAdjustment;
        _yLocationAdjustment = YLocationAdjustment;

        TextBlock textBlock = new TextBlock()
        {
          Text = valueToDisplay.ToString(),
          HorizontalAlignment = HorizontalAlignment.Center,
          VerticalAlignment = VerticalAlignment.Center,
          Margin = new Thickness(2f, 2f, 2f, 2f),
          FontSize = 11,
          FontWeight = FontWeights.Bold,
          Foreground = Brushes.White
        };

        // One brush serves as both the inner fill and the outer ring colour, and the inner
        // border's white edge separates them.
        SolidColorBrush backgroundBrush = new SolidColorBrush(Color.FromArgb(255, 04, 94, 169));

        // A corner radius of half the size (9.5 for 19, and 10.5 for 21 below) makes each border a
        // circle.
        Border innerBorder = new Border()
        {
          BorderBrush = Brushes.White,
          Background = backgroundBrush,
          BorderThickness = new Thickness(1.5f),
          CornerRadius = new CornerRadius(9.5f),
          Height = 19f,
          Width = 19f
        };
        innerBorder.Child = textBlock;

        Border outerBorder = new Border()
        {
          BorderBrush = backgroundBrush,
          BorderThickness = new Thickness(1f),
          CornerRadius = new CornerRadius(10.5f),
          Height = 21f,
          Width = 21f,
        };
        outerBorder.Child = innerBorder;

        _badgeRootControl = outerBorder as UIElement;
      }

      protected override Size MeasureOverride(Size constraint)
      {
        // Measuring the badge here gives it the DesiredSize that ArrangeOverride needs. The
        // adorner's own size is left to the base class.
        _badgeRootControl.Measure(constraint);

        return base.MeasureOverride(constraint);
      }

      protected override Size ArrangeOverride(Size finalSize)
      {
        Double actualWidth = this.AdornedElement.DesiredSize.Width;
        Double actualHeight = this.AdornedElement.DesiredSize.Height;

        Double desiredWidth = _badgeRootControl.DesiredSize.Width;
        Double desiredHeight = _badgeRootControl.DesiredSize.Height;
        // Aligns the badge's right edge with the adorned element's desired width, then shifts it
        // by the adjustments. Example: for a 150-wide button, a 21-wide badge, X adjustment 10 and
        // Y adjustment -5, the rect is at (139, -5) with size 21 by 21.
        _badgeRootControl.Arrange(new Rect(actualWidth - desiredWidth + _xLocationAdjustment, _yLocationAdjustment, desiredWidth, desiredHeight));

        return base.ArrangeOverride(finalSize);
      }

      protected override Visual GetVisualChild(Int32 index)
      {
        // Returns the badge for any index, which matches the child count of one.
        return _badgeRootControl;
      }

      protected override Int32 VisualChildrenCount
      {
        get
        {
          return 1;
        }
      }

    }
    #endregion
  }
}
