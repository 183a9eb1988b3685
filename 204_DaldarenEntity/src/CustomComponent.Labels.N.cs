using Daldaren.Shared;

namespace Daldaren.Entity
{
    public partial class CustomComponent
    {
        /// <summary>
        /// Before all the component's labels are handed out: its bottom plate view label is made
        /// from its label where it is missing, and each label is shown in the view it is for (the
        /// label in the floor elevation, its copy in the bottom plate view).
        /// </summary>
        private void EnsureLabelsVisibility()
        {
            ILabel bottomPlateLabel = BottomPlateViewLabel;
            Label?.ForceLabelToView(ViewType.FloorElevation);
            bottomPlateLabel?.ForceLabelToView(ViewType.BottomPlateView);
        }
    }
}
