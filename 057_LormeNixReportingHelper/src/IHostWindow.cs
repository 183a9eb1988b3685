namespace LormeNix.Reporting.Helper {
  using System.Linq;
  using System.Windows;

  /// <summary>
  /// Interface for inter-window communication from modeless window.
  /// </summary>
  public interface IHostWindow {
    #region Properties
    /// <summary>
    /// Gets a value indicating whether window is visible.
    /// </summary>
    bool IsVisible { get; }

    /// <summary>
    /// Gets the actual (not logical) screen position and extents.
    /// </summary>
    Rect ScreenPosition { get; }

    /// <summary>
    /// Gets the window's state.
    /// </summary>
    WindowState State { get; }
    #endregion

    #region Methods
    /// <summary>
    /// Activates the window.
    /// </summary>
    void Activate();

    /// <summary>
    /// Gives ownership of the window to another.
    /// Gives the window ownership with resource cleanup notification to the supplied window.
    /// </summary>
    /// <param name="windowToHost">Window that wants to host.</param>
    void TakeWindowOwnership(Window windowToHost);

    /// <summary>
    /// Forces an owner the supplied reporting window's keyboard processing as if it is modeless(when it is).
    /// </summary>
    /// <param name="windowToHost">Window that wants to host.</param>
    void EnableModelessKeyboard(Window windowToHost);
    #endregion
  }
}
