namespace LormeNix.EntityTypes.Comparer
{
    using System.Collections.Generic;
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Scissor shape.
    /// </summary>
    internal class ScissorShapeComparer : IEntityTypePropertyComparer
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
            get { return EntityTypeProperty.PictureScissorShape; }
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

            ComparerResult result = ComparerResult.NotEqual;

            ITrussTypeData trussTypeData = data as ITrussTypeData;
            if ((null == trussTypeData) || null == trussTypeData.TopChordData || null == trussTypeData.BottomChordData)
            {
                return ComparerResult.Unknown;
            }

            int topChordCount = trussTypeData.TopChordData.Count;
            int botChordCount = trussTypeData.BottomChordData.Count;

            if (botChordCount >= 1 && botChordCount <= 2 && (topChordCount >= 1 && topChordCount <= 3))
            {
                // One bottom with three top chords, or two bottoms with one top, is never a
                // scissor.
                if ((botChordCount == 1 && topChordCount == 3) || (botChordCount == 2 && topChordCount == 1))
                {
                    return result;
                }

                IList<ITrussChordData> topChords = trussTypeData.TopChordData;
                IList<ITrussChordData> botChords = trussTypeData.BottomChordData;
                
                // Both the top and bottom start by rising, with the top steeper than the bottom.
                // That is the scissor profile.
                if (GeometryHelper.IsUpwardAnglePitch(botChords[0].Pitch) && GeometryHelper.IsUpwardAnglePitch(topChords[0].Pitch) && GeometryHelper.IsSteeperPitch(topChords[0].Pitch, botChords[0].Pitch))
                {
                    bool flag = true;
                    // With one bottom chord and one top chord it matches with no further checks.
                    // With two top chords the second must be flat.
                    if (botChordCount == 1)
                    {
                        if (topChordCount == 2)
                        {
                            flag = GeometryHelper.IsHorizontalPitch(topChords[1].Pitch);
                        }
                    }
                    else if (GeometryHelper.IsSamePitchInOppositeDirection(botChords[0].Pitch, botChords[1].Pitch))
                    {
                        if (topChordCount == 2)
                        {
                            flag = GeometryHelper.IsSamePitchInOppositeDirection(topChords[0].Pitch, topChords[1].Pitch);
                        }
                        else
                        {
                            flag = GeometryHelper.IsSamePitchInOppositeDirection(topChords[0].Pitch, topChords[2].Pitch) && GeometryHelper.IsHorizontalPitch(topChords[1].Pitch);
                        }
                    }
                    else
                    {
                        flag = false;
                    }

                    result = flag ? ComparerResult.Equal : ComparerResult.NotEqual;
                }
            }

            return result;
        }

        #endregion
    }

}
