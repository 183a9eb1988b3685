using System;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A load case applied in a span pattern, in one direction.
    /// </summary>
    [Serializable]
    public abstract class PatternedLoadCaseIdentifier : LoadCaseIdentifier
    {
        private readonly LoadSpanPattern pattern;
        private readonly LoadDirectionSign direction;

        protected PatternedLoadCaseIdentifier()
        {
        }

        protected PatternedLoadCaseIdentifier(LoadSpanPattern pattern, LoadDirectionSign direction)
        {
            this.pattern = pattern;
            this.direction = direction;
        }

        /// <summary>The same load case with an equal span pattern and the same direction.</summary>
        public override bool SameContents(LoadCaseIdentifier other)
        {
            PatternedLoadCaseIdentifier patterned = other as PatternedLoadCaseIdentifier;
            return base.SameContents(other) && Equals(pattern, patterned.pattern) && direction == patterned.direction;
        }
    }
}
