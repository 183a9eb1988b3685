/*
 * A view model raises RequestClose, carrying RequestCloseEventArgs, to signal that it wants to be
 * closed.
 */
using System;
using LormeNix.Foundation.UI.Events;


namespace LormeNix.Foundation.UI.ViewModel
{
    public interface ICloseableViewModel
    {
        #region Public Stuff
        /// <summary>
        /// Occurs when [request close].
        /// </summary>
       event EventHandler<RequestCloseEventArgs> RequestClose;
        #endregion


    }
}
