namespace LormeNix.EntityTypes.Comparer
{
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Dual Pitch shape.
    /// </summary>
    internal class DualPitchShapeComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <summary>
        /// Gets the entity property that this comparer compares.
        /// </summary>
        /// <value>
        /// The entity prop.
        /// </value>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PictureDualPitchShape; }
        }

        /// <summary>
        /// Returns the precedence hint that this comparer has when comparing.
        /// </summary>
        /// <value>
        /// The compare precedence.
        /// </value>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Compares an entity type picture shape against the type of property.
        /// </summary>
        /// <param name="data">
        /// The entity's data.
        /// </param>
        /// <param name="editorSettings">
        /// The editor settings.
        /// </param>
        /// <returns>
        /// A value of equal if the entity is the same shape
        /// as the property; not equal, (or unknown if some
        /// required information is missing).
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            ITrussTypeData trussTypeData = data as ITrussTypeData;
            if ((null == trussTypeData) || null == trussTypeData.TopChordData || null == trussTypeData.BottomChordData)
            {
                return ComparerResult.Unknown;
            }

            ComparerResult result = ComparerResult.NotEqual;

            // Two or three top chords, the first rising and the last falling at a different pitch,
            // are needed. Equal rise and fall would be a standard shape.
            if (trussTypeData.BottomChordData.Count == 1 && trussTypeData.TopChordData.Count >= 2 &&
                trussTypeData.TopChordData.Count <= 3 &&
                GeometryHelper.IsHorizontalPitch(trussTypeData.BottomChordData[0].Pitch) &&
                GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[0].Pitch))
            {
                bool flag = false;

                if (trussTypeData.TopChordData.Count == 2)
                {
                    flag = GeometryHelper.IsDownwardAnglePitch(trussTypeData.TopChordData[1].Pitch) && !GeometryHelper.IsSamePitchInOppositeDirection(trussTypeData.TopChordData[0].Pitch, trussTypeData.TopChordData[1].Pitch);
                }
                else
                {
                    // With three top chords the middle one must be flat, i.e. a flat-topped truss
                    // with unequal slopes.
                    flag = GeometryHelper.IsDownwardAnglePitch(trussTypeData.TopChordData[2].Pitch) && !GeometryHelper.IsSamePitchInOppositeDirection(trussTypeData.TopChordData[0].Pitch, trussTypeData.TopChordData[2].Pitch) && GeometryHelper.IsHorizontalPitch(trussTypeData.TopChordData[1].Pitch);
                }

                result = flag ? ComparerResult.Equal : result;
            }

            return result;
        }

        #endregion
    }

}
