using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Helper;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ViewModel;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Handles all specific context rules related to the level.
    /// </summary>
    public class LevelContextHandler : BaseContextHandler
    {
        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override DataContextType HandledType
        {
            get { return DataContextType.Level; }
        }

        /// <summary>
        /// Dictates what context types are allowed to go under this context.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // Every association yielded before the flags flip marks a kind that nests under a
                // level as a child; the flags are reused, so order matters.
                bool isParentItem = false;
                bool isChildItem = true;
                yield return new ContextHandlerTypeAssociation(DataContextType.BuildingObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.MultiFamilyUnit, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.DetailObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.InternalObject,isParentItem,isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.Member, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.JointObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.AnnotationObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.TrussObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.ComponentObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.CADObject,isParentItem,isChildItem);


                // From here on the flags are flipped, so any association yielded after this point
                // treats the type as a parent of the level rather than a child.
                isParentItem = true;
                isChildItem = false;
                //this one is a bit confusing, all items geher would be PARENTS
                //trusses for building, level for everything
                yield return new ContextHandlerTypeAssociation(DataContextType.All,isParentItem,isChildItem);
            }
        }

        /// <summary>
        ///The <see cref="Filters"/> associated with the level.
        /// </summary>
        public override List<DataFilter> Filters
        {
            // A new list is built on each get, so callers can change the returned list without
            // affecting the handler.
            get { return new List<DataFilter>() { new LevelFilter() }; }
        }

        /// <summary>
        /// The <see cref="Sorters"/> associated with the level.
        /// Currently we order by level order.
        /// </summary>
        public override List<DataSort> Sorters
        {
            get { return new List<DataSort>() { new LevelOrderSorter() }; }
        }

        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(BribeLio); }
        }

        /// <summary>
        /// Returns the context type for the secondary context selection
        /// </summary>
        public override ReportStrings.ID PrimaryContextID
        {
            get { return ReportStrings.ID.ReportIntegration_ContextSelect_Level; }
        }

        /// <summary>
        /// Dictates how the name and id should be gotten for the given item.
        /// </summary>
        /// <param name="itemToGet">the item to get the name and id from</param>
        /// <param name="itemName">out the name we determined</param>
        /// <param name="itemID">out the id we determined</param>
        protected override void GetTextAndIDForItem(object itemToGet, out string itemName, out Guid itemID)
        {
            // Defaults stand when the item is not an BribeLio, so a foreign object gets an empty
            // name and an empty id.
            itemName = string.Empty;
            itemID = Guid.Empty;
            var currentObj = itemToGet as BribeLio;
            if (currentObj != null)
            {
                itemName = currentObj.Properties.LevelName;
                itemID = currentObj.ID;
            }
        }

        /// <summary>
        /// This allows for specialized secondary context contents outside of the usual for the context handler.
        /// </summary>
        public override List<object> SelectSecondarys(List<object> objects, DataContextType typeShowing)
        {
            var lst = new List<object>();
            var notIncludedViewables = new List<ViewableObject>();
            var viewableItems = new List<ViewableObject>();
            //the first step is to create a list of unique items we use to hook up our viewable results with ones we pass back.
            //converting the items to viewables will help us with de-duping before checking ids in real use.
            foreach (var entity in objects)
            {
                string name;
                Guid guid;
                GetTextAndIDForItem(entity, out name, out guid);
                viewableItems.Add(new ViewableObject(name,guid,entity));
            }

            // De-duplicates by id, keeping the first entry seen; every non-level object shares the
            // empty id and collapses into one entry.
            viewableItems = viewableItems.GroupBy(a => a.GetID()).Select(b => b.First()).ToList();

            // The dialog is shown only when there is a real choice; one level is returned directly
            // and an empty input returns an empty list without any prompt.
            if(viewableItems.Count > 1)
            {
                var vm =
                    new ItemSelectingViewModel(viewableItems, notIncludedViewables,
                                               ReportStrings.Text(
                                                   ReportStrings.ID.ReportIntegration_SecondaryContextLevelSelector_Title));

                var view = new ItemSelectingView();
                WindowHelper.MakeDialogWindow(view);
                view.DataContext = vm;

                //if show dialog returns a valid value
                if (view.ShowDialog().Value)
                {
                    // ShowDialog returns a nullable bool, and cancelling or closing yields false,
                    // which leaves the result empty rather than returning every level.
                    lst.AddRange(from ViewableObject item in (view.DataContext as ItemSelectingViewModel).ViewableIncludeItems select item.GetObject());
                }
            }
            else if(viewableItems.Count == 1)
            {
                lst.Add(viewableItems[0].GetObject());
            }
            return lst;
        }
    }
}
