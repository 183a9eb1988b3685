/*
 * Declares a callback signature taking 3D interaction event arguments and returning nothing.
 */
using Daldaren.Shared;

namespace Daldaren.EntityManager.Assistant
{
    public delegate void UDLRReturn3DInteractionEventDelegate(UserInput3DInteractionEventArgs interactionEventArgs);
}
