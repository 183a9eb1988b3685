using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The materials a wood wall frames with, one selection for each kind of member. The
    /// settings do not change once made; each NewInstance gives a copy with one selection (or
    /// all of them) replaced. A kind with no selection yet reads null.
    /// </summary>
    [Serializable]
    public sealed class WoodWallMaterialProperties
    {
        /// <summary>The selection a NewInstance call replaces; AllDefaultLists replaces them all.
        /// The header kinds are set under two names (the opening's and the header type's).</summary>
        public enum WoodWallMaterialSelectionType
        {
            AllDefaultLists,
            Stud,
            FlatStud,
            RungStud,
            Block,
            NailerMaterial,
            CriticalStudMaterial,
            KingStudMaterialPicker,
            TrimmerMaterialPicker,
            PackingStudsMaterialPicker,
            CrippleOpeningMaterial,
            PitchBreak,
            TopPlateMaterialPicker,
            VeryTopPlateMaterialPicker,
            CappingPlateMaterialPicker,
            BottomPlateMaterialPicker,
            VeryBottomPlateMaterialPicker,
            TypeHeaderBackerMaterialPicker,
            TypeHeaderCapMaterialPicker,
            TypeHeaderCrippleMaterialPicker,
            TypeHeaderSillMaterialPicker,
            WindowSillMaterialPicker1,
            WindowSillOpeningMaterial2,
            WindowSillOpeningMaterial3,
            WindowSillOpeningMaterial4,
            WindowSillOpeningMaterial5,
            FillerBottomPlateMaterialPicker1,
            FillerBottomPlateMaterialPicker2,
            FillerBottomPlateMaterialPicker3,
            FillerBottomPlateMaterialPicker4,
            FillerBottomPlateMaterialPicker5,
            HeaderCapMaterial = TypeHeaderCapMaterialPicker,
            HeaderHeaderSillMaterial = TypeHeaderSillMaterialPicker
        }

        private readonly Dictionary<WoodWallMaterialSelectionType, NonDesignMaterialSelection> selections =
            new Dictionary<WoodWallMaterialSelectionType, NonDesignMaterialSelection>();

        private WoodWallMaterialProperties()
        {
        }

        private WoodWallMaterialProperties(WoodWallMaterialProperties source)
        {
            foreach (var pair in source.selections)
            {
                selections[pair.Key] = pair.Value;
            }
        }

        public static WoodWallMaterialProperties NewInstance()
        {
            return new WoodWallMaterialProperties();
        }

        /// <summary>Every kind of member framed with one material.</summary>
        public static WoodWallMaterialProperties NewInstance(NonDesignMaterialSelection material)
        {
            return NewInstance(new WoodWallMaterialProperties(), WoodWallMaterialSelectionType.AllDefaultLists, material);
        }

        /// <summary>A copy with one kind's material (every kind's for AllDefaultLists) replaced.</summary>
        public static WoodWallMaterialProperties NewInstance(WoodWallMaterialProperties source, WoodWallMaterialSelectionType type, NonDesignMaterialSelection material)
        {
            var result = source == null ? new WoodWallMaterialProperties() : new WoodWallMaterialProperties(source);
            if (type == WoodWallMaterialSelectionType.AllDefaultLists)
            {
                foreach (WoodWallMaterialSelectionType each in Enum.GetValues(typeof(WoodWallMaterialSelectionType)))
                {
                    if (each != WoodWallMaterialSelectionType.AllDefaultLists)
                    {
                        result.selections[each] = material;
                    }
                }
            }
            else
            {
                result.selections[type] = material;
            }
            return result;
        }

        private NonDesignMaterialSelection Get(WoodWallMaterialSelectionType type)
        {
            selections.TryGetValue(type, out var selection);
            return selection;
        }

        public NonDesignMaterialSelection StudMaterialPicker => Get(WoodWallMaterialSelectionType.Stud);

        public NonDesignMaterialSelection JunctionStudPicker => Get(WoodWallMaterialSelectionType.FlatStud);

        public NonDesignMaterialSelection RungMaterialPicker => Get(WoodWallMaterialSelectionType.RungStud);

        public NonDesignMaterialSelection BlockMaterialPicker => Get(WoodWallMaterialSelectionType.Block);

        public NonDesignMaterialSelection NailerMaterialPicker => Get(WoodWallMaterialSelectionType.NailerMaterial);

        public NonDesignMaterialSelection CriticalStudMaterialPicker => Get(WoodWallMaterialSelectionType.CriticalStudMaterial);

        public NonDesignMaterialSelection KingStudMaterialPicker => Get(WoodWallMaterialSelectionType.KingStudMaterialPicker);

        public NonDesignMaterialSelection TrimmerMaterialPicker => Get(WoodWallMaterialSelectionType.TrimmerMaterialPicker);

        public NonDesignMaterialSelection PackingStudMaterialPicker => Get(WoodWallMaterialSelectionType.PackingStudsMaterialPicker);

        public NonDesignMaterialSelection CrippleMaterialPicker => Get(WoodWallMaterialSelectionType.CrippleOpeningMaterial);

        public NonDesignMaterialSelection PitchbreakMaterialPicker => Get(WoodWallMaterialSelectionType.PitchBreak);

        public NonDesignMaterialSelection TopPlateMaterialPicker => Get(WoodWallMaterialSelectionType.TopPlateMaterialPicker);

        public NonDesignMaterialSelection VeryTopPlateMaterialPicker => Get(WoodWallMaterialSelectionType.VeryTopPlateMaterialPicker);

        public NonDesignMaterialSelection CappingPlateMaterialPicker => Get(WoodWallMaterialSelectionType.CappingPlateMaterialPicker);

        public NonDesignMaterialSelection BottomPlateMaterialPicker => Get(WoodWallMaterialSelectionType.BottomPlateMaterialPicker);

        public NonDesignMaterialSelection VeryBottomPlateMaterialPicker => Get(WoodWallMaterialSelectionType.VeryBottomPlateMaterialPicker);

        public NonDesignMaterialSelection HeaderBackerMaterialPicker => Get(WoodWallMaterialSelectionType.TypeHeaderBackerMaterialPicker);

        public NonDesignMaterialSelection HeaderCapMaterialPicker => Get(WoodWallMaterialSelectionType.TypeHeaderCapMaterialPicker);

        public NonDesignMaterialSelection HeaderCrippleMaterialPicker => Get(WoodWallMaterialSelectionType.TypeHeaderCrippleMaterialPicker);

        public NonDesignMaterialSelection HeaderSillMaterialPicker => Get(WoodWallMaterialSelectionType.TypeHeaderSillMaterialPicker);

        public NonDesignMaterialSelection WindowSillMaterialPicker => Get(WoodWallMaterialSelectionType.WindowSillMaterialPicker1);

        public NonDesignMaterialSelection WindowSillMaterialPickerPlyTwo => Get(WoodWallMaterialSelectionType.WindowSillOpeningMaterial2);

        public NonDesignMaterialSelection WindowSillMaterialPickerPlyThree => Get(WoodWallMaterialSelectionType.WindowSillOpeningMaterial3);

        public NonDesignMaterialSelection WindowSillMaterialPickerPlyFour => Get(WoodWallMaterialSelectionType.WindowSillOpeningMaterial4);

        public NonDesignMaterialSelection WindowSillMaterialPickerPlyFive => Get(WoodWallMaterialSelectionType.WindowSillOpeningMaterial5);

        public NonDesignMaterialSelection FillerBottomMaterialPickerPlyOne => Get(WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker1);

        public NonDesignMaterialSelection FillerBottomMaterialPickerPlyTwo => Get(WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker2);

        public NonDesignMaterialSelection FillerBottomMaterialPickerPlyThree => Get(WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker3);

        public NonDesignMaterialSelection FillerBottomMaterialPickerPlyFour => Get(WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker4);

        public NonDesignMaterialSelection FillerBottomMaterialPickerPlyFive => Get(WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker5);
    }
}
