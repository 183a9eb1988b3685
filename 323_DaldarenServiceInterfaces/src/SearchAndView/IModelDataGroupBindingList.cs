namespace Daldaren.ServiceInterfaces.SearchAndView
{
    using System.ComponentModel;
    using Shared;

    /// <summary>
    /// Observable collection with a group type that allows binding to entities
    /// </summary>
    public interface IModelDataGroupBindingList : IBindingList
    {
        /// <summary>
        /// Returns the type of group for this binding list
        /// </summary>
        ModelDataGroup GroupType { get; }
    }
}
