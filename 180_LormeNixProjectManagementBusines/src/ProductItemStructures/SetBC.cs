using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;


namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	/// <summary>This class manages the CRUD operations for the Set in the Logic Layer.</summary>
	public class SetBC : RootEntityBC<Set>, ISaveBulkChangesBC
	{

		#region Enum(s)
		public enum CustomFunction
		{
			GetShallowLoadedSetsForTransaction,
		}

		#endregion //Enum(s)

		#region Constant(s)
		private const string SetUniqueName = "Set_NameUnique";
		#endregion //Constant(s)

		#region Overriden Method(s)
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			// The enum is checked before the cast, so a value from another enum never reaches the
			// typed overload.
			this.VerifyCustomFunction<SetBC.CustomFunction>(customFunction);
			return this.ExecuteCustomFunction((SetBC.CustomFunction)customFunction, parameters);
		}
		#endregion //Overridden Method(s)

		#region Custom Function Method(s)
		/// <summary>This method allows to call a set of custom methods with different parameters without changing the contract and breaking all the unit tests.
		/// This must NOT be an abstract method (there are too many subclasses of RootEntityBC). This method must be the same in all RootEntityBC instances (when they are shared).
		/// The enumeration should list all special methods, and the changes only have to be done in that enumeration.
		/// </summary>
		/// <returns></returns>
		public object ExecuteCustomFunction(SetBC.CustomFunction customFunction, object[] parameters)
		{
			object returnValue = null;

			switch (customFunction)
			{
				case SetBC.CustomFunction.GetShallowLoadedSetsForTransaction:
					// The first parameter must be a long. It is checked before the unboxing cast,
					// which would otherwise throw InvalidCastException.
					this.VerifyParameters<long>(customFunction, parameters);
					returnValue = this.MyDAC.GetShallowLoadedSetsForTransaction((long)parameters[0]);

					break;
				default:
					// Unhandled enum values go here, and null is returned if the call does not
					// throw.
					VerifyNotImplementedFunction(customFunction);
					break;
			}
			return returnValue;
		}
		#endregion //Custom Function Method(s)

		#region Public Static Method(s)
		/// <summary>
		/// This method removes an item to a set.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static void RemoveItem(Set parent, Item item)
		{
			// Membership is tested on Items, but the removal goes through GetItems(). Removing an
			// absent item is a no-op.
			if (parent.Items.Contains(item))
			{
				parent.GetItems().Remove(item);
			}
		}

		/// <summary>
		/// This method creates an empty set for linked entities in an order transaction.
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public override BaseEntity CreateEntityByParent(BaseEntity parent)
		{
			Set set = new Set();
			Structure parentStructure = parent as Structure;
			Set parentSet = parent as Set;
			Pricing parentPricing = null;
			
			if (parentStructure != null)
			{
				set.StructureId = parent.Id;
				set.OrderTransactionId = parentStructure.TransactionsId;
				// The cast throws if DatabaseId is null, so a Structure parent must already have a
				// database id.
				set.StructureDbId = (long)parentStructure.DatabaseId;
				set.OrderTransactionDbId = parentStructure.TransactionsDbId;

				parentPricing = parentStructure.Pricing;
			}
			else if (parentSet != null)
			{
				set.SetParentId = parent.Id;
				set.OrderTransactionId = parentSet.OrderTransactionId;
				set.StructureId = parentSet.StructureId;
				// The same holds for a Set parent; its DatabaseId must not be null.
				set.SetParentDbId = (long)parent.DatabaseId;
				set.OrderTransactionDbId = parentSet.OrderTransactionDbId;
				set.StructureDbId = parentSet.StructureDbId;
				parentPricing = parentSet.Pricing;
			}
			else
			{
				// Only a Structure or a Set can be a parent, and a null parent also ends up here.
				throw new System.NotSupportedException();
			}

			// The new pricing copies the parent pricing's Version, so the parent's Pricing must be
			// non-null or this throws NullReferenceException.
			set.GetPricings().Add(new Pricing(set.Id, PricingOwnerType.Set, 0, parentPricing.Version));

			return set;
		}

		public BaseEntity CreateAggregateEntityByParent(BaseEntity parent)
        {
			AggregateSet aggregateSet = new AggregateSet();

			Structure parentStructure = parent as Structure;
			Set parentSet = parent as Set;
			Pricing parentPricing = null;

			if (parentStructure != null)
			{
				aggregateSet.StructureId = parent.Id;
				// The cast here needs a non-null DatabaseId. SetParentDbId below takes DatabaseId
				// with no cast.
				aggregateSet.StructureDbId = (long)parent.DatabaseId;
				aggregateSet.OrderTransactionId = parentStructure.TransactionsId;
				aggregateSet.OrderTransactionDbId = parentStructure.TransactionsDbId;

				parentPricing = parentStructure.Pricing;
			}
			else if (parentSet != null)
			{
				aggregateSet.SetParentId = parent.Id;
				aggregateSet.SetParentDbId = parent.DatabaseId;
				aggregateSet.OrderTransactionId = parentSet.OrderTransactionId;
				aggregateSet.StructureId = parentSet.StructureId;
				aggregateSet.OrderTransactionDbId = parentSet.OrderTransactionDbId;
				aggregateSet.StructureDbId = parentSet.StructureDbId;
				parentPricing = parentSet.Pricing;
			}
			else
			{
				throw new System.NotSupportedException();
			}

			// The owner type is Set for an aggregate set as well, and the parent's Pricing must be
			// non-null.
			aggregateSet.GetPricings().Add(new Pricing(aggregateSet.Id, PricingOwnerType.Set, 0, parentPricing.Version));

			return aggregateSet;
		}

		/// <summary>
		/// This method returns the parent for the given set if its one of the sets from the given order transaction.
		/// </summary>
		/// <param name="orderTransaction"></param>
		/// <param name="setId"></param>
		/// <returns></returns>
		public static BaseEntity GetParentFromOTBySetId(OrderTransaction orderTransaction, Guid setId)
		{
			// Structures are searched in order and the first match wins. A top-level set returns
			// its Structure; a nested set returns its enclosing Set.
			foreach (Structure newStructure in orderTransaction.GetStructures())
			{
				foreach (Set loadedSet in newStructure.Sets)
				{
					if (loadedSet.Id == setId)
					{
						return newStructure;
					}
					else
					{
						// The recursion descends through SubSets at any depth, and null means the
						// id is not below this set.
						BaseEntity setParent = FindParentSetBySet(loadedSet, setId);
						if (setParent != null)
						{
							return setParent;
						}
					}
				}
			}
			// null means the id matches no set in the transaction.
			return null;
		}

		private static BaseEntity FindParentSetBySet(Set parentSet, Guid setId)
		{
			// Depth-first search that returns the direct parent of the set with this id. Recursion
			// depth equals nesting depth.
			foreach (Set set in parentSet.SubSets)
			{
				if (set.Id == setId)
				{
					return parentSet;
				}
				else
				{
					BaseEntity setParent = FindParentSetBySet(set, setId);
					if (setParent != null)
					{
						return setParent;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This method adds an item to a set.
		/// </summary>
		/// <param name="set"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static BrokenRule AddItem(Set set, Item item)
		{
			
			// Items are compared by Id, not by reference, so a second instance with the same Id is
			// not added.
			foreach (Item setItem in set.GetItems())
			{
				if (setItem.Id == item.Id)
				{
					// A duplicate returns null just like success, so callers cannot tell the two
					// cases apart.
					return null;
				}
			}

			set.GetItems().Add(item);
			return null;
		}
		#endregion //Public Static Method(s)

		#region Private Method(s)

		internal List<BrokenRule> IsNameUnique(Set[] sets)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();

			// The DAC returns one verdict for the whole batch. When it fails, every set gets a
			// broken rule, not only the conflicting ones.
			if (!this.MyDAC.IsNameUnique(sets))
			{
				foreach (Set set in sets)
				{
					brokenRules.Add(new BrokenRule(set, "Name", SetUniqueName));
				}
			}

			return brokenRules;
		}

		/// <summary>
		/// Creates a default set name based on the specified parent entity, set entity, and initial name.
		/// </summary>
		/// <param name="parentEntity">The parent entity, which can be either a Structure or a Set.</param>
		/// <param name="setEntity">The set entity for which the default name is being created.</param>
		/// <param name="initialName">The initial name to be used as a base for generating the unique set name.</param>
		/// <returns>The generated unique set name.</returns>
		public static string CreateDefaultSetName(BaseEntity parentEntity, Set setEntity, string initialName)
		{
			var parentStructure = parentEntity as Structure;
			IEnumerable<Set> existingSets;

			if (parentStructure != null)
			{
				existingSets = parentStructure.Sets;
			}
			else
			{
				// Any parent that is neither a Structure nor a Set gives null here, and then every
				// generated name counts as free.
				existingSets = (parentEntity as Set)?.SubSets;
			}

			// Only siblings under the same parent are checked. Sets elsewhere in the structure can
			// still hold the same name.
			var setName = GenerateUniqueSetName(initialName, existingSets?.Select(s => s.Name));

			setEntity.Name = setName;
			return setName;
		}
		/// <summary>
		/// Generates a unique set name based on the initial name and the existing set names.
		/// </summary>
		/// <param name="initialName">The initial name of the set.</param>
		/// <param name="existingSetNames">The collection of existing set names.</param>
		/// <returns>A unique set name.</returns>
		public static string GenerateUniqueSetName(string initialName, IEnumerable<string> existingSetNames)
		{
			string setName;
			var nextNb = 1;
			bool nameAlreadyUsed;
			do
			{
				nameAlreadyUsed = false;
				// The number is padded to three digits, e.g. "Set" becomes "Set 001", then "Set
				// 002". After 999 it is "Set 1000".
				setName = $"{initialName} {nextNb:000}";
				if (existingSetNames != null)
				{
					foreach (var existingSetName in existingSetNames)
					{
						//compare the name on insensitive case
						if (string.Compare(existingSetName, setName, true) == 0)
						{
							nameAlreadyUsed = true;
							break;
						}
					}
				}
				// Each attempt rescans all existing names, so the cost grows with the number of
				// names times the number of attempts.
				nextNb++;
			} while (nameAlreadyUsed);

			return setName;
		}

		#region Remove From Parent

		public bool RemoveFromParent(BaseEntity entity, BaseEntity parentEntity)
		{
			var retValue = false;

			var set = entity as Set;
			// A null or non-Set entity, or a null parent, returns false rather than throwing.
			if (set == null || parentEntity == null)
			{
				return false;
			}

			EntityCollection<Set> listOfSets = null;

			var parentStructure = parentEntity as Structure;
			if (parentStructure == null)
			{
				var parentSet = parentEntity as Set;
				if (parentSet != null)
				{
					listOfSets = parentSet.GetSets();
				}
			}
			else
			{
				listOfSets = parentStructure.GetSets();
			}

			if (listOfSets != null)
			{
				Set setToBeRemoved = null;
				foreach (var loadedSet in listOfSets)
				{
					// Sets are matched by Id, so a different instance with the same Id is the one
					// removed.
					if (loadedSet.Id == set.Id)
					{
						setToBeRemoved = loadedSet;
						break;
					}
				}
				if (setToBeRemoved != null)
				{
					// Only the first match is removed, and the result is true only when the
					// collection reports a removal.
					retValue = listOfSets.Remove(setToBeRemoved);
				}
			}

			return retValue;
		}

		#endregion //Remove From Parent

		#endregion //Private Method(s)

		#region Properties

		private SetDAC MyDAC
		{
			get { return (SetDAC)this.DAC; }
		}

		#endregion //Properties

		#region Constructor(s)
		#endregion //Constructor(s)

		#region Constructor(s) By Generator
		#endregion //Constructor(s) By Generator

		#region Overriden method(s)

		/// <summary>
		/// Sets can be children of either a Structure or another Set.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
		{
			// Note that in order for it to be build correctly by the SmartGenerator, 
			// more than one parent master container types are needed. 
			// If there is only 1 Master container type, then please add the following to the configuration file.
			return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure), typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Set) };
		}

		#endregion //Overriden method(s)

		#region ISaveBulkChangesBC Members

		public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
		{
			// The before, after and delete/insert validation hooks add no rules for sets and
			// always return empty lists.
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

		public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
		{
			return new List<BrokenRule>();
		}

		public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
		{
			return new List<BrokenRule>();
		}

		public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			return this.InsertBulkChanges(entities, entityParentInfoCollection);
		}

		public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
		{
			return this.UpdateBulkChanges(entities);
		}

		public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
		{
			return this.DeleteBulkChanges(entities);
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
			// Update validation runs the name check. The cast throws InvalidCastException if any
			// entity is not a Set.
			return this.IsNameUnique(entities.Cast<Set>().ToArray());
		}
		
		#endregion
	}
}
