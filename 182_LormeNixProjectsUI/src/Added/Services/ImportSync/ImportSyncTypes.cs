using System.Collections.Generic;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Creates and updates the component items of a structure from the model's trusses and wall
    /// panels (the truss importer and the item container populator use it).
    /// </summary>
    public interface IComponentItemCreatorUpdater
    {
    }

    /// <summary>
    /// Sets the calculated fields of imported component items (the wall fields).
    /// </summary>
    public interface IComponentItemFieldSetter
    {
    }

    /// <summary>
    /// The imports of one kind of model item (trusses, sheathing) into a structure, with the
    /// branch of items they update.
    /// </summary>
    public class ModelItemImporter<T> where T : IModelEntityItem
    {
    }

    /// <summary>
    /// The items that a model item turns into (its pieces and materials) before they are added
    /// to the structure.
    /// </summary>
    public class ItemContainer
    {
        /// <summary>
        /// The item the model item turns into.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// The item's pieces (the populator drops the incomplete ones before the item is added).
        /// </summary>
        public List<Piece> Pieces { get; set; } = new List<Piece>();

        /// <summary>
        /// The component items made of the model item's components, each with its pieces.
        /// </summary>
        public List<ComponentItem> Components { get; set; } = new List<ComponentItem>();

        /// <summary>
        /// The sets the item's pieces are grouped in.
        /// </summary>
        public List<Set> Sets { get; set; } = new List<Set>();
    }

    /// <summary>
    /// The item container of a model item with its members and fasteners in detail.
    /// </summary>
    public class DetailedItemContainer : ItemContainer
    {
    }

    /// <summary>
    /// A panel of a project that a mass import fills (its materials are imported onto it).
    /// </summary>
    public class ProjectPanel
    {
    }
}
