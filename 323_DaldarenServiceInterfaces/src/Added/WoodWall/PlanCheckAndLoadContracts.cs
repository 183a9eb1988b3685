using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Loading;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity the plan checker validates (walls, junctions, beam pockets): whether it needs
    /// validating, its sub types, its plan checker properties and where a finding is highlighted.
    /// </summary>
    public interface IPlanCheckerEntity
    {
        bool NeedsValidation { get; }

        string[] PlanCheckerAvailableSubTypes { get; }

        int PlanCheckerInstanceSubType { get; }

        DisplayPropertiesBase PlanCheckerProperties { get; set; }

        LineSeg RefSegForPlanCheckerHighlight { get; }

        Mask UseEntityMask { get; }
    }

    /// <summary>
    /// A wall that applies the modelled loads it carries, keeping those it could not apply yet.
    /// </summary>
    public interface IWallLoadApplicator
    {
        bool HasUnappliedLoads { get; }

        IEnumerable<IModeledLoad> UnappliedLoads { get; }

        void AddUnappliedLoad(IModeledLoad load);
    }
}
