/*
 * Decides whether wall data describes an internal wall: the entity must be flagged as a wall and
 * its Location must be Internal.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is an internal wall.
    /// </summary>
    internal class InternalWallComparer: IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.WallIsInternal;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }

            IWallTypeData model = data as IWallTypeData;

            // IsWall and Location are both required up front, so a missing Location yields Unknown
            // even when IsWall alone would already rule the entity out.
            if (model.BasicWallTypeData == null || !model.BasicWallTypeData.IsWall.HasValue || !model.BasicWallTypeData.Location.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicWallTypeData.IsWall.Value)
            {
                return ComparerResult.NotEqual;
            }

            // For example, a wall whose Location is External passes the wall check but returns
            // NotEqual here.
            if (model.BasicWallTypeData.Location.Value != WallLocationType.Internal)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
