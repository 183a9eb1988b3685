using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Common.UI.Events
{
    /// <summary>
    /// This arguments is raised when business entities is saved outside the current view context.
    /// </summary>
    /// <remarks>
    /// The following parameters are passed along with the arguments:
    /// 1.) ShellID - The ID of the shell on which the event was raised.
    /// 2.) Sender - The sender of the event
    /// 3.) Data - The data saved
    /// </remarks>
    public sealed class DataChangedEventArgs : ShellAwareEventArgs
    {
        #region Private Fields

        /// <summary>
        /// Both values are stored as given; the event itself never checks them for null.
        /// </summary>
        private readonly object _sender;
        private readonly object _data;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataChangedEventArgs"/> class.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="data">The data saved.</param>
        /// <param name="shellId">The shell ID.</param>
        public DataChangedEventArgs(object sender, object data, Guid shellId)
            : base(shellId)
        {
            // The shell id goes to the base so that subscribers can tell which shell raised the
            // change.
            this._sender = sender;
            this._data = data;            
        }

        #endregion Constructor

        #region Properties

        /// <summary> 
        /// Gets the data.
        /// </summary>
        /// <remarks>The information of the data saved.</remarks>
        public object Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Gets the sender.
        /// </summary>
        /// <remarks>The sender of the event.</remarks>
        public object Sender
        {
            get
            {
                return _sender;
            }
        }

        #endregion Properties
    }
}
