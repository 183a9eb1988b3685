/*
 * Decides whether wall data describes a non-load-bearing wall: IsWall must be true and SupportType
 * must be NonLoadBearing, with Unknown whenever either value is unset.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class NonLoadBearingWallComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.WallIsNonLoadBearing;
        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }

            IWallTypeData model = data as IWallTypeData;

            // Both values are required before any verdict, so a missing SupportType returns
            // Unknown even if IsWall is already false.
            if (model.BasicWallTypeData == null || !model.BasicWallTypeData.IsWall.HasValue || !model.BasicWallTypeData.SupportType.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicWallTypeData.IsWall.Value)
            {
                return ComparerResult.NotEqual;
            }

            // LoadBearing or any other support type gives NotEqual; only NonLoadBearing reaches
            // Equal.
            if (model.BasicWallTypeData.SupportType.Value != WallSupportType.NonLoadBearing)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
