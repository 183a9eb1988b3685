using System;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// An imported wall: thickness and heights in internal units, exterior and load bearing flags.
    /// </summary>
    [Serializable]
    public class WallImportArgs : EntityImportArgs
    {
        public float WallThickness { get; set; }
        public float BottomHeight { get; set; }
        public float TopHeight { get; set; }
        public bool IsExterior { get; set; }
        public bool IsLoadBearing { get; set; }
    }

    /// <summary>
    /// An imported wall opening (window or door): rough opening size and header height in internal units.
    /// </summary>
    [Serializable]
    public class OpeningImportArgs : EntityImportArgs
    {
        public bool IsWindow { get; set; }
        public float RoughOpeningWidth { get; set; }
        public float RoughOpeningHeight { get; set; }
        public float HeaderHeight { get; set; }

        // The opening's framing as the imported job gave it (part 204's opening takes each one that
        // is set in place of its settings): null or empty when the job gave none.

        /// <summary>The cripples' layout above the opening: 0 normal, else spaced; and their spacing.</summary>
        public int? TopCrippleLayout { get; set; }

        public float? CrippleSpacing { get; set; }

        /// <summary>The cripple layouts above and below the opening, and the header style, by name.</summary>
        public string StudsAboveOpeningStyle { get; set; }

        public string StudsBelowOpeningStyle { get; set; }

        public string HeaderStyleName { get; set; }

        public bool? IncludeHeaderSill { get; set; }

        /// <summary>The plies of the window sill, the king studs and trimmers at each side, and the header (0: not given).</summary>
        public int? WindowSillPlies { get; set; }

        public int? LeftKingStudPly { get; set; }

        public int? RightKingStudPly { get; set; }

        public int? LeftTrimmerPly { get; set; }

        public int? RightTrimmerPly { get; set; }

        public int HeaderPlies { get; set; }

        /// <summary>The materials of the opening's members as the imported job named them.</summary>
        public WallMemberMaterialImportInfo HeaderMaterial { get; set; }

        public WallMemberMaterialImportInfo CrippleMaterial { get; set; }

        public WallMemberMaterialImportInfo HeaderSillMaterial { get; set; }

        public WallMemberMaterialImportInfo WindowSillMaterial { get; set; }

        public WallMemberMaterialImportInfo FillerMaterial { get; set; }

        public WallMemberMaterialImportInfo LeftKingStudMaterial { get; set; }

        public WallMemberMaterialImportInfo RightKingStudMaterial { get; set; }

        public WallMemberMaterialImportInfo LeftTrimmerMaterial { get; set; }

        public WallMemberMaterialImportInfo RightTrimmerMaterial { get; set; }
    }
}
