/*
 * Base for material categories that hold user materials. Their property definitions are loaded
 * only on first access, through the provider. Adding or removing a definition always clears a
 * property type cache that the derived class keeps. Commit and rollback touch the definitions only
 * if they were loaded. GetMaterialItems skips obsolete materials and leaves building each item to
 * the derived class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// This class provides access to a material category holding user materials.
    /// </summary>
    public abstract class UserMaterialCategoryHandle : MaterialCategoryHandle
    {
        #region Properties

        public PropertyDefinitionCollection PropertyDefinitionCollection
        {
            get
            {
                // Built on first read and reused after that. A null field here means the
                // definitions were never loaded, and commit and rollback rely on this to skip
                // them.
                if (_propertyDefinitionCollection == null)
                {
                    _propertyDefinitionCollection = new PropertyDefinitionCollection(Provider);
                }
                return _propertyDefinitionCollection;
            }
        }

        private IUserMaterialCategoryProvider Provider
        {
            // The explicit cast throws InvalidCastException if the stored provider does not
            // implement IUserMaterialCategoryProvider.
            get { return (IUserMaterialCategoryProvider)__provider; }
        }

        #endregion

        #region Life Cycle

        public UserMaterialCategoryHandle(Guid id,
                            IEnumerable<Guid> idApplicationMaterialCategoryList)
                : base(id, idApplicationMaterialCategoryList)
        {
        }

        internal UserMaterialCategoryHandle(IUserMaterialCategoryProvider provider)
            : base(provider)
        {
        }

        public UserMaterialCategoryHandle(MaterialCategory matCat)
            : base(matCat)
        {
            Altered = true;  // need to mark this as altered so it can be committed eve if it is empty
        }

        #endregion

        #region Query

        /// <summary>
        /// Gets the material items of the category that are not obsolete.
        /// </summary>
        public List<UserMaterialItem> GetMaterialItems(DataHandle data)
        {
            List<UserMaterialItem> items = new List<UserMaterialItem>();
            // The typed foreach casts each element, so a non-UserMaterialHandle entry throws
            // InvalidCastException. Items keep the collection's order, minus obsolete ones.
            foreach (UserMaterialHandle userMaterial in MaterialCollection.Where(m => !m.IsObsolete))
            {
                items.Add(CreateMaterialItem(userMaterial, data));
            }
            return items;
        }

        public void AddPropertyDefinition(PropertyDefinitionHandle item)
        {
            // A definition whose Id is already present is not added again, so Ids stay unique.
            if (PropertyDefinitionCollection.Find(item.Id) == null)
            {
                PropertyDefinitionCollection.Add(item);
            }
            // The cache is cleared even when nothing was added.
            ClearPropertyTypeCache();
        }

        public abstract IEnumerable<MaterialPropertyType> GetEditPropertyTypes(PropertyTypeCollection propertyTypes);

        public abstract UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data);

        public abstract void ClearPropertyTypeCache();

        public void RemovePropertyDefinition(PropertyDefinitionHandle item)
        {
            // The check matches by Id, but the instance passed in is the one given to Remove.
            if (PropertyDefinitionCollection.Find(item.Id) != null)
            {
                PropertyDefinitionCollection.Remove(item);
            }
            ClearPropertyTypeCache();
        }

        #endregion

        #region Overrides

        protected override void RollbackOnDemandProperties()
        {
            // The cache is cleared first, so types are rebuilt from the rolled-back definitions.
            ClearPropertyTypeCache();
            if (_propertyDefinitionCollection != null) _propertyDefinitionCollection.Rollback();
        }

        protected override void CommitOnDemandProperties(Transaction transaction,
                IDataProvider parentProvider, IMaterialCategoryProvider activeProvider,
                DataSyncInfo syncInfo)
        {
            // If the definitions were never read, there is nothing to commit. activeProvider must
            // be an IUserMaterialCategoryProvider, or the cast throws.
            if (_propertyDefinitionCollection != null)
                _propertyDefinitionCollection.Commit(transaction,
                    (IUserMaterialCategoryProvider)activeProvider, syncInfo);
        }

        #endregion

        #region Attributes

        private PropertyDefinitionCollection _propertyDefinitionCollection;

        #endregion
    }
}
