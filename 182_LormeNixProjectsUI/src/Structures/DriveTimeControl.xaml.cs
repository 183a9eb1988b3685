/*
 * Edits a drive time held as a total number of minutes through separate hour and minute values,
 * all three being two-way-bindable dependency properties. A change to the total splits it into
 * Hours and Minutes, and a change to either part recombines them into the total, so each side
 * keeps the other current. Typed input is checked before it lands: the would-be text is rejected
 * unless it is all digits within the range for its box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace LormeNix.Projects.UI.Structures
{
  /// <summary>
  /// Interaction logic for DriveTimeControl.xaml
  /// </summary>
  public partial class DriveTimeControl : UserControl
  {
    public static readonly DependencyProperty DriveTimeValueProperty = DependencyProperty.Register("DriveTimeValue", typeof (int), typeof (DriveTimeControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDriveTimeValueChanged));
    public static readonly DependencyProperty HoursProperty = DependencyProperty.Register("Hours", typeof (int), typeof (DriveTimeControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimeChanged));
    public static readonly DependencyProperty MinutesProperty = DependencyProperty.Register("Minutes", typeof (int), typeof (DriveTimeControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimeChanged));

    public int DriveTimeValue
    {
      get { return (int) GetValue(DriveTimeValueProperty); }
      set { SetValue(DriveTimeValueProperty, value); }
    }

    public int Hours
    {
      get { return (int) GetValue(HoursProperty); }
      set { SetValue(HoursProperty, value); }
    }

    public int Minutes
    {
      get { return (int) GetValue(MinutesProperty); }
      set { SetValue(MinutesProperty, value); }
    }
    
    public DriveTimeControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Splits total minutes by integer division, e.g. 135 gives Hours 2 and Minutes 15; each part's
    /// setter reenters OnTimeChanged, and the loop settles because WPF skips callbacks when a value
    /// is unchanged.
    /// </summary>
    private static void OnDriveTimeValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var control = obj as DriveTimeControl;
      var newDriveTime = (int) e.NewValue;
      control.Hours = newDriveTime/60;
      control.Minutes = newDriveTime%60;
    }

    private static void OnTimeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var control = obj as DriveTimeControl;
      control.DriveTimeValue = (control.Hours*60) + control.Minutes;
    }
    
    /// <summary>
    /// Allows only digits and control characters, then keeps minutes below 60 and hours below 500;
    /// any other control name leaves the cap at 0, so every value fails, and empty or too-large
    /// text throws in Convert and is rejected.
    /// </summary>
    private bool IsTextAllowed(string controlName, string text) 
    {
      try
      {
        foreach (var character in text.ToCharArray())
        {
          if (!char.IsDigit(character)
              && !char.IsControl(character))
          {
            return false;
          }
        }
        var numberForMaxValue = 0;
          if(controlName.Equals("_minutesValue"))
          {
            numberForMaxValue = 60;
          }
          else if (controlName.Equals("_hoursValue"))
          {
            numberForMaxValue = 500;
          }
         var value = Convert.ToInt32(text);
        if (value < 0 || value >= numberForMaxValue)
        {
          return false;
        }
      }
      catch
      {
        // not a number
        return false;
      }

      return true;
    }


private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      try
      {
        var textControl = (TextBox)sender;
        string text;
        // Builds the text as it would read after the keystroke, replacing any selection, so the
        // limits apply to the whole result; Handled set to true discards the input.
        if (textControl.SelectionLength > 0)
        {
          text = textControl.Text.Remove(textControl.SelectionStart, textControl.SelectionLength).Insert(textControl.SelectionStart, e.Text);
        }
        else
        {
          text = textControl.Text.Insert(textControl.SelectionStart, e.Text);
        }

        e.Handled = !IsTextAllowed(textControl.Name, text);
      }
      catch
      {

      }
    }
  }
}
