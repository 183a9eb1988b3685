/*
 * Holds one composite property type: an Id, a name, a description, and a FieldName made from the
 * Id's text form. Commit inserts or updates the type through the data provider when it was edited
 * or is new. Rollback goes back to the stored values, or to empty strings for an unsaved type.
 */
using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CompositePropertyTypeHandle : HandleBase<ICompositePropertyTypeProvider>
    {
        /// <summary>
        /// Fixed when the handle is built; assigning Id later does not change it.
        /// </summary>
        private readonly string _fieldName;
        private string _name;
        private string _description;

        //*************************************************************************
        public string FieldName
        {
            get { return _fieldName; }
        }

        //*************************************************************************
        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged("Name");
            }
        }

        //*************************************************************************
        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description)
                {
                    return;
                }

                _description = value;
                OnPropertyChanged("Description");
            }
        }
        //*****************************************************************
        public CompositePropertyTypeHandle()
        {
            // Uses the Id the base has assigned at this point.
            _fieldName = BuildFieldName( Id );
            _name = String.Empty;
            _description = String.Empty;
        }
        //*****************************************************************
        public CompositePropertyTypeHandle(Guid id, string name, string description )
        {
            // Id is set before the field name is built, so the field name matches the given id.
            Id = id;
            _fieldName = BuildFieldName( Id );
            _name = name;
            _description = description;
        }
        //*****************************************************************
        internal CompositePropertyTypeHandle(ICompositePropertyTypeProvider provider )
            : base( provider )
        {
            CompositePropertyType type = Provider.CompositePropertyType;
            Id = type.Id;
            // The stored type's Id is applied first so FieldName is built from it.
            _fieldName = BuildFieldName( Id );
            _name = type.Name;
            _description = type.Description;
        }

        //*********************************************************************
        private void Initialize()
        {
            // Only name and description reset; Id and FieldName stay the same.
            Name = String.Empty;
            Description = String.Empty;
        }

        //*********************************************************************
        public void Set( CompositePropertyType propertyType )
        {
            Name = propertyType.Name;
            Description = propertyType.Description;
        }

        //*********************************************************************
        internal void Rollback()
        {
            if (Provider != null)
            {
                Set( Provider.CompositePropertyType );
            }
            else
            {
                Initialize();
            }
        }

        //*********************************************************************
        internal ICompositePropertyTypeProvider Commit( Transaction transaction, IDataProvider parentProvider )
        {
            ICompositePropertyTypeProvider provider;
            // An unaltered stored type returns its existing provider without writing anything.
            if (Altered || Provider == null)
            {
                CompositePropertyType propertyType = new CompositePropertyType(Id, 
                    _name,
                    _description );

                // parentProvider is used only to insert a type that has no provider.
                provider = Provider != null ?
                    Provider.Update( transaction.Provider, propertyType ) :
                    parentProvider.InsertCompositePropertyType( transaction.Provider, propertyType );

                transaction.AddCallback( OnCommitComplete, provider );
            }
            else
            {
                provider = Provider;
            }

            return provider;
        }

        /// <summary>
        /// Guid.ToString() uses the default hyphenated format of 32 lowercase hex digits;
        /// CompositePropertyValueCollection.Find looks values up by this string.
        /// </summary>
        public static string BuildFieldName( Guid id )
        {
            return id.ToString();
        }
    }
}
