using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// The ASCE wind pressure case of a wind direction (the eight compass directions); one shared
    /// instance a direction. The tornado zones use the same cases.
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class ASCEWindPressureCaseType : PressureCaseType, IObjectReference
    {
        private static readonly ASCEWindPressureCaseType[] sharedTypes = new ASCEWindPressureCaseType[8];

        private readonly Direction direction;

        public static ASCEWindPressureCaseType GetInstance(Direction windDirection)
        {
            if ((int)windDirection >= sharedTypes.Length)
                throw new ArgumentException("Only the eight compass directions are supported.");
            lock (sharedTypes)
            {
                if (sharedTypes[(int)windDirection] == null)
                    sharedTypes[(int)windDirection] = new ASCEWindPressureCaseType(windDirection);
                return sharedTypes[(int)windDirection];
            }
        }

        private ASCEWindPressureCaseType(Direction direction)
        {
            this.direction = direction;
        }

        public override Direction WindDirection
        {
            get { return direction; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            var other = pressureCaseType as ASCEWindPressureCaseType;
            return other != null && other.WindDirection == WindDirection;
        }

        public object GetRealObject(StreamingContext context)
        {
            return GetInstance(WindDirection);
        }
    }

    /// <summary>
    /// The ASCE balanced snow case (the balanced and the eave overhang zones carry it).
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class ASCEBalancedSnowPressureCaseType : PressureCaseType, IObjectReference
    {
        private static readonly ASCEBalancedSnowPressureCaseType singleton = new ASCEBalancedSnowPressureCaseType();

        public static ASCEBalancedSnowPressureCaseType GetInstance()
        {
            return singleton;
        }

        private ASCEBalancedSnowPressureCaseType()
        {
        }

        /// <summary>
        /// A balanced load has no wind direction; North stands for none.
        /// </summary>
        public override Direction WindDirection
        {
            get { return Direction.North; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            return pressureCaseType is ASCEBalancedSnowPressureCaseType;
        }

        public object GetRealObject(StreamingContext context)
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// The ASCE unbalanced snow case of a wind direction (the four cardinal directions).
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class ASCEUnbalancedSnowPressureCaseType : PressureCaseType, IObjectReference
    {
        private static readonly ASCEUnbalancedSnowPressureCaseType[] sharedTypes = new ASCEUnbalancedSnowPressureCaseType[4];

        private readonly Direction direction;

        public static ASCEUnbalancedSnowPressureCaseType GetInstance(Direction windDirection)
        {
            if ((int)windDirection >= sharedTypes.Length)
                throw new ArgumentException("Only the four cardinal directions are supported.");
            lock (sharedTypes)
            {
                if (sharedTypes[(int)windDirection] == null)
                    sharedTypes[(int)windDirection] = new ASCEUnbalancedSnowPressureCaseType(windDirection);
                return sharedTypes[(int)windDirection];
            }
        }

        private ASCEUnbalancedSnowPressureCaseType(Direction direction)
        {
            this.direction = direction;
        }

        public override Direction WindDirection
        {
            get { return direction; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            var other = pressureCaseType as ASCEUnbalancedSnowPressureCaseType;
            return other != null && other.WindDirection == WindDirection;
        }

        public object GetRealObject(StreamingContext context)
        {
            return GetInstance(WindDirection);
        }
    }
}
