namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators
{
    // Two more component detail calculators that the model import (part 182), the management
    // integration (part 153) and its load test (part 075) register in their containers. No file
    // resolves them or reads a member of them yet, so the contracts declare none.

    /// <summary>Works out the quantities of a component's pieces.</summary>
    public interface IComponentPieceQuantityCalculator
    {
    }

    public class ComponentPieceQuantityCalculator : IComponentPieceQuantityCalculator
    {
    }

    /// <summary>Works out the production method of a component.</summary>
    public interface IComponentProductionMethodCalculator
    {
    }

    public class ComponentProductionMethodCalculator : IComponentProductionMethodCalculator
    {
    }
}
