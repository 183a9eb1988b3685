/*
 * Ordered list of command bindings kept per element by CommandBindingHelper.
 */
using System.Collections.ObjectModel;

namespace LormeNix.Foundation.UI.Helpers
{
    public class StaticCommandBindingsCollection : Collection<StaticCommandBinding>
    {
    }

    
}
