/*
 * Decides EntityTypeProperty.DoubleSlopedTopPlate for a wall. Null or non-wall data, or a missing
 * top plate, gives Unknown. Equal needs exactly two consolidated plates, the first passing
 * IsUpwardAnglePitch and the second passing IsDownwardAnglePitch.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class DoubleSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.DoubleSlopedTopPlate;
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
            // The count test short-circuits first, so the index reads only run on a two-entry
            // list. For example [up, down] gives Equal, while [down, up] or [up, up] gives
            // NotEqual. Unlike the Northlight check, the junction positions are not compared.
            if((consolidatedWallPlateData.Count != 2) || ((!GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[0].Pitch)) || (!GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[1].Pitch))))
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion

    }
}
