namespace Daldaren.Entity
{
    /// <summary>
    /// The cantilevered gable framing set as a gable framing label holder (part 088's label generator
    /// labels it as it labels the gable end bracing): its label takes the set's label line's masks
    /// (AutoFrameEntityBase's label mask members).
    /// </summary>
    public partial class GableFraming : IEntityLabelGableFraming
    {
    }
}
