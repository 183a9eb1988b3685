/*
 * Carries the object a factory has just created to DACCreated handlers, which must cast it.
 */
using System;

namespace LormeNix.Infrastructure.DAC
{
    public class DACCreatedEventArgs : EventArgs
    {
        private object _dac;

        public object NewDACInstance
        {
            get
            {
                return this._dac;
            }
            set
            {
                this._dac = value;
            }
        }
    }
}
