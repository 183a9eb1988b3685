/*
 * Binds EntityTypeProperty.TailBearingOnRightTC to TailBearingLocations.RightTopChord, with
 * TailBearingLocations.None, through the TailBearingBaseComparer constructor. PropertyType and
 * ComparePrecedence simply expose the base's fields.
 */
namespace LormeNix.EntityTypes.Comparer
{
    internal class TailBearingOnRightTCComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnRightTCComparer()
            : base(EntityTypeProperty.TailBearingOnRightTC, TailBearingLocations.RightTopChord, TailBearingLocations.None) { }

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
        /// The result is whatever the base EvaluateProperty returns for the data; editorSettings
        /// plays no part.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }
    }
}
