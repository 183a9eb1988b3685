/*
 * Holds no logic of its own for EntityTypeProperty.TailBearingOnLeftBC. The constructor passes the
 * property, TailBearingLocations.LeftBottomChord and TailBearingLocations.None to
 * TailBearingBaseComparer, and the interface members return that base's stored fields.
 */
namespace LormeNix.EntityTypes.Comparer
{
    internal class TailBearingOnLeftBCComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnLeftBCComparer()
            : base(EntityTypeProperty.TailBearingOnLeftBC, TailBearingLocations.LeftBottomChord, TailBearingLocations.None) { }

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
        /// editorSettings is ignored; the verdict comes entirely from the base class's
        /// EvaluateProperty.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }
    }
}
