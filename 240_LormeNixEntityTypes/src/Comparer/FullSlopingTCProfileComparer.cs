/*
 * Accepts a top chord profile that starts upward, ends downward, and in between rises, optionally
 * levels off for one horizontal chord, then falls. The first and last chords are checked up front.
 * The interior is then scanned with two flags that close off the rising and level phases once they
 * are passed. Null data, non-truss data or a missing top chord list gives Unknown.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class FullSlopingTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.FullSlopingTCProfile; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (data == null || !(data is ITrussTypeData))
                return ComparerResult.Unknown;

            ITrussTypeData truss = data as ITrussTypeData;

            if (truss.TopChordData == null)
                return ComparerResult.Unknown;

            ComparerResult isValid = ComparerResult.NotEqual;

            int tcChordCount = truss.TopChordData.Count;

            //Check for an upward start and a downward end
            if ((tcChordCount >= 2) && GeometryHelper.IsUpwardAnglePitch(truss.TopChordData[0].Pitch) && GeometryHelper.IsDownwardAnglePitch(truss.TopChordData[tcChordCount - 1].Pitch))
            {
                isValid = ComparerResult.Equal;

				// With only two chords there is no interior to scan, so up then down is Equal.
				if (tcChordCount == 2)
                {
                    isValid = ComparerResult.Equal;
                }
				else
                {
                    // checkUpwardPitch means an upward chord is still allowed, and
                    // checkHorizontalPitch means a horizontal chord is still allowed. Both go
                    // false after the first downward or horizontal interior chord, so only one
                    // horizontal chord can appear.
                    bool checkUpwardPitch = true;
                    bool checkHorizontalPitch = true;
                    // Covers the interior only, from index 1 to count − 2. For example, up, up,
                    // horizontal, down, down is Equal, while up, down, up, down fails at index 2.
                    for (int index = 1; index < tcChordCount - 1; index++)
                    {
                        ITrussChordData chordData = truss.TopChordData[index];
                        if (GeometryHelper.IsUpwardAnglePitch(chordData.Pitch))
                        {
                            if (!checkUpwardPitch)
                                return ComparerResult.NotEqual;
                        }
                        else if (GeometryHelper.IsDownwardAnglePitch(chordData.Pitch))
                        {
                            checkUpwardPitch = false;
                            checkHorizontalPitch = false;
                        }
                        else if (GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                        {
                            if (!checkHorizontalPitch)
                                return ComparerResult.NotEqual;
                            else
                            {
                                checkUpwardPitch = false;
                                checkHorizontalPitch = false;
                            }
                        }
                        else
                        {
                            // A chord that is neither upward, downward nor horizontal, such as a
                            // vertical one, rejects the profile.
                            return ComparerResult.NotEqual;
                        }
                    }
                }
            }

            return isValid;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
