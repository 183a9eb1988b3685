using System;
using System.Globalization;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A strip brace of a wood wall: timber or metal, a single strap, an assembly of straps or a
    /// cross, its material, the face it is set on, and what is placed with it.
    /// </summary>
    [Serializable]
    public sealed partial class StripBracingProperties
    {
        public enum BraceMaterialClass
        {
            Timber,
            Metal,
            // Part 186's names: a structural (lumber) brace and a brace of truss material are
            // timber, a strip brace is metal; a sheet brace, a brace of a specified material and a
            // brace of no material are classes of their own.
            Sheet,
            SPECIFIED,
            NONE
        }

        /// <summary>How the brace's straps are put together.</summary>
        public enum BraceKind
        {
            NonAssembly,
            Assembly,
            Cross
        }

        public StripBracingProperties()
        {
        }

        public StripBracingProperties(StripBracingProperties source)
        {
            if (source == null)
                return;
            MaterialClass = source.MaterialClass;
            Kind = source.Kind;
            MetalBraceMaterialSelector = source.MetalBraceMaterialSelector;
            Attachment = source.Attachment;
            PlacementReferenceSide = source.PlacementReferenceSide;
            Label = source.Label;
            DistanceBetweenMembers = source.DistanceBetweenMembers;
            IncludeBlocking = source.IncludeBlocking;
            IncludeInTotalBracingCapacities = source.IncludeInTotalBracingCapacities;
            PlaceStudTies = source.PlaceStudTies;
            IsFTAOStrapping = source.IsFTAOStrapping;
            RebateWallMemberCuts = source.RebateWallMemberCuts;
            stripFTAOMaterialSelector = source.stripFTAOMaterialSelector;
            StripMaterialSelector = source.StripMaterialSelector;
            AppliedAgainst = source.AppliedAgainst;
            Assembly = source.Assembly;
            LetIn = source.LetIn;
            Tensioners = source.Tensioners;
            TensionerAttachment = source.TensionerAttachment;
        }

        public BraceMaterialClass MaterialClass { get; set; }

        public BraceKind Kind { get; set; }

        public bool IsAssembly() => Kind == BraceKind.Assembly;

        public bool IsNonAssembly() => Kind == BraceKind.NonAssembly;

        public bool IsCross() => Kind == BraceKind.Cross;

        public NonDesignMaterialSelection MetalBraceMaterialSelector { get; set; }

        /// <summary>The material of the brace's straps: the metal material of a metal brace, else
        /// its strip material (the metal one while it has none).</summary>
        public IMaterial StripMaterial => (MaterialClass == BraceMaterialClass.Metal || StripMaterialSelector == null ? MetalBraceMaterialSelector : StripMaterialSelector)?.MaterialSelection.SelectedMaterial;

        public Attachment Attachment { get; set; }

        public ComponentPlacementReferenceSide PlacementReferenceSide { get; set; }

        public string Label { get; set; }

        /// <summary>The distance between the members of an assembly.</summary>
        public float DistanceBetweenMembers { get; set; }

        public bool IncludeBlocking { get; set; }

        public bool IncludeInTotalBracingCapacities { get; set; }

        public bool PlaceStudTies { get; set; }

        public bool IsFTAOStrapping { get; set; }

        /// <summary>The number of wall members the brace is rebated into.</summary>
        public int RebateWallMemberCuts { get; set; }

        public static bool IsMaxibrace(IMaterial material) => NameHas(material, "maxibrace");

        public static bool IsMinibrace(IMaterial material) => NameHas(material, "minibrace");

        public static bool IsSpeedbrace(IMaterial material) => NameHas(material, "speedbrace");

        public static bool IsTypeA(IMaterial material) => NameHas(material, "type a");

        public static bool IsTypeB(IMaterial material) => NameHas(material, "type b");

        /// <summary>True when the material's product name holds the word (in any case).</summary>
        private static bool NameHas(IMaterial material, string word)
        {
            return material?.ProductName != null && CultureInfo.InvariantCulture.CompareInfo.IndexOf(material.ProductName, word, CompareOptions.IgnoreCase) >= 0;
        }
    }
}
