using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;

namespace LormeNix.MaterialManagement.BusinessModel {
    /// <summary>
    /// Abstracts the essential attributes of a Category.
    /// This is the lightweight analog to a full blown ICategory.
    /// </summary>
    public interface ICategoryModel {
        /// <summary>
        /// Minimal category view for lists and pickers.
        /// </summary>
        MaterialListType Type {get;}
        ICategory Category { get; }
        Guid Id { get; }
        string Name { get; }
        string FullName { get; }
        string Description { get; }
        string Note { get; }
        /// <summary>
        /// Tells categories the user created apart from built-in ones.
        /// </summary>
        bool IsUserDefined { get; }
    }
}
