using System; 
using System.Collections.Generic; 
using LormeNix.Infrastructure.BC; 
using LormeNix.Foundation.Validation; 
using LormeNix.Infrastructure.Entity; 
using LormeNix.Infrastructure.DAC; 
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures; 
using LormeNix.ProjectManagement.Resources;

//$self.regionStart("0", "FramingModelReferenceBC Code")
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	//$self.regionStart("0", "FramingModelReferenceBC Class Definition")
    public class FramingModelReferenceBC : RootEntityBC<BusinessEntities.ProductItemStructures.FramingModelReference>, ISaveBulkChangesBC
    {	
		//$self.regionStart("0", "Get Parent Types For Children Of Master Container")
		public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
		{
			// Framing model references are children only of Item within a master container, even
			// though this class derives from the root-entity base.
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(b7430c8d-bdac-4e96-b454-a5bb0bdaa122)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            // No after-delete rules apply to framing model references, so the caller always gets
            // an empty collection.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(b7430c8d-bdac-4e96-b454-a5bb0bdaa122)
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(0cd0c9c3-30fb-4402-9f45-5ab547505303)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
			
            // Inserted references need no follow-up rules, and the empty list reports that nothing
            // was broken.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(0cd0c9c3-30fb-4402-9f45-5ab547505303)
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(abec0e21-bf29-4a25-bdc3-567ec709ac16)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // Updated references need no after-update work, so this returns an empty collection
            // for every call.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(abec0e21-bf29-4a25-bdc3-567ec709ac16)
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(a17e74f5-72b3-4dae-8e42-c4a6d1d0aeb8)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // Nothing blocks a delete at this stage, so all the entities passed in are allowed on
            // to removal.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(a17e74f5-72b3-4dae-8e42-c4a6d1d0aeb8)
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(75237258-be8b-4117-8f82-b1401f29edfe)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // Returning an empty list lets every reference go on to insert without any check
            // before the write.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(75237258-be8b-4117-8f82-b1401f29edfe)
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
            // _SelfGenCodeTags_NotModifiable_Area_Start_(9344112c-b69d-40cc-a70c-2b060ded7ba2)
            List<BrokenRule> brokenRuleCollection = new List<BrokenRule>();

            // No rules run before update, so every entity in the array goes on to the database
            // step.
            return brokenRuleCollection;
            // _SelfGenCodeTags_NotModifiable_Area_End_(9344112c-b69d-40cc-a70c-2b060ded7ba2)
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
            // Each entity is paired with its parent info and passed to the bulk insert, which
            // validates and then writes.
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
            // Validation and the database write both happen in the bulk update, which returns any
            // broken rules found.
            return UpdateBulkChanges(entities);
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
            // The delete goes through the bulk path, which applies the delete hooks and returns
            // any broken rules.
            return DeleteBulkChanges(entities);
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
            // No delete validation exists, so every reference is always accepted for removal.
            return new List<BrokenRule>();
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
			// The parent info is not used here, and insert validation always passes.
			return new List<BrokenRule>();
		}        
		//$self.regionEnd("0")

		//$self.regionStart("0", "ValidateForDatabaseInsert")
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
			// This overload without parent info accepts every entity for insert.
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
			// Update validation always passes for framing model references.
			return new List<BrokenRule>();
        }
		//$self.regionEnd("0")

      	/** <summary>
       	* DO NOT MODIFY
       	* </summary>
       	*/
        public FramingModelReferenceBC()
        { }
    }
	//$self.regionEnd("0")
}
//$self.regionEnd("0")
