using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>What the reports (part 186) read of a wood wall: its cut list, its consolidated
    /// material list and its dimension settings (part 204's WoodWall holds each under the same name).</summary>
    public partial interface IWoodWall
    {
        /// <summary>The wall's consolidated material list (one item per material, with its members).</summary>
        ConsolidatedMaterialListItemCollection MaterialListItems { get; }

        /// <summary>Builds the wall's consolidated material list again from its components.</summary>
        void UpdateMaterialListItems();

        /// <summary>The entities of the given types that the wall's cut list shows.</summary>
        EntityCollection GetAllEntitiesInCutlistOfType(bool recursive, params System.Type[] types);

        /// <summary>The entities among the given ones, of the given types, that the wall's cut list shows.</summary>
        EntityCollection GetAllEntitiesInCutlistOfType(IEnumerable<IEntity> cutlistEntities, bool recursive, params System.Type[] types);

        /// <summary>The label the wall's cut list gives the member.</summary>
        string GetCutListMemberLabel(IDisplayInWallCutList entity);

        /// <summary>How the wall's elevation is dimensioned.</summary>
        WallAutoDimensionProperties AutoDimensionProps { get; }
    }

    /// <summary>What the reports (part 186) read of a wood wall member (part 204's WoodWallMember
    /// holds it under the same name).</summary>
    public partial interface IWoodWallMember
    {
        /// <summary>The member's material list entry (its material, size, attachment and label).</summary>
        MaterialListItem MaterialListEntry { get; }
    }
}
