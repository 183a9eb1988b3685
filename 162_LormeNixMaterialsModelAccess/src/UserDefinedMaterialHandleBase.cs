using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Handle over a material a user defines in a category of a shape (rectangular, sheet, I-shape
    /// …): its shape values, kept by the typed subclass, and the values of the properties the user
    /// declared on the category.
    /// </summary>
    public abstract partial class UserDefinedMaterialHandle : UserMaterialHandle
    {
        /// <summary>
        /// The values of the properties declared on the category.
        /// </summary>
        public abstract PropertyValueCollection Properties { get; }

        public IEnumerable<IMaterialPropertyValue> MaterialPropertyValues => Properties;

        /// <summary>
        /// The display of a property: the shape's own value for a predefined property, else the
        /// declared value; null when the material has neither.
        /// </summary>
        public PropertyDisplayHandle this[MaterialPropertyType type]
        {
            get
            {
                PropertyDisplayHandle shapeProperty = GetShapeDisplayProperty(type.PropertyTypeID);
                if (shapeProperty != null)
                    return shapeProperty;
                PropertyValueHandle value = Properties.Find(type.MatchFieldName);
                return value == null ? null : new PropertyDisplayHandle(type, new PropertyPresentation.UserDefinedPresentation(value));
            }
        }

        internal UserDefinedMaterialHandle(IUserDefinedMaterialProvider provider)
            : base(provider)
        {
        }

        protected UserDefinedMaterialHandle(MaterialKey key, MaterialType materialType)
            : base(key, materialType)
        {
        }

        protected UserDefinedMaterialHandle(UserDefinedMaterialHandle material)
            : base(material)
        {
        }

        protected UserDefinedMaterialHandle(string name, UserDefinedMaterialHandle material)
            : base(name, material)
        {
        }

        protected UserDefinedMaterialHandle(Guid id, UserDefinedMaterialHandle material)
            : base(id, material)
        {
        }

        protected UserDefinedMaterialHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup, bool isObsolete)
            : base(key, name, description, string.Empty, appCatGroup, isObsolete)
        {
        }

        /// <summary>
        /// The editor of a property: the shape's own setter for a predefined property, else one
        /// over the declared value; null when the material has neither.
        /// </summary>
        public PropertyEditHandle GetEditProperty(MaterialPropertyType type)
        {
            PropertyEditHandle shapeProperty = GetShapeEditProperty(type.PropertyTypeID);
            if (shapeProperty != null)
                return shapeProperty;
            PropertyValueHandle value = Properties.Find(type.MatchFieldName);
            return value == null ? null : new PropertyEditHandle(type, new PropertySetter.UserDefinedSetter(value), value.IsModifiable);
        }

        /// <summary>
        /// Takes over the values of another handle of the same shape (an edited copy).
        /// </summary>
        public void Set(UserDefinedMaterialHandle material)
        {
            OriginalName = material.OriginalName;
            Description = material.Description;
            ApplicationGroup = material.ApplicationGroup;
            IsObsolete = material.IsObsolete;
            SetShape(material);
        }

        public virtual void SetUserDefinedMaterial(UserDefinedMaterial userMaterial)
        {
            SetMaterial(userMaterial);
        }

        public abstract UserDefinedMaterialHandle Copy();

        public abstract UserDefinedMaterialHandle Copy(string name);

        /// <summary>
        /// Back to the stored values (or those of a new material); the handle is then unaltered.
        /// </summary>
        internal virtual void Rollback()
        {
            RollbackShape();
            Altered = false;
        }

        internal virtual IUserDefinedMaterialProvider Commit(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
            return CommitShape(transaction, parentProvider, syncInfo);
        }

        protected abstract void SetShape(UserDefinedMaterialHandle material);

        protected abstract void RollbackShape();

        protected abstract IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo);

        protected abstract PropertyDisplayHandle GetShapeDisplayProperty(Guid idPropertyType);

        protected abstract PropertyEditHandle GetShapeEditProperty(Guid idPropertyType);
    }
}
