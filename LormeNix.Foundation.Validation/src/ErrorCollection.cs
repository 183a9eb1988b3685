using System.Collections.ObjectModel;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// The broken rules gathered while validating, observable so that views follow them.
    /// </summary>
    public class ErrorCollection : ObservableCollection<BrokenRule>
    {
    }
}
