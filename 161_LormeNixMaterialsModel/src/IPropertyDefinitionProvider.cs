/*
 * Wraps one PropertyDefinition; Update returns a provider, and Delete takes the provider itself.
 */
namespace LormeNix.Materials.Model
{
    public interface IPropertyDefinitionProvider : IProvider
    {
        PropertyDefinition PropertyDefinition { get; }

        IPropertyDefinitionProvider Update(ITransactionProvider transaction, PropertyDefinition propertyDefinition);
        void Delete(ITransactionProvider transaction, IPropertyDefinitionProvider self);
    }
}
