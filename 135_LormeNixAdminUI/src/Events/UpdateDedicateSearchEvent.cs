/*
 * Defines a Prism pub-sub event whose payload carries the publishing object, an untyped data
 * object and a Mode value. Sender and Data are fixed at construction, and only DedicatedSearchEnum
 * has a setter.
 */
using System;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Events;

namespace LormeNix.Admin.UI.Events
{
    public sealed class UpdateDedicateSearchEvent : PubSubEvent<UpdateDedicateSearchEventArgs>
    {
    }

    public class UpdateDedicateSearchEventArgs : EventArgs
    {
        private Mode _dedicatedSearchEnum;

        private readonly object _data;
        /// <summary>
        /// Sender and Data are both typed as object, so a subscriber must cast them to whatever
        /// types the publisher supplied.
        /// </summary>
        private readonly object _sender;

        public UpdateDedicateSearchEventArgs(object sender, object data, Mode dedicatedSearchEnum)
        {
            _sender = sender;
            _data = data;
            _dedicatedSearchEnum = dedicatedSearchEnum;
        }

        #region Public Properties


        public object Sender
        {
            get
            {
                return _sender;
            }
        }

        public object Data
        {
            get
            {
                return _data;
            }
        }

        public Mode DedicatedSearchEnum
        {
            get
            {
                return _dedicatedSearchEnum;
            }

            set
            {
                this._dedicatedSearchEnum = value;
            }
        }

        #endregion Public Properties

    } // class UpdateDedicateSearchEventArgs
} // namespace LormeNix.Admin.UI.Events
