using System.Collections.Generic;
using Daldaren.Engineering;
using LormeNix.DisplayProperties;

// The New Zealand load combinations that the wood wall's load transfer studs are checked against
// (NewZealandLoadCombinationGenerator, in LoadCombinationEntities.cs): written from that generator,
// which makes one combination of a wind ("grid") load in each of its eight directions with each K
// factor of each detail. The details are the AS/NZS 1170.0 (cl. 4.2.2) strength combinations that
// carry a permanent action G and a wind action Wu: 1.35G (no wind), 1.2G + Wu and 0.9G + Wu. Not
// given in the files, to check: the K factors taken as the factors on G, the grid factor as the
// factor on the wind, and the eight directions as the eight plan wind directions.
namespace Daldaren.Entity
{
    /// <summary>
    /// One New Zealand combination detail: the factor on the wind load in a direction, and the
    /// factors on the permanent load that go with it, one combination each.
    /// </summary>
    internal class NewZealandLoadCombinationDetail
    {
        public NewZealandLoadCombinationDetail(float gridFactor, params float[] kFactors)
        {
            GridFactor = gridFactor;
            KFactors = kFactors;
        }

        /// <summary>The factor on the wind load of a direction.</summary>
        public float GridFactor { get; }

        /// <summary>The factors on the permanent (dead) load, one combination each.</summary>
        public IEnumerable<float> KFactors { get; }
    }

    /// <summary>
    /// The New Zealand combination details (AS/NZS 1170.0, cl. 4.2.2 (a), (d) and (e)).
    /// </summary>
    internal static class NewZealandLoadCombinationDetailGenerator
    {
        private static readonly NewZealandLoadCombinationDetail[] details = new[]
        {
            // 1.35G
            new NewZealandLoadCombinationDetail(0f, 1.35f),
            // 1.2G + Wu (down), 0.9G + Wu (uplift)
            new NewZealandLoadCombinationDetail(1f, 1.2f, 0.9f),
        };

        public static IEnumerable<NewZealandLoadCombinationDetail> Details
        {
            get { return details; }
        }
    }

    /// <summary>
    /// The wind load of one direction with its factor: the external and internal pressure cases of
    /// that plan direction together.
    /// </summary>
    internal class GridLoadCombination : CombinedLoad
    {
        public GridLoadCombination(float gridFactor, Direction direction)
            : base(gridFactor, WindCases(direction))
        {
        }

        /// <summary>
        /// The wind cases of a direction: the generator's eight directions stand for the eight plan
        /// directions (up the plan north, down south, right east, left west, then front, back, both
        /// and whatever for north-east, south-west, south-east and north-west); a compass direction
        /// stands for itself.
        /// </summary>
        private static LoadCaseComponent[] WindCases(Direction direction)
        {
            Direction plan = PlanDirection(direction);
            return new[]
            {
                LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(plan),
                LoadCaseTypeUtilities.GetPositiveInternalWindLoadCaseComponentType(plan),
            };
        }

        private static Direction PlanDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:
                    return Direction.North;
                case Direction.Down:
                    return Direction.South;
                case Direction.Right:
                    return Direction.East;
                case Direction.Left:
                    return Direction.West;
                case Direction.Front:
                    return Direction.NorthEast;
                case Direction.Back:
                    return Direction.SouthWest;
                case Direction.Both:
                    return Direction.SouthEast;
                case Direction.Whatever:
                    return Direction.NorthWest;
                default:
                    return direction;
            }
        }
    }

    /// <summary>
    /// The permanent (dead) load with its K factor.
    /// </summary>
    internal class KLoadCombination : CombinedLoad
    {
        public KLoadCombination(float k)
            : base(k, LoadCaseComponent.Dead)
        {
        }
    }
}
