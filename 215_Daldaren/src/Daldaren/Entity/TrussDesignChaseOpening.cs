using System;
using Daldaren.ServiceInterfaces;

// The truss design entities that part 006's floor truss draws in its floor's plan (a chase opening
// of the design and a user's load on it), which no part declares: with the members their kinds name.
namespace Daldaren.Entity
{
    /// <summary>
    /// A chase opening of a truss design, as an entity of its truss.
    /// </summary>
    [Serializable]
    public class TrussDesignChaseOpening : EntityBase
    {
        public TrussDesignChaseOpening(ITrussProfile parentTrussProfile, ChaseOpeningType openingType)
        {
            ParentTrussProfile = parentTrussProfile;
            OpeningType = openingType;
        }

        public override string EntityName => GetType().Name;

        public override string EntityTypeName => GetType().Name;

        public ITrussProfile ParentTrussProfile { get; }

        public ChaseOpeningType OpeningType { get; }
    }

    /// <summary>
    /// A load a user put on a truss design, as an entity of its truss.
    /// </summary>
    public interface ITrussDesignUserLoad : IEntity
    {
        ITrussProfile ParentTrussProfile { get; }
    }
}
