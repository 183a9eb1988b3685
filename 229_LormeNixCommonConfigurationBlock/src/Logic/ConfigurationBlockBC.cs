using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Query;
using LormeNix.Common.BE;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Common.ConfigurationBlockComponent.Utility;
using LormeNix.Foundation.Core;

namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
	/// <summary>
	/// Business Component for Configuration Blocks.  This component will be responsible for containing all of the business rules associated with
	/// configuration blocks.
	/// </summary>
	[NonEntityBC]
	public class ConfigurationBlockBC : BaseNonEntityBC,
	                                    IEntityBC
	{
		#region enum

		/// <summary>
		/// Enumeration to hold the names of the custom functions provided by this business component.
		/// </summary>
		public enum CustomFunction
		{
			Insert,
			Delete,
			ValidateForDatabaseDelete,
			ValidateForDatabaseInsert,
			Merge,
			GetByOrganization,
			Get,
			MoveConfigBlocksToOC
		}

		#endregion

		#region Class Data

		private ConfigurationBlockDAC _dac;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for the ConfigurationBlockBC class
		/// </summary>
		public ConfigurationBlockBC()
		{
			ResetDAC();
		}

		#endregion

		#region IEntityBC

		/// <summary>
		/// Executes the BC method for the non-entity business component that this business component represents.
		/// </summary>
		/// <param name="customFunction">An Enum specifying the identity of the custom function.</param>
		/// <param name="parameters">The parameters to be passed to the target function.</param>
		/// <returns>The return value from the target function.</returns>
		public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
		{
			// Throws unless the enum is a CustomFunction. Each case then checks the count and
			// types of the parameters before casting them.
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

			CustomFunction function = (CustomFunction) customFunction;
			
			object returnValue = null;

			switch(function)
			{
				case CustomFunction.Insert:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IConfigurationBlock, IConfigurationBlock>(function, parameters);
					returnValue = Insert((IConfigurationBlock) parameters[0], (IConfigurationBlock) parameters[1]);
					break;
				case CustomFunction.Delete:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IConfigurationBlock>(function, parameters);
					returnValue = Delete((IConfigurationBlock) parameters[0]);
					break;
				case CustomFunction.ValidateForDatabaseDelete:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IConfigurationBlock>(function, parameters);
					returnValue = ValidateForDatabaseDelete((IConfigurationBlock) parameters[0]);
					break;
				case CustomFunction.ValidateForDatabaseInsert:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IConfigurationBlock>(function, parameters);
					returnValue = ValidateForDatabaseInsert((IConfigurationBlock) parameters[0]);
					break;
				case CustomFunction.Merge:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IConfigurationBlock, IConfigurationBlock>(function, parameters);
					returnValue = Merge((IConfigurationBlock) parameters[0], (IConfigurationBlock) parameters[1]);
					break;

				case CustomFunction.GetByOrganization:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
					returnValue = GetByOrganization((Guid)parameters[0]);
					break;

				case CustomFunction.Get:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
					returnValue = Get((Guid)parameters[0]);
					break;

				case CustomFunction.MoveConfigBlocksToOC:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid>(function, parameters);
					returnValue = MoveConfigBlocksToOC((Guid)parameters[0], (Guid)parameters[1]);
					break;
			}

			// A CustomFunction value with no case here returns null.
			return returnValue;
		}
		
		#endregion

		#region Public Methods

		/// <summary>
		/// Method to get a config block from the database
		/// </summary>
		/// <param name="organizationId">Organization identifier to look for</param>
		/// <returns>The returned configuration block</returns>
		public ConfigurationBlock[] GetByOrganization(Guid organizationId)
		{
			return _dac.GetByOrganization(organizationId);
		}

		/// <summary>
		/// Method to Get Configuration Block.
		/// </summary>
		/// <param name="blockId">Identity of Block.</param>
		/// <returns>Configuration Block object.</returns>
		public ConfigurationBlock Get(Guid blockId)
		{
			return _dac.GetBlock(blockId);
		}

        /// <summary>
        /// This method recives a type and organization id and finds the block element id for the element whose type matches the type specified.
        /// </summary>
        /// <typeparam name="TElement">Type whose matching element needs to be found.</typeparam>
        /// <param name="organizationId">Guid id of the organization to look for element.</param>
        /// <returns>Block element id, Guid.Empty if no such element found.</returns>
        public Guid GetBlockId<TElement>(Guid organizationId)
        {
            // The lookup uses only the simple type name, so element types with the same name in
            // different namespaces resolve to the same block type.
            var blockType = Config.Settings.GetBlockTypeIdByElementName(typeof(TElement).Name);
            return GetBlockId(organizationId, blockType);
        }

        /// <summary>
        /// This method recives a type and organization id and finds the block element id for the element whose type matches the type specified.
        /// </summary>
        /// <param name="organizationId">Guid id of the organization to look for element.</param>
        /// <param name="blockType">Block id to look for.</param>
        /// <returns>Block element id, Guid.Empty if no such element found.</returns>
        public Guid GetBlockId(Guid organizationId, Guid blockType)
        {
            var blockIds = _dac.GetListOfBlockIdsInHigherLevel(organizationId, blockType);
            // Only the first id from the higher-level list is used, so the DAC's ordering decides
            // which block wins. An empty list yields Guid.Empty.
            if (blockIds.Count > 0)
            {
                return blockIds[0];
            }
            return Guid.Empty;
        }

         
        /// <summary>
        /// This method recives a type and organization id and finds the block element  whose type matches the type specified
        /// <see cref="Guid"/> if no such element found.
        /// </summary>
        /// <typeparam name="TElement">Type whose matching element needs to be found.</typeparam>
        /// <param name="organizationId">Guid id of the organization to look for element.</param>
        /// <returns>Block element if no such element found returns null.</returns>
        public ConfigurationBlock GetBlock<TElement>(Guid organizationId)
        {
            var blockType = Config.Settings.GetBlockTypeIdByElementName(typeof(TElement).Name);
            return GetBlock(organizationId,blockType);
        }

        /// <summary>
        /// This method recives a type and organization id and finds the block element  whose type matches the type specified
        /// <see cref="Guid"/> if no such element found.
        /// </summary>
        /// <param name="organizationId">Guid id of the organization to look for element.</param>
        /// <param name="blockType">Block type to look for</param>
        /// <returns>Block element if no such element found returns null.</returns>
        private ConfigurationBlock GetBlock(Guid organizationId, Guid blockType)
        {            
            var blocks = _dac.GetByOrganization(organizationId);
            // Returns the first block of the organization with a matching block type. Null or
            // empty results yield null.
            if(blocks != null && blocks.Length > 0)
            {
                foreach (var block in blocks)
                {
                    if(block.BlockTypeId == blockType)
                    {
                        return block;
                    }
                }
            }            
            return null;
        }
		/// <summary>
		/// inserts a configuration block.
		/// </summary>
		/// <param name="block">Block to insert.</param>
		/// <param name="parentBlock">Parent block of the designated block.</param>
		/// <returns>List of broken rules.</returns>
		public IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock)
		{
			var brokenRuleList = new List<BrokenRule>();

			// The block row is inserted before its elements, so element BCs can rely on the block
			// already existing. Broken rules from the elements do not undo this insert.
			_dac.InsertBlock(block);

			// Handle CommonInformation insert
			var blockGroup = Config.Settings.GetBlockByGroup(block.BlockTypeId);
			// Elements are inserted in ascending InsertOrder. Elements whose default is Inherit
			// get no rows of their own.
			foreach (BlockElement element in blockGroup.Elements.OrderBy(e => e.InsertOrder))
			{
				if (element.DefaultValue != DefaultValue.Inherit)
				{
					var bc = CreateConfigBlockElementBC(element.BusinessComponent);
					if (bc != null)
					{
						var tempBrokenRuleList = bc.Insert(block, parentBlock);

						if (tempBrokenRuleList != null && tempBrokenRuleList.Count > 0)
						{
							brokenRuleList.AddRange(tempBrokenRuleList);
						}
					}
				}
			}
			return brokenRuleList;
		}

		/// <summary>
		/// Deletes a configuration block.
		/// </summary>
		/// <param name="block">Block to delete.</param>
		/// <returns>List of broken rules.</returns>
		public IList<BrokenRule> Delete(IConfigurationBlock block)
		{
			var brokenRuleList = new List<BrokenRule>();

		    // A null block or a block without an Organization returns an empty list and deletes
		    // nothing. Callers cannot tell this apart from a successful delete.
		    if (block != null && block.Organization != null)
		    {
		        // Blocks of an operating company are never deleted here. The request is refused
		        // with a single broken rule, and no element BC is called.
		        if (block.Organization.IsOperatingCompany)
		        {
		            BrokenRule brokenRule = new BrokenRule("ConfigurationBlock_NotAllowDeleteMsg", null, null);
		            brokenRuleList.Add(brokenRule);
		        }
		        else
		        {
		            Block blockGroup = Config.Settings.GetBlockByGroup(block.BlockTypeId);

		            SortedList deleteList = new SortedList();

		            foreach (BlockElement element in blockGroup.Elements)
		            {
		                // The SortedList is keyed on DeleteOrder, so elements are deleted in
		                // ascending DeleteOrder. Two elements with the same DeleteOrder make Add
		                // throw ArgumentException, which is not caught here.
		                deleteList.Add(element.DeleteOrder, element);
		            }

		            foreach (BlockElement element in deleteList.GetValueList())
		            {
		                var bc = CreateConfigBlockElementBC(element.BusinessComponent);
		                if (bc != null)
		                {
		                    var tempBrokenRuleList = bc.Delete(block);

		                    if (tempBrokenRuleList != null && tempBrokenRuleList.Count > 0)
		                    {
		                        brokenRuleList.AddRange(tempBrokenRuleList);
		                        // Deletion stops at the first element that reports broken rules.
		                        // Elements deleted before it stay deleted, and the block row
		                        // itself is not removed.
		                        return brokenRuleList;
		                    }
		                }
		            }

		            try
		            {
		                // The block row is deleted only after every element BC has deleted its
		                // part without broken rules.
		                _dac.DeleteBlock(block);
		            }
		            catch (Exception ex)
		            {
		                // A database failure is returned as a broken rule rather than thrown, so
		                // callers must check the list to find out whether the delete happened.
		                brokenRuleList.Add(HandleException(ex));
		            }
		        }
		    }

			return brokenRuleList;
		}

		/// <summary>
		/// Merges a configuration block
		/// </summary>
		/// <param name="source">Source block to merge</param>
		/// <param name="destination">Reference block to merge example operating company</param>
		/// <returns>List of broken rules.</returns>
		public IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
		{
			var brokenRuleList = new List<BrokenRule>();

			// If group block not found in destination, just insert into the destination
			if (destination != null && Get(destination.Id) == null)
			{
				// Broken rules from Insert are returned directly, and no element Merge is run in
				// this case.
				return Insert(destination, source);
			}

			// Handle CommonInformation merge
			var blockGroup = Config.Settings.GetBlockByGroup(source.BlockTypeId);
			// Every element is merged, including Inherit ones, and broken rules from all elements
			// are collected rather than stopping at the first.
			foreach (BlockElement element in blockGroup.Elements)
			{
				var bc = CreateConfigBlockElementBC(element.BusinessComponent);
				if (bc != null)
				{
					var tempBrokenRuleList = bc.Merge(source, destination);

					if (tempBrokenRuleList != null && tempBrokenRuleList.Count > 0)
					{
						brokenRuleList.AddRange(tempBrokenRuleList);
					}
				}
			}

			return brokenRuleList;
		}

		/// <summary>
		/// Method to check if the entity can be deleted during database maintenance
		/// </summary>
		/// <param name="block">the entity to validate.</param>
		/// <returns>A list of broken rule objects containing broken rules that must be addressed before the deletion is allowed.  An empty list indicates no restrictions preventing deletion.</returns>
		public IList<BrokenRule> ValidateForDatabaseDelete(IConfigurationBlock block)
		{
			var brokenRuleList = new List<BrokenRule>();

		    if (block != null && block.Organization != null)
		    {
		        // Operating company blocks always fail this validation with one rule, matching the
		        // refusal in Delete.
		        if (block.Organization.IsOperatingCompany)
		        {
		            BrokenRule brokenRule = new BrokenRule("ConfigurationBlock_NotAllowDeleteMsg", null, null);
		            brokenRuleList.Add(brokenRule);
		        }
		        else
		        {
		            var blockGroup = Config.Settings.GetBlockByGroup(block.BlockTypeId);
		            foreach (BlockElement element in blockGroup.Elements)
		            {
		                var bc = CreateConfigBlockElementBC(element.BusinessComponent);
		                if (bc != null)
		                {
		                    var tempBrokenRuleList = bc.ValidateForDatabaseDelete(block);

		                    if (tempBrokenRuleList != null && tempBrokenRuleList.Count > 0)
		                    {
		                        brokenRuleList.AddRange(tempBrokenRuleList);
		                    }
		                }
		            }
		        }
		    }

			return brokenRuleList;
		}

		/// <summary>
		/// Method to check if the entity can be inserted during database maintenance
		/// </summary>
		/// <param name="block">the entity to validate.</param>
		/// <returns>A list of broken rule objects containing broken rules that must be addressed before the insert is allowed.  An empty list indicates no restrictions preventing insertion.</returns>
		public IList<BrokenRule> ValidateForDatabaseInsert(IConfigurationBlock block)
		{
			var brokenRuleList = new List<BrokenRule>();

			var blockGroup = Config.Settings.GetBlockByGroup(block.BlockTypeId);
			// Unlike Delete, this validation has no organization checks and runs the check of
			// every element, collecting all their rules.
			foreach (BlockElement element in blockGroup.Elements)
			{
				var bc = CreateConfigBlockElementBC(element.BusinessComponent);
				if (bc != null)
				{
					var tempBrokenRuleList = bc.ValidateForDatabaseInsert(block);

					if (tempBrokenRuleList != null && tempBrokenRuleList.Count > 0)
					{
						brokenRuleList.AddRange(tempBrokenRuleList);
					}
				}
			}

			return brokenRuleList;
		}

        /// <summary>
        /// Mvoes the configuration blocks from existing organization to a new organization.
        /// </summary>
        /// <param name="existingOrganizationId">The existing organizationid.</param>
        /// <param name="newOrganizationId">The new organization id.</param>
        /// <returns></returns>
        public IList<BrokenRule> MoveConfigBlocksToOC(Guid existingOrganizationId, Guid newOrganizationId)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                // A false result from the DAC and an exception both end up as broken rules, so an
                // empty list is the only sign that the move succeeded.
                bool retValue = _dac.MoveConfigBlocksToOperatingCompany(existingOrganizationId, newOrganizationId);
                if (!retValue)
                {
                    brokenRules.Add(new BrokenRule("System could not move config blocks to OC", null, null));
                }
            }
            catch (Exception ex)
            {
                // The exception message is used directly as the broken rule text.
                brokenRules.Add(new BrokenRule(ex.Message, null, null)); 
            }
            return brokenRules;

        }

        public static bool ValidateConfigBlocksForOC(IConfigurationBlock[] blocks)
        {
            // Only the counts are compared. The block types themselves are not matched, so any set
            // of the same size passes.
            if (GetSystemAvailableBlocks().Length != blocks.Length)
            {
                return false;
            }

            return true;
        }

		#endregion

		#region Private Methods
        private List<Guid> GetConfigurationBlockIdsInHigherLevel(Guid blockId, Guid blockTypeId)
        {
            return _dac.GetConfigurationBlockIdsInHigherLevel(blockId, blockTypeId);
        }

        private List<Guid> GetConfigurationBlockIdsInLowerLevel(Guid blockId, Guid blockTypeId)
        {
            return _dac.GetConfigurationBlockIdsInLowerLevel(blockId, blockTypeId);
        }

        private List<Guid> GetListOfBlockIdsInHigherLevel(Guid ownerId, Guid blockTypeId)
        {
            return _dac.GetListOfBlockIdsInHigherLevel(ownerId, blockTypeId);
        }

        private List<Guid> GetListOfBlockIdsInLowerLevel(Guid ownerId, Guid blockTypeId)
        {
            return _dac.GetListOfBlockIdsInLowerLevel(ownerId, blockTypeId);
        }

		/// <summary>
		/// Method to reset the DAC.
		/// </summary>
		private void ResetDAC()
		{
			_dac = new ConfigurationBlockDAC();
			// The DAC captures the DataContext at creation. The constructor runs this before any
			// context is assigned, which is why the DataContext setter calls it again.
			_dac.DataContext = DataContext;
		}

		/// <summary>
		/// Helper method to create an instance of the configuration block element BC.
		/// </summary>
		/// <param name="businessComponent">Configuration block element BC.</param>
		/// <returns>Instance of the newly created configuration block element BC.</returns>
		private IConfigurationBlockElementBC CreateConfigBlockElementBC(string businessComponent)
		{
			// Type.GetType returns null for a name it cannot resolve, and Activator.CreateInstance
			// then throws. Each configured BusinessComponent must name a loadable type with a
			// public parameterless constructor.
			Type type = Type.GetType(businessComponent);

			// A type that does not implement IConfigurationBlockElementBC yields null, and callers
			// skip that element silently.
			IConfigurationBlockElementBC configBlockElementBC = Activator.CreateInstance(type) as IConfigurationBlockElementBC;

			if (configBlockElementBC != null)
			{
				// Each element BC shares this component's DataContext, so its work runs in the
				// same context as the block.
				configBlockElementBC.DataContext = DataContext;
			}

			return configBlockElementBC;
		}

		/// <summary>
		/// Gets the list of block identifiers available to the currently logged in user, including the block itself, without regard to whether
		/// or not the user has access to the block currently.
		/// </summary>
		/// <param name="block">The user's currently selected block.</param>
		/// <returns>A list of identifiers referring to blocks that are accessible by the given user.</returns>
		public List<Guid> GetConfigurationBlockIds(IConfigurationBlock block)
		{
			return GetAvailableConfigurationBlockIds(block);
		}

        /// <summary>
        /// Gets the list of block identifiers available to the currently logged in user, including the block itself, without regard to whether
        /// or not the user has access to the block currently.
        /// </summary>
        /// <param name="block">The user's currently selected block.</param>
        /// <returns>A list of identifiers referring to blocks that are accessible by the given user.</returns>
        public List<Guid> GetConfigurationBlockIdsInLowerLevel(IConfigurationBlock block)
        {
            // Only the lower levels are returned here, found by the block's owning organization
            // rather than by the block id.
            return GetListOfBlockIdsInLowerLevel(block.OrganizationId, block.BlockTypeId);
        }

        /// <summary>
        /// Checks the specified configuration block type in an organization.
        /// </summary>
        /// <param name="org">The organization.</param>
        /// <param name="blockType">Type of the block.</param>
        /// <returns></returns>
        public static bool HasConfigurationBlockInOrganization(IOrganization org, Type blockType)
        {
            if (org != null)
            {
                foreach (IConfigurationBlock block in org.Blocks)
                {
                    // The match is on the exact runtime type, so a block of a derived type does
                    // not count.
                    if (block.GetType() == blockType)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if a configuration block exists in a particular organization (or facility) based on a block type Guid
        /// </summary>
        /// <param name="org">the organization</param>
        /// <param name="blockTypeID">the Guid of the block type to check for</param>
        /// <returns></returns>
        public static bool HasConfigurationBlockInOrganization(IOrganization org, Guid blockTypeID)
        {
            if (org != null)
            {
                foreach (IConfigurationBlock block in org.Blocks)
                {
                    // Every block in org.Blocks must be a ConfigurationBlock, or this cast throws
                    // InvalidCastException.
                    if (((ConfigurationBlock)block).BlockTypeId == blockTypeID)
                        return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Gets a list of block details supported in the system.
		/// </summary>
		/// <returns></returns>
		public static Block[] GetSystemAvailableBlocks()
		{
			// Returns the configured array itself, so callers share the same instance.
			return Config.Settings.Blocks;
		}

		/// <summary>
		/// Returns the formatted title for user control based on organization.
		/// Returns blank if the organization is null.
		/// </summary>
		/// <param name="prefixTitle">Prefix title for label.</param>
		/// <param name="organization">Organization display on label.</param>
		/// <returns>Formatted label title.</returns>
		public static string GetTitle(string prefixTitle, IOrganization organization)
		{
			var title = new StringBuilder();
			// Both parts are needed. With a prefix "Setup" and an organization named "North", the
			// title is "Setup - North"; otherwise it is an empty string.
			if (!String.IsNullOrEmpty(prefixTitle) && organization != null)
			{
				title.Append(prefixTitle + " - " + organization.Name);
			}

			return title.ToString();
		}

		/// <summary>
		/// Gets the list of block identifiers available to the given organization, including the block itself, without regard to whether
		/// or not the user has access to the block currently.
		/// </summary>
		/// <param name="blockId">The organization's block to find Ids for.</param>
		/// <param name="blockTypeId">The type of block to find. This could be a combination of CommonInformation, Advanced Settings and Config blocks</param>
		/// <returns>A list of identifiers referring to blocks that are accessible by the given user.</returns>
		public List<Guid> GetConfigurationBlockIds(Guid blockId, Guid blockTypeId)
		{
			var blockIds = new List<Guid>();

            // Gets the higher levels.
			var inheritedIds = GetConfigurationBlockIdsInHigherLevel(blockId, blockTypeId);
            // gets the levels at and below the current level
            var childrenIds = GetConfigurationBlockIdsInLowerLevel(blockId, blockTypeId);
			blockIds.AddRange(inheritedIds);
			blockIds.AddRange(childrenIds);

			// The id list includes both the currently selected organization ID and any ancestors (inherited blocks).
			// If the given inheritedIds list has a result, then the currently selected organization has inherited the queried block and
			// that block id must be removed from the list so that the observers can be properly handled.  The reason here is that
			// since the block is inherited, it's block Id will not be updated if the original block is updated, so it should not appear as
			// one of the blocks that can observe changes in the block ID.
			if (inheritedIds.Contains(blockId) && childrenIds.Contains(blockId))
			{
				blockIds.RemoveAll(id => id == blockId);
			}
			else
			{
			    // This branch appends blockId to the end even if one of the two lists already
			    // holds it, so the result can contain it twice.
			    blockIds.Add(blockId);	
			}
			
			return blockIds;
		}

		/// <summary>
		/// Gets the list of available block identifiers inherited from other organizations.
		/// </summary>
		/// <param name="block">User's selected block.</param>
		/// <returns>List of available block identifiers inherited from other organization.</returns>
		public List<Guid> GetAvailableConfigurationBlockIdsInHigherLevel(IConfigurationBlock block)
		{
			return GetListOfBlockIdsInHigherLevel(block.OrganizationId, block.BlockTypeId);
		}

		/// <summary>
		/// Gets the list of block identifiers inherited from current and parent organizations.
		/// </summary>
		/// <param name="block">The user's selected block.</param>
		/// <returns>A list of block identifiers.</returns>
		public List<Guid> GetAvailableConfigurationBlockIds(IConfigurationBlock block)
		{
			var blockIds = new List<Guid>();

			// A facility gets only blocks from higher levels. Other organizations also get the
			// lower levels, appended after the higher ones.
			if (block.Organization.IsFacility)
			{
				var inheritedBlockIds = GetListOfBlockIdsInHigherLevel(block.OrganizationId, block.BlockTypeId);
				foreach (Guid inheritedBlockId in inheritedBlockIds)
				{
					// Duplicates are skipped while the first-seen order is kept.
					if (!blockIds.Contains(inheritedBlockId))
					{
						blockIds.Add(inheritedBlockId);
					}
				}
			}
			else
			{
				var inheritedBlockIds = GetListOfBlockIdsInHigherLevel(block.OrganizationId, block.BlockTypeId);
                foreach (Guid inheritedBlockId in inheritedBlockIds)
                {
                    if (!blockIds.Contains(inheritedBlockId))
                    {
                        blockIds.Add(inheritedBlockId);
                    }
                }

                var childBlockIds = GetListOfBlockIdsInLowerLevel(block.OrganizationId, block.BlockTypeId);
				foreach (Guid childBlockId in childBlockIds)
				{
					if (!blockIds.Contains(childBlockId))
					{
						blockIds.Add(childBlockId);
					}
				}
			}
			
			return blockIds;
		}

		/// <summary>
		/// Updates the cloned entity for save as.
		/// </summary>
		/// <param name="newEntity">The new entity.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="saveAsEntityIdMapper">The save as entity id mapper.</param>
		/// <returns></returns>
		public Guid? UpdateClonedEntity(IConfigurationBlock newEntity, BaseEntity parent, Hashtable saveAsEntityIdMapper)
		{
			// Null input returns null, and no id or organization is changed.
			if (newEntity == null || parent == null)
				return null;
			else
			{
				// Ids already in the mapper keep the id mapped for the original, so references
				// remapped elsewhere stay consistent. Other blocks get a fresh Guid, and the
				// mapper is not updated with it.
				if (saveAsEntityIdMapper.ContainsKey(newEntity.Id))
					newEntity.Id = (Guid)saveAsEntityIdMapper[newEntity.Id];
				else
					newEntity.Id = Guid.NewGuid();

				newEntity.OrganizationId = parent.Id;
				// If the parent is not an IOrganization, Organization becomes null while
				// OrganizationId is still set to the parent's id.
				newEntity.Organization = parent as IOrganization;
				return newEntity.Id;
			}
		}
		
		/// <summary>
		/// Updates the cloned entity for save as.
		/// </summary>
		/// <param name="entityList">The entity list.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="saveAsEntityIdMapper">The save as entity id mapper.</param>
		/// <returns></returns>
		public List<Guid?> UpdateClonedEntity(EntityCollection<IConfigurationBlock> entityList, BaseEntity parent, Hashtable saveAsEntityIdMapper)
		{
			var idList = new List<Guid?>();
			foreach (IConfigurationBlock block in entityList)
			{
				// The result lines up with entityList position by position, and null entries mark
				// blocks that were not updated.
				idList.Add(UpdateClonedEntity(block, parent, saveAsEntityIdMapper));
			}

			return idList;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The context with which to create a data access objects (DACs)
		/// </summary>
		public override IDataContext DataContext
		{
			get { return base.DataContext; }
			set
			{
				base.DataContext = value;
				// Replacing the context rebuilds the DAC, so a DAC never keeps using a previous
				// context.
				ResetDAC();
			}
		}

		#endregion

        #region Interface Methods

        /// <summary>
        /// Method not used in this class so we do nothing.
        /// </summary>
        /// <param name="entity">Entity to delete.</param>
        /// <returns>Empty list of broken rules.</returns>
        List<BrokenRule> IEntityBC.Delete(BaseEntity entity)
	    {
	        // As an entity BC this component does nothing. Only the custom functions above do the
	        // real work.
	        return new List<BrokenRule>();
	    }

	    /// <summary>
        /// Executes the custom function.
        /// This method is needed to calls the execute on this custom function.
        /// </summary>
        /// <param name="customFunction">Custom function to execute.</param>
        /// <param name="parameters">Parameters for the custom method.</param>
        /// <returns>Custom functions results.</returns>
        object IEntityBC.ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Custom functions called through IEntityBC use the same dispatch as
            // ExecuteNonEntityBCMethod.
            return ExecuteNonEntityBCMethod(customFunction, parameters);
        }

        /// <summary>
        /// Method not used in this class so we do nothing.
        /// </summary>
        /// <param name="request">The Request for the get information.</param>
        /// <returns>The Response for the get information.</returns>
        GetUpdateInformationResponse IEntityBC.GetUpdateInformation(GetUpdateInformationRequest request)
	    {
	         return new GetUpdateInformationResponse(new UpdatedEntityInfo[0]);
	    }

	    /// <summary>
	    /// Method not used in this class so we do nothing.
	    /// </summary>
	    /// <param name="entity">Entity to insert.</param>
	    /// <param name="parentType">Type of the parent object.</param>
	    /// <param name="parentId">Id of the parent object.</param>
	    /// <param name="parentDatabaseId">DatabaseId of the parent object.</param>
	    /// <returns>Empty list of broken rules.</returns>
	    List<BrokenRule> IEntityBC.Insert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId)
	    {
            return new List<BrokenRule>();
	    }

	    /// <summary>
	    /// Method not used in this class so we do nothing.
	    /// </summary>
	    /// <param name="entity">The entity being unique checked</param>
	    /// <returns>True or false</returns>
	    bool IEntityBC.IsEntityUnique(BaseEntity entity)
	    {
	        // Reporting every entity as unique keeps generic uniqueness checks from ever blocking
	        // configuration blocks.
	        return true;
	    }

	    /// <summary>
	    /// Method not used in this class so we do nothing.
	    /// </summary>
	    /// <param name="entity">Parent entity used to control the business rules.</param>
	    /// <returns>Empty list of broken rules.</returns>
	    List<BrokenRule> IEntityBC.Update(BaseEntity entity)
	    {
            return new List<BrokenRule>();
	    }

        /// <summary>
        /// Method not used in this class so we do nothing.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>Empty list of entities.</returns>
        IEnumerable<BaseEntity> IEntityBC.CreateEntities(TypedDataReader dataReader)
        {
            return new List<BaseEntity>();
        }

        #endregion
    }
}
