/*
 * Classifies a wall's top plate as EntityTypeProperty.MansardSlopedTopPlate. It uses the same
 * shape as the bell check, with the steepness order reversed. Null, non-wall or missing top plate
 * data gives Unknown. Otherwise exactly two consolidated plates sharing one direction are
 * required.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class MansardSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.MansardSlopedTopPlate;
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
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.TopPlateData, true);
            ComparerResult result = ComparerResult.NotEqual;
            // Any other count, including an empty list, leaves NotEqual.
            if(consolidatedWallPlateData.Count == 2)
            {
                if(consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsUpwardAnglePitch(tp.Pitch)))
                {
                    // When both plates rise, plate 0 is passed first to IsSteeperPitch, the
                    // reverse of the bell comparer.
                    if(GeometryHelper.IsSteeperPitch(consolidatedWallPlateData[0].Pitch, consolidatedWallPlateData[1].Pitch))
                    {
                        result = ComparerResult.Equal;
                    }
                }
                else if(consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsDownwardAnglePitch(tp.Pitch)))
                {
                    // When both plates fall, plate 1 is passed first. A rising plate paired with a
                    // falling one matches neither branch and stays NotEqual.
                    if(GeometryHelper.IsSteeperPitch(consolidatedWallPlateData[1].Pitch, consolidatedWallPlateData[0].Pitch))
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
