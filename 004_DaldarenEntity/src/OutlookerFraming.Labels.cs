namespace Daldaren.Entity
{
    /// <summary>
    /// The outlooker framing set as an outlooker label holder (part 088's label generator labels the
    /// set as it labels its outlookers): its label takes the set's label line's masks
    /// (AutoFrameEntityBase's label mask members).
    /// </summary>
    public partial class OutlookerFraming : IEntityLabelOutlooker
    {
    }
}
