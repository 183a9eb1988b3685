/*
 * Decides whether wall data describes a load-bearing wall: the entity must be flagged as a wall
 * and its SupportType must be LoadBearing. It reads SupportType, not Location or Construction, so
 * it needs neither of those values.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a load bearing wall.
    /// </summary>
    internal class LoadBearingWallComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.WallIsLoadBearing;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }

            IWallTypeData model = data as IWallTypeData;

            // Requiring SupportType as well as IsWall means a missing SupportType gives Unknown
            // even for data whose IsWall is false.
            if (model.BasicWallTypeData == null || !model.BasicWallTypeData.IsWall.HasValue || !model.BasicWallTypeData.SupportType.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicWallTypeData.IsWall.Value)
            {
                return ComparerResult.NotEqual;
            }

            // Any other support type, including NonLoadBearing, gives NotEqual.
            if (model.BasicWallTypeData.SupportType.Value != WallSupportType.LoadBearing)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
