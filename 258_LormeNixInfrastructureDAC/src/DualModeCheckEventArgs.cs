using LormeNix.Infrastructure.Common;
using System;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>Event arguments for when checking dual mode applicability of a system function.</summary>
    public class DualModeCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Application whose dual mode eligibility is being checked.
        /// </summary>
        public DualModeApplication CallingApplication
        {
            get { return _callingApplication; }
            set { _callingApplication = value; }
        }

        private DualModeApplication _callingApplication;
    }
}
