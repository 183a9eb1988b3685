using Daldaren.ServiceInterfaces;

namespace Daldaren.UI.LocalCommandHandlers
{
    /// <summary>
    /// A view of the main frame told that its job changed (the settings commands after the colour
    /// settings change): the frame's views are BaseViews, which take the job anew.
    /// </summary>
    internal static class ViewJobChanged
    {
        public static void JobChanged(this IView view)
        {
            (view as BaseView)?.JobChanged();
        }
    }
}
