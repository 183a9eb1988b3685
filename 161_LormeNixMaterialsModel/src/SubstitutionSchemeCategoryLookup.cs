using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Maps the stored ids of the substitution categories to their scheme category.
    /// </summary>
    public static class SubstitutionSchemeCategoryLookup
    {
        public static readonly Guid SheathingId = new Guid("45849f0c-1ad4-4c3b-9fa4-00765d9e2421");
        public static readonly Guid JoistSystemsId = new Guid("068a004a-277b-4b6f-b084-53a256c4d21f");
        public static readonly Guid BeamPostId = new Guid("87744f49-2905-48c4-bbd6-5cb60c51f997");
        public static readonly Guid TrussSystemsId = new Guid("5663b9e7-21fb-417c-80e8-bf5a21bcac8a");
        public static readonly Guid WallSystemsId = new Guid("1aafd3e2-ca39-4ca5-854b-db87336ba208");

        private static readonly Dictionary<Guid, SubstitutionSchemeCategory> _categories = new Dictionary<Guid, SubstitutionSchemeCategory>
        {
            { SheathingId, SubstitutionSchemeCategory.Sheathing },
            { JoistSystemsId, SubstitutionSchemeCategory.JoistSystems },
            { BeamPostId, SubstitutionSchemeCategory.BeamPost },
            { TrussSystemsId, SubstitutionSchemeCategory.TrussSystems },
            { WallSystemsId, SubstitutionSchemeCategory.WallSystems }
        };

        /// <summary>
        /// The scheme category of the id, or None for an id that is not one of them.
        /// </summary>
        public static SubstitutionSchemeCategory ToEnum(Guid id)
        {
            return _categories.TryGetValue(id, out SubstitutionSchemeCategory category) ? category : SubstitutionSchemeCategory.None;
        }
    }
}
