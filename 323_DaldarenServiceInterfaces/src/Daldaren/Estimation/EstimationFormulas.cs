using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Common.BusinessEntities.Formulas;

namespace Daldaren.Estimation
{
    /// <summary>
    /// The unit an estimate is counted in (part 204's calculators name one each).
    /// </summary>
    [Serializable]
    public abstract class UnitType
    {
    }

    /// <summary>A count of items.</summary>
    [Serializable]
    public sealed class EachUnitType : UnitType
    {
        public static readonly EachUnitType Instance = new EachUnitType();

        private EachUnitType()
        {
        }
    }

    /// <summary>A length.</summary>
    [Serializable]
    public sealed class DistanceUnitType : UnitType
    {
        public static readonly DistanceUnitType Instance = new DistanceUnitType();

        private DistanceUnitType()
        {
        }
    }

    /// <summary>An area.</summary>
    [Serializable]
    public sealed class AreaUnitType : UnitType
    {
        public static readonly AreaUnitType Instance = new AreaUnitType();

        private AreaUnitType()
        {
        }
    }

    /// <summary>A large force (kN).</summary>
    [Serializable]
    public sealed class BigForceUnitType : UnitType
    {
        public static readonly BigForceUnitType Instance = new BigForceUnitType();

        private BigForceUnitType()
        {
        }
    }

    /// <summary>
    /// One estimate formula: a quantity computed from a set of the job's entities. Its id is
    /// fixed, so stored formulas keep finding it.
    /// </summary>
    [Serializable]
    public abstract class EstimateCalculator
    {
        protected EstimateCalculator(Guid id)
        {
            ID = id;
        }

        public Guid ID { get; }

        /// <summary>
        /// The value of the formula over the entities; arguments holds the results of child
        /// formulas, if any.
        /// </summary>
        public abstract float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments);

        public abstract string DisplayName { get; }

        public abstract string HelpText { get; }

        public abstract UnitType UnitType { get; }
    }

    /// <summary>
    /// A category of estimate formulas (one kind of entity): its calculators, names and image.
    /// </summary>
    [Serializable]
    public abstract class EstimationFormulaClassification
    {
        public abstract IEnumerable<EstimateCalculator> EstimateCalculators { get; }

        public abstract string Name { get; }

        public abstract string AbbreviatedName { get; }

        public abstract Guid SubCategoryId { get; }

        public abstract Image GetDisplayImage();

        /// <summary>
        /// The switch mask under which the category's formulas are shown.
        /// </summary>
        protected abstract Mask VisibilityMask { get; }
    }
}
