/*
 * Extends the user-defined material provider for one CompositeMaterial, adding Update and get and
 * insert for three child kinds: property values, configurations and members. The getters take no
 * transaction, the inserts do, and each insert returns a child provider with its own Update and
 * Delete.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ICompositeMaterialProvider : IUserDefinedMaterialProvider
    {
        CompositeMaterial CompositeMaterial { get; }

        ICompositeMaterialProvider Update(ITransactionProvider transaction, CompositeMaterial item);

        List<ICompositePropertyValueProvider> GetCompositePropertyValues();

        ICompositePropertyValueProvider InsertCompositePropertyValue(ITransactionProvider transaction, CompositePropertyValue item);

        List<ICompositeConfigurationProvider> GetCompositeConfigurations();

        ICompositeConfigurationProvider InsertCompositeConfiguration(ITransactionProvider transaction, CompositeConfiguration item);

        List<ICompositeMemberProvider> GetCompositeMembers();

        ICompositeMemberProvider InsertCompositeMember(ITransactionProvider transaction, CompositeMember item);
    }
}
