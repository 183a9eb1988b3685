/*
 * Maps each material application category to the concrete piece class used for it, and creates a
 * new empty piece of that class on request. The map is filled once in the static constructor and
 * only read afterwards. Create looks up the category, builds the type by reflection and returns it
 * as a MemberPiece, so every mapped type must be MemberPiece or derive from it. A category not in
 * the map is rejected with an ArgumentException.
 */
using System;
using System.Collections.Generic;

using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public static class ItemFactory
    {
        /// <summary>
        /// Keyed by exact category. A subcategory does not inherit its parent's entry, so each
        /// subcategory needs its own line here.
        /// </summary>
        private static readonly IDictionary<MaterialApplicationCategory, Type> typeMap;

        /// <summary>
        /// Entries are assigned through the indexer, so a category listed twice takes the type from
        /// its last assignment instead of throwing.
        /// </summary>
        static ItemFactory()
        {
            typeMap = new Dictionary<MaterialApplicationCategory, Type>();

            // These categories get EntityPiece, which adds length, plies, notches, bevels, layers
            // and labels on top of what MemberPiece carries.
            typeMap[MaterialApplicationCategory.WallMembers] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Beam] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Post] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.WallMembers_Filler] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.WallMembers_Header] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.WallMembers_Wall] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.WallMembers_45DegreeCornerStud] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_Joist] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_ConventionalFraming] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_Blocking] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_ShearBlocking] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.RoofMembers_HeelBlocking] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_Joist] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_ParallelClosure] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_NonParallelClosure] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_Blocking] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_SquashBlocks] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_CantileverClosure] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing_Eliminators] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing_Stabilizers] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing_TrussBracing] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing_Bridging] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Bracing_StripBracing] = typeof(EntityPiece);
            // A parent and its subcategory can map to different types. FramingConnectors gives a
            // MemberPiece, while FramingConnectors_StrapTies gives an EntityPiece. The same split
            // holds for Bracing versus Bracing_SheetBracing and for Sheathing versus
            // Sheathing_RoofBattens.
            typeMap[MaterialApplicationCategory.FramingConnectors_StrapTies] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_FillerBlocks] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_CantileverFillerBlocks] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_BackerBlocks] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_WebStiffeners] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_CantileverReinforcement] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_BeveledWebStiffeners] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_LongCDXCantileverReinforcementMaterial] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.ReinforcementAccessories_ShortCDXCantileverReinforcementMaterial] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Sheathing_RoofBattens] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Ledgers] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.Strongback] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.FloorMembers_Ribbon] = typeof(EntityPiece);


            #region MemberPiece

            // These categories get a plain MemberPiece, which carries material, label, polygons
            // and entity member type but no length or plies.
            typeMap[MaterialApplicationCategory.FramingConnectors] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Sheathing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.WallMembers_ShearPanel_BraceFrame] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Bracing_SheetBracing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.FramingConnectors_ColumnCapsandBases] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.TrussConnectors] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Sheathing_FloorSheathing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Sheathing_RoofSheathing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Sheathing_CeilingSheathing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.FramingConnectors_DirectBearing] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Truss] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.Truss_MetalWeb] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.FramingConnectors_MetalPlate] = typeof(MemberPiece);
            typeMap[MaterialApplicationCategory.FramingConnectors_Hangers] = typeof(MemberPiece); 
            #endregion

            #region WoodWallMetalMemberPiece

            typeMap[MaterialApplicationCategory.Bracing_WallStripBracingAssembly] = typeof(WoodWallMetalMemberPiece);
            typeMap[MaterialApplicationCategory.Bracing_WallStripBracing] = typeof(WoodWallMetalMemberPiece);
            typeMap[MaterialApplicationCategory.WallTies] = typeof(WoodWallMetalMemberPiece);
            typeMap[MaterialApplicationCategory.Bracing_RolledStripBracing] = typeof(WoodWallMetalMemberPiece); 
            #endregion

            #region WoodWallAreaMemberPiece

            // Wall sheathing alone maps to WoodWallAreaMemberPiece. Floor, roof and ceiling
            // sheathing map to a plain MemberPiece.
            typeMap[MaterialApplicationCategory.Sheathing_WallSheathing] = typeof(WoodWallAreaMemberPiece); 
            #endregion

            // Part 185's categories: an adjustable column's cap piece is a truss web piece, which
            // the caller sets plies and orientation on as an entity piece; a lumber sheet whose
            // material is not a sheet or flat material is a piece of lumber.
            typeMap[MaterialApplicationCategory.Web] = typeof(EntityPiece);
            typeMap[MaterialApplicationCategory.LumberSheet] = typeof(EntityPiece);

        }

        /// <summary>
        /// Returns a new, unpopulated piece for the category, and the caller fills in material,
        /// label and geometry. For example, Create(MaterialApplicationCategory.FloorMembers_Joist)
        /// finds EntityPiece and returns a new EntityPiece typed as MemberPiece. The caller casts
        /// it back to reach Length or Plies.
        /// </summary>
        public static MemberPiece Create(MaterialApplicationCategory appCat)
        {
            Type pieceType;
            // TryGetValue avoids a KeyNotFoundException, so an unmapped category surfaces as an
            // ArgumentException that names the appCat parameter.
            if (!typeMap.TryGetValue(appCat, out pieceType))
            {
                throw new ArgumentException("Invalid application category", "appCat");
            }
            // nonPublic is true because EntityPiece has only an internal parameterless
            // constructor. Without it, Activator would throw MissingMethodException for every
            // category mapped to EntityPiece. The cast throws InvalidCastException if a mapped
            // type is not a MemberPiece.
            return (MemberPiece)Activator.CreateInstance(pieceType, true);
        }
    }
}
