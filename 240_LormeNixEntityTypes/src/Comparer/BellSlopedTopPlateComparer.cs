/*
 * Decides whether a wall's top plate matches EntityTypeProperty.BellSlopedTopPlate. Compare
 * returns Unknown for null or non-wall data or a missing top plate. Otherwise it consolidates the
 * top plates and returns Equal only when exactly two plates remain, both pass the same direction
 * test, and their pitches meet the steepness order checked below.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class BellSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.BellSlopedTopPlate;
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
            if(data == null || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            IWallTypeData wallData = data as IWallTypeData;

            if(wallData.TopPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            // The count and index checks below act on the consolidated list that the helper
            // returns, not on the raw TopPlateData.
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.TopPlateData, true);
            ComparerResult result = ComparerResult.NotEqual;
            // Any other count, including an empty list, leaves the default NotEqual.
            if(consolidatedWallPlateData.Count == 2)
            {
                if(consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsUpwardAnglePitch(tp.Pitch)))
                {
                    // When both plates rise, plate 1 is passed first to IsSteeperPitch; the
                    // Mansard comparer passes them in the opposite order.
                    if(GeometryHelper.IsSteeperPitch(consolidatedWallPlateData[1].Pitch, consolidatedWallPlateData[0].Pitch))
                    {
                        result = ComparerResult.Equal;
                    }
                }
                else if(consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsDownwardAnglePitch(tp.Pitch)))
                {
                    // When both plates fall, the order flips and plate 0 is passed first. A rising
                    // plate paired with a falling one matches neither branch and stays NotEqual.
                    if(GeometryHelper.IsSteeperPitch(consolidatedWallPlateData[0].Pitch, consolidatedWallPlateData[1].Pitch))
                    {
                        result = ComparerResult.Equal;
                    }
                }
            }

            return result;
        }

        #endregion

    }
}
