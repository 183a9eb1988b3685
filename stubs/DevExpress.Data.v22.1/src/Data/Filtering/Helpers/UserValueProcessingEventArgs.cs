// Stand-in for DevExpress.Data.Filtering.Helpers.UserValueProcessingEventArgs (DevExpress.Data.v22.1): a value of a user type that a handler writes as text and a tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    public class UserValueProcessingEventArgs : EventArgs
    {
        public UserValueProcessingEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public string Data { get; set; }

        public string Tag { get; set; }

        public bool Handled { get; set; }
    }
}
