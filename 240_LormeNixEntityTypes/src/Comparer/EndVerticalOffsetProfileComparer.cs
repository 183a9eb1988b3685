/*
 * Tests a truss for EntityTypeProperty.EndVerticalOffsetProfile by comparing heights at the two
 * horizontal extremes of its bottom chord. Non-truss data or missing bottom chords give Unknown.
 * Otherwise the non-vertical bottom chords are scanned for the one that starts furthest left and
 * the one that ends furthest right. The property holds when these are different chords and their
 * outer end heights differ by more than Tolerance.Distance.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class EndVerticalOffsetProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.EndVerticalOffsetProfile;
            }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get
            {
                return ComparePrecedenceHint.Middle;
            }
        }

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if(data == null || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            ITrussTypeData trussData = (ITrussTypeData)data;

            if(trussData.BottomChordData == null)
            {
                return ComparerResult.Unknown;
            }

            ITrussChordData minXBottomChordData = null;
            ITrussChordData maxXBottomChordData = null;
            // Chords that pass IsVerticalPitch are skipped. On a tie in X the chord seen first is
            // kept, because both comparisons are strict.
            foreach(ITrussChordData chordData in trussData.BottomChordData)
            {
                if(!GeometryHelper.IsVerticalPitch(chordData.Pitch))
                {
                    if(minXBottomChordData == null)
                    {
                        minXBottomChordData = chordData;
                    }
                    else
                    {
                        if(chordData.StartPoint.X < minXBottomChordData.StartPoint.X)
                        {
                            minXBottomChordData = chordData;
                        }
                    }

                    if(maxXBottomChordData == null)
                    {
                        maxXBottomChordData = chordData;
                    }
                    else
                    {
                        if(chordData.EndPoint.X > maxXBottomChordData.EndPoint.X)
                        {
                            maxXBottomChordData = chordData;
                        }
                    }
                }
            }

            bool bValid = false;
            // This is a reference comparison. With no qualifying chords both variables are null,
            // and with one chord both hold the same object, so either case stays NotEqual without
            // reading any points.
            if (minXBottomChordData != maxXBottomChordData)
            {
                // Example: the left chord starts at (0, 0) and the right chord ends at (6000,
                // 300); the Y gap of 300 gives Equal if it exceeds Tolerance.Distance.
                bValid = Tolerance.Distance < System.Math.Abs(minXBottomChordData.StartPoint.Y - maxXBottomChordData.EndPoint.Y);
            }

            ComparerResult result = bValid ? ComparerResult.Equal : ComparerResult.NotEqual;

            return result;
        }

        #endregion
    }
}
