using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The outlooker framing set as an outlooker label holder (part 088's label generator labels the
    /// set as it labels its outlookers): its label takes the set's label line's masks.
    /// </summary>
    public partial class OutlookerFraming : IEntityLabelOutlooker
    {
        public Mask GetLabelMask()
        {
            return LabelMask;
        }

        public Mask GetDesignTagMask()
        {
            return GetLabelMask();
        }

        public void SetLabelMasks()
        {
            if (Label != null)
            {
                Label.Mask = GetLabelMask();
                Label.ColorMask = GetLabelMask();
            }
        }
    }
}
