/*
 * Decides EntityTypeProperty.FullSlopedBottomPlate for a wall. After the Unknown returns for null,
 * non-wall or missing bottom plate data, the consolidated bottom plates must form a single entry
 * that passes either IsUpwardAnglePitch or IsDownwardAnglePitch.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class FullSlopedBottomPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.FullSlopedBottomPlate;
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

            if(wallData.BottomPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.BottomPlateData, false);
            // The two direction tests are negated and joined with AND, so only a plate rejected by
            // both returns NotEqual, and a slope in either direction is accepted. The count check
            // runs first, so index 0 is read only on a one-entry list.
            if((consolidatedWallPlateData.Count != 1) || ((!GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[0].Pitch)) && (!GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[0].Pitch))))
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion

    }
}
