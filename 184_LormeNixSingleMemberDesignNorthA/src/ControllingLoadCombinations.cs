/*
 * Records which load combination governs each design check on a member. It covers moment, shear
 * and four deflection considerations, plus shear and moment at each hole and maximum reactions by
 * location. The deflection slots are private and reached only through GetDeflection and
 * SetDeflection, so a result written under one consideration is read back under that same
 * consideration. The three collections are created once in the constructor, and callers fill them
 * in place through the exposed references.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    using System.Collections.Generic;
    using LormeNix.LoadingDefinitions;
    using static Lormenix.Design.DeflectionConsideration;

    internal class ControllingLoadCombinations
    {
        public ControllingLoadCombinations()
        {
            // No comparer is passed, so holes are matched by IHole's default equality.
            ShearAtHoleLocations = new Dictionary<Lormenix.Design.IHole, LoadCombinationIdentifier>();
            MomentAtHoleLocations = new Dictionary<Lormenix.Design.IHole, LoadCombinationIdentifier>();
            MaximumReactionAtLocations = new MemberDesignUtilities.LoadCombinationDictionary(FragmentUtility.ToleranceDistance_Feet);
        }

        public LoadCombinationIdentifier Moment { get; set; }

        public LoadCombinationIdentifier Shear { get; set; }

        /// <summary>
        /// Any consideration other than ELASTICLOCATION, LLOCATION or BARELL reads the total-deflection
        /// slot, so unknown values share TOTAL's result.
        /// </summary>
        public LoadCombinationIdentifier GetDeflection(Lormenix.Design.DeflectionConsideration consideration)
        {
            switch (consideration)
            {
                case ELASTICLOCATION: return this.ElasticDeflection;
                case LLOCATION: return this.LiveDeflection;
                case BARELL: return this.BareJoistDeflection;
                default: return this.TotalDeflection;
            }
        }

        /// <summary>
        /// Routes by the same cases as GetDeflection. If a case is added to one switch but not the
        /// other, a value written under that consideration would be read from a different slot.
        /// </summary>
        public void SetDeflection(Lormenix.Design.DeflectionConsideration consideration, LoadCombinationIdentifier identifier)
        {
            switch (consideration)
            {
                case ELASTICLOCATION: this.ElasticDeflection = identifier;
                    break;
                case LLOCATION: this.LiveDeflection = identifier;
                    break;
                case BARELL: this.BareJoistDeflection = identifier;
                    break;
                default: this.TotalDeflection = identifier;
                    break;
            }
        }

        private LoadCombinationIdentifier LiveDeflection { get; set; }

        private LoadCombinationIdentifier BareJoistDeflection { get; set; }

        private LoadCombinationIdentifier TotalDeflection { get; set; }

        private LoadCombinationIdentifier ElasticDeflection { get; set; }

        /// <summary>
        /// Get-only and assigned only in the constructor, so a reference that a caller holds always
        /// stays the live collection.
        /// </summary>
        public Dictionary<Lormenix.Design.IHole, LoadCombinationIdentifier> ShearAtHoleLocations { get; }

        public Dictionary<Lormenix.Design.IHole, LoadCombinationIdentifier> MomentAtHoleLocations { get; }

        public MemberDesignUtilities.LoadCombinationDictionary MaximumReactionAtLocations { get; }
    }
}
