using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace LormeNix.Common.UI.UpdateChecker
{
  /// <summary>
  /// Interaction logic for UpdateBubbleAlert.xaml
  /// </summary>
  public partial class UpdateBubbleAlert : INotifyPropertyChanged
  {
    //
    // Members
    //

    private string _productDisplayName = string.Empty;

    //
    // constructor
    //

    public UpdateBubbleAlert()
    {
      // DataContext is the window itself, so the XAML bindings to ProductDisplayName resolve
      // against this instance.
      InitializeComponent();
      Loaded += ControlLoaded;
      DataContext = this;
    }

    //
    // Events
    //

    /// <summary>
    /// occurs when the "Show Me" button is pressed
    /// </summary>
    public event EventHandler OkClicked;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The display name of the product to use in the notification
    /// </summary>
    public string ProductDisplayName
    {
      get { return _productDisplayName; }
      set
      {
        // Null becomes an empty string, so the title and the bound Run never show null.
        _productDisplayName = value?.Trim() ?? string.Empty;
        OnPropertyChanged();
      }
    }

    //
    // Event Handlers
    //

    /// <summary>
    /// Sets the starting position for the bubble on creation
    /// </summary>
    /// <param name="sender">Event Call</param>
    /// <param name="e">The supporting event arguments</param>
    private void ControlLoaded(object sender, EventArgs e)
    {
      // Runs on Loaded because ActualWidth and ActualHeight only have values after layout, and the
      // height comes from SizeToContent.
      Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

      // convert device pixels to WPF screen independent pixels using the compositions target transformation matrix
      Matrix pixelMatrix = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
      System.Windows.Point workingAreaWpf = pixelMatrix.Transform(new System.Windows.Point(workingArea.Right, workingArea.Bottom));

      // Left and Top are in device-independent pixels, so the bubble sits flush in the
      // bottom-right corner of the primary screen's working area, above the taskbar.
      Left = workingAreaWpf.X - ActualWidth;
      Top = workingAreaWpf.Y - ActualHeight;
    }

    /// <summary>
    /// Open the update checker and close the bubble
    /// </summary>
    /// <param name="sender">The button sending the command</param>
    /// <param name="e">The event arguments of the click</param>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // BeginInvoke runs the handlers on a thread-pool thread, so they must marshal any UI work to
      // the dispatcher. The bubble closes without waiting for them.
      OkClicked?.BeginInvoke(this, new EventArgs(), result => { OkClicked?.EndInvoke(result); }, OkClicked);
      Close();
    }

    /// <summary>
    /// Close the window after the animation has finished
    /// </summary>
    /// <param name="sender">The element sending the event</param>
    /// <param name="e">The event arguments</param>
    private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
    {
      // The storyboard fades in over 1 s, holds until 15 s and fades out by 17 s, so the bubble
      // closes itself after 17 s unless "Show Me" is pressed first.
      Close();
    }

    //
    // Functions
    //
    private void OnPropertyChanged([CallerMemberName] string property = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
    }
  }
}
