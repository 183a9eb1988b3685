/*
 * Read-only wrapper over a DevExpress SelectionChangedEventArgs, giving the collection change
 * action and the controller row.
 */
using System.ComponentModel;
using DevExpress.Data;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExSelectionChangedEventArgs
    {
        private readonly SelectionChangedEventArgs _wrappedArgs;

        public LormeNixDevExSelectionChangedEventArgs(SelectionChangedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        /// <summary>
        /// Builds its own SelectionChangedEventArgs with that type's parameterless constructor.
        /// Action and ControllerRow then report whatever defaults that constructor sets.
        /// </summary>
        public LormeNixDevExSelectionChangedEventArgs()
        {
            _wrappedArgs = new SelectionChangedEventArgs();
        }

        public CollectionChangeAction Action => _wrappedArgs.Action;

        public int ControllerRow => _wrappedArgs.ControllerRow;
    }
}
