/*
 * Decides whether wall data describes a wood wall: IsWall must be true and Construction must be
 * WoodWall. The result is Unknown when either value is unset or the data is not wall data.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a wood wall.
    /// </summary>
    internal class WoodWallComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.WallIsWood;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }

            IWallTypeData model = data as IWallTypeData;

            // Construction is required before IsWall is judged, so data with IsWall false but no
            // construction still gives Unknown.
            if (model.BasicWallTypeData == null || !model.BasicWallTypeData.IsWall.HasValue || !model.BasicWallTypeData.Construction.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicWallTypeData.IsWall.Value)
            {
                return ComparerResult.NotEqual;
            }

            // For example, a wall whose Construction is SolidWall returns NotEqual.
            if (model.BasicWallTypeData.Construction.Value != WallConstructionType.WoodWall)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
