namespace Daldaren.Engineering
{
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.ModeledTruss;

    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// The notes of a truss's design, one per line: the messages of the loaded engine's note
        /// table for the design, in its order, blank ones left out. None without a design or an
        /// engine that gives design results.
        /// </summary>
        public static IEnumerable<string> TrussDesignNotes(IDesignTruss trussDesign)
        {
            IDesignResultsProvider provider = Engine == null ? null : Engine.DesignResultsProvider;
            if (trussDesign == null || provider == null)
                return Enumerable.Empty<string>();

            INoteDesignResultItem[] notes = provider.GetNoteTableData(trussDesign) ?? new INoteDesignResultItem[0];
            return notes.Where(note => note != null && !string.IsNullOrWhiteSpace(note.Message))
                        .Select(note => note.Message.Trim())
                        .ToList();
        }

        /// <summary>
        /// The notes of a truss's design on one line (a model data row's messages, part 204's truss
        /// header): each note's own line breaks made spaces, the notes joined by "; ". Empty without
        /// notes.
        /// </summary>
        public static string TrussSingleLineDesignNotes(IDesignTruss trussDesign)
        {
            IEnumerable<string> lines = TrussDesignNotes(trussDesign)
                .Select(note => string.Join(" ", note.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Select(part => part.Trim())));
            return string.Join("; ", lines);
        }
    }
}
