/*
 * Delegates everything for EntityTypeProperty.TailBearingOnLeftTC to TailBearingBaseComparer. The
 * constructor supplies TailBearingLocations.LeftTopChord with TailBearingLocations.None, and the
 * properties echo the base's fields.
 */
namespace LormeNix.EntityTypes.Comparer
{
    internal class TailBearingOnLeftTCComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnLeftTCComparer()
            : base(EntityTypeProperty.TailBearingOnLeftTC, TailBearingLocations.LeftTopChord, TailBearingLocations.None) { }

        public EntityTypeProperty PropertyType
        {
            get
            {
                return _propertyType;
            }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get
            {
                return _comparePrecedence;
            }
        }

        /// <summary>
        /// The editor settings go unused; only the data reaches EvaluateProperty in the base class.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }
    }
}
