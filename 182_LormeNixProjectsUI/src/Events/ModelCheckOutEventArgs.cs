/*
 * Immutable payload pairing a model id with the IsCheckOut flag, so one event type covers both
 * directions of the change; both values are fixed by the constructor.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public class ModelCheckOutEventArgs : EventArgs
    {
        private readonly bool _isCheckOut;
        private readonly Guid _modelId;

        public ModelCheckOutEventArgs(bool isCheckOut, Guid modelId)
        {
            _isCheckOut = isCheckOut;
            _modelId = modelId;
        }

        public bool IsCheckOut
        {
            get { return _isCheckOut; }
        }

        public Guid ModelId
        {
            get { return _modelId; }
        }
    }
}
