using System;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Window side of the progress dialog; its view model points back through View, so the two hold
    /// each other.
    /// </summary>
    public interface IProgressDialogWindow
    {
       #region Public Methods & Properties 

        /// <summary>
        /// Show Progress Dialog 
        /// </summary>
        /// <returns>a nullable bool</returns>
        bool? ShowDialog();

        /// <summary>
        /// View Model
        /// </summary>
        IProgressDialogWindowViewModel ViewModel { get; set; }
        
        /// <summary>
        /// Close Window
        /// </summary>
        void Close();
      #endregion
    }
}
