using DevExpress.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress DXMouseEventArgs
    /// </summary>
    public class LormeNixDevExDXMouseEventArgs
    {
        private DXMouseEventArgs _wrappedDXMouseEventArgs;

        internal DXMouseEventArgs WrappedDXMouseEventArgs
        {
            get { return _wrappedDXMouseEventArgs; }
        }

        /// <summary>
        /// Provides a LormeNixDevEx wrapper around a DevexExpress DXMouseEventArgs
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExDXMouseEventArgs(System.EventArgs args)
        {
            // This is a direct cast, so any EventArgs that is not a DXMouseEventArgs throws
            // InvalidCastException here rather than on first use.
            _wrappedDXMouseEventArgs = (DXMouseEventArgs)args;
        }

        /// <summary>
        /// Returns the location
        /// </summary>
        public Point Location
        {
            get
            {
                return _wrappedDXMouseEventArgs.Location;
            }
        }

        /// <summary>
        /// Returns the buttons
        /// </summary>
        public MouseButtons Button
        {
            get
            {
                return _wrappedDXMouseEventArgs.Button;
            }
        }

        /// <summary>
        /// Sets whether or not DX should handle the event
        /// </summary>
        public bool Handled
        {
            get
            {
                return _wrappedDXMouseEventArgs.Handled;
            }
            set
            {
                // Setting Handled writes through to the wrapped DevExpress args, so the grid sees
                // the change when the handler returns.
                _wrappedDXMouseEventArgs.Handled = value;
            }
        }

        /// <summary>
        /// Converts from the Winforms MouseEventArgs to LormeNixDevExDXMouseEventArgs
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static LormeNixDevExDXMouseEventArgs GetMouseArgs(MouseEventArgs args)
        {
            // GetMouseArgs hands back a DXMouseEventArgs, so the cast in the constructor always
            // succeeds on this path.
            return new LormeNixDevExDXMouseEventArgs(DXMouseEventArgs.GetMouseArgs(args));
        }
    }
}
