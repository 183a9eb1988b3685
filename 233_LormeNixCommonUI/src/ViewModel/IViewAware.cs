/*
 * View model contract that also exposes its view, typed as T.
 */
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Common.UI.ViewModel
{
    public interface IViewAware<T>: IViewModel
    {
        T View { get; }
    }
}
