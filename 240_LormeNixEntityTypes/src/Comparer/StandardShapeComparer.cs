namespace LormeNix.EntityTypes.Comparer
{
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Standard shape.
    /// </summary>
    internal class StandardShapeComparer : IEntityTypePropertyComparer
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
            get { return EntityTypeProperty.PictureStandardShape; }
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
            if ((null == data) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData trussTypeData = data as ITrussTypeData;
            if ((null == trussTypeData) || null == trussTypeData.TopChordData || null == trussTypeData.BottomChordData)
            {
                return ComparerResult.Unknown;
            }

            ComparerResult result = ComparerResult.NotEqual;

            int topChordCount = trussTypeData.TopChordData.Count;

            // One to five top chords over a single flat bottom chord, starting with a rising
            // chord; a four-chord top is never matched.
            if (trussTypeData.BottomChordData.Count == 1 && topChordCount >= 1 && topChordCount <= 5 &&
                GeometryHelper.IsHorizontalPitch(trussTypeData.BottomChordData[0].Pitch) &&
                GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[0].Pitch))
            {
                bool flag = false;

                // A single rising top chord counts as standard, e.g. a mono-pitch.
                if (topChordCount == 1)
                {
                    flag = true;
                }
                else if (topChordCount == 2)
                {
                    // Two chords match either as an equal-pitch peak or as a rise followed by a
                    // flat run.
                    flag = (GeometryHelper.IsSamePitchInOppositeDirection(trussTypeData.TopChordData[0].Pitch, trussTypeData.TopChordData[1].Pitch) ||
                            GeometryHelper.IsHorizontalPitch(trussTypeData.TopChordData[1].Pitch));
                }
                else if (topChordCount == 3)
                {
                    flag = GeometryHelper.IsSamePitchInOppositeDirection(trussTypeData.TopChordData[0].Pitch, trussTypeData.TopChordData[2].Pitch) &&
                           GeometryHelper.IsHorizontalPitch(trussTypeData.TopChordData[1].Pitch);

                    if (!flag)
                    {
                        // Also accepted: rise, flat, then vertical, i.e. a cut-off mono shape.
                        flag = GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[0].Pitch) &&
                               GeometryHelper.IsHorizontalPitch(trussTypeData.TopChordData[1].Pitch) &&
                               GeometryHelper.IsVerticalPitch(trussTypeData.TopChordData[2].Pitch);
                    }
                }
                else if (topChordCount == 5)
                {
                    // Five chords need equal and opposite outer slopes with vertical, flat and
                    // vertical steps in the middle.
                    flag = GeometryHelper.IsSamePitchInOppositeDirection(trussTypeData.TopChordData[0].Pitch, trussTypeData.TopChordData[4].Pitch) &&
                           GeometryHelper.IsVerticalPitch(trussTypeData.TopChordData[1].Pitch) &&
                           GeometryHelper.IsHorizontalPitch(trussTypeData.TopChordData[2].Pitch) &&
                           GeometryHelper.IsVerticalPitch(trussTypeData.TopChordData[3].Pitch);
                }

                result = flag ? ComparerResult.Equal : result;
            }

            return result;
        }

        #endregion
    }

}
