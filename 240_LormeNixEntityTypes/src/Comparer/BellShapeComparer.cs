namespace LormeNix.EntityTypes.Comparer
{
    using System.Collections.Generic;
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Bell shape.
    /// </summary>
    internal class BellShapeComparer : IEntityTypePropertyComparer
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
            get { return EntityTypeProperty.PictureBellShape; }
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

            if (trussTypeData.BottomChordData.Count == 1 && topChordCount >= 2 && topChordCount <= 5 &&
                GeometryHelper.IsHorizontalPitch(trussTypeData.BottomChordData[0].Pitch) &&
                GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[0].Pitch) &&
                GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[1].Pitch))
            {
                IList<ITrussChordData> topChords = trussTypeData.TopChordData;
                ITrussChordData centerChord = null;
                // Any vertical chord rules out a bell; at most one flat chord is allowed, used as
                // the centre.
                foreach (ITrussChordData chord in topChords)
                {
                    if (GeometryHelper.IsVerticalPitch(chord.Pitch))
                    {
                        return result;
                    }

                    if (GeometryHelper.IsHorizontalPitch(chord.Pitch))
                    {
                        if (null == centerChord)
                        {
                            centerChord = chord;
                        }
                        else
                        {
                            return result;
                        }
                    }
                }

                int half = topChordCount / 2;
                int numCenter = (null != centerChord) ? 1 : 0;

                // The chords must split into two equal halves plus the optional centre. Example: 5
                // chords means half 2 plus a centre; 4 chords with a flat one gives 2*2+1=5≠4, so
                // it fails.
                if ((half * 2 + numCenter) != topChordCount)
                {
                    return result;
                }

                if (null != centerChord)
                {
                    // A centre chord needs at least two chords on each side, so five chords.
                    if (topChordCount < 5)
                    {
                        return result;
                    }

                    if (half != topChords.IndexOf(centerChord))
                    {
                        return result;
                    }
                }

                // Two rising chords with the second steeper are accepted without a mirror check.
                if ((null == centerChord) && (2 == topChordCount))
                {
                    return GeometryHelper.IsSteeperPitch(topChords[1].Pitch, topChords[0].Pitch) ? ComparerResult.Equal : result;
                }

                // Each chord must mirror its counterpart from the far end, and each left-side
                // chord must be steeper than the one before it. Example with 4 chords: pairs (0,3)
                // and (1,2), and 1 steeper than 0.
                for (int i = 0; i < half; ++i)
                {
                    if (!GeometryHelper.IsSamePitchInOppositeDirection(topChords[i].Pitch, topChords[topChordCount - i - 1].Pitch))
                    {
                        return result;
                    }

                    if (i > 0 && !GeometryHelper.IsSteeperPitch(topChords[i].Pitch, topChords[i - 1].Pitch))
                    {
                        return result;
                    }
                }

                result = ComparerResult.Equal;
            }

            return result;
        }

        #endregion
    }
}
