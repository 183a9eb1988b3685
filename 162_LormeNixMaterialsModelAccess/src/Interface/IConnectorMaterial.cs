/*
 * The shared base for the hanger and angle-and-strap connectors, adding an application type and a
 * container quantity to the sized proprietary traits.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IConnectorMaterial : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasWeight, IHasWidth, IHasSeries, IHasHeight
    {
        ConnectorApplicationTypes Application { get; }
        int ContainerQuantity { get; }
    }
}
