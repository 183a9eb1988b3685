namespace Daldaren.Engineering
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using LormeNix.FabricatedItems;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// One block of text beside a truss's elevation, with its kind (part 215's design overlay
    /// colours warnings and errors by it).
    /// </summary>
    internal sealed class DesignInfoText
    {
        public DesignInfoText(string text, TextInfoType textType)
        {
            Text = text;
            TextType = textType;
        }

        public string Text { get; }

        internal TextInfoType TextType { get; }
    }

    // The design and truss information texts part 215's truss design drawing writes beside a
    // truss's elevation, and the thickness check under them (written from that caller).
    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// Whether the truss has a design that was analysed (its analysis model is there).
        /// </summary>
        public static bool TrussIsDesigned(this IModeledTrussFrame frame)
        {
            return frame?.TrussDesign?.AnalysisModel != null;
        }

        /// <summary>
        /// The design's values: the largest combined stress index of its members (an error where it
        /// passes 1), then the notes of the design, one block each (none without results).
        /// </summary>
        internal static List<DesignInfoText> GetDesignInfoText(IModeledTrussFrame frame)
        {
            var lines = new List<DesignInfoText>();
            IDesignTruss design = frame?.TrussDesign;
            IDesignResultsProvider provider = Engine == null ? null : Engine.DesignResultsProvider;
            if (design == null || provider == null)
                return lines;

            IMemberDesignResultItem worst = (provider.GetMemberTableData(design) ?? new IMemberDesignResultItem[0])
                .Where(item => item != null)
                .OrderByDescending(item => item.CombinedStressIndex)
                .FirstOrDefault();
            if (worst != null)
            {
                string text = string.Format(CultureInfo.InvariantCulture, "Max CSI: {0:0.00} ({1})", worst.CombinedStressIndex, worst.MemberID);
                lines.Add(new DesignInfoText(text, worst.CombinedStressIndex > 1f ? TextInfoType.Error : TextInfoType.Regular));
            }
            foreach (string note in TrussDesignNotes(design))
                lines.Add(new DesignInfoText(note, TextInfoType.Regular));
            return lines;
        }

        /// <summary>
        /// The truss's member materials: one line, each material's name once, in the members' order
        /// (none without a design or members).
        /// </summary>
        internal static List<DesignInfoText> GetTrussInfoText(IModeledTrussFrame frame)
        {
            var lines = new List<DesignInfoText>();
            List<string> names = MemberMaterials(frame?.TrussDesign).Select(m => m.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
            if (names.Any())
                lines.Add(new DesignInfoText(string.Join(Environment.NewLine, names), TextInfoType.Regular));
            return lines;
        }

        /// <summary>
        /// Whether the truss's lumber is not all of one thickness: the materials whose thickness
        /// (width) differs from that of most of its members, by name, each once.
        /// </summary>
        public static bool HasInconsistentMaterialThickness(IDesignTruss trussDesign, out List<string> materialsWithDifferentThickness)
        {
            List<IMemberMaterial> materials = MemberMaterials(trussDesign).OfType<IMemberMaterial>().ToList();
            materialsWithDifferentThickness = new List<string>();
            if (materials.Count == 0)
                return false;
            float common = materials.GroupBy(m => Math.Round(m.Width, 3)).OrderByDescending(g => g.Count()).First().First().Width;
            materialsWithDifferentThickness = materials.Where(m => Math.Abs(m.Width - common) > 0.001f)
                                                       .Select(m => m.Name).Distinct().ToList();
            return materialsWithDifferentThickness.Any();
        }

        private static IEnumerable<IMaterial> MemberMaterials(IDesignTruss trussDesign)
        {
            var members = trussDesign?.Pieces?.Members?.AllPieces();
            if (members == null)
                return Enumerable.Empty<IMaterial>();
            return members.OfType<IPiece>().Select(p => p.Material).Where(m => m != null);
        }
    }

    /// <summary>
    /// The lines of a design information text (part 215's design overlay).
    /// </summary>
    public static class DesignInfoUtility
    {
        /// <summary>
        /// The text's lines, split at its line breaks; blank lines kept out.
        /// </summary>
        public static IEnumerable<string> BreakIntoMultipleLines(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Enumerable.Empty<string>();
            return text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None).Where(line => !string.IsNullOrWhiteSpace(line));
        }
    }
}
