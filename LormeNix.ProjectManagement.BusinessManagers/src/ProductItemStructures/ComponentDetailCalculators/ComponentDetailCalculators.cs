namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators
{
    // The component detail calculators that the model import (part 182), the management
    // integration (part 153) and its load test (part 075) register in their containers. No file
    // resolves them or reads a member of them yet, so the contracts declare none.

    /// <summary>Works out the joints of a component's details.</summary>
    public interface IJointCalculator
    {
    }

    public class JointCalculator : IJointCalculator
    {
    }

    /// <summary>Works out the span changes of a component's details.</summary>
    public interface ISpanChangeCalculator
    {
    }

    public class SpanChangeCalculator : ISpanChangeCalculator
    {
    }

    /// <summary>The pricing methods of a component's details.</summary>
    public interface IComponentDetailPricingMethods
    {
    }

    public class ComponentDetailPricingMethods : IComponentDetailPricingMethods
    {
    }
}
