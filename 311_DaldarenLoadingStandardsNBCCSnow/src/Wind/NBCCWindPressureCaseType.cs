using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// The NBCC wind pressure case of a wind direction (the eight compass directions); one shared
    /// instance a direction.
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class NBCCWindPressureCaseType : PressureCaseType, IObjectReference
    {
        private static readonly NBCCWindPressureCaseType[] sharedTypes = new NBCCWindPressureCaseType[8];

        private readonly Direction direction;

        public static NBCCWindPressureCaseType GetInstance(Direction windDirection)
        {
            if ((int)windDirection >= sharedTypes.Length)
                throw new ArgumentException("Only the eight compass directions are supported.");
            lock (sharedTypes)
            {
                if (sharedTypes[(int)windDirection] == null)
                    sharedTypes[(int)windDirection] = new NBCCWindPressureCaseType(windDirection);
                return sharedTypes[(int)windDirection];
            }
        }

        private NBCCWindPressureCaseType(Direction direction)
        {
            this.direction = direction;
        }

        public override Direction WindDirection
        {
            get { return direction; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            var other = pressureCaseType as NBCCWindPressureCaseType;
            return other != null && other.WindDirection == WindDirection;
        }

        public object GetRealObject(StreamingContext context)
        {
            return GetInstance(WindDirection);
        }
    }
}
