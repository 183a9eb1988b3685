using Daldaren.Shared;

// What part 324's scalable text best fit reads of a change record and a view router (written from
// its calls).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntityChangeToken
    {
        /// <summary>
        /// The type of view the change is drawn for.
        /// </summary>
        ViewType ViewType { get; }
    }

    public partial interface IViewRouterEx
    {
        /// <summary>
        /// The viewed entity's id (the router's, which its view shows).
        /// </summary>
        new System.Guid ViewedEntityID { get; }
    }
}
