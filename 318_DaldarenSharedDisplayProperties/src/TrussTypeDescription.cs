using System;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What kind of truss a truss's properties describe: the entity type it belongs to (its id,
    /// and the name it was saved under) and its build modifiers (girder, gable ends, closure,
    /// rafter), which the truss's properties set and clear by group.
    /// </summary>
    public class TrussTypeDescription
    {
        private const TrussBuildTypeModifier Planes = TrussBuildTypeModifier.Rafter | TrussBuildTypeModifier.RoofPlane | TrussBuildTypeModifier.CeilingPlane;
        private const TrussBuildTypeModifier Gables = TrussBuildTypeModifier.LeftGable | TrussBuildTypeModifier.RightGable;
        private const TrussBuildTypeModifier Closures = TrussBuildTypeModifier.ClosureOpen | TrussBuildTypeModifier.ClosurePartial | TrussBuildTypeModifier.ClosureClosed;

        public TrussTypeDescription()
        {
        }

        /// <summary>The description of a truss type saved by name: its entity type.</summary>
        public TrussTypeDescription(TrussTypeDefinition definition)
        {
            EntityTypeID = definition.EntityTypeID;
            SavedEntityTypeName = definition.Name;
        }

        public TrussTypeDescription(TrussTypeDescription src)
        {
            EntityTypeID = src.EntityTypeID;
            SavedEntityTypeName = src.SavedEntityTypeName;
            BuildTypeModifier = src.BuildTypeModifier;
            BuildType = src.BuildType;
            EntityTypeEvaluationResults = src.EntityTypeEvaluationResults;
        }

        public Guid EntityTypeID { get; set; }

        public string SavedEntityTypeName { get; set; }

        /// <summary>The entity type properties the type was last evaluated from (the truss keeps them to see when they change).</summary>
        public LormeNix.EntityTypes.EntityTypeResults EntityTypeEvaluationResults { get; set; }

        public TrussBuildTypeModifier BuildTypeModifier { get; set; }

        /// <summary>
        /// How the program built the truss (part 006 reads a floor deep beam's from old files).
        /// </summary>
        public Daldaren.Shared.DisplayProperties.Truss.TrussBuildType BuildType { get; set; }

        public bool IsGirder()
        {
            return (BuildTypeModifier & TrussBuildTypeModifier.Girder) == TrussBuildTypeModifier.Girder;
        }

        public void ClearGirder()
        {
            BuildTypeModifier &= ~TrussBuildTypeModifier.Girder;
        }

        public void ClearGables()
        {
            BuildTypeModifier &= ~Gables;
        }

        public void ClearClosures()
        {
            BuildTypeModifier &= ~Closures;
        }

        public void ClearPlanes()
        {
            BuildTypeModifier &= ~Planes;
        }
    }
}
