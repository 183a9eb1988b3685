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
    public sealed partial class WoodWallMaterialProperties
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
            PadMaterialPicker = FillerBottomPlateMaterialPicker5 + 1,
            SillCrippleMaterialPicker = FillerBottomPlateMaterialPicker5 + 2,
            OuterStudMaterialPicker = FillerBottomPlateMaterialPicker5 + 3,
            AngledOuterStudMaterialPicker = FillerBottomPlateMaterialPicker5 + 4,
            RippedOuterStudMaterialPicker = FillerBottomPlateMaterialPicker5 + 5,
            TemporarySheathingNailerPicker = FillerBottomPlateMaterialPicker5 + 6,
            ThinnedMaterialPicker = FillerBottomPlateMaterialPicker5 + 7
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

        /// <summary>The material the wall frames a member of the given kind with; null for a
        /// kind the wall holds no selection for.</summary>
        public NonDesignMaterialSelection GetMaterialPicker(Daldaren.Member.MemberType memberType)
        {
            switch (memberType)
            {
                case Daldaren.Member.MemberType.Stud:
                case Daldaren.Member.MemberType.CommonStud:
                    return StudMaterialPicker;
                case Daldaren.Member.MemberType.King:
                    return KingStudMaterialPicker;
                case Daldaren.Member.MemberType.King_Flattened:
                    return JunctionStudPicker;
                case Daldaren.Member.MemberType.Trim:
                    return TrimmerMaterialPicker;
                case Daldaren.Member.MemberType.VJack:
                case Daldaren.Member.MemberType.HJack:
                case Daldaren.Member.MemberType.BJack:
                    return CrippleMaterialPicker;
                case Daldaren.Member.MemberType.TopPlate:
                    return TopPlateMaterialPicker;
                case Daldaren.Member.MemberType.VTplate:
                case Daldaren.Member.MemberType.VeryTopPlate:
                    return VeryTopPlateMaterialPicker;
                case Daldaren.Member.MemberType.BottomPlate:
                    return BottomPlateMaterialPicker;
                case Daldaren.Member.MemberType.VBplate:
                    return VeryBottomPlateMaterialPicker;
                case Daldaren.Member.MemberType.Filler_Bottom_Nailer:
                    return FillerBottomMaterialPickerPlyOne;
                case Daldaren.Member.MemberType.Sill:
                    return WindowSillMaterialPicker;
                case Daldaren.Member.MemberType.Nog:
                case Daldaren.Member.MemberType.Block_Flattened:
                    return BlockMaterialPicker;
                case Daldaren.Member.MemberType.backing:
                    return HeaderBackerMaterialPicker;
                default:
                    return null;
            }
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
