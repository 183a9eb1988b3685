/*
 * Decides whether wall data describes a solid wall: IsWall must be true and Construction must be
 * SolidWall. It reads the same two values as the wood wall check and differs only in the
 * construction type sought.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a solid wall.
    /// </summary>
    internal class SolidWallComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.WallIsSolid;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }

            IWallTypeData model = data as IWallTypeData;

            // Construction is required even when IsWall is false, so missing construction data
            // gives Unknown rather than NotEqual.
            if (model.BasicWallTypeData == null || !model.BasicWallTypeData.IsWall.HasValue || !model.BasicWallTypeData.Construction.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicWallTypeData.IsWall.Value)
            {
                return ComparerResult.NotEqual;
            }

            // For example, a wall whose Construction is WoodWall returns NotEqual here.
            if (model.BasicWallTypeData.Construction.Value != WallConstructionType.SolidWall)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
