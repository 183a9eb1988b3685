/*
 * Wraps a DevExpress ProcessNewValueEventArgs. DisplayValue and Handled are both read from and
 * written to the wrapped args, so a handler's changes land in that object rather than in this
 * wrapper.
 */
using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExProcessNewValueEventArgs
    {
        private readonly ProcessNewValueEventArgs _wrappedArgs;

        public LormeNixDevExProcessNewValueEventArgs(ProcessNewValueEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public object DisplayValue
        {
            get => _wrappedArgs.DisplayValue;
            set => _wrappedArgs.DisplayValue = value;
        }

        public bool Handled
        {
            get => _wrappedArgs.Handled;
            set => _wrappedArgs.Handled = value;
        }
    }
}
