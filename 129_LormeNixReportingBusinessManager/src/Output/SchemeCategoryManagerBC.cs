using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Foundation.Validation;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;

using LormeNix.Reporting.BusinessLogic.Output;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;

namespace LormeNix.Reporting.BusinessManagers.Output
{
	public class SchemeCategoryManagerBC : BaseParentManagerBC<SchemeCategory, SchemeCategoryManagerBC>
	{
		protected override bool Realize(SchemeCategory entity)
		{
			// An image id that is set but cannot be loaded makes realization fail, so the category
			// is not used with a dangling image.
			if ((entity.SharedImageId != null) && (entity.SharedImageId != Guid.Empty))
			{
				SharedImageManagerBC imageManager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
				SharedImage image = imageManager.Get(entity.SharedImageId.Value);
				if (image == null)
				{
					return false;
				}

				entity.SharedImage = image;
			}

			EntityCollection<SchemeCategoryRelation> relations = entity.GetEditableSchemeCategoryRelations();
			// Relations are cleared and refilled from storage so a re-realized category never
			// keeps stale or duplicate relations.
			relations.Clear();

			// Retrieve any relations that we have for this category
			SchemeCategoryRelation[] categoryRelationsByScheme = null;
			if (ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryRelationManagerBC, SchemeCategoryRelation>()
				.TryGetByParentId(entity.GetType(), entity.Id, out categoryRelationsByScheme))
			{
				relations.AddRange(categoryRelationsByScheme);
			}

			// now we localize the object, will resolve the name from the resource file
			EntityTranslationHelper.LocalizeEntity(entity);

			return true;
		}

		internal static void FindPackageDependancies(SchemeCategory category, ArchiveContext context)
		{
			// Passing null for the available entities lets the lookup fall back to the category's
			// own SharedImage.
			EntityAssociations associations = FindDependencies(category, null);
			if (associations != null)
			{
				IEnumerable<IDataMoverIntegration> sharedImages = associations.RetrieveAssociationsByType(typeof(SharedImage));
				if (sharedImages != null)
				{
					foreach (SharedImage image in sharedImages)
					{
						context.AddSharedImage(category, image);
					}
				}
			}
		}

		internal IEnumerable<ChangedEntity> ImportCategories(ICollection<SchemeCategory> categories)
		{
			List<ChangedEntity> changes = new List<ChangedEntity>();
			foreach (SchemeCategory category in categories)
			{
				SchemeCategory existingCategory = Get(category.Id);

				changes.AddRange(ManagerBCHelper.GetChanges(existingCategory, category, Cache));
			}

			return changes;
		}

		public List<BrokenRule> UpdateCategoriesInList(System.Collections.IEnumerable categories)
		{
			List<BrokenRule> brokenRules = null;
			foreach (SchemeCategory  category in categories)
			{
				brokenRules = Update(category);
				// Stops at the first category that fails. Categories before it stay updated and
				// later ones are not attempted; null means the list was empty.
				if (brokenRules != null && brokenRules.Count > 0) // something went wrong in the update
					break;
			}
			return brokenRules;
		}

		public IList GetAllItems()
		{
			// important to use a separate transaction because reports cache category objects
			TransactionManager transactionManager = TransactionManager.DefaultInstance;

			// collect all of the scheme category objects
			IList categoriesList = transactionManager.GetAllItems(typeof(SchemeCategory), null);

			// load all of the child version info
			IDictionary<Guid, ChildEntityVersion> categoryRelationVersionInfo = transactionManager.ExecuteCustomFunction
				<IDictionary<Guid, ChildEntityVersion>, SchemeCategoryRelation>(SchemeCategoryRelationBC.CustomFunction.GetRelationSummary);

			// realize each of the scheme category objects
			List<SchemeCategory> categories = new List<SchemeCategory>(categoriesList.Count);
			Dictionary<Guid,OutputScheme> schemeMap = new Dictionary<Guid, OutputScheme>();
			for (int i = 0; i < categoriesList.Count; i++)
			{
				SchemeCategory category = (SchemeCategory)categoriesList[i];

				SchemeCategory existingCategory = Lookup(category.Id);
				if (existingCategory == null)
				{
					// The category is put in the map before Realize and taken out again if
					// realization fails (for example, its shared image is gone), so a failed
					// category is never returned or left cached.
					AddToMap(category);

					if (Realize(category))
						categories.Add(category);
					else
						RemoveFromMap(category);
				}
				else
				{
					// determine whether to update the cached category object
					ChildEntityVersion childVersion = null;
					// A cached category older than the loaded row is realized fresh and
					// deep-copied into the cached instance, so references already held elsewhere
					// see the new values without being replaced.
					if (existingCategory.TimeStamp.CompareTo(category.TimeStamp) < 0)
					{
						// update the cached description
						if (Realize(category))
							ManagerBCHelper.DeepCopy(category, existingCategory, Cache);
					}
					else
					{
						// When the category row itself is current, its relations can still be
						// stale. They are re-realized only when the relation count or newest
						// relation timestamp disagrees with the version info loaded up front.
						bool resynchChildren = false;

						if (categoryRelationVersionInfo.TryGetValue(existingCategory.Id, out childVersion))
						{
							if (existingCategory.SchemeCategoryRelations.Count != childVersion.ChildCount)
							{
								resynchChildren = true;
							}
							else
							{
								SqlBinary maxTimeStamp;
								// The comparison runs only when a max timestamp can be computed.
								// Example: cached max lower than the stored MaxChildTimeStamp
								// means a relation was edited elsewhere, so the children are
								// reloaded.
								if (ReportingEntityHelper.TryGetMaxRecordVersion(existingCategory.SchemeCategoryRelations, out maxTimeStamp) && maxTimeStamp.CompareTo(childVersion.MaxChildTimeStamp) < 0)
								{
									resynchChildren = true;
								}
							}
						}
						else
						{
							// No version info means no relations exist in storage. A non-empty cached
							// collection then triggers a resync, while an empty one is left
							// alone.
							resynchChildren = existingCategory.SchemeCategoryRelations.Count != 0;
						}

						if (resynchChildren)
							Realize(existingCategory);
					}

					categories.Add(existingCategory);
					foreach (SchemeCategoryRelation relation in existingCategory.SchemeCategoryRelations)
					{
						if (relation.OutputScheme != null)
						{
							// Keyed by scheme id so a scheme shared by several categories is
							// resynched once; the last relation seen wins.
							schemeMap[relation.OutputScheme.Id] = relation.OutputScheme;
						}
					}
				}
			}

			// ensure that the schemes referenced by the categories are valid
			ReportingEntityHelper.ResynchEntities(null, schemeMap.Values);
			return categories;
		}

		public SchemeCategory GetCategoryByScheme(OutputScheme scheme)
		{
            if (scheme == null)
            {
			    return null;
            }
			return GetCategoryBySchemeId(scheme.Id);
		}

		/// <summary>The first category that holds the scheme with this id, or null.</summary>
		public SchemeCategory GetCategoryBySchemeId(Guid schemeId)
		{
			SchemeCategory category = null;

			var ids = GetIdsByParent(null, Guid.Empty);

			foreach (Guid id in ids)
			{
				SchemeCategory currentCategory = Get(id);

				foreach (SchemeCategoryRelation relation in currentCategory.SchemeCategoryRelations)
				{
					// Returns the first category holding the scheme; a scheme in several
					// categories yields only one. Use GetCategoriesByScheme for all of them.
					if (schemeId == relation.OutputScheme.Id)
					{
						category = currentCategory;
						break;
					}
				}
				if (category != null)
					break;
			}
			return category;
		}

		public List<SchemeCategory> GetCategoriesByScheme(OutputScheme scheme)
		{
            if (scheme == null)
            {
			    return null;
            }
			List<SchemeCategory> categories = new List<SchemeCategory>();

			var ids = GetIdsByParent(null, Guid.Empty);

			foreach (Guid id in ids)
			{
				SchemeCategory currentCategory = Get(id);

				foreach (SchemeCategoryRelation relation in currentCategory.SchemeCategoryRelations)
				{
					if (scheme.Id == relation.OutputScheme.Id)
					{
                        // The break stops after the first match in a category, so each category is
                        // added at most once.
                        categories.Add(currentCategory);
						break;
					}
				}
			}
			return categories;
		}

		public void UpdateSchemeInCategories(OutputScheme scheme, System.Collections.IEnumerable categories)
		{
			// Relations are pointed at the freshly loaded scheme instance; if the scheme no longer
			// exists, nothing is changed.
			OutputScheme freshScheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Get(scheme.Id);

			if (freshScheme != null)
			{
				foreach (object entity in categories)
				{
					EntityCollection<SchemeCategoryRelation> relations =
						((SchemeCategory)entity).GetEditableSchemeCategoryRelations();
					foreach (SchemeCategoryRelation relation in relations)
					{
						if (relation.OutputSchemeId == scheme.Id)
						{
							relation.OutputScheme = freshScheme;
						}
					}
				}
			}
		}

		public SchemeCategoryRelation GetRelationByScheme(OutputScheme outputScheme)
		{
            if (outputScheme == null)
            {
			    return null;
            }
			SchemeCategoryRelation relation = null;

			var ids = GetIdsByParent(null, Guid.Empty);

            foreach (Guid id in ids)
            {
				foreach (SchemeCategoryRelation currentRelation in Get(id).SchemeCategoryRelations)
				{
					if (outputScheme.Id == currentRelation.OutputScheme.Id)
					{
						relation = currentRelation;
						break;
					}
				}

                if (relation != null)
                    break;
            }
			return relation;
		}

		public SchemeCategory CreateNewCategory()
		{
			// Starting at -1 makes the first category in an empty set get sequence 0; otherwise
			// the new one follows the highest sequence. Note this reloads all items.
			int maxSequence = -1;
			foreach (object category in this.GetAllItems())
			{
				SchemeCategory rCategory = category as SchemeCategory;
				if (rCategory != null)
					maxSequence = Math.Max(maxSequence, rCategory.Sequence);
			}
			return new SchemeCategory() { Sequence = maxSequence + 1};
		}

		public SchemeCategory GetByName(string categoryName)
		{

			if (!string.IsNullOrWhiteSpace(categoryName))
			{
				var ids = GetIdsByParent(null, Guid.Empty);

				foreach (Guid id in ids)
				{
					SchemeCategory sc = Get(id);
					{
						if (sc.Name == categoryName)
						{

							return Get(id);
						}
					}
				}
			}
			return null;
		}

		public SchemeCategory GetByTranslatedName(string translatedName)
		{

			if (!string.IsNullOrWhiteSpace(translatedName))
			{
				SchemeCategory defaultNameCategory = null;
				
				foreach (object item in GetAllItems((Type)null, Guid.Empty, null))
				{
					SchemeCategory sc = item as SchemeCategory;
					if (sc != null)
					{
						if (sc.UiName == translatedName)
						{
							return sc;
						}
						// A match on the resolved UiName always wins. The first raw-name match is
						// kept only as a fallback, which is why the loop does not stop there.
						if (defaultNameCategory == null &&
							sc.Name == translatedName)
						{
							// we found one default named category that we can use as a back up
							// but we still need to keep searching to see if we can find a category where we resolve the UiName to match it.
							// if we don't find one, we still have a name we can use.
							defaultNameCategory = sc;
						}
					}
				}
				return defaultNameCategory;
			}
			return null;
		}

		public ChangedEntity[] GetChangesToRemoveAllRelationFromCategoryContainScheme(OutputScheme schemeToDelete)
		{
			EntityCollection<SchemeCategory> categories =
				new EntityCollection<SchemeCategory>();
			var ids = GetIdsByParent(null, Guid.Empty);

			foreach (Guid id in ids)
			{
				SchemeCategory category = Get(id);
				{
					categories.Add(category);
				}
			}

			List<ChangedEntity> changedEntities = new List<ChangedEntity>();
			foreach (SchemeCategory originalCategory in categories)
			{
				SchemeCategory currentCategory =
					originalCategory.Clone() as SchemeCategory;

				SchemeCategoryRelation changedRelation = null;
				// At most one relation per scheme is removed; categories without it still produce
				// a change list, normally empty.
				foreach (SchemeCategoryRelation relation in currentCategory.GetEditableSchemeCategoryRelations())
				{
					if (ManagerBCHelper.HasSameIdentity(schemeToDelete, relation.OutputScheme))
					{
						changedRelation = relation;
						break;
					}
				}

				if (changedRelation != null)
				{
					currentCategory.GetEditableSchemeCategoryRelations().Remove(changedRelation);
				}

				ChangedEntity[] changes =
					ManagerBCHelper.GetChanges(originalCategory, currentCategory, Cache);

				changedEntities.AddRange(changes);
			}

			return changedEntities.ToArray();
		}

		public static BrokenRule AddScheme(SchemeCategory category, OutputScheme schemeToAdd)
		{
			BrokenRule brokenRule = null;

			EntityCollection<SchemeCategoryRelation> schemeRelations = category.GetEditableSchemeCategoryRelations();
			SchemeCategoryRelation relation = FindRelation(schemeRelations, schemeToAdd);

			if (relation == null)
			{
				relation = new SchemeCategoryRelation();
				relation.OutputScheme = schemeToAdd;
				// The new relation goes to the end: with three relations it gets sequence 4. This
				// assumes existing sequences run from 1 to the count.
				relation.Sequence = schemeRelations.Count + 1;

				schemeRelations.Add(relation);
			}
			else
			{
				// A scheme already in the category is not added twice; the broken rule reports the
				// duplicate and the collection is unchanged.
				brokenRule = new BrokenRule(schemeToAdd, "SchemeCategory_SchemeAlreadyIncluded");
			}

			return brokenRule;
		}

		public override HashSet<string> ComparisonFieldsToIgnore
		{
			// Active flag, sequence and relations are excluded from comparison, so reordering or
			// membership changes alone do not count as a differing category.
			get { return new HashSet<string>(new String[] { "_isActive", "_sequence", "_schemeCategoryRelations"}); }
		}

		#region IDataTransferManager Members

		/// <summary>
		/// Checks to see if the name of the entity to be transferred is unique..
		/// </summary>
		/// <param name="transactionManager">Used to verify uniqueness could require retrieval of entities that have not been loaded.</param>
		/// <param name="entity">The entity being transferred.</param>
		/// <param name="parentEntity"></param>
		/// <param name="transferTarget">The context of entity transfer. Sometimes a dataset being transferred is referenced by another dataset no longer in the package...reuse.</param>
		/// <returns>True if name is unique, false otherwise.</returns>
		public override bool IsEntityNameUnique
			(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
		{
			SchemeCategory category = entity as SchemeCategory;

			// False when either the transaction manager or the category is missing, without
			// calling the name check.
			return (transactionManager != null && category != null
				&& (bool)transactionManager.ExecuteCustomFunction(SchemeCategoryBC.CustomFunction.IsNameUnique,
				typeof(SchemeCategory), new object[] { category }));
		}

		/// <summary>
		/// Retreives the entities that are contained by the specified category.
		/// </summary>
		/// <param name="entity">The the category entity.</param>
		/// <param name="availableEntities">A collection of entities that are available for relation (based on the scope of the action).</param>
		/// <returns>The list of entities contained by the category.</returns>
		public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			List<IDataMoverIntegration> containedEntities = new List<IDataMoverIntegration>();

			SchemeCategory category = entity as SchemeCategory;
			List<IDataMoverIntegration> availableSchemes;
			// Only schemes present in the available set are reported; relations to other schemes
			// are skipped.
			if (category != null && availableEntities != null && availableEntities.TryFindTransferEntities(typeof(OutputScheme), out availableSchemes))
			{
				foreach (SchemeCategoryRelation relation in category.SchemeCategoryRelations)
				{
					foreach (IDataMoverIntegration dataTransferEntity in availableSchemes)
					{
						if (dataTransferEntity.EntityId == relation.OutputSchemeId)
						{
							containedEntities.Add(dataTransferEntity);
							break;
						}
					}
				}
			}

			return containedEntities;
		}

		/// <summary>
		/// Removes the schemes that are not to be ignored from this category. If a removed scheme is only in this category, the scheme itself is removed.
		/// </summary>
		/// <param name="transactionManager">A reference to transaction manager</param>
		/// <param name="entity">A reference to the category entity containing the scheme</param>
		/// <param name="entitiesToIgnore">A collection of schemes that should be contained in this category after content is removed.</param>
		/// <param name="updatedEntity">A clone of the category with the scheme relations removed, or the original entity if it is not a category.</param>
		/// <returns>A collection of changed entities resulting from removal of this category content: the schemes that are removed because they were only in this category.</returns>
		public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
		{
			SchemeCategory category = entity as SchemeCategory;
			if (category != null)
			{
				List<ChangedEntity> changedEntities = new List<ChangedEntity>();

				// Work happens on a clone so the caller's category is untouched; the clone is
				// returned through updatedEntity.
				SchemeCategory updatedCategory = category.Clone() as SchemeCategory;
				updatedEntity = updatedCategory;
				List<IDataMoverIntegration> schemesToIgnoreInCategory;
				if (!entitiesToIgnore.TryFindTransferEntities(typeof(OutputScheme), out schemesToIgnoreInCategory))
				{
					// With no schemes to ignore, every relation of the category is removed.
					schemesToIgnoreInCategory = new List<IDataMoverIntegration>(0);
				}

				EntityCollection<SchemeCategoryRelation> schemeRelations = updatedCategory.GetEditableSchemeCategoryRelations();

				int relationCount = schemeRelations.Count;

				EntityCache<OutputScheme> cache = CacheFactory.GetCache<OutputScheme>();

				for (int i = 0; i < relationCount; i++)
				{
					SchemeCategoryRelation relation = schemeRelations[i];

					if (relation != null)
					{
						bool ignoreScheme = false;
						foreach (IDataMoverIntegration schemeToIgnore in schemesToIgnoreInCategory)
						{
							if (relation.OutputSchemeId == schemeToIgnore.EntityId)
							{
								ignoreScheme = true;
								break;
							}
						}

						if (!ignoreScheme)
						{
							OutputScheme scheme = transactionManager.Get(typeof(OutputScheme), relation.OutputSchemeId) as OutputScheme;
							IList<SchemeCategory> categoriesForRelation =
							    ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryRelationManagerBC, SchemeCategoryRelation>().
									GetSchemeCategoriesForScheme(scheme, transactionManager);
							// The scheme is deleted only when this category is the single category
							// holding it; a scheme still present in another category keeps
							// existing and only loses this relation.
							if (categoriesForRelation != null && categoriesForRelation.Count == 1 &&
							    ManagerBCHelper.HasSameIdentity(updatedCategory, categoriesForRelation[0]))
							{
								// handle the case that we are removing the scheme from the category and it is the only scheme
								changedEntities.AddRange(ManagerBCHelper.GetChanges(scheme, null, cache));
							}

							schemeRelations.Remove(relation);
							// Removing at index i shifts later relations down by one. Stepping i
							// back and shrinking the count keeps the next relation from being
							// skipped and the loop inside the list bounds.
							--i; // we're removing a relation, so the indexing will change forward
							--relationCount;
						}
					}
				}
				return changedEntities;
			}

			updatedEntity = entity;
			return null;
		}

		/// <summary>
		/// Retrieves all the items of this type, using the transaction manager.
		/// </summary>
		/// <param name="transactionManager">transaction manager to be used for data access</param>
		/// <param name="availableEntities">A collection of entities that are available for relation (based on the scope of the action).</param>
		/// <returns>A list of DataMoverEntities.</returns>
		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			List<IDataMoverIntegration> retrievedEntities = new List<IDataMoverIntegration>();

			if (transactionManager != null)
			{
				IList categories = transactionManager.GetAllItems(typeof(SchemeCategory), null);
				if (categories != null)
				{
					foreach (object retrievedEntity in categories)
					{
						SchemeCategory category = retrievedEntity as SchemeCategory;
						if (category != null)
						{
							List<SchemeCategoryRelation> relations;
							// Relations come from the available transfer entities, not from
							// storage; a category without children there keeps whatever relations
							// it loaded with.
							if (availableEntities.TryGetChildren<SchemeCategoryRelation>(category.Id, out relations))
							{
								EntityCollection<SchemeCategoryRelation> categoryRelations = category.GetEditableSchemeCategoryRelations();
								categoryRelations.Clear();
								categoryRelations.AddRange(relations);
							}

							retrievedEntities.Add(category);
						}
					}
				}
			}

			return retrievedEntities;
		}

		/// <summary>
		/// Creates a copy of the specided entity with the specified guid.
		/// </summary>
		/// <param name="id">The guid to be associated with the copy of the copyEntity object.</param>
		/// <param name="copyEntity">The entity to be copied.</param>
		/// <param name="transactionManager">A reference to the transaction manager.</param>
		/// <param name="transferTarget">The target of the transfer.</param>
		/// <returns>A copy of the copyEntity with the specified guid.</returns>
		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			SchemeCategory category = copyEntity as SchemeCategory;
			if (category != null)
			{
				// we need to normalize the sequence numbers. we want to make sure that the incoming categories exist after the existing
				//  categories in sequence, while preserving their relative ordering.
				int targetCategorySequence = 0; // if the package is empty, this is the starting point
				foreach (SchemeCategory targetCategory in transactionManager.GetAllItems(typeof(SchemeCategory), null))
				{
					targetCategorySequence = Math.Max(targetCategorySequence, targetCategory.Sequence);
				}

				// finish the work
				int normalizedCategorySeq = targetCategorySequence + category.Sequence;
				// The copy takes the supplied id and an empty timestamp, so it is saved as a new
				// row rather than treated as a version of an existing one.
				SchemeCategory categoryCopy = new SchemeCategory(id, category.Name, category.Description, category.SharedImageId, normalizedCategorySeq, category.BlockId, default(SqlBinary), category.IsUserDefined, category.IsActive);

				EntityCollection<SchemeCategoryRelation> categoryRelations = categoryCopy.GetEditableSchemeCategoryRelations();
				foreach (SchemeCategoryRelation relation in category.SchemeCategoryRelations)
				{
					// Each relation gets a fresh id for the same reason, while keeping its scheme,
					// sequence and block.
					SchemeCategoryRelation relationCopy = new SchemeCategoryRelation(Guid.NewGuid(), relation.OutputSchemeId, relation.Sequence, relation.BlockId, default(SqlBinary));
					categoryRelations.Add(relationCopy);
				}

				return categoryCopy;
			}

			// shouldn't happen, but keep the compiler happy
			return null;
		}

		/// <summary>
		/// Allows for the updating of a list of references that will be saved in the destination package.
		/// </summary>
		/// <param name="entity">The entity being processed.</param>
		/// <param name="availableEntityIds">A list of entity guids that are available to be saved in the destination package.</param>
		/// <param name="entityMapping">The keeper of user decisions as to whether to save current entities or strike a mapping to the incoming entities.</param>
		/// <param name="transferTarget">The target of the transfer.</param>
		public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
		{
			SchemeCategory category = entity as SchemeCategory;
			if (category != null)
			{
				EntityCollection<SchemeCategoryRelation> relations = category.GetEditableSchemeCategoryRelations();
				int entityCount = relations.Count;
				for (int i = 0; i < entityCount; i++)
				{
					SchemeCategoryRelation relation = relations[i];

					// if a referenced scheme is not available, skip the relation
					if (availableEntityIds != null && !availableEntityIds.Contains(relation.OutputSchemeId))
					{
						// A relation whose scheme will not exist in the destination package is
						// dropped. The index and count step back so the following relation is not
						// skipped. A null id list keeps every relation.
						relations.RemoveAt(i);
						--i;
						--entityCount;
						continue;
					}

					IDataMoverIntegration replacementRelation;
					if (relation != null && entityMapping != null && entityMapping.TryFindAssociatedEntity(relation.OutputSchemeId, out replacementRelation))
					{
						// regardless of whether we really need to change, we always assert uniqueness in relations.
						relation.Id = Guid.NewGuid();
						relation.OutputSchemeId = replacementRelation.EntityId;
					}
				}

				if (entityMapping != null)
				{
					// Only the image id is remapped here; an image with no mapping keeps its
					// current id.
					if (category.SharedImageId != null)
					{
						IDataMoverIntegration replacementImage;
						if (entityMapping.TryFindAssociatedEntity(category.SharedImageId.Value, out replacementImage))
						{
							category.SharedImageId = replacementImage.EntityId;
						}
					}
				}
			}
		}

		/// <summary>
		/// Retrieves the associated dependencies for the specified entity.
		/// </summary>
		/// <param name="entity">The entity for which dependencies are to be retrieved.</param>
		/// <param name="availableEntities">A collection of available entities for which detection can occur.</param>
		/// <returns>The collection of dependencies.</returns>
		public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			SchemeCategory category = entity as SchemeCategory;
			if (category != null && availableEntities != null)
			{
				return FindDependencies(category, availableEntities);
			}

			return null;
		}

		/// <summary>
		/// Retrieves the fully qualified, formatted display format for an object of this type.
		/// </summary>
		/// <param name="entity">The entity for which the qualified format is desired.</param>
		/// <param name="displayNameFormat">Ouput format of the display. For example, a format of '{0}' with a parameter name.</param>
		/// <param name="parameters">A list of translated parameters.</param>
		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			SchemeCategory category = entity as SchemeCategory;

			displayNameFormat = (category != null ? category.EntityDisplayName : string.Empty);
			parameters = null;
		}

		/// <summary>
		/// Merges the incoming data from the merging entity into the updatable entity.
		/// </summary>
		/// <param name="updateEntity"></param>
		/// <param name="mergeEntity"></param>
		/// <param name="copyTimeStamp">Indicates whether or not the time stamp from the incoming entity should be inherited. This should only by applied by the outermost merging entity.</param>
		/// <returns>True if merged, otherwise false</returns>
		public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
		{
			SchemeCategory updatableCategory = updateEntity as SchemeCategory;
			SchemeCategory incomingCategory = mergeEntity as SchemeCategory;

			// Entities of another type or with different ids are not merged and report false.
			if ((incomingCategory != null) && (updatableCategory != null) && incomingCategory.Id == updatableCategory.Id)
			{
				int currentMaxSeq = 0;
				List<SchemeCategoryRelation> newRelations = new List<SchemeCategoryRelation>();
				EntityCollection<SchemeCategoryRelation> updateRelations = updatableCategory.GetEditableSchemeCategoryRelations();
				List<Guid> updatableSchemeIds = new List<Guid>();
				foreach (SchemeCategoryRelation currentRelation in updateRelations)
				{
					currentMaxSeq = Math.Max(currentMaxSeq, currentRelation.Sequence);
					updatableSchemeIds.Add(currentRelation.OutputSchemeId);
				}
				// BinarySearch below is valid only on a sorted list, so this sort must stay before
				// the lookup loop.
				updatableSchemeIds.Sort();
				foreach (SchemeCategoryRelation incomingRelation in incomingCategory.SchemeCategoryRelations)
				{
					// Schemes already in the updatable category are kept as they are; only schemes
					// it lacks are merged in.
					if (updatableSchemeIds.BinarySearch(incomingRelation.OutputSchemeId) < 0)
					{
						newRelations.Add(incomingRelation);
					}
				}
				// Incoming relations are ordered by their own sequence first and then renumbered
				// after the current maximum. Example: existing max 4 with incoming sequences 2 and
				// 5 gives 5 and 6, keeping their relative order.
				newRelations.Sort(SchemeCategoryRelation.CompareBySequence);
				foreach (SchemeCategoryRelation merged in newRelations)
				{
					++currentMaxSeq;
					merged.Sequence = currentMaxSeq;
					updateRelations.Add(merged);
				}

				// Only the outermost merge should pass true, per the parameter rule, so nested
				// merges do not overwrite the outer timestamp.
				if (copyTimeStamp)
				{
					updatableCategory.TimeStamp = incomingCategory.TimeStamp;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Retrieves the transfer provider type for the entity.
		/// </summary>
		/// <param name="entity">The entity whose transfer provider type is desired.</param>
		/// <param name="availableEntities">A reference to all the entities available for interaction.</param>
		/// <returns>The transfer provider type.</returns>
		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			return TransferProviderType.System;
		}

		#endregion

		static EntityAssociations FindDependencies(SchemeCategory category, DataTransferEntities availableEntities)
		{
			if (category != null)
			{
				// Only the shared image is treated as a dependency. Null is returned when there is
				// none or it cannot be found.
				if (category.SharedImageId != null)
				{
					IDataMoverIntegration sharedImage = ReportingEntityHelper.FindAvailableEntity(category.SharedImageId.Value, typeof(SharedImage), availableEntities, category.SharedImage);
					if (sharedImage != null)
					{
						EntityAssociations associations = new EntityAssociations(category);
						associations.AddAssociation(sharedImage);

						return associations;
					}
				}
			}

			return null;
		}
        
		private static SchemeCategoryRelation FindRelation(EntityCollection<SchemeCategoryRelation> currentRelations, OutputScheme schemeToFind)
		{
			foreach (SchemeCategoryRelation relation in currentRelations)
			{
				// Matches by scheme id, so a different instance of the same scheme still counts as
				// already included.
				if (relation.OutputScheme.Id == schemeToFind.Id)
				{
					return relation;
				}
			}
			return null;
		}

	}
}
