using System.Collections.Generic;
using LormeNix.ModeledTruss.DescriptiveTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a descriptive truss's property grid shows of the truss being described: how it is
    /// created, the shapes and templates it may take, the chosen shape and its variables (the
    /// profile and detail editors of this part implement it).
    /// </summary>
    public interface IDescriptiveDisplayData
    {
        DescriptiveCreationMethod CreationMethod { get; set; }

        IEnumerable<ITrussShapeIdentifier> AvailableShapes { get; }

        IEnumerable<ITrussShapeIdentifier> AvailableTemplates { get; }

        ITrussShapeIdentifier SelectedShapeIdentifier { get; set; }

        IEnumerable<DisplayVariableValueProperties> Variables { get; set; }
    }
}
