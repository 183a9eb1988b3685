using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using Strings = LormeNix.Infrastructure.Resources.Strings.Strings;

namespace LormeNix.Engineering.Loading.Display
{
    /// <summary>
    /// This class is used to display the material loading properties.
    /// </summary>
    public class DisplayMaterialLoadingPropsCollection :
       DisplayPropertiesBase
    {
        private readonly MaterialLoadingPropsCollection materialLoadingPropsCollection;

        /// <summary>
        /// Gets the display material loading values.
        /// </summary>
        [Browsable(false)]
        public MaterialLoadingPropsCollection MaterialLoadingPropsCollection => materialLoadingPropsCollection;

        /// <summary>
        /// The default constructor, which initializes to default values.
        /// </summary>
        public DisplayMaterialLoadingPropsCollection()
            : this(new MaterialLoadingPropsCollection())
        {
        }

        /// <summary>
        /// This constructor creates a display class for a <see cref="MaterialLoadingPropsCollection"/>.
        /// </summary>
        /// <param name="props">The <see cref="MaterialLoadingPropsCollection"/> to create the display properties
        /// from.</param>
        public DisplayMaterialLoadingPropsCollection(MaterialLoadingPropsCollection props)
        {
            // The collection is copied, so later edits to the caller's collection do not reach
            // this display object.
            materialLoadingPropsCollection = new MaterialLoadingPropsCollection(props);
            AddLibraryActions();

            // Only MaterialLoadingProperties entries get a display node; any other item in the
            // collection is passed over.
            foreach (var prop in props)
            {
                if (prop is MaterialLoadingProperties property)
                {
                    var matLoadProps = new DisplayMaterialLoadingProperties(property);
                    Add(matLoadProps);
                }
            }

            // Sorting runs once, after every node is added, so the grid gets the full list in
            // order.
            Sort();
        }

        /// <summary>
        /// Adds a material loading properties item.
        /// </summary>
        public override void Add(IDisplayProperties a)
        {
            base.Add(a);
        }

        /// <summary>
        /// Gets the display property name for the top-level node.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName => materialLoadingPropsCollection.Name;

        /// <summary>
        /// Gets the display property type name for the top-level node.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(BuildingCodeStrings.BuildingCode);

        /// <summary>
        /// Used to specify the Edit options
        /// </summary>
        public enum MaterialsLoadingAction : byte
        {
            New,
            Delete
        }

        /// <summary>
        /// The actions that can be performed on this object from the grid.
        /// </summary>
        /// <param name="action">The action to be performed</param>
        /// <returns>The <see cref="ObjectAction"/> object</returns>
        private static ObjectAction GetObjectAction(MaterialsLoadingAction action)
        {
            // Delete gets no grid action, so callers must handle a null result.
            if (action == MaterialsLoadingAction.New)
            {
                return new ObjectAction("New Material",
                    ActionType.Edit, GetEventHandler(action));
            }

            return null;
        }

        /// <summary>
        /// Gets the event handler associated with a given <see cref="MaterialsLoadingAction"/>.
        /// </summary>
        /// <param name="action">The action whose event handler is sought.</param>
        /// <returns>The event handler that can be used to handle the action triggered.</returns>
        public static ObjectActionTriggeredEventHandler GetEventHandler(MaterialsLoadingAction action)
        {
            // Only New has a handler; Delete and any other value give null.
            if (action == MaterialsLoadingAction.New)
            {
                return NewLoadingMaterial;
            }

            return null;
        }

        private static void NewLoadingMaterial(IDisplayProperties context, IDisplayProperties container)
        {
            // The handler does nothing unless the context is this collection type, so a trigger
            // from another node is ignored.
            if (context is DisplayMaterialLoadingPropsCollection objects)
            {
                var item = new DisplayMaterialLoadingProperties();
                // A new entry starts in the New state because nothing about it has been set
                // yet.
                item.PropertyState = DisplayPropertiesState.New;

                objects.Add(item);
                // Listeners are told only after the item is in the collection, so they can find it
                // there.
                objects.TriggerItemAdded(item);
            }
        }

        private void AddLibraryActions()
        {
        }

        /// <summary>
        /// Checks the new name to see if it is unique.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns><b>True</b> if the name is unique,
        /// <b>false</b> otherwise.</returns>
        public bool CheckUniqueName(string name)
        {
            // Names are checked against the copied collection taken at construction, not against
            // display nodes added later.
            return !materialLoadingPropsCollection.NameList.Contains(name);
        }
    }
}
