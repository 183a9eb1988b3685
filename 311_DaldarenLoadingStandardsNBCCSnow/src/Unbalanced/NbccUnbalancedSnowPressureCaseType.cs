/*
 * Represents the unbalanced snow pressure case, with one shared instance per cardinal wind
 * direction. GetInstance builds all four instances together on first use and then hands out the
 * same object for a given direction. GetRealObject sends deserialized copies back to that shared
 * instance. Two cases are equal when both are this type and carry the same wind direction.
 */
using LormeNix.DisplayProperties;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using System;
using System.Runtime.Serialization;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    /// <summary>
    /// Unbalanced snow condition pressure case type.
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class NBCCUnbalancedSnowPressureCaseType : PressureCaseType, IObjectReference
    {
        /// <summary>
        /// Filled with all four directions at once. The indices follow the switch in GetInstance.
        /// </summary>
        private static NBCCUnbalancedSnowPressureCaseType[] sharedTypes;

        private Direction direction;

        public static NBCCUnbalancedSnowPressureCaseType GetInstance(Direction windDirection)
        {
            // Checked before the array is created, so a non-cardinal direction throws
            // ArgumentException and leaves the shared array as it was.
            if (!DirectionUtils.IsCardinal(windDirection))
            {
                throw new ArgumentException("Only cardinal directions are supported.");
            }

            if (sharedTypes == null)
            {
                sharedTypes = new NBCCUnbalancedSnowPressureCaseType[4];
                sharedTypes[0] = new NBCCUnbalancedSnowPressureCaseType(Direction.West);
                sharedTypes[1] = new NBCCUnbalancedSnowPressureCaseType(Direction.East);
                sharedTypes[2] = new NBCCUnbalancedSnowPressureCaseType(Direction.North);
                sharedTypes[3] = new NBCCUnbalancedSnowPressureCaseType(Direction.South);
            }

            // The array index order West, East, North, South must match the fill order
            // above.
            switch (windDirection)
            {
                // For example, GetInstance(Direction.North) returns sharedTypes[2], the instance
                // built with North.
                case Direction.West:
                    return sharedTypes[0];
                case Direction.East:
                    return sharedTypes[1];
                case Direction.North:
                    return sharedTypes[2];
                case Direction.South:
                    return sharedTypes[3];
                // This should never be hit
                default:
                    throw new Exception("Unhandled case.");
            }
        }

        /// <summary>
        /// Private, so GetInstance is the only way to create an instance.
        /// </summary>
        private NBCCUnbalancedSnowPressureCaseType(Direction dir)
        {
            direction = dir;
        }

        #region PressureCaseType Members

        public override Direction WindDirection
        {
            get { return direction; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            // The as cast turns null, and any other case type, into a false result.
            NBCCUnbalancedSnowPressureCaseType nbcc = pressureCaseType as NBCCUnbalancedSnowPressureCaseType;
            if (nbcc == null) return false;
            return this.WindDirection == nbcc.WindDirection;
        }

        #endregion

        #region IObjectReference Members

        public object GetRealObject(StreamingContext context)
        {
            // Deserialization returns the shared instance for the stored direction, so the result
            // is the same object GetInstance hands out.
            return GetInstance(this.WindDirection);
        }

        #endregion
    }
}
