/*
 * Serves as the business component for ComponentItem roots. Static helpers work on in-memory item
 * trees, and instance methods reach the database through the DAC. The static helpers flatten a
 * component tree, pick the setup quantity, edit the cost breakdown collection and read a wall
 * component type. For bulk saves, arrays made up entirely of Component entities go straight to
 * ComponentItemDAC, and any other mix goes to the inherited bulk-change methods. The GetComponents
 * methods load components, then attach their members, fetched separately through PieceDAC, by
 * matching database ids.
 */
using LormeNix.Foundation.Core.Resources;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class ComponentItemBC : RootEntityBC<ComponentItem>, ICreateBatchLoadEntityBC, ISaveBulkChangesBC
    {
        #region Methods

        /// <summary>
        /// Returns every descendant but not the item itself, in depth-first pre-order. For A with
        /// children B (which holds D) and C, the result is B, D, C. A null item gives an empty
        /// list.
        /// </summary>
        public static IEnumerable<ComponentItem> GetChildComponentItems(ComponentItem componentItem)
        {
            List<ComponentItem> children = new List<ComponentItem>();
            if (componentItem != null)
            {
                GetChildComponentItems(componentItem, children);
            }
            return children;
        }

        /// <summary>
        /// Shares one list across the recursion so each level appends in place. The recursion ends
        /// at items whose collection holds no children.
        /// </summary>
        private static void GetChildComponentItems(ComponentItem componentItem, List<ComponentItem> children)
        {
            foreach (var childComponentItem in componentItem.ComponentItemsCollection)
            {
                children.Add(childComponentItem);
                GetChildComponentItems(childComponentItem, children);
            }
        }

        /// <summary>
        /// When LinkSetupQuantityToQuantity is set, the result follows TotalQuantity, so a
        /// TotalQuantity of 12.5 gives 12.5 whatever SetupQuantity holds; otherwise SetupQuantity
        /// is used. The float-to-decimal cast throws OverflowException for NaN, infinity or values
        /// outside decimal's range.
        /// </summary>
        public static decimal GetSetupQuantity(ComponentItem componentItem)
        {
            float quantity;
            if (componentItem.LinkSetupQuantityToQuantity)
            {
                quantity = componentItem.TotalQuantity;
            }
            else
            {
                quantity = componentItem.SetupQuantity;
            }
            return (decimal)quantity;
        }

        /// <summary>
        /// These cost breakdown helpers only change the in-memory collection. They always return
        /// null, which callers receive as no broken rule.
        /// </summary>
        public static BrokenRule InsertItemCostBreakdown(ComponentItem componentItem, ItemCostBreakdown itemCostBreakdown)
        {
            componentItem.ItemCostBreakDownCollection.Add(itemCostBreakdown);
            return null;
        }

        public static BrokenRule InsertItemCostBreakdowns(ComponentItem componentItem, IEnumerable<ItemCostBreakdown> itemCostBreakdowns)
        {
            componentItem.ItemCostBreakDownCollection.AddRange(itemCostBreakdowns);
            return null;
        }

        public static BrokenRule RemoveItemCostBreakdown(ComponentItem componentItem, ItemCostBreakdown itemCostBreakdown)
        {
            BCHelper.RemoveEntityFromCollection(componentItem.ItemCostBreakDownCollection, itemCostBreakdown);
            return null;
        }

        /// <summary>
        /// Returns -1 for components that are not wall components. Otherwise it returns the integer
        /// wall type read from the component viewed as ComponentWallComponent.
        /// </summary>
        public static int GetWoodWallComponentType(ComponentItem componentItem)
        {
            int componentType = -1;
            if (componentItem.Component.IsWallComponent)
            {
                componentType = (componentItem.Component as ComponentWallComponent).WallComponentTypeInt;
            }
            return componentType;
        }

        /// <summary>
        /// Polygon loading is done entirely by ComponentItemDAC; this method only exposes it inside
        /// the assembly.
        /// </summary>
        internal Dictionary<long, IEnumerable<IComponentMember>> GetComponentMemberPolygons(IEnumerable<long> componentItemIds)
        {
            return ((ComponentItemDAC)DAC).GetComponentMemberPolygons(componentItemIds);
        }

        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return ((ComponentItemDAC)DAC).CreateBatchLoadEntity(dataReader);
        }

        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// The try encloses the whole loop, so the first failing entity stops it. Later entities
        /// are skipped, and one broken rule wraps that exception.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            var rules = new List<BrokenRule>();

            try
            {
                foreach (var entity in entities)
                {
                    BeforeDatabaseInsert(entity);
                }
            }
            catch (Exception ex)
            {
                rules.Add(new BrokenRule(ex));
            }
            return rules;
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Enumerable.All is true for an empty array, so an empty call goes to InsertComponents
        /// rather than InsertBulkChanges. An array mixing Component and other entities takes the
        /// bulk path as a whole.
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            IList<BrokenRule> rules = new List<BrokenRule>();
            if (entities.All(cp => cp is Component))
            {
                try
                {
                    (DAC as ComponentItemDAC).InsertComponents(entities.Cast<Component>().ToArray());
                }
                catch (Exception ex)
                {
                    // A DAC failure becomes the single broken rule returned by HandleException
                    // instead of propagating.
                    rules.Add(HandleException(ex));
                }
                return rules;
            }
            return InsertBulkChanges(entities, entityParentInfoCollection);
        
        }

        /// <summary>
        /// Uses the same routing as Insert: only all-Component arrays, including empty ones, go to
        /// UpdateComponents.
        /// </summary>
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            IList<BrokenRule> rules = new List<BrokenRule>();
            if (entities.All(cp => cp is Component))
            {
                try
                {
                    (DAC as ComponentItemDAC).UpdateComponents(entities.Cast<Component>().ToArray());
                }
                catch (Exception ex)
                {
                    rules.Add(HandleException(ex));
                }
                return rules;
            }
            
            return UpdateBulkChanges(entities);
        }

        /// <summary>
        /// Uses the same routing as Insert: all-Component arrays go to DeleteComponents and the
        /// rest to DeleteBulkChanges.
        /// </summary>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            IList<BrokenRule> rules = new List<BrokenRule>();
            if (entities.All(cp => cp is Component))
            {
                try
                {
                    (DAC as ComponentItemDAC).DeleteComponents(entities.Cast<Component>().ToArray());
                }
                catch (Exception ex)
                {
                    rules.Add(HandleException(ex));
                }
                return rules;
            }
            return DeleteBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Components and their members come from two queries over the same item ids. Members are
        /// grouped by ComponentDbId and joined back on each component's DatabaseId. A lookup yields
        /// an empty sequence for a missing key, so a component without members keeps its collection
        /// unchanged.
        /// </summary>
        public IEnumerable<Component> GetComponents(IEnumerable<long> itemIds)
        {
            IEnumerable<Component> component = ((ComponentItemDAC)DAC).GetComponentsByItemIds(itemIds);
            ILookup<long, ComponentMember> memberLookup = new PieceDAC().GetComponentMembers(itemIds).ToLookup(x => x.ComponentDbId);
            foreach (Component c in component)
            {
                c.ComponentMembers.AddRange(memberLookup[c.DatabaseId.Value]);
            }
            return component;
        }

        /// <summary>
        /// Works like GetComponents but selects by a single structure or transaction id and passes
        /// businessObjectType to both queries. Members are grouped in a MultiMap keyed by component
        /// database id.
        /// </summary>
        public IEnumerable<Component> GetComponentsByOtOrStructureId(long otOrStructureId, BusinessObjectType businessObjectType)
        {
            IEnumerable<Component> component = ((ComponentItemDAC)DAC).GetComponentsByStructureOrOTId(otOrStructureId, businessObjectType);
            MultiMap<long, ComponentMember> memberLookup = new PieceDAC().GetComponentMembersByStructureOrTransactionsID(otOrStructureId, businessObjectType);
            foreach (Component c in component)
            {
                c.ComponentMembers.AddRange(memberLookup.GetValues(c.DatabaseId.Value));
            }
            return component;
        }


        #endregion Methods
    }
}
