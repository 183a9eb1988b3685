using System; 
using System.Collections.Generic; 
using System.Collections.ObjectModel; 
using LormeNix.Foundation.Utilities; 
using LormeNix.Infrastructure.BC; 
using LormeNix.Foundation.Validation; 
using LormeNix.Infrastructure.Entity; 
using LormeNix.Infrastructure.DAC; 
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures; 
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures; 
using LormeNix.ProjectManagement.Resources; 
using LormeNix.Infrastructure.ManagerBC; 
using System.Linq;

//$self.regionStart("CustomFunctionDeclarations", "Custom Function Declarations")
//$self.regionStart("0", "IndividualItemBC Code")
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	//$self.regionStart("0", "Class Definition")
    public class IndividualItemBC : RootEntityBC<IndividualItem>, ICreateBatchLoadEntityBC, ISaveBulkChangesBC
    {
		//$self.regionStart("1", "IndividualItemBC_CustomFunction_Enumeration")
		public enum CustomFunction
		{
            /// <summary>
            /// Callers ask for this function by enum value through ExecuteCustomFunction, with
            /// AggregateSet[] and IndividualItem[] as the parameters, in that order.
            /// </summary>
            UpdateDependentDataDuringSave,
		}
		//$self.regionEnd("1")

		//$self.regionStart("1", "IndividualItemBC_ExecuteCustomFunction")
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			// This rejects an enum from a different type before the cast on the next line, so a
			// foreign enum value cannot be taken as one of this class's functions.
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}
		//$self.regionEnd("1")

		//$self.regionStart("0", "Execute Custom Function")
		/// <summary>
		/// Methods providing support for executing generated and developer created custom functions
		/// If changes are made to this method, this method must first be removed from SelfGen control of the file
		/// by removing the SelfGenTag comment line above the definition of this method
		///</summary>
		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object retVal = null;
			switch (customFunction)
			{
				//$self.regionSelfGenSwitchTag("1", "Execute Custom Function", "UpdateSubsetSingle")
				case CustomFunction.UpdateDependentDataDuringSave:
					// The parameters must be exactly an AggregateSet array and then an
					// IndividualItem array, in that order, because the casts below depend on it.
					VerifyParameters(customFunction, parameters, new Type[] { typeof(AggregateSet[]), typeof(IndividualItem[]) });
					UpdateDependentDataDuringSave((IEnumerable<AggregateSet>)parameters[0], (IEnumerable<IndividualItem>)parameters[1]);
					break;
				default:
					// Any enum value without a case is reported as not implemented instead of
					// passing silently.
					VerifyNotImplementedFunction(customFunction);
					break;
			}
			// Nothing is returned for the functions handled here, so the result is always null.
			return retVal;
		}
		//$self.regionEnd("0")

		//$self.regionStart("UpdateDependentDataDuringSave", "Update Dependent Data During Save")
		/// <summary>
		/// Update one or more dependent entities during a save of an individual item.
		///</summary> 
		private void UpdateDependentDataDuringSave(IEnumerable<AggregateSet> aggregateSets, IEnumerable<IndividualItem> individualItems)
		{
			// Each item that points to an aggregate set gets that set's database id, so the
			// aggregate sets must be saved before this runs.
			foreach (IndividualItem individualItem in individualItems)
			{
				// Items without an AggregateSetId are skipped, and their AggregateSetDbId is left
				// as it was.
				if (individualItem.AggregateSetId != null)
				{
					// Single throws InvalidOperationException if no aggregate set with this id was
					// passed in, or if more than one was, and the whole save then stops.
					var aggregateSet = aggregateSets.Single(ags => ags.Id == individualItem.AggregateSetId);
					individualItem.AggregateSetDbId = aggregateSet.DatabaseId;
				}
			}
						
			// ----- Update the original individual items
			var individualItemsToUpdate = individualItems.ToArray();
			// The sequence is turned into an array once, so that the update and the cache copy
			// below work on the same instances.
			var validationResults = UpdateBulkChanges(individualItemsToUpdate);
			// The cache is refreshed only if the update reports no broken rules; if any are
			// reported, the cached items keep their old values.
			if (!validationResults.Any())
			{
				// ----- Update the cache with the original individual items
				var individualItemsCache = EntityCacheFactory.Instance.GetCache<IndividualItem>();
				foreach (var itemToUpdate in individualItemsToUpdate)
				{
					// Each saved item is copied into its cached instance, which it finds by Id, so
					// that readers of the cache see the new AggregateSetDbId.
					ManagerBCHelper.DeepCopy(itemToUpdate, individualItemsCache.GetValue(itemToUpdate.Id), individualItemsCache);
				}
			}
		}
		//$self.regionEnd("0")		
		//$self.regionStart("0", "Insert Item Cost Break Down to IndividualItem")
		/// <summary>
		/// Insert ItemCostBreakdown to the IndividualItem.
		///</summary> 
		public static BrokenRule InsertItemCostBreakdown(IndividualItem individualItem, ItemCostBreakdown itemCostBreakdown)
		{
			// Cost breakdowns are added only to BOM items; for any other type the call does
			// nothing and still returns null.
			if (individualItem.ItemType == ItemAndPieceType.BOM)
			{
				individualItem.ItemCostBreakDownCollection.Add(itemCostBreakdown);
			}

			// A null result means no broken rule, whether or not anything was added.
			return null;
		}
		//$self.regionEnd("0")

		//$self.regionStart("0", "Insert Item Cost Breakdowns to IndividualItem")
		/// <summary>
		/// Insert ItemCostBreakdowns to the IndividualItem.
		///</summary> 
		public static BrokenRule InsertItemCostBreakdowns(IndividualItem individualItem, IEnumerable<ItemCostBreakdown> itemCostBreakdowns)
		{
			// Breakdowns are added only when the item type is BOM; for any other type the whole
			// sequence is ignored.
			if (individualItem.ItemType == ItemAndPieceType.BOM)
			{
				individualItem.ItemCostBreakDownCollection.AddRange(itemCostBreakdowns);
			}

			// The method always returns null, so callers cannot tell from the result whether
			// anything was added.
			return null;
		}
		//$self.regionEnd("0")

		//$self.regionStart("0", "Remove Item Cost Breakdown from IndividualItem")
		/// <summary>
		/// Remove Item Cost Breakdown from the IndividualItem.
		///</summary> 
		public static BrokenRule RemoveItemCostBreakdown(IndividualItem individualItem, ItemCostBreakdown itemCostBreakdown)
		{
			// Only BOM items have breakdowns removed; for any other type the collection is left as
			// it was.
			if (individualItem.ItemType == ItemAndPieceType.BOM)
			{
				BCHelper.RemoveEntityFromCollection(individualItem.ItemCostBreakDownCollection, itemCostBreakdown);
			}

			// The method always returns null, even when the item is not a BOM item and nothing was
			// removed.
			return null;
		}
		//$self.regionEnd("0")		
	
	//$self.regionStart("CreateBatchLoadEntity", "CreateBatchLoadEntity")
		/// <summary>
		/// Method providing Object of type BaseEntity initialized from input DataReader objcet
		///</summary> 
		/// <param name="dataReader"> datareader to be used for initialization</param> 
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
			// The DAC property must be an IndividualItemDAC, or the cast throws
			// InvalidCastException while a batch is loading.
			return ((IndividualItemDAC)DAC).CreateBatchLoadEntity(dataReader);            
        }
		//$self.regionEnd("CreateBatchLoadEntity")

		//$self.regionStart("AfterDatabaseDelete", "AfterDatabaseDelete")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are deleted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(ecc9cf51-8c46-4313-8790-9c878aebf988)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(ecc9cf51-8c46-4313-8790-9c878aebf988)
        }
		//$self.regionEnd("AfterDatabaseDelete")


		//$self.regionStart("AfterDatabaseInsert", "AfterDatabaseInsert")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are inserted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(686771fd-5cf3-4357-92b5-e8abf535625b)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(686771fd-5cf3-4357-92b5-e8abf535625b)
        }
		//$self.regionEnd("AfterDatabaseInsert")


		//$self.regionStart("AfterDatabaseUpdate", "AfterDatabaseUpdate")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are updated
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(664b82e1-424f-4dc8-ae84-f4fad23b6b8e)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(664b82e1-424f-4dc8-ae84-f4fad23b6b8e)
        }
		//$self.regionEnd("AfterDatabaseUpdate")

		//$self.regionStart("BeforeDatabaseDelete", "BeforeDatabaseDelete")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are deleted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(343b65fb-968d-4f20-8c94-52dc4b9ecfb3)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(343b65fb-968d-4f20-8c94-52dc4b9ecfb3)
        }
		//$self.regionEnd("BeforeDatabaseDelete")


		//$self.regionStart("BeforeDatabaseInsert", "BeforeDatabaseInsert")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are inserted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(8f506f65-7680-4f58-9a08-592c4e814c8b)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

			// One BrokenRule wraps the first exception thrown, and any items after the one that
			// failed are not processed.
			try
			{
				foreach (BaseEntity entity in entities)
				{
					// Each entity is cast to IndividualItem, so an entity of any other type
					// throws, and that error becomes the broken rule.
					BeforeDatabaseInsert((IndividualItem)entity);
				}
			}
			catch (Exception exception)
			{
				brokenRuleCollection.Add(new BrokenRule(exception));
			}
			
			return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(8f506f65-7680-4f58-9a08-592c4e814c8b)
        }
		//$self.regionEnd("BeforeDatabaseInsert")


		//$self.regionStart("BeforeDatabaseUpdate", "BeforeDatabaseUpdate")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are updated
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(127c3772-c1e9-4dbf-a012-40db5fda9dbc)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(127c3772-c1e9-4dbf-a012-40db5fda9dbc)
        }
		//$self.regionEnd("BeforeDatabaseUpdate")


		//$self.regionStart("Insert", "Insert")
      	/** <summary>
	 	* A wrapper method that validates and inserts an array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The entities and their parent info go to the bulk insert, which runs
            // BeforeDatabaseInsert above for each item.
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }
		//$self.regionEnd("Insert")


		//$self.regionStart("Update", "Update")
      	/** <summary>
	 	* A wrapper method that validates and updates an array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return UpdateBulkChanges(entities);
        }
		//$self.regionEnd("Update")


		//$self.regionStart("Delete", "Delete")
      	/** <summary>
	 	* A wrapper method that deletes a typed array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Deletion is done by the bulk path, which returns any broken rules.
            return DeleteBulkChanges(entities);
        }
		//$self.regionEnd("Delete")


		//$self.regionStart("ValidateForDatabaseDelete", "ValidateForDatabaseDelete")
		/***********************************************************************************
		 **** IMPORTANT: DO NOT REMOVE (OR CHANGE THE NAME OF) THIS METHOD, AS IT WILL CAUSE COMPILATION PROBLEMS WHICH WILL NOT BE FIXED *****
		 ***********************************************************************************/
      	/** <summary>
	 	* Validates whether a typed array of entities is ready to be deleted
	 	* </summary>
	 	* <returns>Collection of BrokenRule. Will be empty if the entities are successfully validated for delete.</returns>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
			// No delete validation exists, so every item is always accepted.
			return new List<BrokenRule>();
        }
		//$self.regionEnd("ValidateForDatabaseDelete")


		//$self.regionStart("ValidateForDatabaseInsert", "ValidateForDatabaseInsert")
		/***********************************************************************************
		 **** IMPORTANT: DO NOT REMOVE (OR CHANGE THE NAME OF) THIS METHOD, AS IT WILL CAUSE COMPILATION PROBLEMS WHICH WILL NOT BE FIXED *****
		 ***********************************************************************************/
      	/** <summary>
	 	* This method allows BC's to define rules for validating entities
	 	* </summary>
	 	* <returns>Collection of BrokenRule. Will be empty if the entities are successfully validated for insertion.</returns>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
		public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			// Insert validation always passes, and the parent info is not used.
			return new List<BrokenRule>();
		}        
		//$self.regionEnd("ValidateForDatabaseInsert")


		//$self.regionStart("ValidateForDatabaseInsert", "ValidateForDatabaseInsert")
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
			return new List<BrokenRule>();
        }
		//$self.regionEnd("ValidateForDatabaseInsert")


		//$self.regionStart("ValidateForDatabaseUpdate", "ValidateForDatabaseUpdate")
		/***********************************************************************************
		 **** IMPORTANT: DO NOT REMOVE (OR CHANGE THE NAME OF) THIS METHOD, AS IT WILL CAUSE COMPILATION PROBLEMS WHICH WILL NOT BE FIXED *****
		 ***********************************************************************************/
    	/** <summary>
		 * This method allows BC's to define rules for validating entities
		 * </summary>
		 * <returns>Collection of BrokenRule. Will be empty if the entities are successfully validated for update.</returns>
		 * <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
			// Update validation always passes for individual items.
			return new List<BrokenRule>();
        }
		//$self.regionEnd("ValidateForDatabaseUpdate")


      	/** <summary>
       	* DO NOT MODIFY
       	* </summary>
       	*/
        public IndividualItemBC()
        { }
	//$self.regionEnd("0")
    }
	//$self.regionEnd("CustomFunctionDeclarations")
}
//$self.regionEnd("0")
