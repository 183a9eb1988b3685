using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The hip infill entity, which no part declares: written from part 088's auto-frame manager, which
// builds it from a hip infill template, and part 004's interactive auto-frame, which gathers it; with
// only the members they call.
namespace Daldaren.Entity
{
    /// <summary>
    /// The infill of a hip end: the area between its top chords and its bottom chord in the infill's
    /// plane, with how it is filled (its properties) and the lay-in gable trusses' settings.
    /// </summary>
    public partial class HipInfill : EntityBase
    {
        public HipInfill(HipInfillProperties properties, LayinGableTrussProperties layinGableProperties, TrussPlane infillPlane,
            EntitySegmentCollection chords, EntitySegment bottomChord)
        {
            Properties = properties;
            LayinGableProperties = layinGableProperties;
            InfillPlane = infillPlane;
            Chords = chords;
            BottomChord = bottomChord;
        }

        public override string EntityName
        {
            get { return nameof(HipInfill); }
        }

        public override string EntityTypeName
        {
            get { return nameof(HipInfill); }
        }

        /// <summary>
        /// How the hip end is filled (the infill method, its set-down).
        /// </summary>
        public HipInfillProperties Properties { get; }

        /// <summary>
        /// The settings of the lay-in gable trusses that fill it by that method.
        /// </summary>
        public LayinGableTrussProperties LayinGableProperties { get; }

        /// <summary>
        /// The plane the infill lies in.
        /// </summary>
        public TrussPlane InfillPlane { get; }

        /// <summary>
        /// The top chords that bound the infill.
        /// </summary>
        public EntitySegmentCollection Chords { get; }

        /// <summary>
        /// The bottom chord line that closes it.
        /// </summary>
        public EntitySegment BottomChord { get; }
    }
}
