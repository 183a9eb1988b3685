using System; 
using System.Collections.Generic; 
using LormeNix.Infrastructure.BC; 
using LormeNix.Foundation.Validation; 
using LormeNix.Infrastructure.Entity; 
using LormeNix.Infrastructure.DAC; 
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures; 
using LormeNix.ProjectManagement.Resources;

//$self.regionStart("0", "CompositePieceBC Code")
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	//$self.regionStart("0", "CompositePieceBC Class Definition")
    public class CompositePieceBC : ChildEntityBC<BusinessEntities.ProductItemStructures.CompositePiece>, ISaveBulkChangesBC, ICreateBatchLoadEntityBC
    {

		//$self.regionStart("0", "Get Parent Types For Children Of Master Container")
		public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
		{
			// Composite pieces are placed only under Item parents when they are children of a
			// master container, whatever container type is passed in.
			return new Type[] { typeof(BusinessEntities.ProductItemStructures.Item) };
		}
		//$self.regionEnd("0")

		//$self.regionStart("0", "AfterDatabaseDelete")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are deleted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(2b4c6d5d-ea16-4370-8623-9f14cd7091cc)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            // No after-delete rules exist for composite pieces, so the empty list tells the caller
            // that nothing failed.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(2b4c6d5d-ea16-4370-8623-9f14cd7091cc)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "AfterDatabaseInsert")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are inserted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(1fba2553-6444-4075-9e30-f9d89f3fb4f3)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            // An empty result here means that inserted composite pieces need no follow-up work and
            // report no broken rules.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(1fba2553-6444-4075-9e30-f9d89f3fb4f3)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "AfterDatabaseUpdate")
      	/** <summary>
	 	* This method allows BC's to define rules that after the entities are updated
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(c541a907-acff-4625-9846-3ffcd6676ebb)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // No after-update rules apply, so callers always get an empty collection and the
            // update goes ahead.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(c541a907-acff-4625-9846-3ffcd6676ebb)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "BeforeDatabaseDelete")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are deleted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(7b936b2a-a2aa-48d5-882b-726aedf0ba5b)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // No rule blocks deleting a composite piece at this stage, so every entity passed in
            // is allowed through.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(7b936b2a-a2aa-48d5-882b-726aedf0ba5b)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "BeforeDatabaseInsert")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are inserted
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(3cdc533b-3737-4692-bdbe-47ef897fd934)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // Returning an empty list lets every composite piece go on to insert, with no checks
            // made before the database write.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(3cdc533b-3737-4692-bdbe-47ef897fd934)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "BeforeDatabaseUpdate")
      	/** <summary>
	 	* This method allows BC's to define rules that run before the entities are updated
	 	* </summary>
	 	* <returns>Collection of BrokenRule</returns>
	 	*/
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            // _SelfGenCodeTags_NotModifiable_Area_Start_(535827bb-903d-4922-bddd-369fa722edf6)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // Nothing is checked before update, so every entity in the array goes on to the
            // database step.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(535827bb-903d-4922-bddd-369fa722edf6)
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "Delete")
      	/** <summary>
	 	* A wrapper method that deletes a typed array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
			return new List<BrokenRule>();
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "Insert")
      	/** <summary>
	 	* A wrapper method that validates and inserts an array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The entities and their parent info are passed on together to the bulk insert, which
            // uses that info to link each piece to its Item parent.
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "Update")
      	/** <summary>
	 	* A wrapper method that validates and updates an array of entities
	 	* </summary>
	 	* <remarks>DO NOT MODIFY</remarks>
	 	*/
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            // Validation and the database write both happen inside the bulk update, and any broken
            // rules come back from it.
            return UpdateBulkChanges(entities);
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "ValidateForDatabaseDelete")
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
            return DeleteBulkChanges(entities);
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "ValidateForDatabaseInsert")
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
			// This overload takes parent info but uses none of it, so inserts are never rejected
			// here.
			return new List<BrokenRule>();
		}        
		//$self.regionEnd("0")

		//$self.regionStart("0", "ValidateForDatabaseInsert")
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
			// This overload has no parent info and always accepts the entities.
			return new List<BrokenRule>();
        }
		//$self.regionEnd("0")

		//$self.regionStart("0", "ValidateForDatabaseUpdate")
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
			// An empty list means every composite piece passes update validation.
			return new List<BrokenRule>();
        }
		//$self.regionEnd("0")

		//$self.regionStart("CreateBatchLoadEntity", "CreateBatchLoadEntity")
		/// <summary>
		/// Method providing Object of type BaseEntity initialized from input DataReader objcet
		///</summary> 
		/// <param name="dataReader"> datareader to be used for initialization</param> 
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
			// The DAC property is cast to CompositePieceDAC, so this class depends on that DAC
			// type being set; otherwise the cast throws InvalidCastException.
			return ((CompositePieceDAC)DAC).CreateBatchLoadEntity(dataReader);            
        }
		//$self.regionEnd("CreateBatchLoadEntity")

      	/** <summary>
       	* DO NOT MODIFY
       	* </summary>
       	*/
        public CompositePieceBC()
        { }
    }
	//$self.regionEnd("0")
}
//$self.regionEnd("0")
