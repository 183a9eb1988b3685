using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// How an analysis run treats the members: the method for trusses and for walls, and whether
    /// design is limited to the entities the user selected.
    /// </summary>
    public interface IAnalysisBehavior
    {
        AnalysisType TrussMethod { get; }

        AnalysisType WallMethod { get; }

        bool LimitDesignToSelectionSet { get; }

        ICollection<IEntity> DesignSelectionSet { get; }
    }

    /// <summary>
    /// A reaction a truss design left on the truss: its place, size and load case.
    /// </summary>
    public interface IDesignReaction
    {
        Daldaren.Geometry.FPoint Location { get; }

        float Magnitude { get; }

        LoadCaseComponent LoadCase { get; }
    }
}
