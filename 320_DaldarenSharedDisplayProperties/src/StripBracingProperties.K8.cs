using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    // The strip brace settings that the structure integration (part 185) and the panel reports
    // (part 186) read besides those part 204 sets.
    public sealed partial class StripBracingProperties
    {
        /// <summary>
        /// The material of a brace that is not of metal (a strip of timber, sheet or truss
        /// material); a metal brace's is MetalBraceMaterialSelector.
        /// </summary>
        public NonDesignMaterialSelection StripMaterialSelector { get; set; }

        /// <summary>What the brace is laid against: the stud face or the sheathing.</summary>
        public AppliedAgainstSurface AppliedAgainst { get; set; }

        /// <summary>The name of the bracing assembly the brace is rated as (its bracing check row).</summary>
        public string Assembly { get; set; } = string.Empty;

        /// <summary>Whether the brace is let into (rebated in) the wall's members.</summary>
        public bool LetIn { get; set; }

        /// <summary>The tensioners of a cross brace: one for each of its two straps unless set.</summary>
        public int Tensioners { get; set; } = 2;

        /// <summary>How the tensioners come with the wall: fitted in the factory or loose.</summary>
        public Attachment TensionerAttachment { get; set; }
    }
}
