using Daldaren.Shared;

namespace Daldaren.UI
{
    public abstract partial class BaseView
    {
        /// <summary>
        /// A view of the type whose tab goes after the frame's others (tab order -1), with the main
        /// frame as its MDI parent (the bill of materials view is made so).
        /// </summary>
        protected BaseView(MainFrame parent, ViewType viewType)
            : this(parent, viewType, -1)
        {
        }
    }
}
