using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;

namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
    public abstract class BaseConfigurationBlockElementBC : IConfigurationBlockElementBC
    {
        #region Private fileds
        /// <summary>
        /// Starts as the default context; subclasses or callers may replace it, and null is
        /// rejected.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the element's type associates with the business controller instance.
        /// Please override this property at subclass and return the correct element type.
        /// </summary>
        /// <value>The type of the element.</value>
        protected virtual Type ElementType
        {
            get
            {
                // UpdateElementDependencies compares elements against this type, so any subclass
                // that inserts with a block must override it.
                throw new NotImplementedException("Developer must override this property. It's needed for Update dependencied entities.");
            }
        }

        #region Interface ISupportsDataContext Members
        public virtual IDataContext DataContext
        {
            get
            {
                return _context;
            }
            set
            {
                if(value == null) throw new ArgumentNullException("DataContext");
                _context = value;
            }
        }
        #endregion

        #endregion
        #region Interface IConfigurationBlockElementBC Members

        /// <summary>
        /// 	Inserts the configuration block.
        /// </summary>
        /// <param name = "block">The block.</param>
        public virtual IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock)
        {
            // The default does nothing and returns null rather than an empty list, so callers must
            // allow for null.
            return null;
        }

        /// <summary>
        /// 	Delete the configuration block
        /// </summary>
        /// <param name = "block">The block.</param>
        public virtual IList<BrokenRule> Delete(IConfigurationBlock block)
        {
            return null;
        }

        /// <summary>
        /// 	Update the configuration block
        /// </summary>
        public virtual IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
        {
            return null;
        }

        /// <summary>
        /// Merges the specified inserted entities.
        /// </summary>
        /// <param name="insertedEntities">The inserted entities.</param>
        /// <param name="updatedEntities">The updated entities.</param>
        /// <param name="deletedEntities">The deleted entities.</param>
        public virtual IList<BrokenRule> Merge(IList<BaseEntity> insertedEntities, IList<BaseEntity> updatedEntities, IList<BaseEntity> deletedEntities)
        {
            return null;
        }

        /// <summary>
        /// 	Validate if can delete the configuration block from the database
        /// </summary>
        /// <param name = "block"></param>
        public virtual IList<BrokenRule> ValidateForDatabaseDelete(IConfigurationBlock block)
        {
            return null;
        }

        /// <summary>
        /// 	Validate if can insert the configuraton block into the database
        /// </summary>
        /// <param name = "block">The block.</param>
        public virtual IList<BrokenRule> ValidateForDatabaseInsert(IConfigurationBlock block)
        {
            return null;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// 	Delete the list of elements
        /// </summary>
        /// <typeparam name = "T"></typeparam>
        /// <param name = "elements"></param>
        protected IList<BrokenRule> DeleteElements<T>(IList<T> elements) where T: BaseEntity
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            foreach (BaseEntity element in elements)
            {
                IList<BrokenRule> errors = DeleteElement(element);
                if (errors != null && errors.Count > 0)
                {
                    brokenRules.AddRange(errors);
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// 	Delete the element
        /// </summary>
        /// <param name = "element"></param>
        protected IList<BrokenRule> DeleteElement(BaseEntity element)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // A null element gives an empty list, not null.
            if (element == null) return brokenRules;

            // The business component is found by the entity's short type name; if none is
            // registered, or it is not a root BC, nothing is deleted and no error is reported.
            IRootEntityBC elementBC = BCMapper.Instance.GetBC(DataContext, element.GetType().Name) as IRootEntityBC;
            if (element != null && elementBC != null)
            {
                // The cast assumes Delete returns a List; any other IList implementation throws
                // InvalidCastException here.
                brokenRules = (List<BrokenRule>)elementBC.Delete(element);
            }
            return brokenRules;
        }

        /// <summary>
        /// Recursivly delete element's childern
        /// </summary>
        /// <param name = "element">The element to be deleted</param>
        protected virtual IList<BrokenRule> DeleteElementChildren(BaseEntity element)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            
            // Only fields that currently hold an EntityCollection or OrderedEntityCollection are
            // visited; null fields are skipped.
            foreach (FieldInfo child in ReflectionHelper.GetFields<BaseEntity>(element.GetType(), FilterFieldsMethod, element))
            {
                IList childCollection = child.GetValue(element) as IList;
                if (childCollection == null) continue;
                for (int i = 0; i < childCollection.Count; i++)
                {
                    BaseEntity newChild = childCollection[i] as BaseEntity;
                    if (newChild == null) continue;
                    IList<BrokenRule> errors = DoDeleteChildElement(newChild);

                    if (errors != null && errors.Count > 0)
                    {
                        brokenRules.AddRange(errors);
                    }
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Children with no registered child BC are skipped silently, because null counts as no
        /// errors.
        /// </summary>
        protected virtual IList<BrokenRule> DoDeleteChildElement(BaseEntity child)
        {
            IChildEntityBC childBC = BCMapper.Instance.GetBC(DataContext, child.GetType().Name) as IChildEntityBC;
            if (childBC == null) return null;

            return childBC.Delete(child);
        }

        /// <summary>
        /// Renews the element. After the entity is discared, the id of the entity is null; need a new id 
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="block">The block.</param>
        protected virtual void RenewElement(BaseEntity element, IConfigurationBlock block)
        {
            // Must be overridden; InsertElements calls it for every element before insertion to
            // assign a new Id.
            throw new NotImplementedException("Developer must override this method at ...ElementBC. \r\n" +
                                             "                     And set identity value (Id) for newly entities.");
        }

        /// <summary>
        /// Inserts the elements.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements">The elements.</param>
        /// <param name="block">The block.</param>
        protected virtual IList<BrokenRule> InsertElements<T>(IConfigurationBlock block, IList<T> elements) where T : BaseEntity
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            foreach (BaseEntity element in elements)
            {
                // Keep the old id before RenewElement replaces it, so dependencies that point to
                // the old id can be moved to the new one.
                Guid oldEntityId = element.Id;
                
                // Errors from one element do not stop the loop; all elements are tried and their
                // errors collected.
                RenewElement(element, block);

                IList<BrokenRule> errors = InsertElement(element, oldEntityId, block);
                if (errors != null && errors.Count > 0)
                {
                    brokenRules.AddRange(errors);
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Inserts the element.
        /// </summary>
        /// <param name="newElement">The new element.</param>
        /// <param name="oldElementId">The old element id.</param>
        /// <param name="block">The block.</param>
        protected virtual IList<BrokenRule> InsertElement(BaseEntity newElement, Guid oldElementId, IConfigurationBlock block)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            
            IRootEntityBC elementBC = BCMapper.Instance.GetBC(DataContext, newElement.GetType().Name) as IRootEntityBC;
            if (elementBC != null)
            {
                IList<BrokenRule> errors = elementBC.Insert(newElement);
                if (errors == null || errors.Count == 0)
                {
                    // Children are inserted only after the parent succeeds, because each child
                    // insert needs the parent's Id.
                    errors = InsertElementChildren(newElement);
                }
                
                if (errors != null && errors.Count > 0)
                {
                    brokenRules.AddRange(errors);
                }
                else if (!oldElementId.Equals(Guid.Empty) && block != null)
                {
                    // Dependencies are redirected only when both inserts succeed and an old id and
                    // block exist; the merge path passes Guid.Empty and null to skip this step.
                    errors = UpdateElementDependencies(newElement.Id, oldElementId, block);
                    if (errors != null && errors.Count > 0)
                    {
                        brokenRules.AddRange(errors);
                    }
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Inserts the element's children.
        /// </summary>
        /// <param name="element">The element.</param>
        protected virtual IList<BrokenRule> InsertElementChildren(BaseEntity element)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            foreach (FieldInfo child in ReflectionHelper.GetFields<BaseEntity>(element.GetType(), FilterFieldsMethod, element))
            {
                IList childCollection = child.GetValue(element) as IList;
                if (childCollection == null) continue;
                for (int i = 0; i < childCollection.Count; i++)
                {
                    BaseEntity newChild = childCollection[i] as BaseEntity;
                    if (newChild == null) continue;
                    
                    IList<BrokenRule> errors = DoInsertChildElement(newChild, element);
                   
                    if (errors != null && errors.Count > 0)
                    {
                        brokenRules.AddRange(errors);
                    }
                }
            }
            return brokenRules;
        }

        protected virtual IList<BrokenRule> DoInsertChildElement(BaseEntity child, BaseEntity parent)
        {
            IEntityBC childBC = BCMapper.Instance.GetBC(DataContext, child.GetType().Name) as IEntityBC;
            if (childBC == null) return null;

            // The parent's type and Id are passed so the child is attached to the newly inserted
            // parent.
            return childBC.Insert(child, parent.GetType(), parent.Id, null);
        }

        /// <summary>
        /// Updates the element dependencies.
        /// </summary>
        /// <param name="newElementId">The new element id.</param>
        /// <param name="oldElementId">The old element id.</param>
        /// <param name="block">The new block.</param>
        protected virtual IList<BrokenRule> UpdateElementDependencies(Guid newElementId, Guid oldElementId, IConfigurationBlock block)
        {
            List<BrokenRule> result = new List<BrokenRule>();
            foreach (IConfigurationBlockElement element in block.Elements)
            {
                // Only the first element of ElementType is handled; the break statements below
                // stop after it.
                if (!element.GetType().Equals(ElementType)) continue;
                // An element with no dependencies ends the scan, without looking at later
                // elements.
                if (element.Dependencies == null) break;
                foreach (Dependency dependency in element.Dependencies)
                {
                    // Type.GetType needs a name it can resolve, usually assembly-qualified; an
                    // unresolved name gives null and Activator throws.
                    IElementDependency updater =
                        Activator.CreateInstance(Type.GetType(dependency.Type)) as IElementDependency;

                    //skip the rules don't have updater
                    if (updater == null) continue;
                    
                    // The updater shares this component's context, so its changes go through the
                    // same data context.
                    if (updater is ISupportsDataContext)
                    {
                        (updater as ISupportsDataContext).DataContext = DataContext;
                    }

                    IList<BrokenRule> error = updater.UpdateElementDependency(block, ElementType, oldElementId, newElementId);
                    if (error != null && error.Count > 0)
                    {
                        result.AddRange(error);
                    }
                }
                break;
            }
            return result;
        }
        #endregion

        #region private methods
        private bool FilterFieldsMethod(FieldInfo fieldInfo, BaseEntity entity)
        {
            return IsEntityCollectionField(entity, fieldInfo);
        }

        private bool IsEntityCollectionField(object obj, FieldInfo fi)
        {
            bool isRelationshipField = false;

            if (obj != null)
            {
                object instance = fi.GetValue(obj);
                if (instance != null)
                {
                    Type t = instance.GetType();
                    if (t.IsGenericType)
                    {
                        // Only these two generic collection types count as child collections;
                        // other lists are ignored.
                        if (t.GetGenericTypeDefinition() == typeof(EntityCollection<>)
                            || t.GetGenericTypeDefinition() == typeof(OrderedEntityCollection<>))
                        {
                            return true;
                        }
                    }
                    isRelationshipField = false;
                }
            }
            return isRelationshipField;
        }
        #endregion

        /// <summary>
        /// Gets the entities by type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sourceEntities">The source entities.</param>
        public static List<T> GetEntitiesByType<T>(IList<BaseEntity> sourceEntities) where T : BaseEntity
        {
            List<T> typedEntity = new List<T>();

            foreach (BaseEntity item in sourceEntities)
            {
                // Exact type match, so subclasses of T are left out.
                if (item.GetType() == typeof(T))
                {
                    typedEntity.Add((T)item);
                }
            }
            return typedEntity;
        }

        /// <summary>
        /// Updates the entities to database.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="insertedEntities">The inserted entities.</param>
        /// <param name="updatedEntities">The updated entities.</param>
        protected IList<BrokenRule> UpdateEntitiesToDatabase<T>(List<T> insertedEntities, List<T> updatedEntities) where T : BaseEntity, ICacheable
        {
            IList<BrokenRule> brokenRules = null;
            IList<BrokenRule> retryBrokenRules;

            //only insert type items
            List<T> retryInsertedEntities = new List<T>();
            // entities whose root row was inserted but whose children failed
            List<T> retryChildrenEntities = new List<T>();

            RootEntityBC<T> typedBC = BCMapper.Instance.GetBC(DataContext, typeof(T).Name) as RootEntityBC<T>;

            if (typedBC != null)
            {
                // insert all new entities
                foreach (T entity in insertedEntities)
                {
                    // Failures on the first pass are kept for one retry after updates, so an
                    // insert that depends on a row inserted or updated later in the batch can
                    // succeed the second time.
                    IRootEntityBC entityBC = BCMapper.Instance.GetBC(DataContext, entity.GetType().Name) as IRootEntityBC;
                    if (entityBC == null) continue;
                    retryBrokenRules = entityBC.Insert(entity);
                    if (retryBrokenRules == null || retryBrokenRules.Count == 0)
                    {
                        // The root row is in place; only its children are inserted again on retry.
                        retryBrokenRules = InsertElementChildren(entity);
                        if (retryBrokenRules != null && retryBrokenRules.Count > 0)
                        {
                            retryChildrenEntities.Add(entity);
                        }
                        continue;
                    }

                    if (retryBrokenRules != null && retryBrokenRules.Count > 0)
                    {
                        retryInsertedEntities.Add(entity);
                    }
                }
                foreach (T entity in updatedEntities)
                {
                    // The first update failure returns at once; entities queued for retry are then
                    // never retried.
                    brokenRules = typedBC.Update(entity);
                    if (brokenRules != null && brokenRules.Count > 0)
                    {
                        return brokenRules;
                    }
                }
                
                // Retry inserting processes
                // Retry times is the same as number of entities needed to be retried.
                foreach (T entity in retryInsertedEntities)
                {
                    // Each failed entity is retried only once; the first failure on retry stops
                    // the rest.
                    retryBrokenRules = InsertElement(entity, Guid.Empty, null);

                    if (retryBrokenRules != null 
                        && retryBrokenRules.Count > 0)
                    {
                        //retry errored out when an exception occured
                        return retryBrokenRules;
                    }
                }
                foreach (T entity in retryChildrenEntities)
                {
                    retryBrokenRules = InsertElementChildren(entity);

                    if (retryBrokenRules != null
                        && retryBrokenRules.Count > 0)
                    {
                        return retryBrokenRules;
                    }
                }
            }

            // Returns null when there were no updates, or when no root BC of type T is registered,
            // in which case nothing was written.
            return brokenRules;
        }

    }
}
